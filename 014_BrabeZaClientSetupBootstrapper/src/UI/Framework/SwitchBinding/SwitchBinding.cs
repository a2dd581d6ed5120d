/*
 * Binding that maps its value through a list of cases to a result, with the cases written as XAML
 * content. An optional PreConverter is chained in front of the switch, so the switch matches on
 * the already converted value.
 */
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    [ContentProperty(nameof(Cases))]
    public class SwitchBinding : Binding
    {
        private readonly SwitchConverter _switchConverter;
        private IValueConverter _converter;

        public SwitchBinding()
        {
            // The switch converter is created once. Setting PreConverter later replaces Converter
            // with a chain, but Cases and Default still reach this same switch converter.
            Converter = _switchConverter = new SwitchConverter();
        }

        public SwitchCaseList Cases => _switchConverter.Cases;

        public object Default
        {
            get => _switchConverter.Default;
            set => _switchConverter.Default = value;
        }

        public IValueConverter PreConverter
        {
            get => _converter;
            set
            {
                // Assigning the same converter again keeps the existing chain instead of building
                // a new one.
                if (_converter == value)
                {
                    return;
                }

                _converter = value;
                Converter = new ChainConverter(new IValueConverter[]
                {
                    _converter,
                    _switchConverter
                });
            }
        }
    }

    public class SwitchCaseList : System.Collections.Generic.List<ISwitchCase> {}
}
