/*
 * Turns a map of LaunchDarkly flag values into gRPC FeatureFlag messages, with each value carried
 * as its JSON text.
 */
using System.Collections.Generic;
using System.Linq;
using BrabeZa.AppService.Grpc;
using LaunchDarkly.Sdk;

namespace BrabeZa.AppService.Implementation.Services.FeatureFlags
{
    public static class FeatureFlagConverter
    {
        public static IEnumerable<FeatureFlag> ToFeatureFlagList(IDictionary<string, LdValue> flags) =>
            flags.Select(f => new FeatureFlag { FlagKey = f.Key, Value = f.Value.ToJsonString() }).ToList();
    }
}
