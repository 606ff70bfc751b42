/*
 * Shows one poem from CampaignPoetry at a time and lets the player step through the enabled poems
 * with buttons or East/West input. On enable, the text fields are hidden and the poem number is
 * read from the menu open parameters, defaulting to 1. The matching poem is then displayed.
 * Display fills the five text fields, with a placeholder for poems that are not enabled, and
 * raises a breadcrumb highlight. OnNext and OnPrevious set the poem field to the neighbouring
 * enabled poem, wrapping around the list.
 */
namespace BRIREVAN.Screens.Zen
{
    using BRIREVAN.Campaigns;
    using BRIREVAN.Campaigns.Zen;
    using BRIREVAN.Events;
    using BRIREVAN.Events.UI;
    using BRIREVAN.Localization;
    using BRIREVAN.UI;
    using Screen = BRIREVAN.UI.Screen;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Poem screen
    /// </summary>
    public class PoemScreen : Screen
    {
        //--------------------------------------------
        // Properties set in Editor
        //--------------------------------------------
        public Button buttonNext;
        public Button buttonPrevious;
        /// <summary>
        /// Every one of these five widgets is dereferenced on enable, so all must be assigned.
        /// </summary>
        public DynamicText dynamicText;

        //--------------------------------------------
        // Serializable classes
        //--------------------------------------------
        [Serializable]
        public class DynamicText
        {
            public MessageText english;
            public MessageText original;
            public MessageText number;
            public MessageText commentary;
            public MessageText title;
        }

        //--------------------------------------------
        // Private members
        //--------------------------------------------
        Poem poem = null;

        //--------------------------------------------
        // Methods -- Unity
        //--------------------------------------------
        protected override void OnEnable()
        {
            base.OnEnable();

            // Hiding first means a number with no matching poem leaves every field hidden, since
            // Display is then skipped.
            dynamicText.english.Hide();
            dynamicText.original.Hide();
            dynamicText.number.Hide();
            dynamicText.commentary.Hide();
            dynamicText.title.Hide();

            // Without a poemNumber entry the screen falls back to poem 1 and only logs, as a
            // warning in the editor and an error in a build.
            Dictionary<string, string> parameters = MenuManager.Instance.MenuOpenParameters;
            int poemNumber = 1;
            if (parameters != null && parameters.ContainsKey("poemNumber"))
            {
                // int.Parse throws on a non-integer value such as "3a", so the parameter must be a
                // plain number like "3".
                poemNumber = int.Parse(parameters["poemNumber"]);
            }
            else if (Application.isEditor)
            {
                Log.Warning(string.Format("PoemScreen.OnEnable() in IDE manually setting poem poemNumber={0}", poemNumber));
            }
            else
            {
                Log.Error(string.Format("PoemScreen.OnEnable() manually setting poem poemNumber={0}. This is normal if the poem screen is active on awake.", poemNumber));
            }

            // Matches on the poem's number field, not its list position; if nothing matches, poem
            // becomes null.
            poem = CampaignPoetry.Instance.Poems.FirstOrDefault(p => p.number == poemNumber);
            if (poem != null)
            {
                Display(poem);
            }
        }

        /// <summary>
        /// Unity runs Start after the first OnEnable, so poem has already been looked up here.
        /// </summary>
        protected virtual void Start()
        {
            ConfigureUIWidgets();
        }

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<InputActionEvent>(OnInputAction);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<InputActionEvent>(OnInputAction);
        }

        private void OnInputAction(InputActionEvent e)
        {
            // East steps forward and West back; every other action is ignored here.
            switch (e.InputAction)
            {
                case InputAction.East:
                    OnNext();
                    break;
                case InputAction.West:
                    OnPrevious();
                    break;
                default:
                    break;
            }
        }

        public virtual void ConfigureUIWidgets()
        {
            // The index counts only enabled poems: with poems 1, 3 and 4 enabled and poem 3
            // current, it is 1 of 3 crumbs. FindIndex gives -1 when the current poem is not
            // enabled, and that value is raised as is.
            int breadcrumbIndex = CampaignPoetry.Instance.EnabledPoems.FindIndex(p => p.number == poem.number);
            int crumbCount = CampaignPoetry.Instance.EnabledPoems.Count;
            Events.Raise(new BreadcrumbHighlightEvent() { Sender = this, Index = breadcrumbIndex, CrumbCount = crumbCount });
        }

        /// <summary>
        /// The parameter shadows the field, so Display shows the given poem without making it
        /// current.
        /// </summary>
        public void Display(Poem poem)
        {
            if (poem != null)
            {
                string commentary;
                string title;
                string author;
                string englishPoem;
                string originalPoem;
                string originalAuthor;
                // A disabled poem keeps its number visible; every other field is blanked except
                // the localized placeholder commentary.
                if (poem.enabled)
                {
                    commentary = poem.commentary;
                    title = poem.title;
                    author = poem.author;
                    englishPoem = poem.FormatPoemText(poem.text, poem.number);
                    originalPoem = poem.FormatPoemText(poem.originalText, poem.number);
                    originalAuthor = poem.originalAuthor;
                }
                else
                {
                    commentary = LocalizedTextIO.Text(LocalizationKey.PoemNotDiscoveredYet, "This poem has yet to be discovered").Text;
                    author = string.Empty;

                    title = string.Empty;
                    englishPoem = string.Empty;
                    originalPoem = string.Empty;
                    originalAuthor = string.Empty;
                }

                // Text and author are separated by one blank line; for an undiscovered poem only
                // the two newlines remain.
                dynamicText.english.OnUpdate(string.Format("{0}\n\n{1}", englishPoem, author));
                dynamicText.original.OnUpdate(string.Format("{0}\n\n{1}", originalPoem, originalAuthor));
                // Shown as "#" plus the number, e.g. "#12".
                dynamicText.number.OnUpdate(string.Format("#{0}", poem.number.ToString()));
                dynamicText.commentary.OnUpdate(commentary);
                dynamicText.title.OnUpdate(title);
            }
            else
            {
                Log.Error(string.Format("PoemScreen.Awake() poem not assigned"));
            }
            ConfigureUIWidgets();
        }

        public void OnNext()
        {
            // The search starts just after the current poem and wraps past the end. It stops at
            // the first enabled poem, or after one full turn, in which case poem is unchanged.
            // For example, with 5 poems and the current one at index 3, the indices checked are
            // 4, 0, 1, 2.
            int index = CampaignPoetry.Instance.Poems.FindIndex(p => p.number == poem.number);
            int count = CampaignPoetry.Instance.Poems.Count;
            for (int step = 1; step < count; step++)
            {
                int i = (index + step) % count;
                if (CampaignPoetry.Instance.Poems[i].enabled)
                {
                    poem = CampaignPoetry.Instance.Poems[i];
                    break;
                }
            }

            Display(poem);
        }

        public void OnPrevious()
        {
            int index = CampaignPoetry.Instance.Poems.FindIndex(p => p.number == poem.number);
            int count = CampaignPoetry.Instance.Poems.Count;
            for (int step = 1; step < count; step++)
            {
                // Adding count keeps the dividend non-negative, since C#'s % keeps its sign; with
                // 5 poems and the current one at index 1, indices 0, 4, 3, 2 are checked. If none
                // is enabled, poem is unchanged.
                int i = (index - step + count) % count;
                if (CampaignPoetry.Instance.Poems[i].enabled)
                {
                    poem = CampaignPoetry.Instance.Poems[i];
                    break;
                }
            }

            Display(poem);
        }
    }
}
