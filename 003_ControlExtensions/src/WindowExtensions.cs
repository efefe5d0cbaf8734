/*
 * Lets XAML attach commands to a Window's Closed and Closing events, and place the window inside
 * the screen work area by alignment and margin. Each command property keeps its window event
 * subscribed while a non-null command is set. The three position properties share
 * UpdateWindowHorizontalAlignment and UpdateWindowVerticalAlignment. A change is applied at once
 * if the window is loaded; otherwise a one-shot Loaded handler applies it, because the placement
 * reads ActualWidth and ActualHeight, which come from layout. WindowMargin re-runs both axes,
 * while each alignment property re-runs only its own axis with the current margin.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Almeto.Extensions;

namespace ControlExtensions
{
	public class WindowExtensions : DependencyObject
	{
		/// <summary>
		/// After the window has closed, the command is executed with a null parameter, provided
		/// CanExecute(null) allows it.
		/// </summary>
		public static readonly DependencyProperty CloseCommandProperty =
			DependencyProperty.RegisterAttached("CloseCommand",
			typeof(ICommand),
			typeof(WindowExtensions),
			new UIPropertyMetadata(null, OnCloseCommandChanged));

		/// <summary>
		/// Subscribes Closed when a command is set and unsubscribes when it is cleared to null. The
		/// target must be a Window.
		/// </summary>
		static void OnCloseCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var window = d as Window;

			if (e.NewValue != null)
				window.Closed += OnWindowClosed;
			else
				window.Closed -= OnWindowClosed;
		}

		/// <summary>
		/// Reads the command at close time, so whatever value is current then is the one that runs.
		/// </summary>
		static void OnWindowClosed(object sender, System.EventArgs e)
		{
			var command = GetCloseCommand(sender as Window);

			if (command != null && command.CanExecute(null))
				command.Execute(null);
		}

		public static ICommand GetCloseCommand(Window target)
		{
			return target.GetValue(CloseCommandProperty) as ICommand;
		}

		public static void SetCloseCommand(Window target, ICommand value)
		{
			target.SetValue(CloseCommandProperty, value);
		}

		public static readonly DependencyProperty ClosingCommandProperty =
			DependencyProperty.RegisterAttached("ClosingCommand",
			typeof(ICommand),
			typeof(WindowExtensions),
			new UIPropertyMetadata(null, OnClosingCommandChanged));

		static void OnClosingCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var window = d as Window;

			if (e.NewValue != null)
				window.Closing += OnWindowClosing;
			else
				window.Closing -= OnWindowClosing;
		}

		/// <summary>
		/// The closing command acts as a gate. The window closes only if the command exists and
		/// CanExecute(null) returns true, in which case the command is executed. Otherwise Closing
		/// is cancelled and the window stays open.
		/// </summary>
		static void OnWindowClosing(object sender, CancelEventArgs e)
		{
			var command = GetClosingCommand(sender as Window);

			if (command != null && command.CanExecute(null))
				command.Execute(null);
			else
				e.Cancel = true;
		}

		public static ICommand GetClosingCommand(Window target)
		{
			return target.GetValue(ClosingCommandProperty) as ICommand;
		}

		public static void SetClosingCommand(Window target, ICommand value)
		{
			target.SetValue(ClosingCommandProperty, value);
		}

		#region Window Position

		/// <summary>
		/// Only the Left, Right, Top and Bottom of this nullable Thickness are used, as distances
		/// from the work-area edges. Null counts as zero on every side.
		/// </summary>
		public static readonly DependencyProperty WindowMarginProperty =
			DependencyProperty.RegisterAttached("WindowMargin",
			typeof(Thickness?),
			typeof(WindowExtensions),
			new UIPropertyMetadata(null, OnWindowMarginChanged));

		/// <summary>
		/// Before the window loads, this defers to OnWindowLoaded_WindowMargin, which reads the
		/// property again at load time so the latest value is used.
		/// </summary>
		static void OnWindowMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var w = (Window)d;
			var m = e.NewValue as Thickness?;

			if (w.IsLoaded)
			{
				UpdateMargin(w, m);
			}
			else
			{
				w.Loaded += OnWindowLoaded_WindowMargin;
			}
		}

		/// <summary>
		/// Reapplies both axes with the stored alignments. An axis whose alignment is null is left
		/// untouched, so a margin on its own moves nothing.
		/// </summary>
		static void UpdateMargin(Window w, Thickness? m)
		{
			UpdateWindowHorizontalAlignment(w, GetWindowHorizontalAlignment(w), m);
			UpdateWindowVerticalAlignment(w, GetWindowVerticalAlignment(w), m);
		}

		/// <summary>
		/// Removes itself so that it places the window once for each subscription.
		/// </summary>
		static void OnWindowLoaded_WindowMargin(object sender, RoutedEventArgs e)
		{
			var w = (Window)sender;
			w.Loaded -= OnWindowLoaded_WindowMargin;
			UpdateMargin(w, GetWindowMargin(w));
		}

		public static Thickness? GetWindowMargin(Window target)
		{
			return (Thickness?)target.GetValue(WindowMarginProperty);
		}

		public static void SetWindowMargin(Window target, Thickness? value)
		{
			target.SetValue(WindowMarginProperty, value);
		}

		public static readonly DependencyProperty WindowHorizontalAlignmentProperty =
			DependencyProperty.RegisterAttached("WindowHorizontalAlignment",
			typeof(HorizontalAlignment?),
			typeof(WindowExtensions),
			new UIPropertyMetadata(null, OnWindowHorizontalAlignmentChanged));

		/// <summary>
		/// Same deferral as the margin: applied now if the window is loaded, otherwise when Loaded
		/// fires.
		/// </summary>
		static void OnWindowHorizontalAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var w = (Window)d;
			var h = e.NewValue as HorizontalAlignment?;

			if (w.IsLoaded)
			{
				UpdateWindowHorizontalAlignment(w, h, GetWindowMargin(w));
			}
			else
			{
				w.Loaded += OnWindowLoaded_WindowHorizontalAlignment;
			}
		}

		static void OnWindowLoaded_WindowHorizontalAlignment(object sender, RoutedEventArgs e)
		{
			var w = (Window)sender;
			w.Loaded -= OnWindowLoaded_WindowHorizontalAlignment;
			// Uses the stored alignment and margin at load time rather than the values that caused
			// the subscription.
			UpdateWindowHorizontalAlignment(w, GetWindowHorizontalAlignment(w), GetWindowMargin(w));
		}

		static void UpdateWindowHorizontalAlignment(Window w, HorizontalAlignment? h, Thickness? margin)
		{
			// A null alignment leaves Left and Width unchanged.
			if (!h.HasValue)
				return;

			// Positions are measured inside the work area, from its offset, with the window's
			// actual size, so a window with no explicit Width is placed too.
			Rect workArea = SystemParameters.WorkArea;

			double left = 0;
			double right = 0;

			if (margin.HasValue)
			{
				left = margin.Value.Left;
				right = margin.Value.Right;
			}

			switch (h.Value)
			{
				// Center ignores the margin. With a work-area left of 0, a width of 1920 and a
				// window width of 800, Left = 560.
				case HorizontalAlignment.Center:
					w.Left = workArea.Left + (workArea.Width / 2) - (w.ActualWidth / 2);
					break;
				case HorizontalAlignment.Left:
					w.Left = workArea.Left + left;
					break;
				// Keeps the right margin from the work area's right edge. With a right edge of
				// 1920, a window width of 800 and a right margin of 20, Left = 1100.
				case HorizontalAlignment.Right:
					w.Left = workArea.Right - w.ActualWidth - right;
					break;
				// Stretch changes Width as well as Left. With left 10, right 20 and width 1920,
				// Left = 10 and Width = 1890.
				case HorizontalAlignment.Stretch:
					w.Left = workArea.Left + left;
					w.Width = workArea.Width - left - right;
					break;
			}
		}

		public static HorizontalAlignment? GetWindowHorizontalAlignment(Window target)
		{
			return (HorizontalAlignment?)target.GetValue(WindowHorizontalAlignmentProperty);
		}

		public static void SetWindowHorizontalAlignment(Window target, HorizontalAlignment? value)
		{
			target.SetValue(WindowHorizontalAlignmentProperty, value);
		}

		public static readonly DependencyProperty WindowVerticalAlignmentProperty =
			DependencyProperty.RegisterAttached("WindowVerticalAlignment",
			typeof(VerticalAlignment?),
			typeof(WindowExtensions),
			new UIPropertyMetadata(null, OnWindowVerticalAlignmentChanged));

		/// <summary>
		/// Same deferral as the horizontal property, limited to the vertical axis.
		/// </summary>
		static void OnWindowVerticalAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var w = (Window)d;
			var v = e.NewValue as VerticalAlignment?;

			if (w.IsLoaded)
			{
				UpdateWindowVerticalAlignment(w, v, GetWindowMargin(w));
			}
			else
			{
				w.Loaded += OnWindowLoaded_WindowVerticalAlignment;
			}
		}

		static void OnWindowLoaded_WindowVerticalAlignment(object sender, RoutedEventArgs e)
		{
			var w = (Window)sender;
			w.Loaded -= OnWindowLoaded_WindowVerticalAlignment;
			// Uses the stored alignment and margin at load time rather than the values that caused
			// the subscription.
			UpdateWindowVerticalAlignment(w, GetWindowVerticalAlignment(w), GetWindowMargin(w));
		}

		static void UpdateWindowVerticalAlignment(Window w, VerticalAlignment? v, Thickness? margin)
		{
			// A null alignment leaves Top and Height unchanged.
			if (!v.HasValue)
				return;

			Rect workArea = SystemParameters.WorkArea;

			double top = 0;
			double bottom = 0;

			if (margin.HasValue)
			{
				top = margin.Value.Top;
				bottom = margin.Value.Bottom;
			}

			switch (v.Value)
			{
				// Center ignores the margin. With a work-area top of 0, a height of 1040 and a
				// window height of 600, Top = 220.
				case VerticalAlignment.Center:
					w.Top = workArea.Top + (workArea.Height / 2) - (w.ActualHeight / 2);
					break;
				case VerticalAlignment.Top:
					w.Top = workArea.Top + top;
					break;
				// With a bottom edge of 1040, a window height of 600 and a bottom margin of 20,
				// Top = 420.
				case VerticalAlignment.Bottom:
					w.Top = workArea.Bottom - w.ActualHeight - bottom;
					break;
				// Stretch changes Height as well as Top. With top 10, bottom 20 and height 1040,
				// Top = 10 and Height = 1010.
				case VerticalAlignment.Stretch:
					w.Top = workArea.Top + top;
					w.Height = workArea.Height - top - bottom;
					break;
			}
		}

		public static VerticalAlignment? GetWindowVerticalAlignment(Window target)
		{
			return (VerticalAlignment?)target.GetValue(WindowVerticalAlignmentProperty);
		}

		public static void SetWindowVerticalAlignment(Window target, VerticalAlignment? value)
		{
			target.SetValue(WindowVerticalAlignmentProperty, value);
		}

		#endregion
	}
}
