// Stand-in for System.Windows.Interactivity (Blend SDK, not served here): behaviours and triggers that
// attach to an element through the Interaction.Behaviors / Interaction.Triggers attached collections.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class AttachableBase<T> : DependencyObject, IAttachedObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        public void Attach(DependencyObject dependencyObject)
        {
            // A non-matching element fails this cast with InvalidCastException, and attaching to a
            // second element just replaces the first; the Blend SDK's Behavior throws
            // InvalidOperationException in both cases.
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }

    public abstract class Behavior : AttachableBase<DependencyObject>
    {
    }

    public abstract class Behavior<T> : AttachableBase<T> where T : DependencyObject
    {
    }

    public abstract class TriggerAction : AttachableBase<DependencyObject>
    {
        internal void CallInvoke(object parameter) => Invoke(parameter);

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)((IAttachedObject)this).AssociatedObject;
    }

    public abstract class TriggerBase : AttachableBase<DependencyObject>
    {
        private readonly TriggerActionCollection _actions = new TriggerActionCollection();

        public TriggerActionCollection Actions => _actions;

        protected void InvokeActions(object parameter)
        {
            foreach (var action in _actions)
            {
                action.CallInvoke(parameter);
            }
        }

        internal void AttachActions(DependencyObject owner)
        {
            _actions.Owner = owner;
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected new T AssociatedObject => (T)((IAttachedObject)this).AssociatedObject;
    }

    public class AttachableCollection<T> : Collection<T> where T : IAttachedObject
    {
        internal DependencyObject Owner { get; set; }

        protected override void InsertItem(int index, T item)
        {
            // The same item can be added twice here, and it is then attached twice; the Blend
            // SDK's attachable collections throw InvalidOperationException on a duplicate.
            base.InsertItem(index, item);
            if (Owner != null) Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            if (Owner != null) this[index].Detach();
            base.RemoveItem(index);
        }

        protected virtual void Attach(T item)
        {
            item.Attach(Owner);
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override void Attach(TriggerBase item)
        {
            base.Attach(item);
            item.AttachActions(Owner);
            foreach (var action in item.Actions)
            {
                action.Attach(Owner);
            }
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = obj };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection { Owner = obj };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
