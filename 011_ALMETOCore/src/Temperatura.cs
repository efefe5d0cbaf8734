/*
 * Holds a temperature in degrees whose allowed range depends on the selected unit: -20 to 180 for
 * Celsius and -4 to 356 for Fahrenheit. Changing the unit does not convert the stored number; it
 * only revalidates that number against the other range. Value, the step sizes and the limits
 * expose it through IOperable.
 */
using System;
using ValidationHelpers;

namespace ALMETO.Core
{
	/// <summary>
	/// Representa uma temperatura em grau Celsius ou Fahrenheit
	/// </summary>
    [Serializable]
	public class Temperatura : ModelBase, IOperable, IEquatable<Temperatura>
	{
        /// <summary>
        /// Valores que determinam as unidades que a temperatura pode estar lendo.
        /// </summary>
        public enum Unit
        {
            /// <summary>
            /// Celsius
            /// </summary>
            Celsius,
            /// <summary>
            /// Farenheit
            /// </summary>
            Farenheit
        };

	    /// <summary>
	    /// Temperatura padrão 0°C
	    /// </summary>
	    public static readonly decimal DefaultGraus = Decimal.Zero;

	    /// <summary>
	    /// 180
	    /// </summary>
	    public static readonly decimal MaximoGrausCelsius = 180;

	    /// <summary>
	    /// -20
	    /// </summary>
	    public static readonly decimal MinimoGrausCelsius = -20;

	    /// <summary>
	    /// 356
	    /// </summary>
	    public static readonly decimal MaximoGrausFarenheit = 356;

	    /// <summary>
	    /// -4
	    /// </summary>
	    public static readonly decimal MinimoGrausFarenheit = -4;

        private decimal _graus;
        /// <summary>
        /// Starts as Celsius, the enum's first member, so a new instance uses the Celsius range.
        /// </summary>
        private Unit _unit;

	    /// <inheritdoc />
	    public Temperatura() { }

	    /// <inheritdoc />
	    public Temperatura(decimal graus)
		    : this()
	    {
		    Graus = graus;
	    }

		public decimal Graus
		{
			get { return _graus; }
			set
			{
				// Equal values return before validation and notification, so new Temperatura(0)
				// never validates; 0 is inside both ranges.
				if (_graus == value)
					return;

				_graus = value;
				ValidateGraus();
				RaisePropertyChanged(() => Graus);
				RaisePropertyChanged(() => Value);
			}
		}

		public Unit ValueUnit
		{
			get { return _unit; }
			set
			{
				if (_unit == value)
					return;

				_unit = value;
				// Example: 200 fails the Celsius ceiling of 180, and switching to Fahrenheit keeps
				// 200 and revalidates it within -4 to 356.
				ValidateGraus();
				RaisePropertyChanged(() => ValueUnit);
			}
		}

		public decimal Value
		{
			get { return Graus; }
			set { Graus = value; }
		}

		public decimal Step
		{
			get { return 1M; }
		}

		public decimal MediumStep
		{
			get{ return 10M; }
		}

		public decimal HighStep
		{
            get { return 20M; }
		}

		public decimal Maximo
		{
			get
			{
				switch (ValueUnit)
				{
					case Unit.Celsius:
						return MaximoGrausCelsius;
					// Any unit other than Celsius takes the Fahrenheit limits.
					default:
						return MaximoGrausFarenheit;
				}
			}
		}

		public decimal Minimo
		{
			get
			{
				switch (ValueUnit)
				{
					case Unit.Celsius:
						return MinimoGrausCelsius;
					default:
						return MinimoGrausFarenheit;
				}
			}
		}

		private void ValidateGraus()
		{
			this.ValidateRange(() => Graus, Graus, Minimo, Maximo, DefaultGraus, ErrorLevel.Error);
		}

	    /// <inheritdoc />
	    public bool Equals(Temperatura other)
	    {
	        // Compares only the number, not the unit, so 100 Celsius equals 100 Fahrenheit; a null
	        // other lifts to null and compares false.
	        return other?.Graus == Graus;
	    }
	}
}
