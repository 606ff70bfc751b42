/*
 * Loads localized strings from JSON text files and serves them by id from a lazily built cache
 * shared by all callers. Text fills the cache on first use through LoadAll. LoadAll walks English
 * and then the current language, and for each file it reads the Base folder and then the product
 * folder, so later entries replace earlier ones with the same Id. Each file is read by LoadRaw,
 * which prefers a loose file under ApplicationHelper.AppAssets and falls back to a Unity Resources
 * TextAsset, each with a default-language fallback. Reset drops the cache so the next Text call
 * reloads everything.
 */
namespace BRIREVAN.Localization
{
	using System;
	using System.IO;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using BRIREVAN.Products;
    using UnityEngine;

    //--------------------------------------------------------------------------
    // LocalizedTextIO
    //--------------------------------------------------------------------------
    public static class LocalizedTextIO
	{
        /// <summary>
        /// Files merged by LoadAll, in merge order; for the same Id, an entry from a later file in
        /// this list replaces one from an earlier file.
        /// </summary>
        public static List<string> Filenames = new List<string> { "Achievements", "Stats", "Story", "Tutorial", "UI", "Tips", "LanguageCodes" };

        /// <summary>
        /// Cache of every merged entry, null until the first Text call and again after Reset.
        /// </summary>
        static private List<LocalizedText> text = null;

        // Reset()
        public static void Reset()
        {
            // Clearing and nulling makes the next Text call run LoadAll again, using the language
            // and product current at that time.
            if (text != null)
            {
                text.Clear();
                text = null;
            }
        }

        // Text()
        public static LocalizedText Text(string id, string defaultText = null, bool raiseNotFoundError = true)
		{
            // Lazy load on first lookup; an empty result is cached too, so no file is reread until
            // Reset.
            if (text == null)
            {
                text = LoadAll();
                // Frees the TextAssets that Resources.Load brought in while loading, since only
                // the deserialized strings are kept in the cache.
                Resources.UnloadUnusedAssets();
            }

            if (text != null)
            {
                // Find returns the first entry whose Id matches exactly, case included.
                LocalizedText localizedText = text.Find(t => t.Id == id);
                if (localizedText != null)
                {
                    return localizedText;
                }
                else
                {
                    // Callers probing optional ids can pass raiseNotFoundError false to skip the
                    // log; the default text below is still used.
                    if (raiseNotFoundError)
                    {
                        Log.Error(string.Format("LocalizedTextIO.Text(id: {0}) localizedText id not found", id));
                    }
                }
            }
            else
            {
                Log.Error(string.Format("LocalizedTextIO.Text(id: {0}) unable to load text", id));
            }

            // Fallback entry with only Text set, so its Id stays unset; e.g. Text("Missing",
            // "Play") returns an entry reading Play, and with no default text the caller gets
            // null.
            if (!string.IsNullOrEmpty(defaultText))
            {
                return new LocalizedText() { Text = defaultText };
            }

            return null;
		}

        // Text()
        public static LocalizedText Text(LocalizationKey key, string defaultText = null)
        {
            // Uses the enum member name as the id, so a key must be spelled exactly like the Id in
            // the JSON; the not-found error is always logged on this path.
            return Text(key.ToString(), defaultText);
        }

		// LoadAll()
        public static List<LocalizedText> LoadAll(List<string> filenames = null)
		{
            // Null means the full Filenames list.
            if (filenames == null)
            {
                filenames = Filenames;
            }

            // In test mode each loaded entry's text becomes a [folder/filename:Id] tag, e.g.
            // [Base/UI:Play], so the source of every string on screen is visible.
            bool testMode = LocalizationManager.LocalizationTestMode;

            List<LocalizedText> localizedText = new List<LocalizedText>();
            // English loads first and the current language second, so translated entries override
            // English ones by Id and any id missing from the translation keeps its English text;
            // EN is listed once when it is itself current.
            List<LanguageCode> codes = new List<LanguageCode> { LanguageCode.EN };
            if (LocalizationManager.LanguageCode != LanguageCode.EN)
            {
                codes.Add(LocalizationManager.LanguageCode);
            }

            foreach (LanguageCode code in codes)
            {
                foreach (string filename in filenames)
                {
                    var folder = "Base";

                    // Load falls back to the default language when this language's file is
                    // missing, so a missing translation file can bring in default-language text
                    // again.
                    List<LocalizedText> baseText = Load(filename, folder, code);
                    if (baseText != null)
                    {
                        // The first file that loads becomes the merged list itself; every later
                        // file merges into it entry by entry.
                        if (localizedText.Count == 0)
                        {
                            localizedText = baseText;
                            if (testMode)
                            {
                                foreach (LocalizedText lt in localizedText)
                                {
                                    lt.Text = string.Format("[{0}/{1}:{2}]", folder, filename, lt.Id);
                                }
                            }
                        }
                        else
                        {
                            foreach (LocalizedText lt in baseText)
                            {
                                // Replace-or-append by Id: if EN Base UI has Play="Play" and FR
                                // Base UI has Play="Jouer", the FR entry overwrites at the same
                                // index and list order is kept. FindIndex makes each merge grow
                                // with list size.
                                int index = localizedText.FindIndex(t => t.Id == lt.Id);
                                if (testMode)
                                {
                                    lt.Text = string.Format("[{0}/{1}:{2}]", folder, filename, lt.Id);
                                }
                                if (index > -1)
                                {
                                    localizedText[index] = lt;
                                }
                                else
                                {
                                    localizedText.Add(lt);
                                }
                            }
                        }
                    }

                    // Second pass over the same file in the product-specific folder; its entries
                    // override Base entries with the same Id.
                    folder = Product.ProductCode.ToString();
                    List<LocalizedText> productText = Load(filename, folder, code);
                    if (productText != null)
                    {
                        if (localizedText.Count == 0)
                        {
                            localizedText = productText;
                            if (testMode)
                            {
                                foreach (LocalizedText lt in localizedText)
                                {
                                    lt.Text = string.Format("[{0}/{1}:{2}]", folder, filename, lt.Id);
                                }
                            }
                        }
                        else
                        {
                            foreach (LocalizedText lt in productText)
                            {
                                int index = localizedText.FindIndex(t => t.Id == lt.Id);
                                if (testMode)
                                {
                                    lt.Text = string.Format("[{0}/{1}:{2}]", folder, filename, lt.Id);
                                }
                                if (index > -1)
                                {
                                    localizedText[index] = lt;
                                }
                                else
                                {
                                    localizedText.Add(lt);
                                }
                            }
                        }
                    }
                }
            }

            // Never null: an empty list when no file loads.
            return localizedText;
		}

        // Load()
		public static List<LocalizedText> Load(string filename, string folder = null, LanguageCode code = LanguageCode.N)
		{
            // Stays null when the file is missing or its JSON fails to parse; a parse failure is
            // logged, not thrown.
            List<LocalizedText> text = null;

            string json = LoadRaw(filename, folder, code);
            if (json != null)
            {
                try
                {
                    text = JsonConvert.DeserializeObject<List<LocalizedText>>(json);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("LocalizedTextIO.Load() of {0} failed: {1}", filename, e.Message));
                }
            }

            return text;
		}

        // LoadRaw()
        public static string LoadRaw(string filename, string folder = null, LanguageCode code = LanguageCode.N)
        {
            string raw = null;

            // A loose file on disk takes precedence, so a file placed under AppAssets overrides
            // the packaged resource with the same path.
            raw = LoadRawUserResources(filename, folder, code);

            // An empty file counts as missing and falls through to Resources.
            if (string.IsNullOrEmpty(raw))
            {
                raw = LoadRawResources(filename, folder, code);
            }

            return raw;
        }

        // LoadRawUserResources()
        public static string LoadRawUserResources(string filename, string folder = null, LanguageCode code = LanguageCode.N)
        {
            // Defaults: an empty folder means the current product's folder, and LanguageCode.N
            // means the current language.
            if (string.IsNullOrEmpty(folder))
            {
                folder = Product.ProductCode.ToString();
            }
            if (code == LanguageCode.N)
            {
                code = LocalizationManager.LanguageCode;
            }

            string raw = null;
            try
            {
                // E.g. folder Base, code FR, filename UI gives
                // {AppAssets}/Base/Localization/fr/UI.txt; the language folder is lower-case.
                var path = string.Format("{0}/{1}/Localization/{2}/{3}.txt", ApplicationHelper.AppAssets, folder, code.ToString().ToLower(), filename);
                if (System.IO.File.Exists(path))
                {
                    raw = System.IO.File.ReadAllText(path);
                }

                // Second try with the default language when the requested language has no file.
                if (raw == null && code != LocalizationManager.DefaultLanguage)
                {
                    path = string.Format("{0}/{1}/Localization/{2}/{3}.txt", ApplicationHelper.AppAssets, folder, LocalizationManager.DefaultLanguage.ToString().ToLower(), filename);
                    if (System.IO.File.Exists(path))
                    {
                        raw = System.IO.File.ReadAllText(path);
                    }
                }
            }
            catch (Exception e)
            {
                // Any IO failure is logged and reported as not found, so LoadRaw moves on to
                // Resources.
                Log.Error(string.Format("LocalizedTextIO.LoadRawUserResources() failed: {0}", e.Message));
                raw = null;
            }

            return raw;
        }

        // LoadRawResources()
        public static string LoadRawResources(string filename, string folder = null, LanguageCode code = LanguageCode.N)
        {
            if (string.IsNullOrEmpty(folder))
            {
                folder = Product.ProductCode.ToString();
            }
            if (code == LanguageCode.N)
            {
                code = LocalizationManager.LanguageCode;
            }

            // Resources paths are relative to a Resources folder and carry no extension, e.g.
            // Base/Localization/fr/UI.
            var path = string.Format("{0}/Localization/{1}/{2}", folder, code.ToString().ToLower(), filename);
            var text = (TextAsset)Resources.Load(path, typeof(TextAsset));
            // Same default-language fallback as the file lookup.
            if (text == null && code != LocalizationManager.DefaultLanguage)
            {
                path = string.Format("{0}/Localization/{1}/{2}", folder, LocalizationManager.DefaultLanguage.ToString().ToLower(), filename);
                text = (TextAsset)Resources.Load(path, typeof(TextAsset));
            }

            if (text != null)
            {
                return text.text;
            }

            return null;
        }
    }
}
