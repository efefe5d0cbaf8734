using System;
using ValidationHelpers;

namespace ALMETO.Core
{
    /// <summary>
    /// Representa em uma estrutura, o tempo de injeção, o tempo de injeção de acordo a uma janela com base no rpm
    /// e o período de pulso 1/n que é contado.
    /// </summary>
    [Serializable]
    public class TempoInjecao : ModelBase
	{
		/// <summary>
		/// Tempo starts at DefaultTempo, 1 ms, so a new instance reports a non-zero percentage and
		/// window.
		/// </summary>
		private decimal _tempo = DefaultTempo;
        private decimal _deadTime;
		private decimal _porcentagemCorrecaoMax;
	    private int _pulsos = 1;

        /// <summary>
        /// Tempo de injeção padrão
        /// </summary>
        public static readonly decimal DefaultTempo = 1;

        public static readonly decimal MaximoTempo = 65;

        public static readonly decimal MinimoTempo = 0;

        public static readonly decimal MaximoPorcentagem = 100;

        public static readonly decimal MinimoPorcentagem = 0;

        public static readonly decimal MaximoRecomendadoPorcentagem = 80;

        public static readonly decimal MinimoRecomendadoPorcentagem = 0;

        /// <inheritdoc />
        public TempoInjecao()
        {
        }

		/// <inheritdoc />
		public TempoInjecao(decimal tempo)
		{
			Tempo = tempo;
		}

        /// <summary>
        /// Tempo de injeção em milisegundos.
        /// </summary>
        public decimal Tempo
        {
            get { return _tempo; }
            set
            {
                if (_tempo == value) return;

                _tempo = value;
                ValidateTempo(_tempo);
                RaisePropertyChanged(() => Tempo);
            }
        }

        /// <summary>
        /// Quando sobreescrevido, permite validar o tempo de injeção quando definido.
        /// </summary>
        protected virtual void ValidateTempo(decimal newValue)
        {
            // This validates the field and not newValue. The two are equal when this is called
            // from the setter.
            this.ValidateRange(() => Tempo, _tempo, MinimoTempo, MaximoTempo, DefaultTempo, ErrorLevel.Error);
        }

        /// <summary>
        /// Obtém ou define o dead time do aplicativo com o tempo de injeção.
        /// </summary>
        [DerivedField]
        public decimal DeadTime
        {
            get { return _deadTime; }
            set
            {
                if (_deadTime == value) return;

                _deadTime = value;
                RaisePropertyChanged(() => DeadTime);
            }
        }

        /// <summary>
        /// A porcentagem máxima de correcão aceitavel para este tempo de injeção.
        /// </summary>
		public decimal PorcentagemCorrecaoMax
		{
			get { return _porcentagemCorrecaoMax; }
			set
			{
                if (_porcentagemCorrecaoMax == value) return;

                _porcentagemCorrecaoMax = value; 
                RaisePropertyChanged(() => PorcentagemCorrecaoMax);
			}
		}

        /// <summary>
        /// O número de pulsos que o aplicativo irá considerar para calcular a porcentagem e a janela que o tempo de injeção irá causar.
        /// </summary>
		[DerivedField]
	    public int Pulsos
	    {
	        get { return _pulsos; }
	        set
	        {
	            if (_pulsos == value) return;

	            _pulsos = value;
	            RaisePropertyChanged(() => Pulsos);
	        }
	    }

		/// <summary>
		/// Obtém a porcentagem desta injeção com as informações do RPM e número pulsos de acordo com a propriedade definida em <see cref="Pulsos"/>.
		/// </summary>
		public decimal GetPercentageRelativeTo(ushort rpm)
		{
            // A Tempo of zero gives zero, even when DeadTime would otherwise add open time.
            if (Tempo == default(decimal))
                return default(decimal);

			// Example: Tempo 10, correction 0, DeadTime 1, Pulsos 1 at 6000 rpm. The period is 20
			// ms, so the result is 11 × 100 / 20 = 55%.
			return GetPercentage((decimal) Pulsos*(Tempo*(1 + PorcentagemCorrecaoMax/100) + DeadTime), rpm);
		}

		/// <summary>
		/// Define o tempo de injeção a partir da porcentagem do bico aberto com o valor de RPM e o número pulsos de acordo com a propriedade definida em <see cref="Pulsos"/>.
		/// </summary>
		public void SetTempoFromPorcentageRelativeTo(decimal porcentagemBicoAberto, ushort rpm)
		{
		    // This is the inverse of GetPercentageRelativeTo but ignores PorcentagemCorrecaoMax,
		    // so the two agree only when the correction is 0. A percentage of zero or less sets
		    // Tempo to 0.
		    Tempo = porcentagemBicoAberto > 0 ? CalcularTempoFromPorcentagem(porcentagemBicoAberto, rpm, Pulsos) - DeadTime : default(decimal);
		}

        /// <summary>
        /// Obtém a janela desta injeção com as informações do RPM e número pulsos de acordo com a propriedade definida em <see cref="Pulsos"/>.
        /// </summary>
        public decimal GetWindowRelativeTo(ushort rpm)
        {
            if (Tempo == default (decimal))
                return default (decimal);

            // Pulsos is not used here, unlike in the percentage calculation.
            return GetWindow(Tempo*(1 + PorcentagemCorrecaoMax/100) + DeadTime, rpm);
        }

        /// <summary>
        /// Define o tempo de injeção a partir da janela com o valor de RPM.
        /// </summary>
        public void SetTempoFromWindowRelativeTo(decimal janela, ushort rpm)
        {
		    Tempo = janela > 0 ? CalcularTempoFromWindow(janela, rpm) - DeadTime : default(decimal);
        }

        /// <summary>
        /// Valida o tempo de injeção de acordo com o RPM.
        /// O tempo de injeção definido nesta estrutura <see cref="TempoInjecao"/> será convertido em janela e porcentagem,
        /// onde a propriedades de <see cref="Pulsos"/> serão consideradas para o auxilio de conversão.
        /// </summary>
        /// <param name="rpm">O RPM do motor.</param>
        public ValidationError ValidateAgainst(ushort rpm)
		{
		    decimal newPorcentagem = GetPercentageRelativeTo(rpm);
            // The error check for 0 to 100% runs first. The 80% warning is returned only when
            // there is no error.
            return this.GetRangeValidationError(newPorcentagem, MinimoPorcentagem, MaximoPorcentagem, MinimoPorcentagem + 10, ErrorLevel.Error)
                   ?? this.GetRangeValidationError(newPorcentagem, MinimoPorcentagem, MaximoRecomendadoPorcentagem, MinimoPorcentagem + 10, ErrorLevel.Warning);
		}

        /// <summary>
        /// Calcula o tempo da injeção a partir de uma porcentagem, RPM e pulsos.
        /// </summary>
        public static decimal CalcularTempoFromPorcentagem(decimal porcentagemBicoAberto, ushort rpm, int pulsos)
        {
            if (rpm == 0)
                return 0;

            //1 min de cada 60000ms, dividido por rpm, * 2 pra stroke, x porcentagem bico aberto / 100, / pulsos que é a frequencia.
            return 1M/rpm*60*1000*2*porcentagemBicoAberto/100/pulsos;
        }

        /// <summary>
        /// Calcula a porcentagem a partir duma tempo de injeção.
        /// </summary>
        public static decimal GetPercentage(decimal tempoBicoAberto, ushort rpm)
        {
            if (rpm == 0) return 0;

            // The period covers two crank revolutions, 720°. At 3000 rpm it is 40 ms.
            decimal period = 1M/rpm*60*1000*2;
            return tempoBicoAberto*100/period;
        }

        /// <summary>
        /// Retorna um tempo de injeção a partir de uma porcentagem, um RPM e um número de pulsos.
        /// </summary>
		public TempoInjecao FromPorcentagem(byte porcentagemBicoAberto, ushort rpm, int pulsos)
		{
		    return new TempoInjecao(CalcularTempoFromPorcentagem(porcentagemBicoAberto, rpm, pulsos));
		}

        /// <summary>
        /// Calcula o tempo da injeção a partir de uma janela e RPM.
        /// </summary>
        public static decimal CalcularTempoFromWindow(decimal janela, ushort rpm)
        {
            if (rpm == 0)
                return 0;

            // Milliseconds per crank degree. At 6000 rpm this is 10 / 360 ms, so a window of 360°
            // gives 10 ms.
            decimal andarVirabrequimEmMS = 1M/rpm*60*1000/360;
            return (janela*andarVirabrequimEmMS);
        }

        /// <summary>
        /// Calcula a janela a partir do tempo de injeção.
        /// </summary>
        public static decimal GetWindow(decimal tempoBicoAberto, ushort rpm)
        {
            if (rpm == 0) return 0;

            decimal andarVirabrequimEmMS = 1M/rpm*60*1000;
            // Degrees per millisecond. It uses one 360° revolution, while the percentage uses two
            // revolutions.
            decimal janelaPorMiliSegundo = 360/andarVirabrequimEmMS;

            return tempoBicoAberto*janelaPorMiliSegundo;
        }

        /// <summary>
        /// Retorna um tempo de injeção a partir de uma uma janela e um RPM.
        /// </summary>
        public TempoInjecao FromWindow(decimal janela, ushort rpm)
        {
            return new TempoInjecao(CalcularTempoFromWindow(janela, rpm));
        }
	}
}
