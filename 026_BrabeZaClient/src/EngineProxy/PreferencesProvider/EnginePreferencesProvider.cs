/*
 * Keeps a fixed set of client preferences in step with the preferences stored by the engine
 * service, which are read and written through dynamic property bags. LoadPreferences fetches the
 * engine preferences once into EnginePreferencesBag and then runs the base load. The
 * LoadPreference override copies an engine value into the client bag when it differs, comparing
 * enums by their description text. SavePreference sends one key at a time to the engine inside a
 * new DTO. After loading, the traffic guard level and the LAN and IPv6 flags are corrected or
 * given defaults.
 */
using Common.Logging;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Errors;
using BrabeZa.Utils;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Preferences = BrabeZa.Client.Engine.Preferences;

namespace BrabeZa.Client.EngineProxy.PreferencesProvider
{
    public class EnginePreferencesProvider : PreferencesProviderBase
    {
        private static readonly ILog Log = LogManager.GetLogger<EnginePreferencesProvider>();

        private dynamic EnginePreferencesBag { get; set; }

        public EnginePreferencesProvider()
        {
            // Keys this provider handles, each taken from a property-access lambda on Preferences
            // rather than written as a string literal.
            PreferencesOfConcern = new[]
            {
                MiscUtils.GetMemberName(() => new Preferences().ForceOptimizeNetwork),
                MiscUtils.GetMemberName(() => new Preferences().TrafficGuardLevel),
                MiscUtils.GetMemberName(() => new Preferences().AllowLANThroughTrafficGuard),
                MiscUtils.GetMemberName(() => new Preferences().DisableIpv6),
                MiscUtils.GetMemberName(() => new Preferences().SplitTunneling),
                MiscUtils.GetMemberName(() => new Preferences().Protocol),
                MiscUtils.GetMemberName(() => new Preferences().LightwayCipher),
            };
        }

        private dynamic GetEnginePreferencesBag()
        {
            try
            {
                var reply = Service.GetEnginePreferences().Preferences;
                // Missing app lists become empty sets only when a SplitTunneling object exists,
                // matching what LoadPreferences does on the client side, so both sides hold sets
                // when LoadPreference compares them.
                if (reply.SplitTunneling != null)
                {
                    if (reply.SplitTunneling.BlacklistedApps == null)
                        reply.SplitTunneling.BlacklistedApps = new SortedSet<SplitTunnelingApplicationInfo>();
                    if (reply.SplitTunneling.WhitelistedApps == null)
                        reply.SplitTunneling.WhitelistedApps = new SortedSet<SplitTunnelingApplicationInfo>();
                }
                return reply.ToPropertyBag(); // set Preferences as a propertybag
            }
            catch (XvEngineException e)
            {
                // Only the logging level differs between the two failure cases; in both, the
                // exception is swallowed and the method returns null.
                if (e.ErrCode == XvEngineErrorCodes.ErrNotActivated)
                {
                    Log.Debug(h => h("LoadPreferences: GetEnginePreferences failed as ErrNotActivated"));
                }
                else
                {
                    Log.Warn(h => h("LoadPreferences: GetEnginePreferences failed"), e);
                }
            }
            return null;
        }

        private static string GetEnginePreferencesIsSetPropertyName(string prefKey)
        {
            // For example "Protocol" becomes "IsSetProtocol", the engine flag that says whether
            // that value was explicitly stored.
            return "IsSet" + prefKey;
        }

        protected override void LoadPreferences(Preferences preferences)
        {
            InitEnginePreferencesBag();

            // Holds a level to force after the base load: 0 when traffic guard is unavailable, 1
            // when it is available but has no level yet, and null to keep whatever the load
            // produced.
            int? previousLevel = null;
            if (!preferences.TrafficGuardAvailable)
            {
                // override the value only if traffic guard is not available
                previousLevel = 0;
            }
            else if (preferences.TrafficGuardLevel == null)
            {
                previousLevel = 1;
            }

            if (preferences.SplitTunneling.BlacklistedApps == null)
                preferences.SplitTunneling.BlacklistedApps = new SortedSet<SplitTunnelingApplicationInfo>();
            if (preferences.SplitTunneling.WhitelistedApps == null)
                preferences.SplitTunneling.WhitelistedApps = new SortedSet<SplitTunnelingApplicationInfo>();

            // The forced level and the defaults are applied after this call, so values loaded from
            // the engine cannot override them.
            base.LoadPreferences(preferences);

            // For example, when traffic guard is unavailable and the engine reports level 2,
            // previousLevel is 0, so the level is reset to 0.
            if (previousLevel != null && preferences.TrafficGuardLevel != previousLevel)
            {
                preferences.TrafficGuardLevel = previousLevel;
            }

            // Defaults apply only when neither the client nor the engine supplied a value.
            if (preferences.AllowLANThroughTrafficGuard == null)
                preferences.AllowLANThroughTrafficGuard = true;

            if (preferences.DisableIpv6 == null)
                preferences.DisableIpv6 = false;
        }

        private void InitEnginePreferencesBag()
        {
            // Caches the snapshot that LoadPreference reads. It is replaced only by the next
            // InitEnginePreferencesBag call. Throwing here aborts the whole load when the engine
            // preferences cannot be read.
            EnginePreferencesBag = GetEnginePreferencesBag();
            if (EnginePreferencesBag == null)
            {
                var error = "Failed to get engine preferences";
                Log.Warn(h => h(error));
                throw new Exception(error);
            }
        }

        protected override void LoadPreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue)
        {
            // Falls back to a fresh fetch when no snapshot is cached yet. Failing that fetch
            // throws for this key.
            var enginePreferencesBag = EnginePreferencesBag ?? GetEnginePreferencesBag();
            if (enginePreferencesBag == null)
            {
                throw new Exception("Fail to load engine preference: " + prefKey);
            }

            dynamic enginePreferenceValue = enginePreferencesBag[prefKey];

            if (prefKey == MiscUtils.GetMemberName(() => new Preferences().SplitTunneling))
            {
                // Split tunneling has no IsSet check, so the engine value wins whenever Equals
                // reports a difference.
                if (!prefValue.Equals(enginePreferenceValue))
                {
                    prefsBag[prefKey] = enginePreferenceValue;
                    return;
                }
            }
            else if (prefKey == MiscUtils.GetMemberName(() => new Preferences().LightwayCipher))
            {
                // The engine stores enum preferences as description strings, so SetEnum compares
                // and converts them instead of using a plain inequality.
                SetEnum<LightwayCipher>(prefValue, enginePreferencesBag, prefsBag, prefKey, enginePreferenceValue);
                return;
            }
            else if (prefKey == MiscUtils.GetMemberName(() => new Preferences().Protocol))
            {
                SetEnum<VpnProtocol>(prefValue, enginePreferencesBag, prefsBag, prefKey, enginePreferenceValue);
                return;
            }
            else if ((bool)enginePreferencesBag[GetEnginePreferencesIsSetPropertyName(prefKey)]
                && enginePreferenceValue != prefValue)
            {
                // Any other key is copied only when the engine flags it as set and the dynamic !=
                // comparison reports a difference.
                prefsBag[prefKey] = enginePreferenceValue;
            }
        }

        private void SetEnum<TEnum>(dynamic prefValue, dynamic enginePrefsBag, dynamic prefsBag, string prefKey, dynamic enginePrefValue) where TEnum : struct
        {
            // The client enum is turned into its description before comparison. When it differs
            // and the engine flag is set, the engine's description is parsed back into TEnum.
            var prefValueDescription = ((TEnum)prefValue).ToDescription();
            if ((bool)enginePrefsBag[GetEnginePreferencesIsSetPropertyName(prefKey)] && enginePrefValue != prefValueDescription)
            {
                string enginePrefDescription = Convert.ToString(enginePrefValue);
                prefsBag[prefKey] = enginePrefDescription.FromDescription<TEnum>();
            }
        }

        protected override void SavePreference(Preferences preferences, string prefKey, dynamic prefsBag, dynamic prefValue)
        {
            // A null value means there is nothing to send for this key.
            if (prefValue == null) return; // skip none exist property

            dynamic value = prefValue;
            // Enums are sent as their description text, the same form that SetEnum reads back on
            // load.
            if (prefValue is Enum)
            {
                value = GetDescription(prefValue);
            }

            // Only this key is filled in the new DTO, so each call sends the engine a single
            // preference.
            var reply = new BrabeZa.Client.Engine.Dto.Preferences();
            dynamic replyBag = reply.ToPropertyBag();
            replyBag[prefKey] = value;

            // Split tunneling gets no IsSet flag, consistent with LoadPreference skipping that
            // check for it. Every other saved key is flagged as explicitly set, so later loads
            // will accept the engine value.
            if (prefKey != MiscUtils.GetMemberName(() => new Preferences().SplitTunneling))
            {
                replyBag[GetEnginePreferencesIsSetPropertyName(prefKey)] = true;
            }

            Service.SetEnginePreferences(new SetEnginePreferencesArgs { Preferences = reply });
        }

        protected override void EnableDisableSOLDAVEL(Preferences preferences)
        {
            // When EnableSoldavel is null, the service is not called.
            if (preferences.EnableSoldavel.HasValue)
            {
                if (preferences.EnableSoldavel.Value)
                    Service.EnableSOLDAVEL();
                else
                    Service.DisableSOLDAVEL();
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="enumerationValue">The enumeration value.</param>
        public static string GetDescription(object enumerationValue)
        {
            var type = enumerationValue.GetType();
            // Non-enum input is rejected with ArgumentException before any reflection is done.
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            //Tries to find a DescriptionAttribute for a potential friendly name
            //for the enum
            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            // A value whose ToString matches no single member, such as a combination of flags,
            // finds no member here and falls through to ToString.
            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attrs = memberInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    //Pull out the description value
                    return ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description;
                }
            }
            //If we have no description attribute, just return the ToString of the enum
            return enumerationValue.ToString();
        }
    }
}
