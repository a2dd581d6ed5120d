/*
 * Binding converter that turns a Location into its cached view model. The mapper is resolved from
 * IoC on the first Convert and stored in a static field shared by all converter instances. A value
 * that is not a Location becomes null, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;

namespace BrabeZa.Client.Windows.LocationPicker.Shared
{
    public class ModelToDetailNodeViewModelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (_mapper == null)
            {
                _mapper = IoC.Get<ILocationViewModelMapper>();
            }

            return _mapper.GetViewModel(value as Location);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static ILocationViewModelMapper _mapper;
    }
}
