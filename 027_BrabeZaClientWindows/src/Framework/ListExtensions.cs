/*
 * Wraps each split-tunneling application info in an unselected details object flagged with the
 * given manual setting.
 */
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.Framework
{
    public static class ListExtensions
    {
        public static IEnumerable<SplitTunnelingAppDetails> ToAppDetails(this IEnumerable<SplitTunnelingApplicationInfo> apps, bool isManual = false)
        {
            // A null source gives null, not an empty sequence; the Select is lazy, so each
            // enumeration builds new details objects.
            return apps?.Select(item => new SplitTunnelingAppDetails
            {
                AppInfo = item,
                IsSelected = false,
                IsManual = isManual
            });
        }
    }
}
