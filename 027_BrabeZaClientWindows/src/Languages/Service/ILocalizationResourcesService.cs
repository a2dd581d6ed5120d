using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Resources;
using System.Xaml;
using Common.Logging;
using BrabeZa.Utils.Services.Localization;

namespace BrabeZa.Client.Windows.Languages.Service
{
    /// <summary>
    /// The members of LocalizationResourcesService, as its callers use them.
    /// </summary>
    public interface ILocalizationResourcesService
    {
        void ActivateDictionary(Language language);
        IDictionary<string, string> GetDictionary(Language language);
        IDictionary<string, string> GetLocationDictionary(Language language);
    }
}
