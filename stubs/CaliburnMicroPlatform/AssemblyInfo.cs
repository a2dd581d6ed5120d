// Stand-in for Caliburn.Micro's WPF platform XAML namespace: maps http://www.caliburnproject.org
// (the cal: prefix in the client's XAML) to the Caliburn.Micro namespace of this stand-in.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.Micro")]
