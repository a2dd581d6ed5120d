/*
 * Keeps each object as JSON text in its own file inside a directory, which the constructor creates
 * if needed. The file name joins the full name of T with the key, so one key used with two types
 * maps to two files. Save, Load and Delete must be called with the same T to reach the same file.
 */
using System.IO;
using Common.Logging;
using BrabeZa.Common.Shared.Extensions;

namespace BrabeZa.Utils.Persistance
{
    public class PlainFileStorage : ITypedStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<PlainFileStorage>();

        private string savePath;

        public PlainFileStorage(string savePath)
        {
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }
            this.savePath = savePath;
        }

        private string GetFilePath(string key, System.Type t)
        {
            // For T = System.Int32 and key "count", this gives savePath\System.Int32_count.
            return Path.Combine(savePath, $"{t.FullName}_{key}");
        }

        public void Save<T>(string key, T obj)
        {
            string filePath = GetFilePath(key, typeof(T));
            string data = obj.ToJson();
            Log.Debug(h => h("Save<{0}>: saving to {2}: {1}", typeof(T), data, filePath));
            // StreamWriter overwrites an existing file, so a second Save replaces the first.
            using (var writer = new StreamWriter(filePath))
            {
                writer.Write(data);
            }
        }

        public T Load<T>(string key)
        {
            string filePath = GetFilePath(key, typeof(T));
            Log.Debug(h => h("Load<{0}>: loading from {1}", typeof(T), filePath));
            // There is no existence check: loading a key that was never saved throws
            // FileNotFoundException to the caller.
            using (var reader = new StreamReader(filePath))
            {
                string data = reader.ReadToEnd();
                Log.Debug(h => h("Load<{0}>: loaded from {2}: {1}", typeof(T), data, filePath));

                return data.FromJson<T>();
            }
        }

        public void Delete<T>(string key)
        {
            string filePath = GetFilePath(key, typeof(T));
            Log.Debug(h => h("Delete<{0}>: deleting {1}", typeof(T), filePath));

            // File.Delete does not throw when the file is missing, so deleting a key twice does
            // not throw.
            File.Delete(filePath);
        }
    }
}
