using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BRIREVAN.UI
{
    /// <summary>
    /// The screens of the loaded screen scenes, by id; the ScreenManager opens screens through it.
    /// </summary>
    public class ScreenController
    {
        private readonly Dictionary<ScreenId, Screen> screens = new Dictionary<ScreenId, Screen>();

        /// <summary>
        /// Registers the screens (inactive ones too) of the loaded scene with this name.
        /// </summary>
        public void InitializeScreens(string sceneName)
        {
            foreach (GameObject root in SceneManager.GetSceneByName(sceneName).GetRootGameObjects())
            {
                foreach (Screen screen in root.GetComponentsInChildren<Screen>(true))
                {
                    screens[screen.id] = screen;
                }
            }
        }

        /// <summary>
        /// Opens the screen with this id. Returns false when no loaded screen has this id.
        /// </summary>
        public bool OpenScreen(ScreenId id)
        {
            Screen screen;
            if (!screens.TryGetValue(id, out screen) || screen == null)
            {
                return false;
            }
            // Next issue: close the open screen, open this one (Animator "Open", State, selection), raise ScreenOpenEvent.
            return true;
        }
    }
}
