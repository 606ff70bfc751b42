/*
 * Routes menu navigation by turning open and back requests into either a screen opened inside the
 * additively loaded ScreenManager scene or a full scene load. It keeps a stack of visited screen
 * ids for back navigation, and opening the home screen or home scene clears that stack. Scene
 * loads and unloads go through LoadSceneCommandEvent and UnloadSceneCommandEvent. The manager
 * handles those events itself and raises them again with Handled set to true, so that other
 * listeners learn the work is done and its own handler skips the second copy. CurrentScene tracks
 * the scene last reported through SceneOpenEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using BRIREVAN.Scenes;
using Events = BRIREVAN.Events;
using UEScene = UnityEngine.SceneManagement.Scene;

namespace BRIREVAN.UI {
	public class MenuManager : Events.EventHandler {
        static private MenuManager instance = null;

		public Scene CurrentScene { get; set; }

		/// <summary>
		/// Parameters of the most recent MenuOpenEvent, replaced on every open, including with
		/// null.
		/// </summary>
		public Dictionary<string, string> MenuOpenParameters { get; set; }

		public ScreenId homeScreen = ScreenId.Game;

		/// <summary>
		/// Looked up with FindObjectOfType on first access and cached; returns null if no
		/// MenuManager exists in the loaded scenes.
		/// </summary>
		public static MenuManager Instance {
            get {
                if (instance == null) {
                    instance = FindObjectOfType(typeof(MenuManager)) as MenuManager;
                }
                return instance;
            }
        }

		public ApplicationManifest ApplicationManifest { get; set; } 

        // History stack holds only dialogs that can possibly be popped under the current open mode.
        // Dialogs that are popped are assumed to have been closed.
        Stack<ScreenId> ScreenIds;

		/// <summary>
		/// Creates the stack, manifest and placeholder scene only when they are missing, before the
		/// base class's enable logic runs. A second enable therefore keeps the existing history.
		/// </summary>
		protected override void OnEnable () {
			if (ScreenIds == null) {
				ScreenIds = new Stack<ScreenId>();
			}

			if (ApplicationManifest == null) {
				ApplicationManifest = ApplicationManifest.Load(null);
			}

			if (CurrentScene == null) {
				// A placeholder with ScreenId.None gives OnMenuOpen and LoadScene a non-null scene
				// to compare against before any scene has opened.
				CurrentScene = new Scene(ScreenId.None, ScreenFlags.None);
			}

			if (homeScreen == ScreenId.None) {
				Log.Error(string.Format("MenuManager.OnEnable() homeScreen is not assigned"));
			}

			base.OnEnable();
		}

        public override void SubscribeEvents() {
			// Events
			Events.AddListener<Events.UI.MenuOpenEvent>(OnMenuOpen);
			Events.AddListener<Events.UI.MenuBackEvent>(OnMenuBack);
			Events.AddListener<Events.UI.ScreenOpenEvent>(OnScreenOpen);
			Events.AddListener<Events.UI.SceneOpenEvent>(OnSceneOpen);
			Events.AddListener<Scenes.LoadSceneCommandEvent>(OnLoadSceneCommand);
			Events.AddListener<Scenes.UnloadSceneCommandEvent>(OnUnloadSceneCommand);
        }


		public override void UnsubscribeEvents() {
			// Events
			Events.RemoveListener<Events.UI.MenuOpenEvent>(OnMenuOpen);
			Events.RemoveListener<Events.UI.MenuBackEvent>(OnMenuBack);
			Events.RemoveListener<Events.UI.ScreenOpenEvent>(OnScreenOpen);
			Events.RemoveListener<Events.UI.SceneOpenEvent>(OnSceneOpen);
			Events.RemoveListener<Scenes.LoadSceneCommandEvent>(OnLoadSceneCommand);
			Events.RemoveListener<Scenes.UnloadSceneCommandEvent>(OnUnloadSceneCommand);
        }


		private void OnUnloadSceneCommand(Scenes.UnloadSceneCommandEvent e) {
			if (!e.Handled) {
				// The command is carried out only while Handled is false; the copy raised below
				// with Handled true passes through this handler without unloading again.
				SceneManager.UnloadScene(e.SceneName);
				Events.Raise(new Scenes.UnloadSceneCommandEvent {
					Handled = true,
					SceneName = e.SceneName
				});
			}
		}

		private void OnLoadSceneCommand(Scenes.LoadSceneCommandEvent e) {
			if (!e.Handled) {
				switch (e.Mode) {
					case BRIREVAN.Scenes.LoadSceneMode.Additive:
						SceneManager.LoadScene(e.SceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive);
						break;
					default:
						SceneManager.LoadScene(e.SceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
						break;
				}
				Events.Raise(new Scenes.LoadSceneCommandEvent {
					Handled = true,
					SceneName = e.SceneName,
					Mode = e.Mode
				});
			}
		}


		/// <summary>
		/// The first pop removes the current screen and the second yields the one before it. For
		/// example, with A under B, back pops B and then A and requests A. If the stack held one
		/// entry or none, it requests the Game screen.
		/// </summary>
		private void OnMenuBack(Events.UI.MenuBackEvent e) {
			Events.UI.MenuOpenEvent menuOpenEvent = new Events.UI.MenuOpenEvent();
			menuOpenEvent.ScreenId = ScreenId.Game;
			if (ScreenIds.Count > 0) {
				ScreenIds.Pop();
			}
			if (ScreenIds.Count > 0) {
				menuOpenEvent.ScreenId = ScreenIds.Pop();
			}
			Events.Raise(menuOpenEvent);
		}

		private void OnMenuOpen(Events.UI.MenuOpenEvent e) {
			MenuOpenParameters = e.Parameters;
			switch(e.ScreenId) {
				case ScreenId.Game:
					LoadScene(e.ScreenId);
					break;
				case ScreenId.Start:
					// From the Game or Playback scene, Start is reached by loading the Start scene
					// in Single mode, which replaces the current scene. From anywhere else, Start
					// is opened as a screen.
					if (CurrentScene.ScreenId == ScreenId.Game || CurrentScene.ScreenId == ScreenId.Playback) {
						Events.Raise(new Scenes.LoadSceneCommandEvent {
							Handled = false,
							SceneName = "Start",
							Mode = BRIREVAN.Scenes.LoadSceneMode.Single
						});
					} else {
						StartCoroutine(OpenScreen(e.ScreenId));
					}
					break;
				default:
					StartCoroutine(OpenScreen(e.ScreenId));
					break;
			}
		}

        private void OnScreenOpen(Events.UI.ScreenOpenEvent e) {
			// Screens flagged NotStackable are never pushed, so back navigation passes over them.
			if (e.Screen.id == homeScreen) {
                ScreenIds.Clear();
			} else if (!e.Screen.Flags.HasFlag(ScreenFlags.NotStackable)) {
                ScreenIds.Push(e.Screen.id);
            } else {
				// non-stackable screens are not pushed on the stack
            }
        }

        private void OnSceneOpen(Events.UI.SceneOpenEvent e) {
            // A scene without a ScreenId is rejected before CurrentScene is changed.
            if (e.Scene.ScreenId == ScreenId.None) {
                Log.Error(string.Format("MenuManager.OnSceneOpen({0}) scene is missing its ScreenId", e));
                return;
            }

			if (e.Scene.ScreenId == homeScreen) {
                ScreenIds.Clear();

				// unload screen manager
				StartCoroutine(UnloadScreenManager());

            } else if (e.Scene.ScreenId == ScreenId.Playback) {
				// The Playback scene is not pushed; it is shown by opening the Playback screen
				// instead.
				StartCoroutine(OpenScreen(ScreenId.Playback));
			} else if (!e.Scene.Flags.HasFlag(ScreenFlags.NotStackable)) {
                ScreenIds.Push(e.Scene.ScreenId);
            } else {
				// non-stackable screens are not pushed on the stack
            }
			CurrentScene = e.Scene;
        }

		IEnumerator UnloadScreenManager() {
			if (ScreenManager.Instance != null) {
				// The object is deactivated first and destroyed one frame later. Only after that
				// is the unload of the ScreenManager scene requested.
				ScreenManager.Instance.gameObject.SetActive(false);
				yield return null;

				DestroyImmediate(ScreenManager.Instance.gameObject);
				Events.Raise(new Scenes.UnloadSceneCommandEvent {
					Handled = false,
					SceneName = "ScreenManager"
				});
			}
		}

		IEnumerator OpenScreen(ScreenId screenId, bool additive = true) {
			// Every call in this class uses the default additive mode. The single yielded frame is
			// relied on for the ScreenManager scene to finish loading, because Instance is read
			// right afterwards.
			if (ScreenManager.Instance == null) {
				if(additive) {
					Events.Raise(new Scenes.LoadSceneCommandEvent {
						Handled = false,
						SceneName = "ScreenManager",
						Mode = BRIREVAN.Scenes.LoadSceneMode.Additive
					});
					yield return null;
				} else {
					Events.Raise(new Scenes.LoadSceneCommandEvent {
						Handled = false,
						SceneName = "ScreenManager",
						Mode = BRIREVAN.Scenes.LoadSceneMode.Single
					});
					yield return null;
				}
			}

			// When the loaded screens do not include the id, its scene is looked up in the
			// manifest and loaded additively. After one frame its screens are registered and the
			// open is tried once more.
			if(!ScreenManager.Instance.screenController.OpenScreen(screenId)) {
				SceneMetadata scene = ApplicationManifest.FindScene(screenId);
				if (scene != null) {
					string sceneName = scene.Name;
					Events.Raise(new Scenes.LoadSceneCommandEvent {
						Handled = false,
						SceneName = sceneName,
						Mode = BRIREVAN.Scenes.LoadSceneMode.Additive
					});
					yield return null;

					ScreenManager.Instance.screenController.InitializeScreens(sceneName);
					if (!ScreenManager.Instance.screenController.OpenScreen(screenId)) {
						Log.Error(string.Format("MenuManager.OpenScreen(screenId: {0}) ScreenId not found", screenId));
					}
				} else {
					Log.Error(string.Format("MenuManager.OpenScreen(screenId: {0}) SceneMetadata not found", screenId));
				}
			}
		}

		void LoadScene(ScreenId screenId) {
			if (CurrentScene.ScreenId != screenId) {
				if (screenId == ScreenId.Game || screenId == ScreenId.Playback) {
					// Game and Playback are not loaded as scenes here; the current scene id is
					// updated and Game.Play is called.
					CurrentScene.ScreenId = screenId;
					Game.Play();
				} else {
					Events.Raise(new Scenes.LoadSceneCommandEvent {
						Handled = false,
						SceneName = screenId.ToString(),
						Mode = BRIREVAN.Scenes.LoadSceneMode.Single
					});
				}
			} else {
				// When the requested screen is already current, SceneOpenEvent is raised again so
				// that listeners react as if the scene had just opened.
				Events.Raise(new Events.UI.SceneOpenEvent {
					Scene = CurrentScene
				});
			}
		}
    }
}
