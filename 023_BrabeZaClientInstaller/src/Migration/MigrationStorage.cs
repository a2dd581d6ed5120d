/*
 * Wraps a typed storage for migration data so that no load, save or delete failure reaches the
 * caller; each is logged instead. A failed Load returns null, so callers must treat null as no
 * data.
 */
using System;
using Common.Logging;
using BrabeZa.Utils.Persistance;

namespace BrabeZa.Client.Installer.Migration
{
    public class MigrationStorage : IMigrationStorage
    {
        private static readonly ILog Log = LogManager.GetLogger<MigrationStorage>();

        private readonly ITypedStorage<MigrationData> _storage;

        public MigrationStorage(ITypedStorage<MigrationData> storage)
        {
            _storage = storage ?? throw new ArgumentNullException(nameof(storage));
        }

        public MigrationData Load()
        {
            try
            {
                return _storage.Load();
            }
            catch (Exception ex)
            {
                Log.Error("Error loading migration data, returning empty data", ex);
                return null;
            }
        }

        /// <summary>
        /// The caller gets no signal that the save failed.
        /// </summary>
        public void Save(MigrationData value)
        {
            try
            {
                _storage.Save(value);
            }
            catch (Exception ex)
            {
                Log.Error("Error saving migration data, ignoring", ex);
            }
        }

        public void Delete()
        {
            try
            {
                _storage.Delete();
            }
            catch (Exception ex)
            {
                Log.Error("Error deleting migration data, ignoring", ex);
            }
        }
    }
}
