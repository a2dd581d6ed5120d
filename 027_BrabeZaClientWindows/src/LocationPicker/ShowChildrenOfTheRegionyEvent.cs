/*
 * Message pairing a region Location with a list of child locations; both properties are settable.
 */
using BrabeZa.Client.Engine.Services;

using System.Collections.Generic;

namespace BrabeZa.Client.Windows.LocationPicker
{
    public class ShowChildrenOfTheRegionyEvent
    {
        public Location Region { get; set; }

        public List<Location> Children { get; set; }
    }
}
