/*
 * Attached flags for MenuItem. CorrectInputGestureText fills the item's shortcut text from the key
 * gestures of its RoutedCommand at the moment the flag changes, so Command must already be set.
 * That callback runs on any change, including a change back to false. RunCommandEvenWithChilds
 * adds a PreviewMouseUp handler that runs the command of an item with sub-items when that item
 * itself is clicked.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ControlExtensions
{
    public class MenuItemExtensions : DependencyObject
    {
        /// <summary>
        /// Shared converters, created once in the static constructor, that turn modifier and key
        /// values into their invariant names.
        /// </summary>
        private static readonly TypeConverter ModifierKeysConverter;
        private static readonly TypeConverter KeyConverter;

        public static readonly DependencyProperty CorrectInputGestureTextProperty = DependencyProperty.RegisterAttached
            (
            "CorrectInputGestureText",
            typeof(bool),
            typeof(MenuItemExtensions),
            new PropertyMetadata(false, OnCorrectInputGestureTextChanged)
            );

        static MenuItemExtensions()
        {
            ModifierKeysConverter = TypeDescriptor.GetConverter(typeof(ModifierKeys));
            KeyConverter = TypeDescriptor.GetConverter(typeof(Key));
        }

        private static void OnCorrectInputGestureTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuItem menuItem))
                return;

            // Only RoutedCommand exposes InputGestures, so any other command leaves the text
            // unchanged.
            if (!(menuItem.Command is RoutedCommand routedCommand))
                return;

            // Mouse gestures are skipped, and key gestures are joined with commas. For example,
            // Ctrl+S and Ctrl+Shift+S give "Ctrl+S,Ctrl+Shift+S", and a command with no key
            // gestures gives an empty string.
            menuItem.InputGestureText = string.Join(",", routedCommand.InputGestures.OfType<KeyGesture>()
                .Select(GenerateKeyGestureString));
        }

        /// <summary>
        /// Uses the type converters for the invariant names. For example, Control with S gives
        /// "Ctrl+S". With no modifiers the result is the key alone.
        /// </summary>
        private static string GenerateKeyGestureString(KeyGesture keyGesture)
        {
            string modifier = ModifierKeysConverter.ConvertToString(keyGesture.Modifiers);
            string key = KeyConverter.ConvertToString(keyGesture.Key);
            return string.IsNullOrEmpty(modifier) ? key : modifier + "+" + key;
        }

        public static void SetCorrectInputGestureText(MenuItem element, bool value)
        {
            element.SetValue(CorrectInputGestureTextProperty, value);
        }
        public static bool GetCorrectInputGestureText(MenuItem element)
        {
            return (bool)element.GetValue(CorrectInputGestureTextProperty);
        }

        public static readonly DependencyProperty RunCommandEvenWithChildsProperty = DependencyProperty.RegisterAttached
            (
            "RunCommandEvenWithChilds",
            typeof(bool),
            typeof(MenuItemExtensions),
            new PropertyMetadata(false, OnRunCommandEvenWithChildsChanged)
            );

        private static void OnRunCommandEvenWithChildsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is MenuItem menuItem))
                return;

            if ((bool)e.NewValue)
                menuItem.PreviewMouseUp += OnMenuItemPreviewMouseUp;
            else
                menuItem.PreviewMouseUp -= OnMenuItemPreviewMouseUp;
        }

        /// <summary>
        /// PreviewMouseUp tunnels down from the outer item, so a parent item also sees mouse-ups
        /// meant for its sub-items.
        /// </summary>
        private static void OnMenuItemPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            MenuItem senderItem = sender as MenuItem;
            if (senderItem == null)
                return;

            DependencyObject originalSource = e.OriginalSource as DependencyObject;

            MenuItem originalMenuItem = originalSource as MenuItem;
            // Climbs the visual tree from the clicked element to its nearest MenuItem. If none is
            // found, the result stays null and the check below returns.
            while (originalSource != null && originalMenuItem == null)
                originalMenuItem = (originalSource = VisualTreeHelper.GetParent(originalSource)) as MenuItem;

            if (senderItem != originalMenuItem)
                return;

            // Items without children run their command through the normal click, so only parent
            // items are handled here, and only when CanExecute allows it. e.Handled stays false,
            // so the menu's own mouse handling still follows.
            if (senderItem.Command != null &&
                senderItem.HasItems &&
                senderItem.Command.CanExecute(senderItem.CommandParameter))
            {
                senderItem.Command.Execute(senderItem.CommandParameter);
            }
        }

        public static void SetRunCommandEvenWithChilds(MenuItem element, bool value)
        {
            element.SetValue(RunCommandEvenWithChildsProperty, value);
        }

        public static bool GetRunCommandEvenWithChilds(MenuItem element)
        {
            return (bool)element.GetValue(RunCommandEvenWithChildsProperty);
        }
    }
}
