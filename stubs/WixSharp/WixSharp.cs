// Stand-in for the WixSharp library (bundle authoring, not served here): 014's Detector.cs only has a
// `using WixSharp;` and uses nothing from it, so this file just makes that namespace exist.
namespace WixSharp
{
    /// <summary>
    /// Marks the namespace; nothing calls it.
    /// </summary>
    internal static class WixSharpNamespace
    {
    }
}
