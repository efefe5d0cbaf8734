using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using ValidationHelpers;
using ALMETO.Core.Resources.Strings;

namespace ALMETO.Core
{
    /// <summary>
    /// Indicates that a property is derived from at least one other property, and therefore
    /// does not need to be serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DerivedFieldAttribute : Attribute { }

    /// <summary>
    /// This class is intended to be used as a base class for any model class.
    /// </summary>
    [Serializable]
    public class ModelBase : NotificationObject, INotifyDataErrorInfo
    {
        #region Private Fields

        /// <summary>
        /// The errors associated with this <see cref="ModelBase"/> object.
        /// </summary>
        [NonSerialized]
        private CustomErrorsContainer<ValidationError> _errorsContainer;
        #endregion //Private Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelBase"/> class.
        /// </summary>
        public ModelBase()
        {
            // The same container setup is repeated after deserialization because the field is not
            // serialized.
            ErrorsContainer = new CustomErrorsContainer<ValidationError>(RaiseErrorsChanged);
        }
        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Gets the errors associated with this <see cref="ModelBase"/> object.
        /// </summary>
        /// <value>
        /// ValidationErrors container for this object.
        /// </value>
        public CustomErrorsContainer<ValidationError> ErrorsContainer
        {
            get { return _errorsContainer; }
            private set { _errorsContainer = value; }
        }
        #endregion //Properties

        #region INotifyDataErrorInfo Members

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire class.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Gets the errors for the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The validation errors for the property.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Gets the errors for the specified property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <returns>The validation errors for the property.</returns>
        public IEnumerable GetErrors<T>(Expression<Func<T>> propertyExpression)
        {
            string propertyName = PropertySupport.ExtractPropertyName(propertyExpression);
            return GetErrors(propertyName);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        [DerivedField]
        public bool HasErrors => ErrorsContainer.HasErrors;

        #endregion //INotifyDataErrorInfo Members

        #region Protected Methods

        #region Validation

        #region RaiseErrorsChanged

        /// <summary>
        /// Raises the <see cref="ErrorsChanged" /> event for the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaiseErrorsChanged(string propertyName)
        {
            DataErrorsChangedEventArgs args = new DataErrorsChangedEventArgs(propertyName);
            OnErrorsChanged(args);
            // OnErrorsChanged runs first so HasErrors is raised before subscribers to
            // ErrorsChanged see the event.
            if (ErrorsChanged != null)
                ErrorsChanged(this, args);
        }

        /// <summary>
        /// Raises the ErrorsChanged event.
        /// </summary>
        /// <param name="e">The <see cref="DataErrorsChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs e)
        {
            RaisePropertyChanged(() => HasErrors);
        }
        #endregion //RaiseErrorsChanged

        #region ValidateRange

        /// <summary>
        /// Validates that the given value falls within the minimum and maximum value ranges.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="value">The value to test.</param>
        /// <param name="minimum">The inclusive minimum.</param>
        /// <param name="maximum">The inclusive maximum.</param>
        /// <param name="recomendedMinimum">The recomended minimum.</param>
        /// <param name="recomendedMaximum">The recomended maximum.</param>
        /// <param name="def">The default value.</param>
        /// <param name="firstLevel">The level of the validation value not in the range minimum and maximum.</param>
        /// <param name="secondLevel">The level of the validation value not in the range recomendedminimum and recomendedmaximum.</param>
        /// <param name="aboveRangeErrorDesc">The error description if the value is above the (not inclusive) maximum.</param>
        /// <param name="belowRangeErrorDesc">The error description if the value is below the (not inclusive) minimum.</param>
        /// <param name="aboveRecomendedErrorDesc">The error description if the value is above the (not inclusive) maximum.</param>
        /// <param name="belowRecomendedErrorDesc">The error description if the value is below the (not inclusive) minimum.</param>
        protected void ValidateRange<T>(Expression<Func<T>> propertyExpression, T value, T minimum, T maximum, T recomendedMinimum, T recomendedMaximum, T def, ErrorLevel firstLevel, ErrorLevel secondLevel, string aboveRangeErrorDesc = null, string belowRangeErrorDesc = null, string aboveRecomendedErrorDesc = null, string belowRecomendedErrorDesc = null)
            where T : IComparable<T>
        {
            // Clearing first means a value back in range drops its old error; it also raises
            // ErrorsChanged even when nothing is set afterwards.
            ErrorsContainer.ClearErrors(propertyExpression);

            // The hard limits are checked first; the recommended range is checked only when the
            // value is within the hard limits, so a property holds at most one error. For example,
            // with limits -30..60 and recommended -20..50, a value of 70 gets the first level and
            // 55 gets the second.
            ValidationError error = GetRangeValidationError(value, minimum, maximum, def, firstLevel, aboveRangeErrorDesc, belowRangeErrorDesc);

            if (error == null)
                error = GetRangeValidationError(value, recomendedMinimum, recomendedMaximum, def, secondLevel, aboveRecomendedErrorDesc, belowRecomendedErrorDesc);

            if (error != null)
                ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError>() { error });
        }

        /// <summary>
        /// Validates that the given value falls within the minimum and maximum value ranges.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="value">The value to test.</param>
        /// <param name="minimum">The inclusive minimum.</param>
        /// <param name="maximum">The inclusive maximum.</param>
        /// <param name="def">The default value.</param>
        /// <param name="level">The level of the validation value not in the range minimum and maximum.</param>
        /// <param name="aboveRangeErrorDesc">The error description if the value is above the (not inclusive) maximum.</param>
        /// <param name="belowRangeErrorDesc">The error description if the value is below the (not inclusive) minimum.</param>
        protected void ValidateRange<T>(Expression<Func<T>> propertyExpression, T value, T minimum, T maximum, T def, ErrorLevel level, string aboveRangeErrorDesc = null, string belowRangeErrorDesc = null)
            where T : IComparable<T>
        {
            ErrorsContainer.ClearErrors(propertyExpression);

            ValidationError error = GetRangeValidationError(value, minimum, maximum, def, level, aboveRangeErrorDesc, belowRangeErrorDesc);

            if (error != null)
                ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError>() { error });
        }

        /// <summary>
        /// Returns null when the value is within minimum and maximum; otherwise the error carries
        /// the limits, the default and the offending value so the user interface can show them.
        /// </summary>
        protected RangeValidationError GetRangeValidationError<T>(T value, T minimum, T maximum, T def, ErrorLevel level, string aboveRangeErrorDesc = null, string belowRangeErrorDesc = null)
            where T : IComparable<T>
        {
            RangeValidationResult validationResult = ValidationFunctions.RangeValidation(value, minimum, maximum);

            if (!validationResult.HasErrors)
                return null;

            string errorDesc = null;
            switch (validationResult.RangeErrorKind)
            {
                case RangeValidationErrorKind.Above:
                    // A caller's description takes priority; the shared text is used only when
                    // none is given.
                    errorDesc = aboveRangeErrorDesc ?? ValidationStrings.AboveRangeErrorDescription;
                    break;
                case RangeValidationErrorKind.Below:
                    errorDesc = belowRangeErrorDesc ?? ValidationStrings.BelowRangeErrorDescription;
                    break;
            }

            return new RangeValidationError(level, errorDesc, minimum, maximum, def, value);
        }
        #endregion //ValidateRange

        #region ValidateChoice

        /// <summary>
        /// Validates the given value against the collection of valid choices.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <param name="value">The value to test.</param>
        /// <param name="choices">The valid choices.</param>
        /// <param name="level">The level.</param>
        /// <param name="comparer">The comparer.</param>
        protected void ValidateChoice<T>(Expression<Func<T>> propertyExpression, T value, IEnumerable<T> choices, ErrorLevel level, IEqualityComparer<T> comparer = null)
        {
            ErrorsContainer.ClearErrors(propertyExpression);

            ValidationError error = GetChoiceValidationError(value, choices, level, comparer);

            if (error != null)
                ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError>() { error });
        }

        protected ChoiceValidationError GetChoiceValidationError<T>(T value, IEnumerable<T> choices, ErrorLevel level, IEqualityComparer<T> comparer = null)
        {
            // Choices are materialized once so a lazy sequence is not enumerated twice, once to
            // validate and once to store in the error.
            var materializedChoices = choices as T[] ?? choices.ToArray();
            ValidationResult validationResult = ValidationFunctions.ChoiceValidation(value, materializedChoices, comparer);

            ChoiceValidationError error = null;
            if (validationResult.HasErrors)
                error = new ChoiceValidationError(level, ValidationStrings.InvalidChoiceErrorDescription, value, materializedChoices);

            return error;
        }
        #endregion //ValidateChoice

        #region ValidateEnum

        /// <summary>
        /// Validates the given value falls within the the valid values of the given enum.
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value">The value to test.</param>
        /// <param name="level">The error level.</param>
        protected ValidationError ValidateEnum<TEnum>(Expression<Func<TEnum>> propertyExpression, TEnum value, ErrorLevel level)
        {
            ErrorsContainer.ClearErrors(propertyExpression);

            ValidationError error = GetEnumValidationError(value, level);

            if (error != null)
                ErrorsContainer.SetErrors(propertyExpression, new Collection<ValidationError>() { error });

            return error;
        }

        protected ValidationError GetEnumValidationError<TEnum>(TEnum value, ErrorLevel level)
        {
            // The error lists every declared value of the enum as the valid choices.
            ValidationResult validationResult = ValidationFunctions.EnumValidation<TEnum>(value);

            ValidationError error = null;
            if (validationResult.HasErrors)
                error = new ChoiceValidationError(level, ValidationStrings.InvalidChoiceErrorDescription, value, Enum.GetValues(typeof(TEnum)));

            return error;
        }
        #endregion //ValidateEnum

        #endregion //Validation

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void RaisePropertyChanged(string propertyName)
        {
            // OnPropertyChanged lets derived models react to any change without overriding the
            // Prism method.
            base.RaisePropertyChanged(propertyName);
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// Error state is not serialized, so a deserialized model starts with no errors and a fresh
        /// container bound to this instance.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext c)
        {
            ErrorsContainer = new CustomErrorsContainer<ValidationError>(RaiseErrorsChanged);
        }

        #endregion //Protected Methods

        /// <summary>
        /// Adds one error to those already held for the property instead of replacing them; the
        /// list is copied so the stored list is not changed in place.
        /// </summary>
        public void AppendError(string property, ValidationError error)
        {
            List<ValidationError> errors = new List<ValidationError>(ErrorsContainer.GetErrors(property)) { error };

            ErrorsContainer.SetErrors(property, errors);
        }
    }
}
