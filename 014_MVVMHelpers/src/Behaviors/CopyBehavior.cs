using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Behavior for copy command (copy to clipboard)
    /// </summary>
    public class CopyBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// Created once in the constructor, so the same instance is added on attach and removed on
        /// detach.
        /// </summary>
        CommandBinding _copyCommand;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CopyBehavior()
        {
            _copyCommand = new CommandBinding(ApplicationCommands.Copy, this.CopyExecuted, this.CopyCanExecute);
        }

        /// <summary>
        /// Associates behavior to this command
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.CommandBindings.Add(this._copyCommand);
        }

        /// <summary>
        /// Removes behavior from command
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.CommandBindings.Remove(this._copyCommand);
        }

        private void CopyCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            String format = this.DefaultDataFormat;
            object data = this.CopyData;
            var dataFactory = this.DataObjectFactory;
            if (dataFactory != null)
            {
                // When a factory is set, it alone decides availability from CopyData and
                // DefaultDataFormat.
                e.CanExecute = dataFactory.CanCreateIDataObject(data, format);
            }
            else
            {
                // Without a factory, Copy is enabled whenever there is CopyData to copy.
                e.CanExecute = data != null;
            }
        }

        private void CopyExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            String format = this.DefaultDataFormat;
            object data = this.CopyData;
            var dataFactory = this.DataObjectFactory;
            if (dataFactory != null)
            {
                // The factory builds the whole clipboard object, so it controls which formats are
                // offered.
                Clipboard.SetDataObject(dataFactory.CreateIDataObject(data, format));
            }
            else
            {
                // Without a factory, CopyData is stored under a format named after its own type
                // and DefaultDataFormat is not used; CopyData must not be null here.
                DataObject dataObject = new DataObject();
                dataObject.SetData(data);
                Clipboard.SetDataObject(dataObject);
            }
        }


        /// <summary>
        /// Defines the Data dependency property
        /// </summary>
        public static readonly DependencyProperty CopyDataProperty =
            DependencyProperty.Register("CopyData", typeof(object), typeof(CopyBehavior));

        /// <summary>
        /// Defines the DefaultDataFormat dependency property
        /// </summary>
        public static readonly DependencyProperty DefaultDataFormatProperty =
            DependencyProperty.Register("DefaultDataFormat", typeof(String), typeof(CopyBehavior));

        /// <summary>
        /// Defines the DataObjectFactory dependency property
        /// </summary>
        public static readonly DependencyProperty DataObjectFactoryProperty =
            DependencyProperty.Register("DataObjectFactory", typeof(IDataObjectFactory), typeof(CopyBehavior));

        /// <summary>
        /// Data to copy
        /// </summary>
        public object CopyData
        {
            get { return GetValue(CopyDataProperty); }
            set { SetValue(CopyDataProperty, value); }
        }

        /// <summary>
        /// Datafromat to use when copying
        /// </summary>
        public String DefaultDataFormat
        {
            get { return (String)GetValue(DefaultDataFormatProperty); }
            set { SetValue(DefaultDataFormatProperty, value); }
        }

        /// <summary>
        /// Optional Data Object Factory used for the copy
        /// </summary>
        public IDataObjectFactory DataObjectFactory
        {
            get { return (IDataObjectFactory)GetValue(DataObjectFactoryProperty); }
            set { SetValue(DataObjectFactoryProperty, value); }
        }


    }
}
