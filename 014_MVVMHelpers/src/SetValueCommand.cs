using Almeto.Extensions;
using System;
using System.Windows;
using System.Windows.Input;

namespace MVVMHelpers
{
    /// <summary>
    /// Command to set value for object
    /// </summary>
   public class SetValueCommand : DependencyObject, ICommand
    {
        /// <summary>
        /// Initalization of the command binding
        /// </summary>
        public SetValueCommand()
        {
        }

        /// <summary>
        /// Source
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(object), typeof(SetValueCommand), new PropertyMetadata(null, OnSourceChanged));

        /// <summary>
        /// Source object for set value
        /// </summary>
        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Changing Source re-evaluates CanExecute, so bound controls enable or disable as soon as
        /// the target object changes.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetValueCommand command = d as SetValueCommand;
            command.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Property
        /// </summary>
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.Register("Property", typeof(string), typeof(SetValueCommand), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Property name for value set
        /// </summary>
        public string Property
        {
            get { return (string)GetValue(PropertyProperty); }
            set { SetValue(PropertyProperty, value); }
        }

        /// <summary>
        /// A new property name can make the command executable or not, so CanExecute is
        /// re-evaluated here too.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetValueCommand command = d as SetValueCommand;
            command.RaiseCanExecuteChanged();
        }


        #region ICommand

        /// <summary>
        /// This event can be used for descendants
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Updates command status
        /// </summary>
        protected void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Executable only when Source is set and has a property named by Property; the parameter
        /// plays no part in the check.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return Source != null && Source.HasProperty(Property);
        }

        /// <summary>
        /// Set value to source
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // The check is repeated because Execute can be called directly, without a prior
            // CanExecute call.
            if (CanExecute(parameter))
            {
                // The command parameter becomes the new value of the named property on Source.
                Source.SetPropertyValue<object>(Property, parameter);
                Source.GetPropertyValueOrDefault<object>(Property);
            }
        }

        #endregion
    }
}
