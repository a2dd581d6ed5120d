/*
 * Registers two attached colour properties, Color1 and Color2, that any DependencyObject can
 * carry. The setters store a Color value. The getters do not return a Color but the text form of
 * the stored value, from ToString. When nothing was set, that is the property's default Color.
 */
using System.Windows;
using System.Windows.Media;

namespace BrabeZa.Client.Windows.X3.VPN.Ripple
{
    public static class Ripple
    {
        public static readonly DependencyProperty Color1Property =
            DependencyProperty.RegisterAttached("Color1", typeof(Color), typeof(Ripple));

        public static readonly DependencyProperty Color2Property =
            DependencyProperty.RegisterAttached("Color2", typeof(Color), typeof(Ripple));

        public static string GetColor1(DependencyObject obj)
        {
            return obj.GetValue(Color1Property).ToString();
        }

        public static void SetColor1(DependencyObject obj, Color value)
        {
            obj.SetValue(Color1Property, value);
        }

        public static string GetColor2(DependencyObject obj)
        {
            return obj.GetValue(Color2Property).ToString();
        }

        public static void SetColor2(DependencyObject obj, Color value)
        {
            obj.SetValue(Color2Property, value);
        }
    }
}
