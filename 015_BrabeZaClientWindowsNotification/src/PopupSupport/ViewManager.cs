/*
 * Finds the window for a popup view model by a naming convention, creates it by reflection, and
 * shows or hides it.
 */
using System;
using System.Windows;
using Common.Logging;
using BrabeZa.Client.Windows.Notification.App.Popups;

namespace BrabeZa.Client.Windows.Notification.App.PopupSupport;

public class ViewManager : IViewManager
{
    private static readonly ILog Log = LogManager.GetLogger<ViewManager>();

    public Window? CreateViewFromViewModel(PopupMessage popupMessage)
    {
        var typeName = popupMessage.GetType().Name;
        var fullQualifiedNameOfView = string.Empty;
        if (typeName.EndsWith("ViewModel"))
        {
            // Cuts "Model" off the type name inside the assembly-qualified name, so
            // OemNotActivatedPrivacyPupupViewModel resolves to OemNotActivatedPrivacyPupupView in
            // the same namespace and assembly.
            fullQualifiedNameOfView = popupMessage.GetType().AssemblyQualifiedName.Replace(typeName, typeName.Substring(0, typeName.Length - "Model".Length));
        }
        else
        {
            Log.Error("View couldn't found for " + typeName);
            return null;
        }

        return Activator.CreateInstance(Type.GetType(fullQualifiedNameOfView)) as Window;
    }

    public void ShowView(Window window)
    {
        window.Show();
    }

    public void Close(Window window)
    {
        // Hides rather than closes, so the same window can be shown again.
        window.Hide();
    }
}
