using System;

namespace ALMETO.Core
{
    /// <summary>
    /// Represents a <see cref="IOperable"/> pwm.
    /// </summary>
    [Serializable]
    public class PWM : ModelBase, IOperable, IEquatable<PWM>
    {
        public const byte DefDuty = 0;
        public const byte MaxDuty = 100;
        public const byte MinDuty = 0;

        #region Private Fields

        private byte _duty;
        #endregion //Private Fields

        #region Properties
        /// <summary>
        /// Gets or sets the duty of this pwm.
        /// </summary>
        /// <value>
        /// The duty value.
        /// </value>
        public byte Duty
        {
            get => _duty;
            set
            {
                if (_duty == value)
                    return;

                _duty = value;

                // Validate range
                ValidateRange(() => Duty, Duty, MinDuty, MaxDuty, DefDuty, ValidationHelpers.ErrorLevel.Error);

                RaisePropertyChanged(nameof(Duty));
                // Value mirrors Duty, so both are raised to keep bindings on either in step.
                RaisePropertyChanged(nameof(Value));
            }
        }
        #endregion //Properties

        #region IOperable Members

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public decimal Value
        {
            get => Duty;
            // Clamps to 0..255 before the cast so an out-of-range decimal cannot overflow the
            // byte; values from 101 to 255 still pass through and are reported by Duty's
            // validation.
            set
            {
                var val = value;
                if (val > byte.MaxValue)
                    val = byte.MaxValue;
                else if (val < 0)
                    val = 0;
                // Math.Round on decimals rounds halves to even, so 2.5 becomes 2 and 3.5 becomes
                // 4.
                Duty = (byte)Math.Round(val);
            }
        }

        /// <summary>
        /// Gets the step.
        /// </summary>
        /// <value>
        /// The step.
        /// </value>
        public decimal Step => 1;

        /// <summary>
        /// Gets the medium step.
        /// </summary>
        /// <value>
        /// The medium step.
        /// </value>
        public decimal MediumStep => 5;

        /// <summary>
        /// Gets the high step.
        /// </summary>
        /// <value>
        /// The high step.
        /// </value>
        public decimal HighStep => 10;

        /// <summary>
        /// Gets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        public decimal Maximo => MaxDuty;

        /// <summary>
        /// Gets the mimimum.
        /// </summary>
        /// <value>
        /// The mimimum.
        /// </value>
        public decimal Minimo => MinDuty;
        #endregion //IOperable Members

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString() => Duty.ToString();

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(PWM other) => other?.Duty == Duty;
    }

}
