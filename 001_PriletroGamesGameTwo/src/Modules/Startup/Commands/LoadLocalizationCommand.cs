/*
 * Loads the English, German, Dutch and Danish string tables from JSON resources into the shared
 * Localization singleton. It then sets the current culture from the device's two-letter language
 * code, with English as the default and as the fallback for unlisted languages or any error. Later
 * culture changes are forwarded to the Main context notifier as a CultureChanged note. It logs a
 * few sample translations and signals completion, all synchronously inside Execute.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Tordedex.Library.Utils;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Unity.Extensions;
using ApplicationExtensions = Tordedex.Oase.Unity.Extensions.ApplicationExtensions;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    public class LoadLocalizationCommand : BaseCommand
    {
        public LoadLocalizationCommand(MainContext context)
            : base(context)
        {
        }

        public LoadLocalizationCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("LoadLocalizationCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            Debug.Log("LoadLocalizationCommand.Execute()");

            // Tables are added before any culture is set, so the culture chosen below already has
            // a dictionary to translate from. This call sits outside the try block, so a failure
            // while loading a table leaves Execute without reaching OnExecuted.
            AddAvailableLanguageMaps();

            // The check below is a case-sensitive Contains against a lowercased code, which is why
            // entries must stay lowercase. Each entry also needs a table loaded in
            // AddAvailableLanguageMaps.
            string[] supportedLanguages = {"de", "en", "da", "nl"}; //STRINGS SHOULD BE LOWERCASE

            try
            {
                // TwoLetterISOLanguageName drops the region, so a culture such as de-AT becomes
                // de. A device set to fr is not in the list and falls back to en.
                var systemLanguage = ApplicationExtensions.GetSystemLanguageCultureInfo().TwoLetterISOLanguageName.ToLower();
                Debug.Log("SYSTEM LANGUAGE: " + systemLanguage);
                if (!supportedLanguages.Contains(systemLanguage))
                {
                    systemLanguage = "en";
                    Debug.Log("ADJUST SYSTEM LANGUAGE: " + systemLanguage);
                }

                // English is the default culture whatever the device language is.
                Localization.GetInstance().DefaultCulture = new CultureInfo("en");

                {
                    ApplicationExtensions.GetSystemLanguageCultureInfo();
                    Localization.GetInstance().CurrentCulture = new CultureInfo(systemLanguage);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Unsupported Language detected, switch to EN: " + ex.Message);

                Localization.GetInstance().DefaultCulture = new CultureInfo("en");
                Localization.GetInstance().CurrentCulture = new CultureInfo("en");
            }

            // The handler is subscribed only after the cultures above are set, so those first
            // assignments are not forwarded by it. Later changes reach listeners with the new
            // CultureInfo as the note's payload.
            Localization.GetInstance().CultureChanged += delegate(CultureInfo oldCultureInfo, CultureInfo newCultureInfo)
            {
                Notifier<MainContext, MainContextIdentifier, BaseComponent>.GetInstance(MainContext.GetInstance(MainContextIdentifier.Main)).Notify(
                    new DelegateNotification(Localization.GetInstance(), NoteTypes.CultureChanged, newCultureInfo));
            };

            Debug.Log("global.labels.ok: " + Localization.GetInstance().Translate("global.labels.ok"));
            Debug.Log("global.labels.cancel: " + Localization.GetInstance().Translate("global.labels.cancel"));
            Debug.Log("global.labels.confirm: " + Localization.GetInstance().Translate("global.labels.confirm"));
            Debug.Log("tests.fallback: " + Localization.GetInstance().Translate("tests.fallback"));
            Debug.Log("not.existing.key: " + Localization.GetInstance().Translate("not.existing.key"));
            Debug.Log("tests.search.and.replace: " + Localization.GetInstance().Translate("tests.search.and.replace", new Dictionary<string, string> { { "{variables.to.replace}", "ersetztem Text" } }));
           
            OnExecuted();
        }

        private void AddAvailableLanguageMaps()
        {
            Localization localizer = Localization.GetInstance();

            localizer.AddLanguageDictionary(GetLanguageDict("en"));
            localizer.AddLanguageDictionary(GetLanguageDict("de"));
            localizer.AddLanguageDictionary(GetLanguageDict("nl"));
            localizer.AddLanguageDictionary(GetLanguageDict("da"));
        }

        private Localization.LanguageDictionary GetLanguageDict(string languageCode)
        {
            Debug.Log("Loading labguage file for: " + languageCode);
            var resPath = @"Languages/" + languageCode;
            // Resources.Load returns null when no TextAsset exists at Languages/<code>, so a
            // missing file throws here. The JSON must be a flat object that maps string keys to
            // string values.
            string dictionaryContent = Resources.Load<TextAsset>(resPath).text;
            return new Localization.LanguageDictionary(new CultureInfo(languageCode), JsonConvert.DeserializeObject<Dictionary<string, string>>(dictionaryContent));
        }
    }
}
