/*
 * Lets a derived binding add its own converter while markup still sets Converter. Both setters
 * call SetConverter, which gives the base Binding a Chain that runs the user converter first and
 * the internal one second, or only the internal converter when the user sets none.
 */
using System.Windows.Data;
using BrabeZa.Client.Windows.Framework.Converters;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework.Bindings
{
    public abstract class CustomBindingBase : Binding
    {
        private IValueConverter _userConverter;
        private IValueConverter _internalConverter;

        public CustomBindingBase()
        {
        }

        public CustomBindingBase(string path) : base (path)
        {
        }

        /// <summary>
        /// Hides Binding.Converter, so reading it returns the user's converter rather than the
        /// Chain.
        /// </summary>
        public new IValueConverter Converter
        {
            get => _userConverter;
            set
            {
                _userConverter = value;
                SetConverter();
            }
        }

        protected IValueConverter InternalConverter
        {
            get => _internalConverter;
            set
            {
                _internalConverter = value;
                SetConverter();
            }
        }

        private void SetConverter()
        {
            base.Converter = _userConverter != null ? new Chain(_userConverter, _internalConverter) : _internalConverter;
        }
    }
}
