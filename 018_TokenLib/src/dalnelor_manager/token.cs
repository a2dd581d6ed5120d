/*
 * Disposes objects passed across a foreign-function boundary: DisposeAll hands each argument to
 * Dispose, which disposes IDisposable objects directly and recurses into List elements and
 * Dictionary values so nested resources are released too. StreamUnderflowException is an empty
 * exception type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#pragma warning disable 8625
namespace dalnelor_manager {
    internal static class FFIObjectUtil {
        public static void DisposeAll(params object[] list) {
            foreach (var item in list) {
                Dispose(item);
            }
        }

        private static void Dispose(dynamic? obj) {
            if (obj == null) return;

            // A disposable object returns here, so a disposable collection is not also walked.
            if (obj is IDisposable disposable) {
                disposable.Dispose();
                return;
            }

            var type = obj.GetType();
            if (type != null) {
                // Only List<T> and Dictionary<K,V> are walked; any other object is silently
                // ignored.
                if (type.IsGenericType) {
                    if (type.GetGenericTypeDefinition().IsAssignableFrom(typeof(System.Collections.Generic.List<>))) {
                        foreach (var item in obj)
                            Dispose(item);

                    } else if (type.GetGenericTypeDefinition().IsAssignableFrom(typeof(System.Collections.Generic.Dictionary<,>))) {
                        // Only values are disposed; dictionary keys are left alone.
                        foreach (var item in obj.Values)
                            Dispose(item);
                    }
                }
            }
        }
    }
}
namespace uniffi {
    public class StreamUnderflowException : System.Exception {
        public StreamUnderflowException() { }
    }
}
