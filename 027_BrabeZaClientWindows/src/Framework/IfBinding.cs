/*
 * A Binding whose Converter is a new IfConverter in both constructors. Then and Else pass straight
 * through to that converter, so setting them in markup configures it.
 */
using System.Windows.Data;

namespace BrabeZa.Client.Windows.Framework
{
    public class IfBinding : Binding
    {
        private readonly IfConverter _ifConverter;

        public IfBinding()
        {
            // The field and Converter are set to one instance, so Then and Else reach the active
            // converter.
            Converter = _ifConverter = new IfConverter();
        }

        public IfBinding(string path) : base(path)
        {
            Converter = _ifConverter = new IfConverter();
        }

        public object Then
        {
            get { return _ifConverter.Then; }
            set { _ifConverter.Then = value; }
        }

        public object Else
        {
            get { return _ifConverter.Else; }
            set { _ifConverter.Else = value; }
        }
    }
}
