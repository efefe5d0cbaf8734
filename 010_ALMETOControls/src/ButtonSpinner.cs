/*
 * Steps a Selector's SelectedIndex up or down through its Items using two RepeatButtons taken from
 * the control template. Holding a button keeps firing Click, so the selection keeps moving until
 * it reaches either end, where it stops.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ALMETO.Controls
{
  [TemplatePart(Name = "PART_SpinUpButton", Type = typeof(RepeatButton))]
  [TemplatePart(Name = "PART_SpinDownButton", Type = typeof(RepeatButton))]
  public class ButtonSpinner : Selector
  {
    private RepeatButton _spinUpButton;
    private RepeatButton _spinDownButton; 
    public const string SpinUpButtonPartName = "PART_SpinUpButton";
    public const string SpinDownButtonPartName = "PART_SpinDownButton";

    /// <summary>
    /// Makes the control look up its default style, and so its template, by the ButtonSpinner type
    /// rather than the Selector base.
    /// </summary>
    static ButtonSpinner()
    {
      DefaultStyleKeyProperty
        .OverrideMetadata(
          typeof(ButtonSpinner),
            new FrameworkPropertyMetadata(typeof(ButtonSpinner)));
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      _spinUpButton = (RepeatButton)GetTemplateChild(ButtonSpinner.SpinUpButtonPartName);
      _spinDownButton = (RepeatButton)GetTemplateChild(ButtonSpinner.SpinDownButtonPartName);
      _spinUpButton.Click += OnSpinUpButtonClick;
      _spinDownButton.Click += OnSpinDownButtonClick;
    }

    private void OnSpinUpButtonClick(object sender, RoutedEventArgs e)
    {
      // With no selection (index -1) a click selects item 0; with no items, -1 is not below -1, so
      // nothing changes.
      if (SelectedIndex < Items.Count-1)
      {
        SelectedIndex++;
      }
    }

    private void OnSpinDownButtonClick(object sender, RoutedEventArgs e)
    {
      // Stops at the first item, and with no selection (-1) nothing happens.
      if (SelectedIndex > 0)
      {
        SelectedIndex--;
      }
    }
  }
}
