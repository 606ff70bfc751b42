/*
 * Unity component that puts a localized string into a legacy UI Text and refreshes it when the
 * language changes. The key comes from the id field, or the GameObject's name when id is empty.
 * Localize runs on enable and after each handled LanguageCodeChangeCommandEvent, reading through
 * LocalizedTextIO.Text.
 */
namespace BRIREVAN.Localization
{
    using BRIREVAN.Events;
    using UnityEngine.UI;

    //--------------------------------------------------------------------------
    // LocalizedTextUGUI
    //--------------------------------------------------------------------------

    public class LocalizedTextUGUI : EventHandler
    {
        // Public Properties
        public Text text;
        public string id;
        public string Key { get { return GetKey(); } }

        // OnEnable()
        protected override void OnEnable()
        {
            base.OnEnable();

            if (enabled)
            {
                Localize();
            }
        }

        // SubscribeEvents()
        public override void SubscribeEvents()
        {
            Events.AddListener<LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);
        }

        // UnsubscribeEvents()
        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);
        }

        // OnLanguageCodeChangeCommand()
        protected virtual void OnLanguageCodeChangeCommand(LanguageCodeChangeCommandEvent e)
        {
            // Only handled events trigger a refresh; while disabled the event is ignored and
            // OnEnable catches up later.
            if (e.Handled && enabled)
            {
                Localize();
            }
        }

        // Localize()
        public virtual void Localize()
        {
            if (text == null)
            {
                Log.Error(string.Format("LocalizedTextUGUI.Localize() text reference not assigned in IDE"));
                return;
            }
            else
            {
                // A null result means the id was not found; LocalizedTextIO logs an error, this
                // logs a warning with key and language, and the old text stays on screen.
                LocalizedText lt = LocalizedTextIO.Text(Key);
                if (lt == null)
                {
                    var msg = string.Format("LocalizedTextUGUI.Localize() failed for id={0} with LocalizationManager.LanguageCode()={1}", Key, LocalizationManager.LanguageCode);
                    Log.Warning(msg, gameObject);
                }
                else
                {
                    text.text = lt.Text;
                }
            }
        }

        // GetKey()
        protected virtual string GetKey()
        {
            // An empty id falls back to the object name, e.g. an object named Quit with no id
            // looks up Quit.
            if (string.IsNullOrEmpty(id))
            {
                return name;
            }
            return id;
        }
    }
}
