/*
 * Returns the LocationsComboCollapsed template when the presenter's templated parent is the
 * ComboBox itself, as for the selected item in the closed box, and returns LocationsComboExpanded
 * otherwise, such as for dropdown items.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.SpeedTest
{
    public class LocationsComboBoxTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var contentPresenter = (ContentPresenter)container;


            if (contentPresenter.TemplatedParent is ComboBox)
            {
                return (DataTemplate)contentPresenter.FindResource("LocationsComboCollapsed");
            }

            return (DataTemplate)contentPresenter.FindResource("LocationsComboExpanded");



        }
    }
}
