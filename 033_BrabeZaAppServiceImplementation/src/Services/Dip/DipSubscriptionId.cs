/*
 * Wraps a subscription id string in a record that converts implicitly back to string.
 */
namespace BrabeZa.AppService.Implementation.Services.Dip
{
    internal record DipSubscriptionId {
        private readonly string _value;

        public DipSubscriptionId(string value) {
            _value = value;
        }

        /// <summary>
        /// Converting a null DipSubscriptionId throws NullReferenceException.
        /// </summary>
        public static implicit operator string(DipSubscriptionId id) => id._value;
    }
}
