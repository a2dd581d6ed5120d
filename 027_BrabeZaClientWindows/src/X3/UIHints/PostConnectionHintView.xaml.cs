/*
 * Hosts the hint shown after a connection, and exposes a bindable flag that the view can use to
 * hide that hint.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3.UIHints
{
    public partial class PostConnectionHintView : UserControl
    {
        /// <summary>
        /// The default is true, so the hint stays hidden until a binding or caller sets the flag to
        /// false.
        /// </summary>
        public static readonly DependencyProperty ShouldHidePostConnectionHintProperty =
            DependencyProperty.Register("ShouldHidePostConnectionHint", typeof(bool), typeof(PostConnectionHintView),
                new PropertyMetadata(true));

        public PostConnectionHintView()
        {
            InitializeComponent();
        }

        public bool ShouldHidePostConnectionHint
        {
            get { return (bool) GetValue(ShouldHidePostConnectionHintProperty); }
            set { SetValue(ShouldHidePostConnectionHintProperty, value); }
        }
    }
}
