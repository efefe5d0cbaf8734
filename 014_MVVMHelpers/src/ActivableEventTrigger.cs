/*
 * Runs the actions of an Interactivity EventTrigger only while the bindable IsActive flag is true.
 * When DeactivateAfterEvent is set, the first event it handles switches IsActive off.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace MVVMHelpers
{
  /// <summary>
  /// Extended event trigger that only receives events when set as active.
  /// The element can be deactivated after the first event
  /// </summary>
  public class ActivableEventTrigger : System.Windows.Interactivity.EventTrigger
  {
    /// <summary>
    /// Defaults to true, so the trigger acts like a plain EventTrigger unless IsActive is set.
    /// </summary>
    public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof (bool),
      typeof (ActivableEventTrigger), new PropertyMetadata(true));

    public static readonly DependencyProperty DeactivateAfterEventProperty =
      DependencyProperty.Register("DeactivateAfterEvent", typeof (bool), typeof (ActivableEventTrigger),
        new PropertyMetadata(false));

    public bool IsActive
    {
      get { return (bool) GetValue(IsActiveProperty); }
      set { this.SetValue(IsActiveProperty, value); }
    }

    public bool DeactivateAfterEvent
    {
      get { return (bool) GetValue(DeactivateAfterEventProperty); }
      set { this.SetValue(DeactivateAfterEventProperty, value); }
    }

    protected override void OnEvent(EventArgs eventArgs)
    {
      if (this.IsActive)
      {
        base.OnEvent(eventArgs);

        if (DeactivateAfterEvent)
        {
          // SetCurrentValue keeps any binding or style on IsActive, so later events are ignored
          // until something sets it true again.
          this.SetCurrentValue(IsActiveProperty, false);
        }
      }
    }
  }
}
