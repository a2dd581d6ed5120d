/*
 * Holds the values a progress bar view binds to: a percentage, an indeterminate flag, a
 * rolling-back flag, a caption, and the key of the brush resource used to paint the bar. Every
 * setter goes through SetProperty, and nothing here clamps or links the values, so callers are
 * responsible for keeping them consistent. Inside a designer the instance fills itself with sample
 * values so the view has something to render.
 */
using System.ComponentModel;
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3
{
    public class ProgressBarViewModel : PropertyChangedBase, IHaveDisplayName
    {
        private int _progressPercentage;
        private string _displayName;
        private bool _isIndeterminate;
        private bool _isRollingBack;

        /// <summary>
        /// Brush resource key used until a caller assigns another one.
        /// </summary>
        private string _progressBarColorResource = "GreenNormalColorBrush";

        public ProgressBarViewModel()
        {
            // Execute.InDesignMode is true only when hosted by a XAML designer, so runtime
            // instances start at 0 percent with both flags false and a null caption.
            if (Execute.InDesignMode)
            {
                LoadDesignData();
            }
        }

        private void LoadDesignData()
        {
            IsRollingBack = false;
            IsIndeterminate = false;
            // Sample values seen only in the designer; none of them affect runtime instances.
            ProgressPercentage = 55;
            DisplayName = "Connected";
        }

        public bool IsRollingBack
        {
            get { return _isRollingBack; }
            set { this.SetProperty(ref _isRollingBack, value); }
        }

        public bool IsIndeterminate
        {
            get { return _isIndeterminate; }
            set { this.SetProperty(ref _isIndeterminate, value); }
        }

        public string ProgressBarColorResource
        {
            get { return _progressBarColorResource; }
            set { this.SetProperty(ref _progressBarColorResource, value); }
        }

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
            set { this.SetProperty(ref _progressPercentage, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { this.SetProperty(ref _displayName, value); }
        }
    }
}
