/*
 * Counts presses of one button and, on the fifth in a row, flips the game's debug mode and shows
 * or hides the debug and board stats panels. Each frame Update waits until the game is focused and
 * Rewired is ready, fetches player 0, and then passes that frame's input to HandleInput.
 * HandleInput sends Action4 to PetTheDog, which raises the count, and sends each other listed
 * button or axis press to MissTheDog, which resets it. Presses of buttons not in that list leave
 * the count unchanged.
 */
using UnityEngine;
using BRIREVAN;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using Rewired;

namespace BRIREVAN.UI {
	/// <summary>
    /// Toggles debug mode and debug stats after repeated presses of a single button.
    /// </summary>
	public class DebugToggleController : BehaviourBase {

		//--------------------------------------------------------------------------------
		// Public
		//

		public DebugStats stats;

		//--------------------------------------------------------------------------------
		// Private
		//

		private int touchCount = 0;

		/// <summary>
		/// Rewired player 0, fetched lazily in Update; stays null until ReInput reports ready.
		/// </summary>
		protected Player input;



		//--------------------------------------------------------------------------------
		// MonoBehaviour lifecycle methods
		//

		private void OnEnable() {
			// Re-enabling the object always starts a fresh sequence, so presses made before it was
			// disabled do not count.
			touchCount = 0;
		}

        protected virtual void Update() {
			// No input is read while the game is unfocused; when Game is null the check is skipped
			// and input is still handled.
			if (Game != null && !Game.Focused) {
				return;
			}

			if (!ReInput.isReady) {
				return;
			}

			// Need to wait at least 1 frame after a level has been loaded to get a reference to player 0
			if (input == null) {
				// The frame that fetches the player does not handle input; handling starts on the
				// next frame.
				this.input = Rewired.ReInput.players.GetPlayer(0);
			} else {
				HandleInput();
			}
        }


		// ------------------------------------------------------------------------
		// Private
		//

		protected virtual void HandleInput() {
			// The else-if chain handles at most one press per frame, and Menu is tested first. If
			// Menu and Action4 go down in the same frame, the count resets and does not advance.
			if (input.GetButtonDown("Menu")) {
				MissTheDog();
			} else if (input.GetButtonDown("Action1")) {
				MissTheDog();
			} else if (input.GetButtonDown("Action2")) {
				MissTheDog();
			} else if (input.GetButtonDown("Action3")) {
				MissTheDog();
			} else if (input.GetButtonDown("Action4")) {
				PetTheDog();
			} else if (input.GetNegativeButtonDown("Horizontal") || input.GetNegativeButtonDown("Horizontal2")) {
				MissTheDog();
			} else if (input.GetButtonDown("Horizontal") || input.GetButtonDown("Horizontal2")) {
				MissTheDog();
			} else if (input.GetNegativeButtonDown("Vertical")) {
				MissTheDog();
			} else if (input.GetButtonDown("Vertical")) {
				MissTheDog();
			}
		}

		public void MissTheDog() {
			touchCount = 0;
		}

		public void PetTheDog() {
			// For example, four Action4 presses bring the count to 4, and a Horizontal press then
			// drops it to 0, so five uninterrupted presses are needed.
			touchCount += 1;
			if (touchCount >= 5) {
				if (GameManager.Instance != null) {
					GameManager.Instance.DebugMode = !GameManager.Instance.DebugMode;

					// Passing true to GetComponentsInChildren also finds inactive stats objects,
					// so panels hidden by an earlier toggle can be shown again.
					GameObject scene = GameObject.Find("Scene");
					if (scene != null) {
						DebugStats[] debugStats = scene.GetComponentsInChildren<DebugStats>(true);
						foreach (DebugStats stat in debugStats) {
							Log.Warning(string.Format("DebugToggleController.PetTheDog() found stats in Scene, will toggle"));
							// Visibility follows the Stats bit of ApplicationManager's DebugFlags,
							// read after DebugMode is flipped, not the DebugMode value itself.
							stat.gameObject.SetActive(ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats));
							stat.enabled = ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats);
							// The stats component's Start is run as a coroutine owned by this
							// controller, even when the component has just been disabled.
							StartCoroutine(stat.Start());
						}
						BoardStats[] boardStats = scene.GetComponentsInChildren<BoardStats>(true);
						foreach (BoardStats stat in boardStats) {
							Log.Warning(string.Format("DebugToggleController.PetTheDog() found board stats in Scene, will toggle"));
							stat.gameObject.SetActive(ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats));
							stat.enabled = ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats);
							StartCoroutine(stat.Start());
						}
					}

					if (stats != null) {
						stats.gameObject.SetActive(ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats));
						stats.enabled = ApplicationManager<GameManager>.DebugFlags.HasFlag(DebugFlags.Stats);
						StartCoroutine(stats.Start());
					}
				} else {
					Log.Warning(string.Format("DebugToggleController.PetTheDog() GameManager not found"));
				}
				// The count resets after every fifth press, including when no GameManager exists,
				// so each toggle takes five fresh presses.
				touchCount = 0;
			}
		}

	}
}
