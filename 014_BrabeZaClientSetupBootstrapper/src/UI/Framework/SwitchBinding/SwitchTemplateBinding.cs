/*
 * TemplateBinding extension that maps a templated parent's property through a switch case list,
 * with the cases as XAML content and Default as fallback. Cases and Default both go to the
 * SwitchConverter created in the constructor.
 */
using System.Windows;
using System.Windows.Markup;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    [ContentProperty(nameof(Cases))]
    public class SwitchTemplateBinding : TemplateBindingExtension
    {
        public SwitchCaseList Cases => SwitchConverter.Cases;

        public object Default
        {
            get => SwitchConverter.Default;
            set { SwitchConverter.Default = value; }
        }

        public SwitchTemplateBinding()
        {
            Converter = new SwitchConverter();
        }

        /// <summary>
        /// This cast throws if Converter is later replaced with a different converter type, which
        /// breaks Cases and Default.
        /// </summary>
        private SwitchConverter SwitchConverter => (SwitchConverter)Converter;
    }
}
