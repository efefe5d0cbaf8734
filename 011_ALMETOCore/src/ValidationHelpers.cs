using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ValidationHelpers
{
    public enum ErrorLevel
    {
        Error,
        Warning
    }

    public enum RangeValidationErrorKind
    {
        Above,
        Below
    }

    /// <summary>
    /// An error found by validation: how serious it is and the text shown to the user.
    /// </summary>
    [Serializable]
    public class ValidationError
    {
        public ValidationError(ErrorLevel level, string description)
        {
            Level = level;
            Description = description;
        }

        public ErrorLevel Level { get; }

        public string Description { get; }

        public override string ToString() => Description;
    }

    /// <summary>
    /// A value outside its limits, with the limits, the default and the value itself.
    /// </summary>
    [Serializable]
    public class RangeValidationError : ValidationError
    {
        public RangeValidationError(ErrorLevel level, string description, object minimum, object maximum, object def, object value)
            : base(level, description)
        {
            Minimum = minimum;
            Maximum = maximum;
            Default = def;
            Value = value;
        }

        public object Minimum { get; }

        public object Maximum { get; }

        public object Default { get; }

        public object Value { get; }
    }

    /// <summary>
    /// A value that is none of the valid choices, with the value and the choices.
    /// </summary>
    [Serializable]
    public class ChoiceValidationError : ValidationError
    {
        public ChoiceValidationError(ErrorLevel level, string description, object value, IEnumerable choices)
            : base(level, description)
        {
            Value = value;
            Choices = choices;
        }

        public object Value { get; }

        public IEnumerable Choices { get; }
    }

    public class ValidationResult
    {
        public ValidationResult(bool hasErrors)
        {
            HasErrors = hasErrors;
        }

        public bool HasErrors { get; }
    }

    public class RangeValidationResult : ValidationResult
    {
        public RangeValidationResult() : base(false) { }

        public RangeValidationResult(RangeValidationErrorKind rangeErrorKind) : base(true)
        {
            RangeErrorKind = rangeErrorKind;
        }

        /// <summary>
        /// Which side of the range the value fell on; meaningful only when HasErrors is true.
        /// </summary>
        public RangeValidationErrorKind RangeErrorKind { get; }
    }

    public static class ValidationFunctions
    {
        /// <summary>
        /// Both limits are inclusive.
        /// </summary>
        public static RangeValidationResult RangeValidation<T>(T value, T minimum, T maximum)
            where T : IComparable<T>
        {
            if (value.CompareTo(maximum) > 0)
                return new RangeValidationResult(RangeValidationErrorKind.Above);

            if (value.CompareTo(minimum) < 0)
                return new RangeValidationResult(RangeValidationErrorKind.Below);

            return new RangeValidationResult();
        }

        /// <summary>
        /// Valid when the value equals one of the choices; the default comparer is used when none
        /// is given.
        /// </summary>
        public static ValidationResult ChoiceValidation<T>(T value, IEnumerable<T> choices, IEqualityComparer<T> comparer = null)
        {
            return new ValidationResult(!choices.Contains(value, comparer ?? EqualityComparer<T>.Default));
        }

        /// <summary>
        /// Valid when the value is one of the enum's declared values.
        /// </summary>
        public static ValidationResult EnumValidation<TEnum>(TEnum value)
        {
            return new ValidationResult(!Enum.IsDefined(typeof(TEnum), value));
        }
    }
}
