/*
 * A TemplateBinding that converts through its own SwitchConverter and exposes that converter's
 * Cases and Default as its own.
 */
using System.Windows;
using System.Windows.Markup;

namespace BrabeZa.Client.Windows.Framework
{
    [ContentProperty("Cases")]
    public class SwitchTemplateBinding : TemplateBindingExtension
    {
        public SwitchCaseList Cases => SwitchConverter.Cases;
        public object Default
        {
            get => SwitchConverter.Default;
            set => SwitchConverter.Default = value;
        }
        public SwitchTemplateBinding()
        {
            Converter = new SwitchConverter();
        }

        /// <summary>
        /// If Converter is replaced with another type, Cases and Default throw on this cast.
        /// </summary>
        private SwitchConverter SwitchConverter => (SwitchConverter) Converter;
    }
}
