using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;


namespace BRIREVAN
{
    /// <summary>
    /// Global configuration initialized at very first start.
    /// </summary>
    public class ApplicationGlobalConfig
    {
        /// <summary>
        /// Initialize the app data and configurations.
        /// </summary>
        public static void Initialize()
        {
            // newtonsoft: serialize to json as the way we want
            JsonConvert.DefaultSettings = () =>
            {
                // The factory runs each time default settings are requested, so every serializer
                // gets its own settings object.
                JsonSerializerSettings settings = new JsonSerializerSettings();

                // Auto writes $type only where the runtime type differs from the declared one.
                // That is needed to read polymorphic data back.
                settings.TypeNameHandling = TypeNameHandling.Auto;

                // Values equal to their type default are omitted, so readers must treat a missing
                // property as default.
                settings.DefaultValueHandling = DefaultValueHandling.Ignore;

                // Enums are written as their member names, so renaming a member breaks stored
                // data.
                settings.Converters.Add(
                    item: new StringEnumConverter()
                    {
                        CamelCaseText = false
                    }
                );

                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();

                settings.Formatting = Formatting.Indented;

                return settings;
            };

            // DOTween configuration
            DOTween.Init();
        }
    }
}
