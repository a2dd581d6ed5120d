/*
 * Starts the WPF application on its own background STA thread, and the caller waits only for
 * initialization: creating App, merging a language dictionary and activating the shell with a
 * ShellView window. Errors in that phase are carried back and rethrown, wrapped, on the calling
 * thread. After that, the message loop runs on the new thread.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using BrabeZa.Client.Setup.Bootstrapper.Model;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI.Framework;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Setup.Bootstrapper.UI
{
    public class UserInterface : IUserInterface
    {
        private readonly IShellViewModel _shell;
        private bool _runs;

        public UserInterface(IShellViewModel shell)
        {
            _shell = shell ?? throw new System.ArgumentNullException(nameof(shell));
        }

        public void Run()
        {
            // _runs is set only after a successful start, so repeat calls are ignored but a failed
            // one may be retried.
            if (_runs) return;
            var completion = new ManualResetEvent(false);
            System.Exception error = null;

            var thread = new Thread(() =>
            {
                App app;
                try
                {
                    app = new App();
                    ActivateLanguage();
                    _shell.Activator = new WindowActivator(_shell, typeof(ShellView));
                    _shell.Activate();
                }
                catch (System.Exception e)
                {
                    error = e;
                    return;
                }
                finally
                {
                    // Signals in finally so the waiting caller wakes on success and on failure
                    // alike; on failure, the return skips app.Run.
                    completion.Set();
                }
                app.Run();

            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();

            completion.WaitOne();
            if (error != null)
            {
                throw new System.Exception("Error on user interface initialization", error);
            }
            _runs = true;
        }

        private void ActivateLanguage()
        {
            var langCode = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            // Matches the UI language to the part of a CultureName before the first dash, ignoring
            // case: UI language pt matches pt-BR.
            var lang = Langs.All.FirstOrDefault(x => langCode.Equals(x.CultureName.Split('-').FirstOrDefault(), System.StringComparison.OrdinalIgnoreCase));
            if (lang == null || lang == Langs.English) return; // skip loading English dictionary cause it's the default one

            var dict = new ResourceDictionary();
            var currentAssemblyName = Assembly.GetExecutingAssembly().GetName().Name;
            var dictUri = new System.Uri($"pack://application:,,,/{currentAssemblyName};component/UI/Resources/Languages/{lang.Name}.xaml");
            try
            {
                // A failed load is swallowed and the empty dictionary is still merged, leaving the
                // default resources in effect.
                dict.Source = dictUri;
            }
            catch { }
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(dict);
        }
    }
}
