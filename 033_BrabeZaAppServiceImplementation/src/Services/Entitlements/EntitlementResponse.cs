/*
 * Maps a JSON entitlement payload onto one property per feature, each bound to a dotted key. Every
 * property is typed object, so any JSON value shape is kept as Newtonsoft produces it and callers
 * must inspect its type.
 */
using Newtonsoft.Json;

namespace BrabeZa.AppService.Implementation.Services.Entitlements
{
    public class EntitlementResponse
    {
        /// <summary>
        /// Same text as the JSON name on Dip, so code can refer to that key without repeating the
        /// literal.
        /// </summary>
        public const string DipKey = "xv.vpn.dip";
        [JsonProperty("xv.blk.adlt")]
        public object BlockAdult { get; set; }

        [JsonProperty("xv.blk.mal")]
        public object BlockMal { get; set; }

        [JsonProperty("xv.blk.trks")]
        public object BlockTrackers { get; set; }

        [JsonProperty("xv.blk.ads")]
        public object BlockAds { get; set; }

        [JsonProperty("xv.keys")]
        public object Keys { get; set; }

        [JsonProperty("xv.vpn")]
        public object Vpn { get; set; }

        [JsonProperty("xv.vpn.dip")]
        public object Dip { get; set; }

        [JsonProperty("xv.array.idp.scan")]
        public object IdAlerts { get; set; }

        [JsonProperty("xv.array.idp.insur1m")]
        public object IdTheftInsurance { get; set; }

        [JsonProperty("xv.array.pip.removal")]
        public object DataRemoval { get; set; }

        [JsonProperty("xv.array.cc.mon.exp")]
        public object CreditScanner { get; set; }
    }
}
