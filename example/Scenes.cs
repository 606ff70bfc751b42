using System;
using BRIREVAN;
using BRIREVAN.Animations;
using BRIREVAN.Localization;
using BRIREVAN.Scenes;
using BRIREVAN.Screens;
using BRIREVAN.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scene table: for each scene name the game loads, the root objects the Unity scene holds,
    /// with the project's components wired as the scene wires them. The program and the tests
    /// register the same table.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Registers every scene with the engine. Each load is announced on the console.
        /// </summary>
        public static void Register()
        {
            Add("Splash", Splash);
            Add("Start", Start);
            Add("ScreenManager", ScreenManager);
        }

        private static void Add(string name, Action build)
        {
            Host.RegisterScene(name, () =>
            {
                Console.WriteLine("-- scene " + name);
                build();
            });
        }

        /// <summary>
        /// The first scene: the studio logo, then the Start scene.
        /// </summary>
        private static void Splash()
        {
            SplashScene scene = Add<SplashScene>(null, "Scene");
            scene.id = ScreenId.Splash;
            scene.Flags = ScreenFlags.NotStackable;
            scene.animations = new SplashScene.Animations();
            scene.BRIREVANLogo = Add<BRIREVANLogo>(scene, "BRIREVANLogo");
            scene.BRIREVANLogo.logoBG = Add<Image>(scene.BRIREVANLogo, "LogoBG");
            scene.BRIREVANLogo.logoFG = Add<Image>(scene.BRIREVANLogo, "LogoFG");
        }

        /// <summary>
        /// The start scene opens the Start menu.
        /// </summary>
        private static void Start()
        {
            Add<StartScene>(null, "Scene").id = ScreenId.Start;
        }

        /// <summary>
        /// The screen manager and the screens the application manifest places in its scene. Screens
        /// wait inactive until opened; their animator goes from "Open" to "Closed" with the Open flag.
        /// </summary>
        private static void ScreenManager()
        {
            ScreenManager screenManager = Add<ScreenManager>(null, "ScreenManager");

            StartScreen start = AddScreen<StartScreen>(screenManager, "StartScreen", ScreenId.Start);
            Button play = Add<Button>(start, "ButtonPlay");
            play.onClick.AddListener(start.OnPlay);
            LocalizedTextUGUI label = Add<LocalizedTextUGUI>(play, "TextPlay");
            label.text = label.gameObject.AddComponent<Text>();
        }

        private static T AddScreen<T>(Component parent, string name, ScreenId id) where T : BRIREVAN.UI.Screen
        {
            T screen = Add<T>(parent, name);
            screen.id = id;
            screen.animator = screen.GetComponent<Animator>();
            screen.animator.defaultState = "Closed";
            screen.animator.boolStates.Add(new Animator.BoolState { parameter = "Open", whenTrue = "Open", whenFalse = "Closed" });
            screen.gameObject.SetActive(false);
            return screen;
        }

        /// <summary>
        /// A new object with the component, under the parent's object (a root when null).
        /// </summary>
        private static T Add<T>(Component parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go.AddComponent<T>();
        }
    }
}
