/*
 * Checks that SplitTunnelingAppDetails entries order themselves by app name when a list of them is
 * sorted with the default comparer.
 */
using System.Collections.Generic;
using System.Linq;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Windows.Framework;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>Options, split tunnelling: the app entries of the app lists.</summary>
    public class SplitTunnelingAppDetailsTests
    {
        private static SplitTunnelingAppDetails App(string name)
        {
            return new SplitTunnelingAppDetails { AppInfo = new SplitTunnelingApplicationInfo { Name = name, Path = "/apps/" + name } };
        }

        [Fact]
        public void AppsAreSortedByName()
        {
            // Input order is b, c, a; List.Sort uses the type's own comparison, so the test
            // expects a, b, c.
            var apps = new List<SplitTunnelingAppDetails> { App("b"), App("c"), App("a") };

            apps.Sort();

            Assert.Equal(new[] { "a", "b", "c" }, apps.Select(x => x.AppInfo.Name));
        }
    }
}
