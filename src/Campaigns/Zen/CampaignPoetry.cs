/*
 * Keeps the Zen campaign's poems, which of them are unlocked and which one is current, and stores
 * that state in local settings and the cloud. On enable, and after a handled language change, it
 * rebuilds Poems from the localized "poetry" resource and then applies the saved JSON status from
 * Settings. Setting Current unlocks that poem, saves settings, queues a CampaignPoetrySyncEvent
 * with CloudManager and raises CampaignPoetrySetCurrentEvent. A level-up followed by a new level
 * makes a random poem current. Sync events merge cloud unlocks and the current number back in.
 */
using System.Collections.Generic;
using System.Linq;
using BRIREVAN.Events;
using BRIREVAN.Localization;
using BRIREVAN.Cloud;
using BRIREVAN.Extensions;
using UnityEngine;

namespace BRIREVAN.Campaigns.Zen
{
    public class CampaignPoetry: EventHandler, IJsonSerializable, IResetable
    {
        /// <summary>
        /// Reset clears this, so the next game-controller destroy skips one cloud request; that
        /// handler then sets it back to true.
        /// </summary>
        private bool canRequestSync = true;
        /// <summary>
        /// Backing field for Current, null until the property is first read or set. Writer reads
        /// this field directly, so serializing never picks a fallback poem.
        /// </summary>
        private Poem current; 
        /// <summary>
        /// A LevelUp state arms this and the following NewLevel state consumes it, so each level-up
        /// gives at most one random poem.
        /// </summary>
        private bool canEarnNewPoem;

        public CampaignPoetry()
        {
            
        }

        public List<Poem> Poems { get;  set; }

        public List<Poem> EnabledPoems
        {
            get
            {
                return GetEnabledPoems();
            }
        }


        public Poem Current
        {
            get
            {
                return GetCurrent();
            }
            set
            {
                SetCurrent(value);
            }
        }

        [System.NonSerialized] public string resourceName = "poetry";

        private static CampaignPoetry instance;

        /// <summary>
        /// Looked up lazily with FindObjectOfType and cached; stays null if the scene has no
        /// instance, and callers check for that.
        /// </summary>
        public static CampaignPoetry Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (CampaignPoetry)FindObjectOfType(typeof(CampaignPoetry));
                }
                return instance;
            }
        }

        /// <summary>
        /// The resource must load first because Load only updates poems already in Poems; the cloud
        /// request then lets remote state arrive through OnSync.
        /// </summary>
        protected override void OnEnable()
        {
            if (LoadFromResource(resourceName) == true)
            {
                Load();
                CloudManager.Instance.RequestKey(CloudKey.CampaignPoetry);
            }
            else
            {
                Log.Error("CampaignPoetry.OnEnable() failed to load resource={0}".Format2(resourceName));
            }
            base.OnEnable();
        }

        protected virtual void OnDestroy()
        {
        }

        public override void SubscribeEvents()
        {
            Events.AddListener<GameStateEvent>(OnGameState);
            Events.AddListener<CampaignPoetrySyncEvent>(OnSync);
            Events.AddListener<GameControllerDestroyEvent>(OnGameControllerDestroy);

            Events.AddListener<Localization.LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<GameStateEvent>(OnGameState);
            Events.RemoveListener<CampaignPoetrySyncEvent>(OnSync);
            Events.RemoveListener<GameControllerDestroyEvent>(OnGameControllerDestroy);

            Events.RemoveListener<Localization.LanguageCodeChangeCommandEvent>(OnLanguageCodeChangeCommand);
        }

        /// <summary>
        /// Unity's overloaded null check skips a destroyed object. Refresh replaces every Poem
        /// object, so the saved unlocks have to be applied again.
        /// </summary>
        protected virtual void OnLanguageCodeChangeCommand(Localization.LanguageCodeChangeCommandEvent e)
        {
            if (e.Handled == true)
            {
                if (this != null && this.enabled == true)
                {
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Numbers unknown to Poems are ignored, and poems absent from Status keep their flag.
        /// Events built by the CampaignPoetrySyncEvent(poetry) constructor hold only true entries,
        /// so applying one never locks a poem.
        /// </summary>
        protected virtual void OnSync(CampaignPoetrySyncEvent e)
        {
            foreach (int number in e.Status.Keys)
            {
                Poem poem = Poems.FirstOrDefault(_p =>
                {
                    return (_p.number == number);
                });

                if (poem != null)
                {
                    poem.enabled = e.Status[number];
                }
            }

            // A CurrentNumber of 0 leaves Current alone. Assigning Current may call Save, which
            // queues a new sync event.
            if (e.CurrentNumber > 0)
            {
                Poem poem = Poems.FirstOrDefault(_p =>
                {
                    return (_p.number == e.CurrentNumber);
                });
                if (poem != null)
                {
                    Current = poem;
                }
            }
        }

        /// <summary>
        /// Example: after Reset, the first destroy only re-arms the flag, and the second one
        /// requests the poetry key from the cloud again.
        /// </summary>
        public void OnGameControllerDestroy(GameControllerDestroyEvent e)
        {
            if (canRequestSync == true)
            {
                CloudManager.Instance.RequestKey(CloudKey.CampaignPoetry);
            } 
            else
            {
                canRequestSync = true;
            }
        }

        protected virtual void OnGameState(GameStateEvent e)
        {
            switch(e.State)
            {
                case GameState.New:
                    break;
                case GameState.LevelUp:
                    canEarnNewPoem = true;
                    break;
                case GameState.NewLevel:
                    if (canEarnNewPoem == true)
                    {
                        // Random draws from all poems, locked ones included, and making a poem
                        // current unlocks it.
                        this.Random();
                    }
                    canEarnNewPoem = false;
                    break;
                case GameState.GameOver:
                    break;
            }

        }

        /// <summary>
        /// Settings are written first. The queued sync replaces any earlier poetry message still
        /// waiting in the cloud outbox.
        /// </summary>
        public void Save()
        {
            string json = Serialize();

            Settings.SetString(SettingsKey.Poetry, json);
            Settings.Save();

            CampaignPoetrySyncEvent e = new CampaignPoetrySyncEvent(this);
            CloudManager.Instance.QueueMessage(e);
        }

        public void Load()
        {
            string json = Settings.GetString(SettingsKey.Poetry);
            // With nothing stored, the poems stay as loaded from the resource, all locked.
            if (json != string.Empty)
            {
                Deserialize(json);
            }
        }

        /// <summary>
        /// Writes a "status" object covering every poem, locked ones included, and adds
        /// "currentNumber" only when the field is set. Example: poems 1 and 2, with 1 unlocked and
        /// current, give status {"1": true, "2": false} and currentNumber 1.
        /// </summary>
        public LitJson.JsonWriter Writer(LitJson.JsonWriter writer)
        {
            Dictionary<string, bool> status = new Dictionary<string, bool>();
            foreach (Poem p in Poems)
            {
                status[p.number.ToString()] = p.enabled;
            }

            if (current == null)
            {
                var data = new
                {
                    status = status
                };
                LitJson.JsonMapper.ToJson(data, writer);
            }
            else
            {
                var data = new
                {
                    status = status,
                    currentNumber = current.number
                };
                LitJson.JsonMapper.ToJson(data, writer);
            }

            return writer;
        }

        public string Serialize(bool prettyPrint = true)
        {
            LitJson.JsonWriter w = new LitJson.JsonWriter();
            w.PrettyPrint = prettyPrint;

            w = Writer(w);

            return w.ToString();
        }

        /// <summary>
        /// Logs and returns false on any failure, such as a missing "status" key or a key that is
        /// not an integer; flags set before the failure stay changed.
        /// </summary>
        public bool Deserialize(string json)
        {
            bool rc = false;
            try
             {
                var js = LitJson.JsonMapper.ToObject(json);
                if (js.Keys.Contains("status") == true)
                {
                    var jo = js["status"];                   
                    foreach (string key in jo.Keys)
                    {
                        int iKey = int.Parse(key);
                        Poem p = Poems.FirstOrDefault(_p =>
                        {
                            return (_p.number == iKey);
                        });
                        if (p != null)
                        {
                            p.enabled= (bool)jo[key];
                        }
                    }
                }
                else
                {
                    throw new System.InvalidOperationException("JSON data doesn't have 'status' key");
                }

                if (js.Keys.Contains("currentNumber") == true)
                {
                    int number = (int)js["currentNumber"];
                    Poem p = Poems.FirstOrDefault(poem =>
                    {
                        return (poem.number == number);
                    });
                    if (p != null)
                    {
                        // Setting the field first makes SetCurrent see no change, so it saves only
                        // if this poem is still locked; it raises the event either way.
                        current = p;
                        Current = current;
                    }

                }

                rc = true;
            }
            catch (System.Exception ex)
            {
                Log.Error("CampaignPoetry.Deserialize() failed with {0}".Format2(ex.ToString()));
            }
            return rc;
        }


        /// <summary>
        /// Wraps around the list. If Current is not in Poems, for example an object from before a
        /// Refresh, IndexOf gives -1 and Next lands on index 0.
        /// </summary>
        public Poem Next()
        {
            int index = Poems.IndexOf(Current);
            index++;
            if (index >= Poems.Count)
            {
                index = 0;
            }
            Current = Poems[index];
            return Current;
        }

        /// <summary>
        /// Wraps from the first poem to the last. A Current missing from Poems gives -1, which
        /// steps to -2 and also wraps to the last poem.
        /// </summary>
        public Poem Previous()
        {
            int index = Poems.IndexOf(Current);
            index--;
            if (index < 0)
            {
                index = Poems.Count-1;
            }
            Current = Poems[index];
            return Current;
        }


        /// <summary>
        /// Locks every poem, then assigning null makes SetCurrent pick the first poem, unlock it
        /// again and save. With no Poems list, only the field is cleared, because the setter needs
        /// a first poem.
        /// </summary>
        public void Reset()
        {
            canRequestSync = false;
            if (Poems != null)
            {
                foreach (Poem poem in Poems)
                {
                    poem.enabled = false;
                }
                Current = null;
            } 
            else
            {
                current = null;
            }
        }

        public Poem Random()
        {
            // The int overload of Range excludes its upper bound, so index is 0 to Count-1 for a
            // non-empty list.
            int index = UnityEngine.Random.Range(0, Poems.Count);
            if (index >= Poems.Count)
            {
                index = Poems.Count-1;
            }
            Current = Poems[index];
            return Current;            
        }

        private void Refresh()
        {
            if (LoadFromResource(resourceName) == true)
            {
                Load();
            }
            else
            {
                Log.Error("CampaignPoetry.Refresh() failed to load resource={0}".Format2(resourceName));
            }
        }

        /// <summary>
        /// Poems is replaced with an empty list before reading, so on failure it is empty rather
        /// than null. Each entry of the "poems" array is turned back into JSON text for the Poem
        /// constructor.
        /// </summary>
        bool LoadFromResource(string filename)
        {
            Poems = new List<Poem>();
            bool rc = false;
            try
            {
                string raw = LocalizedTextIO.LoadRaw(filename);
                if (raw != null)
                {
                    var data = LitJson.JsonMapper.ToObject(raw);
                    var poems = data["poems"];
                    for (int index = 0; index < poems.Count; index++)
                    {
                        Poems.Add(new Poem(poems[index].ToJson()));
                    }

                    rc = true;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("CampaignPoetry.LoadFromResource() failed with {0}".Format2(ex.ToString()));
            }
            return rc;
        }

        /// <summary>
        /// On the first read with no current poem, the first poem is assigned through the setter,
        /// which unlocks it, saves and raises the event.
        /// </summary>
        private Poem GetCurrent()
        {
            if (current == null)
            {
                current = Poems.First();
                Current = current;
            }
            return current;
        }

        /// <summary>
        /// A null value means the first poem, and the field is set as well, so the check below
        /// fires only if that poem is locked. The event is raised on every call, even when nothing
        /// changes.
        /// </summary>
        private void SetCurrent(Poem value)
        {
            if (value == null)
            {
                value = Poems.First();
                current = value;
            }
            if (current != value || current.enabled == false)
            {
                current = value;
                current.enabled = true;
                Save();
            }
            Events.Raise(new CampaignPoetrySetCurrentEvent()
            {
                Poem = value
            });
        }

        protected List<Poem> GetEnabledPoems()
        {
            return Poems.Where(p => p.enabled).ToList();
        }
    }
}
