/*
 * Base for notification messages: it holds the displayed texts, images, duration and action
 * buttons. Init drives setup by clearing the buttons, calling OnPreInit to gather state and then
 * OnInit to build the content. GetLanguage resolves which language the texts are read in.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Languages.Service;
using BrabeZa.Client.Windows.Notification.App.NotificationProviders;
using BrabeZa.Utils.Persistance;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public abstract class UIMessage : PropertyChangedBase, IMessage
    {
        public List<UIMessageAction> MessageActions { get; } = new List<UIMessageAction>();
        private readonly ILanguageService _languageService;
        private readonly ITypedStorage _sideStorage;

        public UIMessage(ILanguageService languageService, [Import("PreferencesSideStorage")] ITypedStorage sideStorage)
        {
            _languageService = languageService;
            _sideStorage = sideStorage;
        }

        public UIMessageDurationType Duration { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        public string Image { get; set; }
        public string Identifier { get; set; }

        public void Init()
        {
            // The list is cleared first so that a repeated Init rebuilds the buttons instead of
            // appending duplicates.
            MessageActions.Clear();
            OnPreInit();
            OnInit();
        }

        protected string GetLanguage()
        {
            var defaultLanguage = _languageService.DefaultLanguage.Name;

            // A non-empty CurrentLanguage in side storage overrides the default, while null or
            // empty falls back to the language service's default name; the value is read again on
            // each call.
            var settingsLanguage = _sideStorage.Load<string>("CurrentLanguage");
            if (!string.IsNullOrEmpty(settingsLanguage))
            {
                defaultLanguage = settingsLanguage;
            }

            return defaultLanguage;
        }

        protected virtual void OnPreInit()
        {
        }

        protected abstract void OnInit();
    }

    /// <summary>
    /// Represents one notification button: Text is its label, Arg is a "TypeName#action" key, and
    /// Action is the delegate to run.
    /// </summary>
    public class UIMessageAction
    {
        public string Text { get; set; }
        public string Arg { get; set; }
        public Action Action { get; set; }
    }
}
