/*
 * A behavior that rebuilds a control's template each time the control is loaded again: the first
 * Loaded is ignored, and on every later one the Template is cleared, set back and applied, so the
 * control gets a fresh visual tree from the same template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework.Theme
{
    public class TemplateReloadBehavior<T> : Behavior<T> where T: Control
    {
        private bool _isFirstLoad = true;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnLoaded;
        }

        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!_isFirstLoad)
            {
                var controlTemplate = AssociatedObject.Template;
                // Going through null matters: assigning the same template instance directly would
                // be no change for the dependency property, and the visual tree would not be
                // rebuilt.
                AssociatedObject.Template = null;
                AssociatedObject.Template = controlTemplate;
                AssociatedObject.ApplyTemplate();
            }
            _isFirstLoad = false;
        }
    }

    /// <summary>
    /// Non-generic form of the behavior fixed to Control.
    /// </summary>
    public class ControlReloadBehavior : TemplateReloadBehavior<Control>
    {
    }
}
