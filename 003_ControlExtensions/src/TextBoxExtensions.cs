/*
 * Adds two attached flags to TextBox. One selects all of the text each time the box gets focus.
 * The other puts the caret after the last character once the box has loaded. Each flag's change
 * callback adds its handler when the flag is set to true and removes it when the flag is set to
 * false.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions
{
	public class TextBoxExtensions : DependencyObject
	{
		public static readonly DependencyProperty SelectAllOnFocusProperty =
				DependencyProperty.RegisterAttached("SelectAllOnFocus",
				typeof(bool),
				typeof(TextBoxExtensions),
				new FrameworkPropertyMetadata(false, OnSelectAllOnFocusChanged));

		/// <summary>
		/// Expects a TextBox target, since the result of the as-cast is used without a check.
		/// </summary>
		private static void OnSelectAllOnFocusChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
		{
			if ((bool)args.NewValue)
				(target as TextBox).GotFocus += OnTextBoxGotFocus;
			else
				(target as TextBox).GotFocus -= OnTextBoxGotFocus;
		}

		private static void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
		{
			var target = (sender as TextBox);
			target.SelectAll();
		}

		public static bool GetSelectAllOnFocus(TextBox target)
		{
			return (bool)target.GetValue(SelectAllOnFocusProperty);
		}

		public static void SetSelectAllOnFocus(TextBox target, bool value)
		{
			target.SetValue(SelectAllOnFocusProperty, value);
		}

		public static readonly DependencyProperty CarretAtLastPositionOnFocusProperty =
				DependencyProperty.RegisterAttached("CarretAtLastPositionOnFocus",
				typeof(bool),
				typeof(TextBoxExtensions),
				new FrameworkPropertyMetadata(false, OnCarretAtLastPositionOnFocusChanged));

		/// <summary>
		/// Hooks Loaded rather than GotFocus, so the caret is moved each time the box loads, not
		/// each time it is focused.
		/// </summary>
		private static void OnCarretAtLastPositionOnFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue)
				(d as TextBox).Loaded += OnTextBoxLoaded;
			else
				(d as TextBox).Loaded -= OnTextBoxLoaded;
		}

		/// <summary>
		/// Setting SelectionStart to Text.Length places the caret after the last character. For the
		/// text "abc", it becomes 3.
		/// </summary>
		private static void OnTextBoxLoaded(object sender, RoutedEventArgs e)
		{
			var textBox = sender as TextBox;
			textBox.SelectionStart = textBox.Text.Length;
		}

		public static bool GetCarretAtLastPositionOnFocus(TextBox target)
		{
			return (bool)target.GetValue(CarretAtLastPositionOnFocusProperty);
		}

		public static void SetCarretAtLastPositionOnFocus(TextBox target, bool value)
		{
			target.SetValue(CarretAtLastPositionOnFocusProperty, value);
		}
	}
}
