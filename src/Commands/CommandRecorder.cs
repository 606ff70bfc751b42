using UnityEngine;
using System.Text.RegularExpressions;
using BRIREVAN.Events;
using BRIREVAN.Extensions;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization.Formatters;
using BRIREVAN.Serializers;

namespace BRIREVAN.Commands
{
    /// <summary>
    /// Writes a command event string to disk for playback at a later time. All Commands of interest
    /// should all inherit and persist the CommandEvent class.
    /// 
    /// A command recorder snapshot include:
    /// 
    /// * Rng seed
    /// * Command strings with the type information
    /// 
    /// Creates the recorder directory as needed.
    /// 
    /// Overwrites the existing recorder file on reset after saving an autosave copy.
    /// </summary>
    public class CommandRecorder : EventHandler, IResetable
    {
        protected JsonSerializerSettings serializerSettings;
        /// <summary>
        /// Starts as Record, but SetState may change it to Disabled if the recorder file can't be
        /// created.
        /// </summary>
        protected CommandRecorderState state = CommandRecorderState.Record; // recording is a data persistence feature

        #region Properties

        /// <summary>
        /// Serialize/Deserialize with type name handling.
        /// </summary>
        public JsonSerializerSettings SerializerSettings { get { return GetSerializerSettings(); } }

        /// <summary>
        /// Mode state the <see cref="BRIREVAN.Commands.CommandRecorder"/> is in.
        /// Defaults to Record.
        /// </summary>
        public CommandRecorderState State { get { return GetState(); } set { SetState(value); } }

        /// <summary>
        /// Command recorder filename including full path to the current recorder
        /// </summary>
        public static string Filename
        {
            get 
            {
                // The file path comes from Settings each time it is read, so it follows any change
                // to the Recorder setting.
                return Settings.FilenameFromKey(SettingsKey.Recorder, ".txt");
            }
        }

        #endregion

        protected override void OnEnable()
        {
            base.OnEnable();
            serializerSettings = SerializerSettings;
        }

        protected virtual void OnDestroy()
        {
        }

        #region EventHandler implementation

        public override void SubscribeEvents()
        {
            Events.AddListener<CommandRecorderStateEvent>(OnCommandRecorderState);
            Events.AddListener<CommandRecorderSaveEvent>(OnCommandRecorderSave);
            Events.AddListener<CommandPlayerStateEvent>(OnCommandPlayerState);         
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<CommandRecorderStateEvent>(OnCommandRecorderState);
            Events.RemoveListener<CommandRecorderSaveEvent>(OnCommandRecorderSave);
            Events.RemoveListener<CommandPlayerStateEvent>(OnCommandPlayerState);
        }

        #endregion

        private void OnCommandPlayerState(CommandPlayerStateEvent e)
        {
            if (e.Handled == true)
            {
                // Recording stops while a command player is loaded, so replayed commands are not
                // recorded again. It resumes when the player is unloaded or disabled.
                switch (e.State)
                {
                    case CommandPlayerState.Disabled:
                    case CommandPlayerState.Unloaded:
                        State = CommandRecorderState.Record;
                        break;

                    default:
                        State = CommandRecorderState.Disabled;
                        break;
                }
            }
        }

        protected virtual void OnCommandRecorderSave(CommandRecorderSaveEvent e)
        {
            if (e.Handled == false)
            {
                Save(e.Filename, e);
            }
        }

        /// <summary>
        /// An unhandled state event is a question. The answer is raised as a handled event holding
        /// the current state.
        /// </summary>
        protected virtual void OnCommandRecorderState(CommandRecorderStateEvent e)
        {
            if (e.Handled == false)
            {
                Events.Raise(new CommandRecorderStateEvent() { Handled = true, State = state });
            }
        }

        /// <summary>
        /// A missing file and an empty file both count as new.
        /// </summary>
        public bool IsNewRecording()
        {
            bool result = true;
            if (File.Exists(Filename) == true)
            {
                string text = File.ReadAllText(Filename);
                result = string.IsNullOrEmpty(text);
            }

            return result;
        }

        #region Private methods

        /// <summary>
        /// Command recorder state, defaults to Record. If an issue 
        /// with file section occurs will be set to Disabled even if the user sets manually to Record.
        /// </summary>
        /// <returns>If recording is enabled</returns>
        protected virtual CommandRecorderState GetState()
        {
            return state;
        }

        /// <summary>
        /// Sets the command recorder state and announces it.
        /// </summary>
        /// <param name="value">State</param>
        protected virtual void SetState(CommandRecorderState value)
        {
            state = value;

            // Record needs the file to exist. Reset creates it, and if it still does not exist,
            // recording is turned off.
            if (state == CommandRecorderState.Record)
            {
                if (File.Exists(Filename) == false)
                {
                    Reset();
                }

                if (File.Exists(Filename) == false)
                {
                    Log.Error(string.Format("CommandRecorder.SetState({0}) Filename={1} can't be created, recording disabled", state, Filename));
                    state = CommandRecorderState.Disabled;
                }
            }
            // Announced even when the value did not change, or when Record was refused, so
            // listeners always get the final state.
            Events.Raise(new CommandRecorderStateEvent() { Handled = true, State = state }); // let everyone know where I stand!
        }

        // Save the current recording, or raise its data when no name is given
        public void Save(string name, CommandRecorderSaveEvent e = null)
        {
            string id = null;

            if (e != null)
            {
                id = e.Id;
            }

            if (File.Exists(Filename) == true)
            {
                string data = File.ReadAllText(Filename);
                // With no name, the recording is sent back as Data on a handled event instead of
                // being stored.
                if (string.IsNullOrEmpty(name) == true)
                {
                    Events.Raise(new CommandRecorderSaveEvent() { Handled = true, Id = id, Data = data });
                }
                else
                {
                    // absolute path
                    if (Path.IsPathRooted(name) == true)
                    {
                        string folder = Path.GetDirectoryName(name);
                        if (Directory.Exists(folder) == false)
                        {
                            Directory.CreateDirectory(folder);
                        }

                        File.WriteAllText(name, data);
                    }
                    // just a filename...
                    else if (Regex.IsMatch(name, @"\."))
                    {
                        Settings.SetString(name, data);
                        Settings.Save();
                    }
                    // save under the recordings key
                    else
                    {
                        Settings.SetString(SettingsKey.Recordings.ToString() + name, data);
                        Settings.Save();
                    }

                    // Announces the name as it was given, not the key or path it was stored under.
                    Events.Raise(new CommandRecorderSaveEvent() { Handled = true, Id = id, Filename = name });

                }
            }
            else
            {
                Log.Error(string.Format("CommandRecorder.Save({0}) recorder.txt not found at Filename={1}", name, Filename));
            }
        }

        public void Write(CommandEvent e)
        {
            // Commands raised while not in Record are dropped, including every command during
            // playback.
            if (State != CommandRecorderState.Record)
            {
                return;
            }

            string stringify = JsonConvert.SerializeObject(e, Formatting.None, serializerSettings);
            Write(stringify);
        }

        public void Write(string json)
        {
            if (State != CommandRecorderState.Record)
            {
                return;
            }

            // One JSON object per line. The reader relies on newline-separated commands.
            File.AppendAllText(Filename, string.Format("{0}\n", json));
        }

        /// <summary>
        /// Reset event recorder.
        /// 
        /// Saves a copy of the current recording as autosave, then empties the recorder file.
        /// </summary>
        public void Reset()
        {
            // Outside Record the file is left as it is, which also keeps the recording that is
            // being played back.
            if (State != CommandRecorderState.Record)
            {
                return;
            }
         
            // save a copy
            if (File.Exists(Filename) == true)
            {
                // The previous recording goes to the "autosave" Recordings key before the file is
                // emptied. Each reset overwrites that copy.
                Save("autosave", null);
            }

            // ensure the recorder directory exists
            string folder = Path.GetDirectoryName(Filename);
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }
                            
            // reset
            File.WriteAllText(Filename, string.Empty); // sets up a new file because we are always opening the FileMode.Append
        }

        protected virtual JsonSerializerSettings GetSerializerSettings()
        {
            // Type names are written for objects so that derived CommandEvent types deserialize as
            // their own class. TypeNameHandler resolves those names.
            return new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Objects,
                TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                Binder = new TypeNameHandler(),
            };
        }

        #endregion

    }
}
