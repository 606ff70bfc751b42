/*
 * Describes one level and converts it to and from JSON with LitJson. Initialize sets every
 * property to a default, with a freshly generated Id. Writer emits only properties that differ
 * from those defaults, and Deserialize first resets to defaults and then reads whichever keys are
 * present, so omitted keys round-trip back to their defaults. Shuffle bags and spawn points are
 * nested objects handled through their own Writer and Deserialize methods, and failure is reported
 * through Deserialize's return value.
 */
using LitJson;
using BRIREVAN.Localization;
using BRIREVAN.Random;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRIREVAN.Levels
{
    //
    // LevelMetadata
    //
    public class LevelMetadata
        : IJsonSerializable
    {
        public LevelMetadata()
        {
            Initialize();
        }
        /// <summary>
        /// Deserialize catches its own errors, so a bad string leaves this object at defaults
        /// instead of throwing; the bool result is not kept here.
        /// </summary>
        public LevelMetadata(string json)
        {
            Deserialize(json);
        }

        public string Id { get; set; }
        public LevelKind Kind { get; set; }
        public int Number { get; set; }
        public string ClassName { get; set; }
        public string Path { get; set; }
        public string Layout { get; set; }
        public string Icon { get; set; }
        public string Recording { get; set; }
        public string Caption { get; set; }
        public string Seed { get; set; }
        public int DesignScore { get; set; }
        public LevelDifficulty LevelDifficulty { get; set; }
        public string LeaderboardId { get; set; }
        public ShuffleBag ShuffleBag { get; set; }
        public List<ShuffleBag> ShuffleBags { get; set; }
        public List<ISpawnPoint> SpawnPoints { get; set; }

        /// <summary>
        /// Virtual and called first by Deserialize, so any overriding class's defaults also apply
        /// before reading. Each call generates a new Id through LUID.Generate.
        /// </summary>
        public virtual void Initialize()
        {
            Id = LUID.Generate();
            Kind = LevelKind.Campaign;
            Number = 0;
            ClassName = string.Empty;
            Path = null;
            Icon = null;
            Recording = null;
            Layout = string.Empty;
            Caption = string.Empty;
            Seed = string.Empty;
            DesignScore = 0;
            LevelDifficulty = LevelDifficulty.None;
            LeaderboardId = null;
            ShuffleBag = null;
            ShuffleBags = null;
            SpawnPoints = null;
        }

        /// <summary>
        /// Appends properties to an object the caller has already opened and does not close it;
        /// Serialize supplies the braces. A field equal to its default is skipped, for example Kind
        /// Campaign or Number 0, and Deserialize restores those same values when the key is
        /// missing. Empty and null strings are both skipped, so a Path set to an empty string reads
        /// back as null.
        /// </summary>
        public JsonWriter Writer(JsonWriter writer)
        {
            if (!string.IsNullOrEmpty(Id))
            {
                writer.WritePropertyName("id"); writer.Write(Id);
            }
            if (Kind != LevelKind.Campaign)
            {
                // Enums are written by name, and Deserialize parses them ignoring case.
                writer.WritePropertyName("kind"); writer.Write(Enum.GetName(typeof(LevelKind), Kind));
            }
            if (Number != 0)
            {
                writer.WritePropertyName("number"); writer.Write(Number);
            }
            if (!string.IsNullOrEmpty(ClassName))
            {
                writer.WritePropertyName("className"); writer.Write(ClassName);
            }
            if (!string.IsNullOrEmpty(Path))
            {
                writer.WritePropertyName("path"); writer.Write(Path);
            }
            if (!string.IsNullOrEmpty(Layout))
            {
                writer.WritePropertyName("layout"); writer.Write(Layout);
            }
            if (!string.IsNullOrEmpty(Recording))
            {
                writer.WritePropertyName("recording"); writer.Write(Recording);
            }
            if (!string.IsNullOrEmpty(Icon))
            {
                writer.WritePropertyName("icon"); writer.Write(Icon);
            }
            if (!string.IsNullOrEmpty(Caption))
            {
                writer.WritePropertyName("caption"); writer.Write(Caption);
            }
            if (!string.IsNullOrEmpty(Seed))
            {
                writer.WritePropertyName("seed"); writer.Write(Seed);
            }
            if (DesignScore != 0)
            {
                writer.WritePropertyName("designScore"); writer.Write(DesignScore);
            }
            if (LevelDifficulty != LevelDifficulty.None)
            {
                writer.WritePropertyName("levelDifficulty"); writer.Write(Enum.GetName(typeof(LevelDifficulty), LevelDifficulty));
            }
            if (!string.IsNullOrEmpty(LeaderboardId))
            {
                writer.WritePropertyName("leaderboardId"); writer.Write(LeaderboardId);
            }
            // The nested bag writes its own properties between the object braces opened and closed
            // here.
            if (this.ShuffleBag != null)
            {
                writer.WritePropertyName("shuffleBag"); writer.WriteObjectStart();
                writer = ShuffleBag.Writer(writer);
                writer.WriteObjectEnd();
            }
            if (ShuffleBags != null)
            {
                writer.WritePropertyName("shuffleBags"); writer.WriteArrayStart();
                foreach (ShuffleBag bag in ShuffleBags)
                {
                    writer.WriteObjectStart();
                    writer = bag.Writer(writer);
                    writer.WriteObjectEnd();
                }
                writer.WriteArrayEnd();
            }
            if (SpawnPoints != null)
            {
                writer.WritePropertyName("spawnPoints");
                writer.WriteArrayStart();
                foreach (SpawnPoint point in SpawnPoints)
                {
                    writer.WriteObjectStart();
                    writer = point.Writer(writer);
                    writer.WriteObjectEnd();
                }
                writer.WriteArrayEnd();
            }
            return writer;
        }

        /// <summary>
        /// Wraps Writer in a top-level object. prettyPrint false gives compact text, which is what
        /// the level select screen uses when copying levels.
        /// </summary>
        public string Serialize(bool prettyPrint = true)
        {
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();
            writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        /// <summary>
        /// Returns true only if every present key was read. A failure while reading keys resets all
        /// fields through Initialize and rethrows to the outer handler, which logs it and returns
        /// false. A parse failure of the JSON text itself lands there directly, after the reset at
        /// the start. Either way the object ends at defaults with a new Id.
        /// </summary>
        public virtual bool Deserialize(string json)
        {
            bool success = false;
            try
            {
                Initialize();

                JsonData jason = JsonMapper.ToObject(json);
                try
                {
                    if (jason.Keys.Contains("id"))
                    {
                        Id = (string)jason["id"];
                    }
                    if (jason.Keys.Contains("kind"))
                    {
                        // Kind and levelDifficulty must match an enum name, ignoring case; an
                        // unknown name throws and fails the whole call.
                        Kind = (LevelKind)Enum.Parse(typeof(LevelKind), (string)jason["kind"], true);
                    }
                    if (jason.Keys.Contains("number"))
                    {
                        Number = (int)jason["number"];
                    }
                    if (jason.Keys.Contains("className"))
                    {
                        ClassName = (string)jason["className"];
                    }
                    if (jason.Keys.Contains("path"))
                    {
                        Path = (string)jason["path"];
                    }
                    if (jason.Keys.Contains("recording"))
                    {
                        Recording = (string)jason["recording"];
                    }
                    if (jason.Keys.Contains("layout"))
                    {
                        Layout = (string)jason["layout"];
                    }
                    if (jason.Keys.Contains("icon"))
                    {
                        Icon = (string)jason["icon"];
                    }
                    if (jason.Keys.Contains("caption"))
                    {
                        Caption = (string)jason["caption"];
                    }
                    if (jason.Keys.Contains("seed"))
                    {
                        Seed = (string)jason["seed"];
                    }
                    if (jason.Keys.Contains("designScore"))
                    {
                        DesignScore = (int)jason["designScore"];
                    }
                    if (jason.Keys.Contains("levelDifficulty"))
                    {
                        LevelDifficulty = (LevelDifficulty)Enum.Parse(typeof(LevelDifficulty), (string)jason["levelDifficulty"], true);
                    }
                    if (jason.Keys.Contains("leaderboardId"))
                    {
                        LeaderboardId = (string)jason["leaderboardId"];
                    }
                    // A present but null shuffleBag is skipped. In this class Initialize has just
                    // cleared ShuffleBag, so a new bag is created here; an existing one is only
                    // logged and then overwritten by its Deserialize.
                    if (jason.Keys.Contains("shuffleBag") && jason["shuffleBag"] != null)
                    {
                        if (ShuffleBag == null)
                        {
                            ShuffleBag = new ShuffleBag(null);
                        }
                        else
                        {
                            Log.Error(string.Format("LevelMetadata.Deserialize() an unexpected ShuffleBag reference found"));
                        }
                        ShuffleBag.Deserialize(jason["shuffleBag"].ToJson());
                    }
                    if (jason.Keys.Contains("shuffleBags") && jason["shuffleBags"] != null)
                    {
                        JsonData jBags = jason["shuffleBags"];
                        for (int i = 0; i < jBags.Count; ++i)
                        {
                            // Every array entry needs a non-empty id; an entry without one throws,
                            // which resets the whole object and makes Deserialize return false.
                            string bagId = (string)jBags[i]["id"];
                            if (string.IsNullOrEmpty(bagId))
                            {
                                Log.Error(string.Format("LevelMetadata.Deserialize() unable to find serialized bag id for index {0}", i));
                                throw new InvalidOperationException("unable to find serialized bag id");
                            }
                            if (ShuffleBags == null)
                            {
                                ShuffleBags = new List<ShuffleBag>();
                            }
                            // Ids are matched against bags already read from this array, so a
                            // repeated id updates the earlier bag instead of adding one. Entries
                            // with ids a, b, a give two bags, with a holding the third entry's
                            // data.
                            ShuffleBag bag = ShuffleBags.Find((s) => { return s.Id == bagId; });
                            if (bag == null)
                            {
                                bag = new ShuffleBag(null, jBags[i].ToJson());
                                ShuffleBags.Add(bag);
                            }
                            else
                            {
                                Log.Error(string.Format("LevelMetadata.Deserialize() an unexpected ShuffleBag item reference found"));
                                bag.Deserialize(jBags[i].ToJson());
                            }
                        }
                    }
                    if (jason.Keys.Contains("spawnPoints") && jason["spawnPoints"] != null)
                    {
                        // A new list replaces any previous one and array order is kept; each
                        // element becomes a SpawnPoint even though the list type is ISpawnPoint.
                        SpawnPoints = new List<ISpawnPoint>();
                        JsonData jSpawnPoints = jason["spawnPoints"];
                        for (int i = 0; i < jSpawnPoints.Count; ++i)
                        {
                            string sPoint = jSpawnPoints[i].ToJson();
                            SpawnPoint point = new SpawnPoint();
                            point.Deserialize(sPoint);
                            SpawnPoints.Add(point);
                        }
                    }
                }
                catch { Initialize(); throw; }
                // Reached only when the inner block finishes without throwing.
                success = true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("LevelMetadata.Deserialize() failed with {0}", ex.ToString()));
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Used when metadata is formatted into log messages; it leaves out Path, Recording,
        /// LeaderboardId, shuffle bags and spawn points.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id {0}, Number {1}, Classname {2}, Kind {3}, Caption {4}, Layout {5}, Icon {6}, Seed {7}, DesignScore {8}, LevelDifficulty {9}",
                Id, Number, ClassName, Kind, Caption, Layout, Icon, Seed, DesignScore, LevelDifficulty);
        }
    }
}
