/*
 * User control that maps its ProgressData dependency property onto visual states of its
 * ProgressBar element. Each change to ProgressData runs UpdateVisualState, which picks the state
 * named after ProgressData.State, switches to it with transitions and remembers the name. On
 * Loaded the control reapplies the remembered state without transitions, so a state chosen before
 * loading is shown once the control is in the tree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrabeZa.Client.Windows.X3.VPN.ProgressBar;

namespace BrabeZa.Client.Windows.X3.VPN.ProgressBar
{
    public partial class VpnProgressBar : UserControl
    {
        public static readonly DependencyProperty ProgressDataProperty =
            DependencyProperty.Register(nameof(ProgressData), typeof(ProgressData), typeof(VpnProgressBar),
                new FrameworkPropertyMetadata(OnProgressDataChanged));

        /// <summary>
        /// Empty until the first ProgressData change; until then OnLoaded skips the reapply.
        /// </summary>
        private string _currentState;

        public VpnProgressBar()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public ProgressData ProgressData
        {
            get => (ProgressData) GetValue(ProgressDataProperty);
            set => SetValue(ProgressDataProperty, value);
        }

        private static void OnProgressDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (VpnProgressBar) d;
            control.UpdateVisualState();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(_currentState))
            {
                VisualStateManager.GoToState(ProgressBar, _currentState, false);
            }
        }

        private void UpdateVisualState()
        {
            string stateName;

            // ProgressData must not be set to null, because State is read here without a check.
            switch (ProgressData.State)
            {
                case ProgressState.NotStarted:
                    stateName = nameof(ProgressState.NotStarted);
                    break;
                case ProgressState.Normal:
                    stateName = nameof(ProgressState.Normal);
                    break;
                case ProgressState.Indeterminate:
                    stateName = nameof(ProgressState.Indeterminate);
                    break;
                case ProgressState.Finished:
                    stateName = nameof(ProgressState.Finished);
                    break;

                // Any ProgressState value outside the four handled here throws instead of leaving
                // the bar in its previous state.
                default:
                    throw new ArgumentOutOfRangeException(nameof(ProgressData.State));
            }

            VisualStateManager.GoToState(ProgressBar, stateName, true);
            // The name is saved only after GoToState has run, so OnLoaded can reuse it.
            _currentState = stateName;
        }
    }
}
