using ALMETO.Core.Resources.Strings;
using ValidationHelpers;
using System;

namespace ALMETO.Core
{
    /// <summary>
    /// A representation of rotations per minute.
    /// </summary>
    [Serializable]
    public class RPM : ModelBase, IOperable, IEquatable<RPM>
    {
        public const ushort DefaultRotacao = 400;
        public const ushort MaximoRotacao = 20000;
        public const ushort MinimoRotacao = 0;
        public const ushort MaximoRecomendadoRotacao = 20000;

        #region Private Fields

        /// <summary>
        /// Starts at the default without going through the setter, so a new instance has no
        /// validation errors.
        /// </summary>
        private ushort _rotacoes = DefaultRotacao;
        #endregion //Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RPM" /> class.
        /// </summary>
        public RPM() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPM" /> class.
        /// </summary>
        /// <param name="rotacoes">The rotacoes.</param>
        public RPM(ushort rotacoes)
        {
            Rotacoes = rotacoes;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RPM"/> class.
        /// </summary>
        /// <param name="rotacoes">The rotacoes.</param>
        /// <param name="minutos">The minutos.</param>
        public RPM(ushort rotacoes, decimal minutos) : this(GetRotacoes(rotacoes, minutos)) { }
        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the rotacoes.
        /// </summary>
        /// <value>
        /// The rotacoes.
        /// </value>
        public ushort Rotacoes
        {
            get => _rotacoes;
            set
            {
                if (_rotacoes == value)
                    return;

                _rotacoes = value;
                // Hard and recommended ranges are the same here, so only the Error level can ever
                // be produced; the second level passed is the enum's default.
                ValidateRange(() => Rotacoes, Rotacoes, MinimoRotacao, MaximoRotacao, MinimoRotacao, MaximoRecomendadoRotacao, DefaultRotacao, ErrorLevel.Error, default(ErrorLevel));

                RaisePropertyChanged(() => Rotacoes);
                // Value mirrors Rotacoes, so both are raised together.
                RaisePropertyChanged(() => Value);
            }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Gets the periodo.
        /// </summary>
        /// <returns>The periodo.</returns>
        public decimal GetPeriodo() => GetPeriodo(_rotacoes);

        /// <summary>
        /// Gets the rotacoes in the specified period.
        /// </summary>
        /// <param name="minutos"></param>
        /// <returns></returns>
        public decimal GetRotacoesIn(decimal minutos) => Rotacoes * minutos;

        /// <summary>
        /// Gets the periodo.
        /// </summary>
        /// <param name="rpm">The rpm.</param>
        /// <returns>The periodo.</returns>
        public static decimal GetPeriodo(ushort rpm) => 1m / rpm;

        /// <summary>
        /// The cast truncates and does not check for overflow, so a quotient past 65535 wraps
        /// around; zero minutes throws.
        /// </summary>
        public static ushort GetRotacoes(ushort rpm, decimal minutos) => (ushort)(rpm / minutos);

        /// <summary>
        /// One rotation over the given period, so a period of 0.001 minutes gives 1000 RPM; periods
        /// over one minute truncate to 0.
        /// </summary>
        public static RPM FromPeriodo(decimal minutos) => new RPM(1, minutos);
        #endregion //Methods

        #region IOperable Members
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public decimal Value
        {
            get => Rotacoes;
            set
            {
                var val = value;
                if (val > ushort.MaxValue)
                    val = ushort.MaxValue;
                else if (val < 0)
                    val = 0;
                // Clamped to the ushort range before the cast; halves round to even, as with
                // Math.Round on decimals.
                Rotacoes = (ushort)Math.Round(val);
            }
        }

        /// <summary>
        /// Gets the step.
        /// </summary>
        /// <value>
        /// The step.
        /// </value>
        public decimal Step => 100m;

        /// <summary>
        /// Gets the medium step.
        /// </summary>
        /// <value>
        /// The medium step.
        /// </value>
        public decimal MediumStep => 1000m;

        /// <summary>
        /// Gets the high step.
        /// </summary>
        /// <value>
        /// The high step.
        /// </value>
        public decimal HighStep => 1000m;

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public decimal Maximo => MaximoRotacao;

        /// <summary>
        /// Gets the mimimum.
        /// </summary>
        /// <value>
        /// The mimimum.
        /// </value>
        public decimal Minimo => MinimoRotacao;
        #endregion //IOperable Members

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString() => Rotacoes.ToString();

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(RPM other) => other?.Rotacoes == Rotacoes;
    }
}
