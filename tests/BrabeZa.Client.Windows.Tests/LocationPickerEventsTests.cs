using System.Threading;
using BrabeZa.Client.Windows.LocationPicker;
using BrabeZa.Client.Windows.LocationPicker.Shared;
using Caliburn.Micro;
using Xunit;

namespace BrabeZa.Client.Windows.Tests
{
    /// <summary>
    /// Choose location: the location tree's behaviour publishes its clicks on the event aggregator,
    /// and the picker, subscribed as ILocationPickerViewModel, must receive them.
    /// </summary>
    public class LocationPickerEventsTests
    {
        [Fact]
        public void PickerReceivesTheEventsTheLocationTreePublishes()
        {
            var picker = Fake<ILocationPickerViewModel>.New();
            var events = new EventAggregator();
            events.SubscribeOnPublishedThread(picker.Object);

            events.PublishOnCurrentThreadAsync(new ShowClustersOfTheCountryEvent()).Wait();
            events.PublishOnCurrentThreadAsync(new ShowChildrenOfTheRegionyEvent()).Wait();

            var handled = picker.CallsTo(nameof(IHandle<object>.HandleAsync));
            Assert.Equal(2, handled.Length);
            Assert.IsType<ShowClustersOfTheCountryEvent>(handled[0][0]);
            Assert.IsType<ShowChildrenOfTheRegionyEvent>(handled[1][0]);
        }
    }
}
