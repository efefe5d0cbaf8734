namespace ALMETO.Core.Resources.Strings
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Classe de recursos fortemente tipada para as mensagens de validação.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    public class ValidationStrings
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal ValidationStrings()
        {
        }

        /// <summary>
        /// Obtém a instância de <see cref="ResourceManager"/> usada por esta classe.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("ALMETO.Core.Resources.Strings.ValidationStrings", typeof(ValidationStrings).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Obtém ou define a cultura usada nas pesquisas de recursos.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Mensagem de valor acima da faixa.
        /// </summary>
        public static string AboveRangeErrorDescription
        {
            get { return ResourceManager.GetString("AboveRangeErrorDescription", resourceCulture); }
        }

        /// <summary>
        /// Mensagem de valor abaixo da faixa.
        /// </summary>
        public static string BelowRangeErrorDescription
        {
            get { return ResourceManager.GetString("BelowRangeErrorDescription", resourceCulture); }
        }

        /// <summary>
        /// Mensagem de escolha inválida.
        /// </summary>
        public static string InvalidChoiceErrorDescription
        {
            get { return ResourceManager.GetString("InvalidChoiceErrorDescription", resourceCulture); }
        }

        /// <summary>
        /// Mensagem de legenda inválida.
        /// </summary>
        public static string InvalidLegendErrorDescription
        {
            get { return ResourceManager.GetString("InvalidLegendErrorDescription", resourceCulture); }
        }
    }
}
