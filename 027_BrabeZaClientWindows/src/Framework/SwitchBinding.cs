/*
 * Binding whose converter maps the source value through a SwitchConverter that holds Cases and a
 * Default. XAML content goes into Cases. Setting PreConverter replaces Converter with a Chain
 * built from the pre-converter and the switch converter, in that order. The type is marked
 * obsolete in favour of Bindings.Switch.
 */
using BrabeZa.Client.Windows.Framework.Converters;
using System.Windows.Data;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    [ContentProperty("Cases"), System.Obsolete("Use BrabeZa.Client.Windows.Framework.Bindings.Switch instead")]
    public class SwitchBinding : Binding
    {
        private readonly SwitchConverter _switchConverter;
        private IValueConverter _converter;


        public SwitchBinding()
        {
            // The same instance is kept in the field, so Cases and Default still reach it after
            // PreConverter replaces Converter.
            this.Converter = _switchConverter = new SwitchConverter();
        }

        public SwitchCaseList Cases
        {
            get { return _switchConverter.Cases; }
        }

        public object Default
        {
            get { return _switchConverter.Default; }
            set { _switchConverter.Default = value; }
        }

        public IValueConverter PreConverter
        {
            get { return _converter; }
            set
            {
                // Assigning the same converter again does not rebuild the chain.
                if (_converter == value)
                    return;

                _converter = value;
                this.Converter = new Converters.Chain(_converter, _switchConverter);
            }
        }
    }
}
