/*
 * List of switch elements that XAML fills as converter content.
 */
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Framework
{
    public class SwitchCaseList : List<ISwitchElement>
    {
        
    }
}
