/*
 * Base for dialog view models that can remember a user's confirm or cancel answer in preferences
 * so the dialog can be skipped next time. GetSavedResult looks up a stored answer. Confirm and
 * Cancel store an answer when SaveResult is ticked, and both then close the screen with the
 * matching result.
 */
using Caliburn.Micro;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.Main
{
    public abstract class GenericDialogViewModelBase : Screen, IGenericDialogViewModelBase
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger<GenericDialogViewModelBase>();

        private readonly IPreferencesService _prefs;
        private readonly bool _allowSaveResult;
        private readonly bool _saveOnCancel;
        private bool _saveResult;

        protected GenericDialogViewModelBase(IPreferencesService prefs) : this(prefs, false, false)
        {
        }

        protected GenericDialogViewModelBase(IPreferencesService prefs, bool allowSaveResult, bool saveOnCancel)
        {
            _prefs = prefs;
            _allowSaveResult = allowSaveResult;
            _saveOnCancel = saveOnCancel;
        }

        public bool SaveResult
        {
            get { return this._saveResult; }
            set { this.SetProperty(ref this._saveResult, value); }
        }

        /// <summary>
        /// Returns null when remembering is disabled or nothing is stored; otherwise it returns the
        /// saved bool, which callers can use instead of showing the dialog.
        /// </summary>
        public bool? GetSavedResult()
        {
            if (!_allowSaveResult) return null;

            bool result;
            string key = GetPreferenceKey();

            if (_prefs.Custom.LoadCustomProperty<bool>(key, out result))
            {
                Log.Debug(h => h("User has previously chosen to always do {0} (key={1}), not showing dialog.", result, key));
                return result;
            }

            return null;
        }

        public virtual void Confirm()
        {
            if (_allowSaveResult && SaveResult)
                Save(true);

            this.TryClose(true);
        }

        /// <summary>
        /// Stores false only when remembering and saving on cancel were both enabled in the
        /// constructor and the user ticked SaveResult.
        /// </summary>
        public virtual void Cancel()
        {
            if (_allowSaveResult && _saveOnCancel && SaveResult)
                Save(false);

            this.TryClose(false);
        }

        private void Save(bool result)
        {
            string key = GetPreferenceKey();
            Log.Debug(h => h("User just chose to always do {0} (key={1}), saving.", result, key));

            _prefs.Custom.SaveCustomProperty(key, result);
        }

        /// <summary>
        /// Uses the runtime type's full name, so every instance of a given derived dialog class
        /// shares one stored answer.
        /// </summary>
        private string GetPreferenceKey()
        {
            return this.GetType().FullName;
        }
    }
}
