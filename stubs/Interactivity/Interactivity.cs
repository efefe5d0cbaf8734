// Stand-in for System.Windows.Interactivity (the Blend behaviours library), which is not served
// here: a small working replacement with only what TelerikExtensions and MVVMHelpers use.
// Behaviours and triggers are attached to an element when added to its Interaction.Behaviors or
// Interaction.Triggers and detached when removed.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>
    /// A part attached to one element; Animatable lets its properties take bindings.
    /// </summary>
    public abstract class AttachedObject : Animatable, IAttachedObject
    {
        protected DependencyObject AssociatedElement { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedElement;

        public void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedElement != null)
                throw new InvalidOperationException("Already attached to an element.");

            AssociatedElement = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedElement = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// Attaches each item to the owner element when added and detaches it when removed.
    /// </summary>
    public class AttachableCollection<T> : Collection<T> where T : IAttachedObject
    {
        private readonly DependencyObject _owner;

        internal AttachableCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                item.Detach();
            base.ClearItems();
        }
    }

    public abstract class Behavior : AttachedObject
    {
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedElement;
    }

    public abstract class TriggerAction : AttachedObject
    {
        /// <summary>
        /// Blend's TriggerAction skips the call when its IsEnabled is false; this stub has no
        /// IsEnabled and always invokes.
        /// </summary>
        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }

    /// <summary>
    /// A trigger runs its Actions, attached to the same element, when it fires.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObject
    {
        /// <summary>
        /// Actions added after the trigger is attached stay unattached in this stub. In Blend, the
        /// trigger's action collection attaches each one to the trigger's element as it is added.
        /// </summary>
        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        protected override void OnAttached()
        {
            foreach (var action in Actions)
                action.Attach(AssociatedElement);
        }

        protected override void OnDetaching()
        {
            foreach (var action in Actions)
                action.Detach();
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
                action.CallInvoke(parameter);
        }
    }

    /// <summary>
    /// Fires when the event named EventName of its element is raised.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private EventInfo _event;
        private Delegate _handler;

        /// <summary>
        /// EventName has no default here, so a trigger that leaves it unset fails when attached.
        /// The Blend EventTrigger defaults it to Loaded.
        /// </summary>
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            // The event is looked up only on the associated element. The Blend EventTrigger can
            // instead listen on a SourceObject or SourceName.
            _event = AssociatedElement.GetType().GetEvent(EventName)
                ?? throw new ArgumentException($"{AssociatedElement.GetType().Name} has no event {EventName}.");
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnSourceEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(AssociatedElement, _handler);
        }

        protected override void OnDetaching()
        {
            _event.RemoveEventHandler(AssociatedElement, _handler);
            base.OnDetaching();
        }

        private void OnSourceEvent(object sender, EventArgs eventArgs) => OnEvent(eventArgs);

        protected virtual void OnEvent(EventArgs eventArgs) => InvokeActions(eventArgs);
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner) : base(owner)
        {
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        internal TriggerCollection(DependencyObject owner) : base(owner)
        {
        }
    }

    /// <summary>
    /// The attached Behaviors and Triggers of an element, as written in XAML with
    /// i:Interaction.Behaviors and i:Interaction.Triggers.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
