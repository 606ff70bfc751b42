/*
 * Replays recorded command events. A recording is a text file or Resources text asset with one
 * JSON object per line, loaded into Commands and deserialized one line at a time as it plays.
 * Requests arrive as events with Handled false, and the player announces what it did by raising
 * the same event types with Handled true, which most of its own listeners ignore. Play runs the
 * remaining commands, while Step runs one command plus any AutoPlay commands after it. Both go
 * through PlaySingle, and Index marks the next command.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BRIREVAN.Animations;
using BRIREVAN.Events;
using BRIREVAN.Serializers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using UnityEngine;
using BRIREVAN.Extensions;

namespace BRIREVAN.Commands
{
	public class CommandPlayer : BRIREVAN.Events.EventHandler, IAnimation, IResetable, IStoppable
	{
		#region properity
		public List<string> Commands { get; set; }
		public Type DefaultEventType
		{
			get
			{
				return GetDefaultEventType();
			}
		}
		public JsonSerializerSettings SerializerSettings
		{
			get
			{
				return GetSerializerSettings();
			}
		}
		public CommandPlayerState State
		{
			get
			{
				return GetState();
			}
			set
			{
				SetState(value);
			}
		}
		public int Index
		{
			get
			{
				return GetIndex();
			}
			set
			{
				SetIndex(value);
			}
		}
		public int IndexOffset { get; protected set; }
		public int Count
		{
			get
			{
				if (Commands != null)
				{
					return Commands.Count;
				}
				return 0;
			}
		}
		public CommandEvent CurrentEvent { get; protected set; }

		/// <summary>
		/// Ordered playback speeds that increase and decrease requests step through; the searches
		/// below rely on the list staying ascending.
		/// </summary>
		public float[] timeStops = new float[] { 0.3f, 0.4f, 0.5f, 0.8f, 1f, 2f, 3f, 5f, 7f };
		/// <summary>
		/// Speed applied to Time.timeScale only while a command is playing; Time.timeScale returns
		/// to 1 after each command.
		/// </summary>
		public float timeScale = 1f;
		protected JsonSerializerSettings serializerSettings;

		protected CommandPlayerState state;
		private int index;
		private float lastIndexTime;

		/// <summary>
		/// Cleared by Stop so that DoPlay exits after its current command.
		/// </summary>
		private bool running;

		/// <summary>
		/// Kept together with loadFromResource so Reload can repeat the last load from the same
		/// source.
		/// </summary>
		protected string filename = string.Empty;
		protected bool loadFromResource;

		public bool IsRunning
		{
			get
			{
				return GetIsRunning();
			}
		}
		#endregion

		/// <summary>
		/// Allowed values for a command's $type. ValidateCommand requires an exact match with these
		/// full type names, which carry no assembly part, and rejects anything else.
		/// </summary>
		[NonSerialized]
		public string[] WhiteList = new string[] 	{
			typeof(CommandPlayerLoadEvent).ToString()
			, typeof(CommandPlayerPlaybackSpeedEvent).ToString()
			, typeof(CommandPlayerPlayEvent).ToString()
			, typeof(CommandPlayerPlaySingleEvent).ToString()
			, typeof(CommandPlayerReloadEvent).ToString()
			, typeof(CommandPlayerStateEvent).ToString()
			, typeof(CommandPlayerStepEvent).ToString()
			, typeof(CommandPlayerStopEvent).ToString()
			, typeof(CommandPlayerUnloadEvent).ToString()
			, typeof(AnimatedCommandEvent).ToString()
			, typeof(CommandRecorderSaveEvent).ToString()
			, typeof(CommandRecorderStateEvent).ToString()
			, typeof(ScreenCaptureCommandEvent).ToString()
			, typeof(GamePlayCommandEvent).ToString()
			, typeof(BRIREVAN.Boards.BoardMoveCommandEvent).ToString()
			, typeof(BRIREVAN.Events.UI.MenuOpenEvent).ToString()
			, typeof(BRIREVAN.Scenes.LoadSceneCommandEvent).ToString()
			, typeof(BRIREVAN.Checkpoint.CheckpointLoadGameEvent).ToString()
			, typeof(BRIREVAN.Checkpoint.CheckpointLoadControllerEvent).ToString()
		};

		#region MonoBehaviour
		protected override void OnEnable()
		{
			base.OnEnable();
			serializerSettings = SerializerSettings;
			Commands = new List<string>();
			Reset();
		}

		protected virtual void OnDestroy()
		{
		}
		#endregion

		#region implemented abstract members of EventHandler

		public override void SubscribeEvents()
		{

			Events.AddListener<CommandPlayerLoadEvent>(OnCommandPlayerLoad);
			Events.AddListener<CommandPlayerUnloadEvent>(OnCommandPlayerUnload);
			Events.AddListener<CommandPlayerStepEvent>(OnCommandPlayerStep);
			Events.AddListener<CommandPlayerPlayEvent>(OnCommandPlayerPlay);
			Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);
			Events.AddListener<CommandPlayerReloadEvent>(OnCommandPlayerReload);
			Events.AddListener<CommandPlayerStopEvent>(OnCommandPlayerStop);
			Events.AddListener<CommandPlayerPlaybackSpeedEvent>(OnCommandPlayerPlaybackSpeed);
			Events.AddListener<AnimatedCommandEvent>(OnAnimatedCommand);
		}

		public override void UnsubscribeEvents()
		{

			Events.RemoveListener<CommandPlayerLoadEvent>(OnCommandPlayerLoad);
			Events.RemoveListener<CommandPlayerUnloadEvent>(OnCommandPlayerUnload);
			Events.RemoveListener<CommandPlayerStepEvent>(OnCommandPlayerStep);
			Events.RemoveListener<CommandPlayerPlayEvent>(OnCommandPlayerPlay);
			Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
			Events.RemoveListener<CommandPlayerReloadEvent>(OnCommandPlayerReload);
			Events.RemoveListener<CommandPlayerStopEvent>(OnCommandPlayerStop);
			Events.RemoveListener<CommandPlayerPlaybackSpeedEvent>(OnCommandPlayerPlaybackSpeed);
			Events.RemoveListener<AnimatedCommandEvent>(OnAnimatedCommand);
		}
		#endregion

		#region events callbacks
		/// <summary>
		/// Each animation present on the event starts as its own coroutine, so they run together
		/// rather than one after another.
		/// </summary>
		protected void OnAnimatedCommand(AnimatedCommandEvent e)
		{
			if (!e.Handled)
			{
				if (e.Text != null)
				{
					StartCoroutine(e.Text.Execute(null));
				}
				if (e.Show != null)
				{
					StartCoroutine(e.Show.Execute(null));
				}
				if (e.Hide != null)
				{
					StartCoroutine(e.Hide.Execute(null));
				}
				if (e.Ping != null)
				{
					StartCoroutine(e.Ping.Execute(null));
				}
				if (e.Shake != null)
				{
					StartCoroutine(e.Shake.Execute(null));
				}
			}
		}

		protected void OnCommandPlayerPlaybackSpeed(CommandPlayerPlaybackSpeedEvent e)
		{
			if (!e.Handled)
			{
				// Override sets the scale directly. Otherwise it moves to the next stop up or
				// down: 1 becomes 2 on increase and 0.8 on decrease. It stays put when already at
				// or beyond the last stop in that direction.
				if (e.Override)
				{
					timeScale = e.TimeScale;
				}
				else if (e.IncreaseSpeed)
				{
					for (int i = 0; i < timeStops.Length; i++)
					{
						if (timeStops[i] > timeScale)
						{
							timeScale = timeStops[i];
							break;
						}
					}
				}
				else
				{
					for (int j = timeStops.Length - 1; j >= 0; j--)
					{
						if (timeStops[j] < timeScale)
						{
							timeScale = timeStops[j];
							break;
						}
					}
				}
				// The new speed is announced with Handled true, together with the current state.
				Events.Raise(new CommandPlayerPlaybackSpeedEvent { Handled = true, IncreaseSpeed = e.IncreaseSpeed, Override = e.Override, TimeScale = timeScale });
				Events.Raise(new CommandPlayerStateEvent(this) { Handled = true, State = state });
			}
		}

		protected void OnCommandPlayerStop(CommandPlayerStopEvent e)
		{
			if (!e.Handled)
			{
				Stop(e.Force);
			}
		}

		protected virtual void OnCommandPlayerState(CommandPlayerStateEvent e)
		{
			if (!e.Handled)
			{
				Events.Raise(new CommandPlayerStateEvent(this) { Handled = true, State = state });
			}
		}

		protected virtual void OnCommandPlayerLoad(CommandPlayerLoadEvent e)
		{
			if (!e.Handled)
			{
				if (e.LoadFromResource)
				{
					LoadFromResource(e.Filename, e);
				}
				else
				{
					Load(e.Filename, e);
				}
			}
			else
			{
				// A Handled load event is the notice raised when loading finished, so the player
				// moves from Loaded to Ready.
				OnCommandPlayerLoaded();
			}
		}

		protected virtual void OnCommandPlayerLoaded()
		{
			State = CommandPlayerState.Ready;
		}

		protected virtual void OnCommandPlayerUnload(CommandPlayerUnloadEvent e)
		{
			if (!e.Handled)
			{
				Unload();
			}
			else
			{
				// A Handled unload event is the notice Unload raises, and on receiving it the
				// state moves on to Disabled.
				State = CommandPlayerState.Disabled;
			}
		}

		protected virtual void OnCommandPlayerReload(CommandPlayerReloadEvent e)
		{
			if (!e.Handled)
			{
				Reload();
			}
		}

		protected virtual void OnCommandPlayerStep(CommandPlayerStepEvent e)
		{
			if (!e.Handled)
			{
				Step();
			}
		}

		protected virtual void OnCommandPlayerPlay(CommandPlayerPlayEvent e)
		{
			if (!e.Handled)
			{
				Play();
			}
		}
		#endregion

		/// <summary>
		/// Clears commands and rewinds to the start, and sets both the player speed and the global
		/// Time.timeScale to 1. The filename is kept so Reload still works.
		/// </summary>
		public void Reset()
		{
			if (Commands != null)
			{
				Commands.Clear();
			}
			CurrentEvent = null;
			index = 0;
			Time.timeScale = 1f;
			timeScale = 1f;
		}

		public void Play()
		{
			// Announced with Handled true so that OnCommandPlayerPlay ignores it instead of
			// starting a second playback.
			Events.Raise(new CommandPlayerPlayEvent { Handled = true });
			StartCoroutine(DoPlay());
		}

		public IEnumerator DoPlay()
		{
			State = CommandPlayerState.Playing;
			running = true;
			// The loop ends when Stop clears running or the last command has run. A command that
			// fails validation is skipped but still uses up its index.
			while (running && Index < Commands.Count)
			{
				string json = Commands[Index];
				CurrentEvent = DeserializeCommandEvent(json);
				if (CurrentEvent != null)
				{
					CurrentEvent.Sender = this;
					yield return StartCoroutine(PlaySingle(CurrentEvent));
				}
				index++;
			}

			// Reaching the end gives Finished, and leaving early through a non-forced Stop gives
			// Paused. A forced Stop halts this coroutine before it gets here.
			if (Index >= Commands.Count)
			{
				State = CommandPlayerState.Finished;
			}
			else
			{
				State = CommandPlayerState.Paused;
			}
		}

		public virtual IEnumerator PlaySingle(CommandEvent e)
		{
			// This notice is raised even for commands that the flags below then skip.
			Events.Raise(new CommandPlayerPlaySingleEvent { Handled = true, CommandEvent = e });
			
			if (e.Flags.HasFlag(CommandPlayerFlags.Skip))
			{
				yield break;
			}
			// NoPlay skips a command only during continuous play and NoStep only while stepping,
			// while Skip skips it in both.
			if (e.Flags.HasFlag(CommandPlayerFlags.NoPlay) && State == CommandPlayerState.Playing)
			{
				yield break;
			}
			if (e.Flags.HasFlag(CommandPlayerFlags.NoStep) && State == CommandPlayerState.Stepping)
			{
				yield break;
			}

			// The player speed is global only while this command runs. A command without a
			// positive Duration still waits one frame, and a forced Stop resets Time.timeScale
			// itself.
			Time.timeScale = timeScale;
			Events.Raise(e);
			if (e.Duration > 0f)
			{
				yield return WaitFor.Seconds(e.Duration);
			}
			else
			{
				yield return null;
			}
			Time.timeScale = 1f;
		}

		public void Step()
		{
			StartCoroutine(DoStep());
		}

		public CommandEvent NextEvent
		{
			get
			{
				// Looks one past Index, which lets DoStep check whether the following command
				// chains with AutoPlay. An index out of range or an invalid command gives null.
				int nextIndex = Index + 1;
				if (nextIndex < Commands.Count)
				{
					try
					{
						string nextJson = Commands[nextIndex];
						return DeserializeCommandEvent(nextJson);
					}
					catch (Exception e)
					{
						Log.Error(string.Format("CommandPlayer.NextEvent failed deserialize NextEvent {0}", e));
						return null;
					}
				}
				else
				{
					return null;
				}
			}
		}
		public IEnumerator DoStep()
		{
			State = CommandPlayerState.Stepping;
			bool keepStepping = true;
			// For commands A, B with AutoPlay, and C, starting at 0: A plays, B is next and has
			// AutoPlay so Index becomes 1 and B plays. C lacks the flag, so the loop stops and the
			// final increment leaves Index at 2, Paused.
			while (keepStepping && Index < Commands.Count)
			{
				string json = Commands[Index];
				CurrentEvent = DeserializeCommandEvent(json);
				if (CurrentEvent != null)
				{
					CurrentEvent.Sender = this;
					Events.Raise(new CommandPlayerStepEvent { Handled = true, CommandEvent = CurrentEvent });
					yield return StartCoroutine(PlaySingle(CurrentEvent));
				}
				CommandEvent nextEvent = NextEvent;
				if (nextEvent != null && nextEvent.Flags.HasFlag(CommandPlayerFlags.AutoPlay))
				{
					Index++;
				}
				else
				{
					keepStepping = false;
				}
			}

			// Moves past the last command played, so the next Step or Play starts after it.
			Index++;
			
			if (Index >= Commands.Count)
			{
				State = CommandPlayerState.Finished;
			}
			else
			{
				State = CommandPlayerState.Paused;
			}
		}

		public virtual void Stop(bool force = true)
		{
			timeScale = 1f;
			Time.timeScale = 1f;
			// Announced with Handled true so that the stop handler does not call Stop again.
			Events.Raise(new CommandPlayerStopEvent { Handled = true });
			running = false;
			// A forced stop ends every coroutine this component started at once, including
			// resource loads and animations.
			if (force)
			{
				StopAllCoroutines();
			}
		}

		public void Reload()
		{
			if (!string.IsNullOrEmpty(filename))
			{
				Events.Raise(new CommandPlayerReloadEvent { Handled = true });
				if (loadFromResource)
				{
					LoadFromResource(filename, null);
				}
				else
				{
					Load(filename, null);
				}
				Events.Raise(new CommandPlayerReloadEvent { Handled = true });
			}
			else
			{
				Log.Error(string.Format("CommandPlayer.Reload() called but no filename loaded"));
			}
		}

		public void Unload()
		{
			Reset();
			State = CommandPlayerState.Unloaded;
			Events.Raise(new CommandPlayerUnloadEvent { Handled = true });
		}

		public bool Load(string name, CommandPlayerLoadEvent e = null)
		{
			loadFromResource = false;
			State = CommandPlayerState.Loading;

			// Names are tried first as a path, then as a settings recordings file, then in the
			// product's built-in Recordings folder. If none of them exists, the method returns
			// before Reset and the loaded commands stay.
			filename = name;
			if (!System.IO.File.Exists(filename))
			{
				// Load locally
				filename = Settings.FilenameFromKey(SettingsKey.Recordings.ToString() + name, ".txt");

				if (!System.IO.File.Exists(filename))
				{
					// Try built-in recordings
					filename = string.Format("{0}/{1}/Recordings/{2}.txt", ApplicationHelper.AppAssets, Products.Product.ProductCode.ToString(), name);
					if (!System.IO.File.Exists(filename))
					{
						Log.Error(string.Format("CommandPlayer.Load(name: {0}) file not found={1}", name, filename));
						return false;
					}

				}
			}

			Reset();

			try
			{
				string line;
				using (System.IO.StreamReader file = new System.IO.StreamReader(filename, System.Text.Encoding.Default))
				{
					while ((line = file.ReadLine()) != null)
					{
						line = line.Trim();
						// Only lines longer than two characters that start with { and end with }
						// count as commands; blank lines, other text and an empty {} are dropped.
						if (line.Length > 2 && line[0] == '{' && line.Substring(line.Length - 1) == "}")
						{
							Commands.Add(CompileScript(line));
						}
					}

					file.Close();
					Index = 0;

					// A null request, as Reload passes, gives SkipControllerInitialization false
					// in the notice.
					bool skipControllerInitialization = e != null ? e.SkipControllerInitialization : false;
					State = CommandPlayerState.Loaded;
					Events.Raise(new CommandPlayerLoadEvent { Handled = true, Filename = name, SkipControllerInitialization = skipControllerInitialization });

					return true;
				}
			}
			catch (Exception exception)
			{
				Log.Error(string.Format("CommandPlayer.Load() failed: {0}", exception.Message));
				return false;
			}
		}

		public void LoadFromResource(string resourceName, CommandPlayerLoadEvent e = null)
		{
			StartCoroutine(LoadFromResourceAsync(resourceName, e));
		}

		public IEnumerator LoadFromResourceAsync(string resourceName, CommandPlayerLoadEvent e = null)
		{
			loadFromResource = true;
			filename = resourceName;

			// Resources paths carry no file extension, so the name is looked up as given under the
			// product's Recordings folder.
			string resource = string.Format("{0}/Recordings/{1}", Products.Product.ProductCode.ToString(), resourceName);

			State = CommandPlayerState.Loading;
			ResourceRequest request = Resources.LoadAsync(resource, typeof(TextAsset));
			yield return request;

			TextAsset textData = (TextAsset)request.asset;
			if (textData != null)
			{
				Reset();

				try
				{
					// The text is split on newline only; Trim then removes any trailing carriage
					// return, so those lines still pass the brace check.
					var lines = CompileScript(textData.text).Split('\n');
					foreach (var raw in lines)
					{
						string line = raw;
						line = line.Trim();
						if (line.Length > 2 && line[0] == '{' && line.Substring(line.Length - 1) == "}")
						{
							Commands.Add(line);
						}
					}

					Index = 0;
					bool skipControllerInitialization = e != null ? e.SkipControllerInitialization : false;
					State = CommandPlayerState.Loaded;
					Events.Raise(new CommandPlayerLoadEvent { Handled = true, Filename = resourceName, SkipControllerInitialization = skipControllerInitialization });
				}
				catch (Exception ex)
				{
					Log.Error(string.Format("CommandPlayer.Load() failed: {0}", ex.Message));
				}
			}
			else
			{
				Log.Error(string.Format("CommandPlayer.Load() failed to load resourceName {0} from resource {1}", resourceName, resource));
			}
		}

		/// <summary>
		/// Returns the source unchanged. Load passes single lines through it and
		/// LoadFromResourceAsync the whole text, so any rewriting here must suit both.
		/// </summary>
		public string CompileScript(string source)
		{
			return source;
		}

		public CommandEvent DeserializeCommandEvent(string json)
		{
			CommandEvent e = null;
			string type = null;

			// A whitelisted $type is built as that type through the serializer's type handling,
			// and a command without $type becomes DefaultEventType. A rejected or unparseable line
			// gives null, which the play loops skip.
			if (ValidateCommand(json, out type))
			{
				if (type != null)
				{
					e = (CommandEvent)JsonConvert.DeserializeObject(json, serializerSettings);
				}
				else
				{
					e = (CommandEvent)JsonConvert.DeserializeObject(json, DefaultEventType, serializerSettings);
				}
			}
			return e;
		}

		public bool ValidateCommand(string json, out string type)
		{
			type = null;
			try
			{
				var jObject = JObject.Parse(json);
				if (jObject["$type"] != null)
				{
					type = (string)jObject["$type"];
					if (WhiteList.Contains(type))
					{
						return true;
					}
					else
					{
						Log.Error(string.Format("CommandPlayer.ValidateCommand(json: {0}) $type {1} not in WhiteList", json, type));
						return false;
					}
				}
				else
				{
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Error(string.Format("CommandPlayer.ValidateCommand(json: {0}) failed: {1}", json, e.Message));
				return false;
			}
		}

		protected int GetIndex()
		{
			return index;
		}

		protected virtual void SetIndex(int value)
		{
			index = value;
		}

		protected virtual Type GetDefaultEventType()
		{
			return typeof(CommandEvent);
		}

		protected virtual CommandPlayerState GetState()
		{
			return state;
		}

		protected virtual void SetState(CommandPlayerState value)
		{
			// State events are raised only on an actual change, so setting the same state twice
			// raises nothing.
			if (state != value)
			{
				state = value;
				Events.Raise(new CommandPlayerStateEvent(this) { Handled = true, State = state });
			}
		}

		protected virtual JsonSerializerSettings GetSerializerSettings()
		{
			// TypeNameHandling.Objects reads and writes the $type property that ValidateCommand
			// checks, and TypeNameHandler resolves those names.
			return new JsonSerializerSettings
			{
				TypeNameHandling = TypeNameHandling.Objects,
				TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
				Binder = new TypeNameHandler()
			};
		}

		protected virtual bool GetIsRunning()
		{
			return running;
		}

		public override string ToString()
		{
			return string.Format("{0}, State {1}, Index {2}, Count {3}"
				, base.ToString(), State, Index, Count);
		}

	}
}
