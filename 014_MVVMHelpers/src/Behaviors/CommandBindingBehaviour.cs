using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace MVVMHelpers.Behaviors
{
    /// <summary>
    /// Behavior to handle commands executed on views
    /// </summary>
    /// <remarks>
    /// Use in Xaml:
    ///  <ListView DataContext = "{Binding}" >
    ///          <i:Interaction.Behaviors>
    ///              <behaviors:CommandBindingBehaviour RoutedCommand="ApplicationCommands.Open" Command="{Binding OpenFileCommand}"/>
    ///          </i:Interaction.Behaviors>
    ///  </ListView>
    /// "System.Windows.Interactivity" from Blend is required
    /// </remarks>
    public class CommandBindingBehaviour : Behavior<UIElement>
    {
        /// <summary>
        /// Kept so the same binding instance can be removed when detaching.
        /// </summary>
        CommandBinding _commandBinding;

        /// <summary>
        /// Command
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandBindingBehaviour));

        /// <summary>
        /// Command to execute
        /// </summary>
        public RoutedCommand RoutedCommand { get; set; }

        /// <summary>
        /// Command
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Binding command - Initialization
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // RoutedCommand must be set before attaching; the binding is created once and does not
            // follow later changes to it.
            this._commandBinding = new CommandBinding(RoutedCommand, CommandExecuted, CommandCanExecute);
            this.AssociatedObject.CommandBindings.Add(this._commandBinding);
        }

        /// <summary>
        /// Deattach stuff
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Remove needs the same CommandBinding object that was added.
            this.AssociatedObject.CommandBindings.Remove(this._commandBinding);
            this._commandBinding = null;
        }

        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With no Command, CanExecute stays at its default of false, so the routed command is
            // disabled.
            if (this.Command != null)
            {
                e.CanExecute = this.Command.CanExecute(e.Parameter);
            }
        }

        private void CommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed command's parameter is passed on unchanged.
            if (this.Command != null)
            {
                this.Command.Execute(e.Parameter);
            }
        }

    }
}
