/*
 * Holds the latest LaunchDarkly flag values in a dictionary guarded by one lock. RefreshFlags
 * fills it in bulk and UpdateFlag changes one key at a time. Both writers raise
 * FeatureFlagsChanged after releasing the lock. Readers get either a typed value through GetFlag
 * or a copy of the whole map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client.Interfaces;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public class FeatureFlagStore : IFeatureFlagStore
    {
        private readonly object _lock = new object();
        private Dictionary<string, LdValue> _flags = new Dictionary<string, LdValue>();

        public event Action<List<string>> FeatureFlagsChanged;

        /// <summary>
        /// A flag that is not known, or whose value does not convert to T, gives T's default.
        /// </summary>
        public T GetFlag<T>(string flagKey)
        {
            LdValue value;
            lock (_lock)
            {
                if (!_flags.TryGetValue(flagKey, out value))
                {
                    return default;
                }
            }

            // Only bool, int and string are read; any other T yields null here and therefore its
            // default.
            object result = typeof(T) == typeof(bool) ? value.AsBool
                : typeof(T) == typeof(int) ? value.AsInt
                : typeof(T) == typeof(string) ? value.AsString
                : null;
            return result is T typed ? typed : default;
        }

        public IDictionary<string, LdValue> GetFlags()
        {
            lock (_lock)
            {
                // Returns a copy, so callers can enumerate it while RefreshFlags or UpdateFlag
                // changes the store.
                return new Dictionary<string, LdValue>(_flags);
            }
        }

        public void RefreshFlags(IDictionary<string, LdValue> flags)
        {
            List<string> changed;
            lock (_lock)
            {
                // Values are compared by their JSON text, and keys that are new, changed or gone
                // all count. Old {a:true,b:1} and new {a:false,c:"x"} give [a, c, b].
                changed = flags.Where(f => !_flags.TryGetValue(f.Key, out var old) || old.ToJsonString() != f.Value.ToJsonString())
                    .Select(f => f.Key)
                    .Concat(_flags.Keys.Where(k => !flags.ContainsKey(k)))
                    .ToList();
                // Copied, so later changes to the caller's dictionary do not reach the store.
                _flags = new Dictionary<string, LdValue>(flags);
            }

            if (changed.Count > 0)
            {
                FeatureFlagsChanged?.Invoke(changed);
            }
        }

        public void UpdateFlag(FlagValueChangeEvent flagValueChangeEvent)
        {
            lock (_lock)
            {
                if (flagValueChangeEvent.Deleted)
                {
                    _flags.Remove(flagValueChangeEvent.Key);
                }
                else
                {
                    _flags[flagValueChangeEvent.Key] = flagValueChangeEvent.NewValue;
                }
            }

            // Raised for every update event, even when the new value equals the stored one.
            FeatureFlagsChanged?.Invoke(new List<string> { flagValueChangeEvent.Key });
        }
    }
}
