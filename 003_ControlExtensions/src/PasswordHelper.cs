/*
 * Lets a PasswordBox's Password be data-bound through the attached Password property, and can
 * select all of its text when it gets focus. Setting Attach to true subscribes PasswordChanged,
 * which copies what the user types into the attached Password property. A change to that property
 * in turn writes its value into the box. The private IsUpdating flag is set only around that copy.
 * It keeps the change callback from writing the same text back into the box while the user is
 * typing.
 */
using System.Windows;
using System.Windows.Controls;

namespace ControlExtensions
{
	public static class PasswordHelper
	{
		/// <summary>
		/// Defaults to an empty string. The change callback casts its target straight to
		/// PasswordBox, so this property is meant only for PasswordBox targets.
		/// </summary>
		public static readonly DependencyProperty PasswordProperty =
				DependencyProperty.RegisterAttached("Password",
				typeof(string), typeof(PasswordHelper),
				new FrameworkPropertyMetadata(string.Empty,
					OnPasswordPropertyChanged));

		/// <summary>
		/// Going from false to true subscribes the box's PasswordChanged, and going from true to
		/// false unsubscribes it. Targets that are not a PasswordBox are ignored.
		/// </summary>
		public static readonly DependencyProperty AttachProperty =
				DependencyProperty.RegisterAttached(
				"Attach", typeof(bool), typeof(PasswordHelper),
				new PropertyMetadata(false, Attach));

		/// <summary>
		/// A per-box flag that is true only while PasswordChanged is copying the box's text into
		/// Password.
		/// </summary>
		private static readonly DependencyProperty IsUpdatingProperty =
				DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));

		public static void SetAttach(DependencyObject dp, bool value)
		{
			dp.SetValue(AttachProperty, value);
		}

		public static bool GetAttach(DependencyObject dp)
		{
			return (bool)dp.GetValue(AttachProperty);
		}

		public static string GetPassword(DependencyObject dp)
		{
			return (string)dp.GetValue(PasswordProperty);
		}

		public static void SetPassword(DependencyObject dp, string value)
		{
			dp.SetValue(PasswordProperty, value);
		}

		private static bool GetIsUpdating(DependencyObject dp)
		{
			return (bool)dp.GetValue(IsUpdatingProperty);
		}

		private static void SetIsUpdating(DependencyObject dp, bool value)
		{
			dp.SetValue(IsUpdatingProperty, value);
		}

		/// <summary>
		/// Unsubscribes first and resubscribes last, so the handler ends up attached exactly once
		/// and assigning Password here triggers no copy back into the property. When the change
		/// came from typing, IsUpdating is true, and the box, which already holds the text, is left
		/// alone.
		/// </summary>
		private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			PasswordBox passwordBox = (PasswordBox)sender;
			passwordBox.PasswordChanged -= PasswordChanged;

			if (!GetIsUpdating(passwordBox))
			{
				passwordBox.Password = (string)e.NewValue;
			}
			passwordBox.PasswordChanged += PasswordChanged;
		}

		private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var passwordBox = sender as PasswordBox;

			if (passwordBox == null)
				return;

			if ((bool)e.OldValue)
			{
				passwordBox.PasswordChanged -= PasswordChanged;
			}

			if ((bool)e.NewValue)
			{
				passwordBox.PasswordChanged += PasswordChanged;
			}
		}

		/// <summary>
		/// The flag brackets SetPassword because OnPasswordPropertyChanged runs inside that call.
		/// It must see IsUpdating as true, or it would write the text back into the box.
		/// </summary>
		private static void PasswordChanged(object sender, RoutedEventArgs e)
		{
			var passwordBox = (PasswordBox)sender;
			SetIsUpdating(passwordBox, true);
			SetPassword(passwordBox, passwordBox.Password);
			SetIsUpdating(passwordBox, false);
		}

		public static readonly DependencyProperty SelectAllOnFocusProperty =
				DependencyProperty.RegisterAttached(
				"SelectAllOnFocus", typeof(bool), typeof(PasswordHelper),
				new PropertyMetadata(false, OnSelectAllOnFocusChanged));

		public static bool GetSelectAllOnFocus(PasswordBox target)
		{
			return (bool)target.GetValue(SelectAllOnFocusProperty);
		}

		public static void SetSelectAllOnFocus(PasswordBox target, bool value)
		{
			target.SetValue(SelectAllOnFocusProperty, value);
		}

		private static void OnSelectAllOnFocusChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var passwordBox = (PasswordBox)d;

			// True adds the GotFocus handler and false removes it.
			if ((bool)e.NewValue)
				passwordBox.GotFocus += OnPasswordBoxGotFocus;
			else
				passwordBox.GotFocus -= OnPasswordBoxGotFocus;
		}

		private static void OnPasswordBoxGotFocus(object sender, RoutedEventArgs e)
		{
			var passwordBox = (PasswordBox)sender;
			passwordBox.SelectAll();
		}
	}
}
