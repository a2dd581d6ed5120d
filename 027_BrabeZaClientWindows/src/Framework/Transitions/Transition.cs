/*
 * Transition kinds looked up by TransitionContentControl, each holding a Storyboard that can be
 * given as XAML content; From and To name a type matched against the content on the other side of
 * a swap.
 */
using System;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.Framework.Transitions
{
    [ContentProperty(nameof(Storyboard))]
    public abstract class Transition
    {
        
        public Storyboard Storyboard { get; set; }
    }

    public class ActivateTransition : Transition
    {
    }

    public class FromTransition : Transition
    {
        /// <summary>
        /// Matched with IsInstanceOfType against the content being replaced.
        /// </summary>
        public Type From { get; set; }
    }

    public class ToTransition : Transition
    {
        /// <summary>
        /// Matched with IsInstanceOfType against the content that replaces it.
        /// </summary>
        public Type To { get; set; }
    }

    public class DeactivateTransition : Transition
    {
    }
}
