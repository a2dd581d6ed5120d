/*
 * View-model entry wrapping a SplitTunnelingApplicationInfo, adding IsSelected and IsManual flags
 * that raise change notifications through SetProperty. Sorting is delegated to the wrapped info's
 * CompareTo. FromUriScheme builds an entry through the ToAppDetails string extension.
 */
using BrabeZa.Client.Windows.Framework.Converters;
using BrabeZa.Client.Engine.Dto;
using System;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Framework
{
    public class SplitTunnelingAppDetails : NotifyPropertyChangedBase, IComparable
    {
        public SplitTunnelingAppDetails()
        { }

        /// <summary>
        /// Plain property with no change notification, unlike the two flags below.
        /// </summary>
        public SplitTunnelingApplicationInfo AppInfo { get; set; }
        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { this.SetProperty(ref _isSelected, value); }
        }

        bool _isManual;
        public bool IsManual
        {
            get { return _isManual; }
            set { this.SetProperty(ref _isManual, value); }
        }

        /// <summary>
        /// AppInfo must be set before comparing, because it is dereferenced directly. An obj of any
        /// other type passes null to the info's CompareTo.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Compares against the other entry's AppInfo, or against obj itself when it is a
            // SplitTunnelingApplicationInfo.
            return AppInfo.CompareTo((obj as SplitTunnelingAppDetails)?.AppInfo ?? (obj as SplitTunnelingApplicationInfo));
        }

        /// <summary>
        /// Returns null when the scheme has no registered open command.
        /// </summary>
        public static SplitTunnelingAppDetails FromUriScheme(string uriScheme)
        {
            return uriScheme.ToAppDetails();
        }
    }
}
