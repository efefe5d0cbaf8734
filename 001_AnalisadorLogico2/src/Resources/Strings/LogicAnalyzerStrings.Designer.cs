namespace AnalisadorLogico2.Resources.Strings {
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Esta classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente
    // com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LogicAnalyzerStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LogicAnalyzerStrings() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AnalisadorLogico2.Resources.Strings.LogicAnalyzerStrings", typeof(LogicAnalyzerStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Abrindo endpoints.
        /// </summary>
        internal static string AbrindoEPsLabel {
            get {
                return ResourceManager.GetString("AbrindoEPsLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Analisador Lógico.
        /// </summary>
        internal static string AnalisadorLogicoAlmetoLabel {
            get {
                return ResourceManager.GetString("AnalisadorLogicoAlmetoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ar-condicionado.
        /// </summary>
        internal static string ArCondicionadoLabel {
            get {
                return ResourceManager.GetString("ArCondicionadoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Arquivo de dados inválido..
        /// </summary>
        internal static string ArquivosDadosInvalidosLabel {
            get {
                return ResourceManager.GetString("ArquivosDadosInvalidosLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Atualizando o indicador da tela.
        /// </summary>
        internal static string AtualizandoIndicadorTelaLabel {
            get {
                return ResourceManager.GetString("AtualizandoIndicadorTelaLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 1.
        /// </summary>
        internal static string Banca1Label {
            get {
                return ResourceManager.GetString("Banca1Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 2.
        /// </summary>
        internal static string Banca2Label {
            get {
                return ResourceManager.GetString("Banca2Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 3.
        /// </summary>
        internal static string Banca3Label {
            get {
                return ResourceManager.GetString("Banca3Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 4.
        /// </summary>
        internal static string Banca4Label {
            get {
                return ResourceManager.GetString("Banca4Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 5.
        /// </summary>
        internal static string Banca5Label {
            get {
                return ResourceManager.GetString("Banca5Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 6.
        /// </summary>
        internal static string Banca6Label {
            get {
                return ResourceManager.GetString("Banca6Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 7.
        /// </summary>
        internal static string Banca7Label {
            get {
                return ResourceManager.GetString("Banca7Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Banca 8.
        /// </summary>
        internal static string Banca8Label {
            get {
                return ResourceManager.GetString("Banca8Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Borboleta M1A.
        /// </summary>
        internal static string BorboletaM1ALabel {
            get {
                return ResourceManager.GetString("BorboletaM1ALabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Borboleta M1B.
        /// </summary>
        internal static string BorboletaM1BLabel {
            get {
                return ResourceManager.GetString("BorboletaM1BLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Borboleta M2A.
        /// </summary>
        internal static string BorboletaM2ALabel {
            get {
                return ResourceManager.GetString("BorboletaM2ALabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Borboleta M2B.
        /// </summary>
        internal static string BorboletaM2BLabel {
            get {
                return ResourceManager.GetString("BorboletaM2BLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Não foi possível calcular a rotação..
        /// </summary>
        internal static string CalcularRotacaoErrorLabel {
            get {
                return ResourceManager.GetString("CalcularRotacaoErrorLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Canal:.
        /// </summary>
        internal static string CanalLabel {
            get {
                return ResourceManager.GetString("CanalLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Conectado.
        /// </summary>
        internal static string ConectadoLabel {
            get {
                return ResourceManager.GetString("ConectadoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Corte de aquecimento.
        /// </summary>
        internal static string CorteAquecimentoLabel {
            get {
                return ResourceManager.GetString("CorteAquecimentoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Corte de arrancada.
        /// </summary>
        internal static string CorteArrancadaLabel {
            get {
                return ResourceManager.GetString("CorteArrancadaLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Desativado.
        /// </summary>
        internal static string DesativadoLabel {
            get {
                return ResourceManager.GetString("DesativadoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Dispositivo LibUSB.
        /// </summary>
        internal static string DispositivoLibUSBLabel {
            get {
                return ResourceManager.GetString("DispositivoLibUSBLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Dispositivo WinUSB.
        /// </summary>
        internal static string DispositivoWinUSBLabel {
            get {
                return ResourceManager.GetString("DispositivoWinUSBLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Distribuidor.
        /// </summary>
        internal static string DistribuidorLabel {
            get {
                return ResourceManager.GetString("DistribuidorLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Erro.
        /// </summary>
        internal static string ErroLabel {
            get {
                return ResourceManager.GetString("ErroLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Extra 3.
        /// </summary>
        internal static string Extra3Label {
            get {
                return ResourceManager.GetString("Extra3Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Extra 4.
        /// </summary>
        internal static string Extra4Label {
            get {
                return ResourceManager.GetString("Extra4Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Fase.
        /// </summary>
        internal static string FaseLabel {
            get {
                return ResourceManager.GetString("FaseLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 1.
        /// </summary>
        internal static string Ignicao1Label {
            get {
                return ResourceManager.GetString("Ignicao1Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 2.
        /// </summary>
        internal static string Ignicao2Label {
            get {
                return ResourceManager.GetString("Ignicao2Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 3.
        /// </summary>
        internal static string Ignicao3Label {
            get {
                return ResourceManager.GetString("Ignicao3Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 4.
        /// </summary>
        internal static string Ignicao4Label {
            get {
                return ResourceManager.GetString("Ignicao4Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 5.
        /// </summary>
        internal static string Ignicao5Label {
            get {
                return ResourceManager.GetString("Ignicao5Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 6.
        /// </summary>
        internal static string Ignicao6Label {
            get {
                return ResourceManager.GetString("Ignicao6Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 7.
        /// </summary>
        internal static string Ignicao7Label {
            get {
                return ResourceManager.GetString("Ignicao7Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Ignição 8.
        /// </summary>
        internal static string Ignicao8Label {
            get {
                return ResourceManager.GetString("Ignicao8Label", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a The language will change the next time the program starts..
        /// </summary>
        internal static string InfoEnLabel {
            get {
                return ResourceManager.GetString("InfoEnLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Language.
        /// </summary>
        internal static string InfoEnTitle {
            get {
                return ResourceManager.GetString("InfoEnTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a El idioma cambiará la próxima vez que se inicie el programa..
        /// </summary>
        internal static string InfoEsLabel {
            get {
                return ResourceManager.GetString("InfoEsLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Idioma.
        /// </summary>
        internal static string InfoEsTitle {
            get {
                return ResourceManager.GetString("InfoEsTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a O idioma será alterado na próxima vez que o programa for iniciado..
        /// </summary>
        internal static string InfoPtLabel {
            get {
                return ResourceManager.GetString("InfoPtLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Idioma.
        /// </summary>
        internal static string InfoPtTitle {
            get {
                return ResourceManager.GetString("InfoPtTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Limpando o buffer.
        /// </summary>
        internal static string LimpandoBufferLabel {
            get {
                return ResourceManager.GetString("LimpandoBufferLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Módulo conectado.
        /// </summary>
        internal static string ModuloConectadoLabel {
            get {
                return ResourceManager.GetString("ModuloConectadoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Módulo desconectado.
        /// </summary>
        internal static string ModuloDesconectadoLabel {
            get {
                return ResourceManager.GetString("ModuloDesconectadoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Não foi possível ler o arquivo:.
        /// </summary>
        internal static string PathErrorLabel {
            get {
                return ResourceManager.GetString("PathErrorLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Sinal booster.
        /// </summary>
        internal static string SinalBoosterLabel {
            get {
                return ResourceManager.GetString("SinalBoosterLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Sinal nitro.
        /// </summary>
        internal static string SinalNitroLabel {
            get {
                return ResourceManager.GetString("SinalNitroLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Velocidade roda livre.
        /// </summary>
        internal static string VelocidadeLivreLabel {
            get {
                return ResourceManager.GetString("VelocidadeLivreLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Velocidade roda de tração.
        /// </summary>
        internal static string VelocidadeTracaoLabel {
            get {
                return ResourceManager.GetString("VelocidadeTracaoLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a Versão de arquivo não suportada..
        /// </summary>
        internal static string VersaoNaoSuportadaLabel {
            get {
                return ResourceManager.GetString("VersaoNaoSuportadaLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Consulta uma cadeia de caracteres semelhante a A versão do módulo é mais nova que a deste programa. Atualize o programa..
        /// </summary>
        internal static string VersaoSuperiorAoSoftwareLabel {
            get {
                return ResourceManager.GetString("VersaoSuperiorAoSoftwareLabel", resourceCulture);
            }
        }
    }
}
