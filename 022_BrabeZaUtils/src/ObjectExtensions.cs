using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace BrabeZa.Utils
{
    public static class ObjectExtensions
    {
        private static readonly JsonSerializerSettings DumpSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = Formatting.None
        };

        /// <summary>
        /// Deep copy through a JSON round trip; members the serializer skips keep their defaults.
        /// </summary>
        public static T CloneJson<T>(this T source)
        {
            if (source == null)
            {
                return default;
            }

            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source), source.GetType());
        }

        /// <summary>
        /// JSON text of the object for log lines; an object that can't be serialized gives its
        /// ToString.
        /// </summary>
        public static string ToJsonDump(this object obj)
        {
            try
            {
                return JsonConvert.SerializeObject(obj, DumpSettings);
            }
            catch (Exception ex)
            {
                return $"{obj} (not serializable: {ex.Message})";
            }
        }

        /// <summary>
        /// Copies every public readable property of source that target can write, except the
        /// named ones. Both must be of the same type or target a subtype of source's type.
        /// </summary>
        public static void ClonePropertiesFrom(this object target, object source, params string[] excludedProperties)
        {
            var properties = source.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !excludedProperties.Contains(p.Name));

            foreach (var property in properties)
            {
                var targetProperty = target.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (targetProperty != null && targetProperty.CanWrite)
                {
                    targetProperty.SetValue(target, property.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Calls obj's generic method methodName, made concrete with typeArgument, e.g.
        /// storage.InvokeGenericMethodWithType("Load", new object[] { key }, typeof(bool)) calls
        /// storage.Load&lt;bool&gt;(key).
        /// </summary>
        public static object InvokeGenericMethodWithType(this object obj, string methodName, object[] args, Type typeArgument)
        {
            var method = obj.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == methodName && m.IsGenericMethodDefinition
                            && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == args.Length);

            try
            {
                return method.MakeGenericMethod(typeArgument).Invoke(obj, args);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Equality within a relative tolerance, for values produced by arithmetic.
        /// </summary>
        public static bool ApproxEquals(this double value, double other, double epsilon = 1e-9)
        {
            if (value.Equals(other))
            {
                return true;
            }

            return Math.Abs(value - other) <= epsilon * Math.Max(1.0, Math.Max(Math.Abs(value), Math.Abs(other)));
        }
    }
}
