/*
 * Holds the state of one playable level: design data copied from a LevelMetadata, runtime counters
 * (turn, matches, magic squares), a hex seed with the generator it drives, and the shuffle bags
 * that spawn points draw from. A constructor runs Initialize, copies settings and wires bags to
 * spawn points, then calls Build to create any missing spawn points, and finally calls Reset to
 * reseed the generator and rewind the counters and bags. Each shuffle bag that the constructors or
 * Deserialize attach is given the level's own Prng, so one seed drives all spawning. Writer and
 * Serialize save the runtime state as JSON, and Deserialize restores that state into a level that
 * has already been constructed.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using LitJson;

using BRIREVAN;
using BRIREVAN.Random;

namespace BRIREVAN.Levels {
    // A resetable Level which supports Id, Turn, Matches, MagicSquares, Seed, Prng and the Shuffle bags (Ids, Decks and ShuffleBags).

    // objects:
    public class Level : IJsonSerializable, IResetable, ILevel {
        // game play attributes:
        protected string id;
        /// <summary>
        /// Reads and writes go through the virtual GetId and SetId, so a subclass can redirect
        /// them; the metadata constructor writes the field directly and does not call SetId.
        /// </summary>
        public string Id { get { return GetId(); } set { SetId(value); } }
        public LevelKind Kind { get; set; } // Game design attribute: Identifies Level as a "Main" Level or a "Topup" Level etc.
        public int MagicSquaresPerLevel { get; set; } // Game design attribute: Number of "Magic" Squares to obtain to complete Level.

        private int turn;
        /// <summary>
        /// Reset sets this to 1, and Deserialize may then overwrite it from saved JSON.
        /// </summary>
        public int Turn { get { return GetTurn(); } set { SetTurn(value); } } // runtime.
        protected int number;
        /// <summary>
        /// Only a constructor can fix the value, by writing the field; assigning the property runs
        /// SetNumber, which logs an error and keeps the old number.
        /// </summary>
        public int Number { get { return GetNumber(); } set { SetNumber(value); } } // Game design attribute.
        /// <summary>
        /// Recomputed on every read from MagicSquares and MagicSquaresPerLevel; see GetIsLevelUp.
        /// </summary>
        public bool IsLevelUp { get { return GetIsLevelUp(); } } // runtime.
        public int Matches { get; set; } // runtime.
        public int MagicSquares { get; set; } // runtime.

        // Level attributes specific to the BRIREVAN.Dashboard Media:
        public string Layout { get; set; }
        public string Caption { get; set; }
        public int DesignScore { get; set; } // Designer created level score.
        public LevelDifficulty LevelDifficulty { get; set; }
        public string LeaderboardId { get; set; }

        // Design agnostic spawning algorithm:
        private string seed; // not really "game design" attribute, because player is interested in PreviousSeed rather the current one.
        /// <summary>
        /// Takes the old seed on every Seed assignment, before the new value is checked, so the
        /// first assignment in a constructor leaves it null.
        /// </summary>
        private string previousSeed;
        public string Seed { get { return GetSeed(); } set { SetSeed(value); } } // runtime.
        public string PreviousSeed { get { return previousSeed; } }
        /// <summary>
        /// SetSeed draws from this whenever it rejects its input, so it must exist before Seed is
        /// first assigned; Initialize creates it for that reason.
        /// </summary>
        public ISeedCollection Seeds { get; set; }
        /// <summary>
        /// One generator shared by the whole level. The constructors give this same instance to
        /// every bag they attach, and Validate compares each bag's prng against it by reference.
        /// </summary>
        public IRandom Prng { get; set; }
        /// <summary>
        /// When set, this bag takes precedence: the metadata constructor gives it to every spawn
        /// point and ignores any ShuffleBagId the spawn points name.
        /// </summary>
        public ShuffleBag ShuffleBag { get; set; }
        /// <summary>
        /// Named bags that are matched to spawn points by ShuffleBagId, but only when no main
        /// ShuffleBag is set.
        /// </summary>
        public List<ShuffleBag> ShuffleBags { get; set; }
        public List<ISpawnPoint> SpawnPoints { get; set; }

        // Spawning algorithm for BRIREVAN.Dashboard media:
        public ShuffleBag ShuffleBagNorth { get { return GetShuffleBagNorth(); } set { SetShuffleBagNorth(value); } } // Primary Deck
        public ShuffleBag ShuffleBagSouth { get { return GetShuffleBagSouth(); } set { SetShuffleBagSouth(value); } } // Primary Deck
        public ShuffleBag ShuffleBagEast { get { return GetShuffleBagEast(); } set { SetShuffleBagEast(value); } } // Primary Deck
        public ShuffleBag ShuffleBagWest { get { return GetShuffleBagWest(); } set { SetShuffleBagWest(value); } } // Primary Deck
        /// <summary>
        /// Each secondary property covers a single spawn point. Because ShuffleBagNorthLL and
        /// ShuffleBagNorth both read NorthDeckIds[0], setting the first also changes what the
        /// second returns.
        /// </summary>
        public ShuffleBag ShuffleBagNorthLL { get { return GetShuffleBagNorthLL(); } set { SetShuffleBagNorthLL(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagSouthLL { get { return GetShuffleBagSouthLL(); } set { SetShuffleBagSouthLL(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagEastTT { get { return GetShuffleBagEastTT(); } set { SetShuffleBagEastTT(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagWestTT { get { return GetShuffleBagWestTT(); } set { SetShuffleBagWestTT(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagNorthCL { get { return GetShuffleBagNorthCL(); } set { SetShuffleBagNorthCL(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagSouthCL { get { return GetShuffleBagSouthCL(); } set { SetShuffleBagSouthCL(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagEastCT { get { return GetShuffleBagEastCT(); } set { SetShuffleBagEastCT(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagWestCT { get { return GetShuffleBagWestCT(); } set { SetShuffleBagWestCT(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagNorthCR { get { return GetShuffleBagNorthCR(); } set { SetShuffleBagNorthCR(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagSouthCR { get { return GetShuffleBagSouthCR(); } set { SetShuffleBagSouthCR(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagEastCB { get { return GetShuffleBagEastCB(); } set { SetShuffleBagEastCB(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagWestCB { get { return GetShuffleBagWestCB(); } set { SetShuffleBagWestCB(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagNorthRR { get { return GetShuffleBagNorthRR(); } set { SetShuffleBagNorthRR(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagSouthRR { get { return GetShuffleBagSouthRR(); } set { SetShuffleBagSouthRR(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagEastBB { get { return GetShuffleBagEastBB(); } set { SetShuffleBagEastBB(value); } } // Secondary Decks
        public ShuffleBag ShuffleBagWestBB { get { return GetShuffleBagWestBB(); } set { SetShuffleBagWestBB(value); } } // Secondary Decks
        /// <summary>
        /// CreateSpawnPoints builds one spawn point per id in these lists, and the directional bag
        /// properties look spawn points up by the same ids, so editing a list affects both.
        /// </summary>
        public List<string> NorthDeckIds { get; set; }
        public List<string> SouthDeckIds { get; set; }
        public List<string> EastDeckIds { get; set; }
        public List<string> WestDeckIds { get; set; }

        /// <summary>
        /// Both constructors call this first, because the Seed assignment that follows needs Seeds
        /// and Prng to exist already. The defaults give four ids per side, which makes sixteen
        /// spawn points in all.
        /// </summary>
        protected virtual void Initialize() {
            Seeds = SeedFactory.Create();
            Prng = new ParkerMiller();
            MagicSquaresPerLevel = 0;
            ShuffleBag = null;
            ShuffleBags = null;
            SpawnPoints = null;
            NorthDeckIds = new List<string>{ "2:7", "3:7", "4:7", "5:7" };
            SouthDeckIds = new List<string>{ "2:0", "3:0", "4:0", "5:0" };
            EastDeckIds = new List<string>{ "7:2", "7:3", "7:4", "7:5" };
            WestDeckIds = new List<string>{ "0:2", "0:3", "0:4", "0:5" };
        }

        /// <summary>
        /// Reaches Build with no spawn points set, so the sixteen default spawn points are created
        /// there and no bag is attached to them.
        /// </summary>
        public Level(int number) {
            Log.Warning($"Level(number: {number}) This contructor is DEPRECATED");
            this.number = number;
            Initialize();
            Layout = string.Empty;
            // An empty string cannot be parsed as hex, so SetSeed falls back to a random seed
            // drawn from Seeds.
            Seed = string.Empty;
            Caption = string.Empty;
            DesignScore = 0;
            Build();
            Reset(); // this must be done after complete build of Level and ShuffleBags and ShuffleBagTypes etc.
        }

        /// <summary>
        /// Wires the level in a fixed order: the main bag, then the bag list, then the metadata
        /// spawn points, then Build, then Reset. Reset must come last so that it rewinds every bag
        /// that has been attached.
        /// </summary>
        public Level(LevelMetadata metadata) {
            Initialize();
            id = metadata.Id;
            number = metadata.Number;
            this.Kind = metadata.Kind;
            this.LevelDifficulty = metadata.LevelDifficulty;
            this.Layout = metadata.Layout;
            // Runs SetSeed, which validates the value and seeds Prng at once; Reset seeds Prng
            // again later from the same stored value.
            this.Seed = metadata.Seed;
            this.Caption = metadata.Caption;
            this.DesignScore = metadata.DesignScore;
            this.LeaderboardId = metadata.LeaderboardId;
            this.ShuffleBag = metadata.ShuffleBag;
            // With a main bag but no spawn points in the metadata, the sixteen default spawn
            // points are made here and all share that one bag. Build then finds SpawnPoints
            // already set and does not create them again.
            if (ShuffleBag != null) {
                ShuffleBag.prng = Prng; // set ShuffleBag's prng to the master/primary Prng.
                // defer Reset() until we've assigned all metaData points to this level....
                if (metadata.SpawnPoints == null) {
                    CreateSpawnPoints();
                    foreach(ISpawnPoint sp in SpawnPoints) {
                        sp.ShuffleBag = this.ShuffleBag;
                    }
                }
            }

            this.ShuffleBags = metadata.ShuffleBags;
            if (ShuffleBags != null) {
                foreach(ShuffleBag sh in ShuffleBags) {
                    sh.prng = Prng; // set ShuffleBag's prng to the master/primary Prng.
                    // defer Reset() until we've assigned all metaData points to this level....
                }
            }
            // Each metadata spawn point gets the main bag if there is one, and any ShuffleBagId it
            // names is logged and overridden. Otherwise it gets the bag from ShuffleBags whose Id
            // equals its ShuffleBagId. A missing id, or an id that matches no bag, is logged and
            // leaves that spawn point unassigned.
            if (metadata.SpawnPoints != null) {
                this.SpawnPoints = metadata.SpawnPoints;
                // Each element is cast to SpawnPoint so that its ShuffleBagId can be read.
                foreach(SpawnPoint sp in SpawnPoints) {
                    if (ShuffleBag != null) {
                        if (sp.ShuffleBagId != null) {
                            Log.Error($"Level(metadata: {metadata}) spawnPoint.ShuffleBagId {sp.ShuffleBagId}, overwriting with main ShuffleBag");
                        }
                        sp.ShuffleBag = ShuffleBag;                        
                    }
                    else if (ShuffleBags != null) {
                        if (sp.ShuffleBagId != null) {
                            // Find returns the first bag with an equal Id, so a later bag sharing
                            // that Id is never matched here; Validate reports such duplicates.
                            ShuffleBag sb = ShuffleBags.Find(s => s.Id == sp.ShuffleBagId);
                            if (sb != null) {
                                sp.ShuffleBag = sb;                        
                            }
                            else {
                                Log.Error($"Level(metadata: {metadata}) spawnPoint.ShuffleBagId {sp.ShuffleBagId}, unable to find ShuffleBags with Id {sp.ShuffleBagId}");
                            }
                        }
                        else {
                            Log.Error($"Level(metadata: {metadata}) no spawnPoint.ShuffleBagId, unable to assign shuffleBag");
                        }
                    }
                    else  {
                        // With neither a main bag nor a bag list, a single error is logged and the
                        // loop stops, so no metadata spawn point receives a bag.
                        Log.Error($"Level(metadata: {metadata}) SpawnPoints defined in metadata but no ShuffleBags are defined");
                        break;
                    }
                }
            }
            Build();
            Reset(); // this must be done after complete build of Level and ShuffleBags and ShuffleBagTypes etc.
        }

        // Purpose: Initalize the Level
        // Comment: The ShuffleBagTypes must be defined before Reset() is called.
        public virtual void Reset() {
			// The generator is reseeded first, so it is back at the start of the sequence for Seed
			// before any bag is reset.
			Prng.Seed(Seed);
            MagicSquares = 0;
            Matches = 0;
            Turn = 1;
            // If both a main bag and a bag list are set, both are reset, but an error is logged
            // because the constructor wires spawn points only to the main bag.
            if (ShuffleBag != null) { 
                // reseting predetermined ShuffleBag each level (DashBboardLevels).
                ShuffleBag.Reset();
                if (ShuffleBags != null && ShuffleBags.Count > 0) {
                    Log.Error($"Level.Reset() both ShuffleBag and ShuffleBags are defined");
                        // ...and this continues, but spawnpoints will only use ShuffleBag as defined per above.
                }
            }
            if (ShuffleBags != null) { 
                // reseting predetermined ShuffleBags each level (SixRowsOf9Col etc).
                foreach(ShuffleBag sh in ShuffleBags) {
                    sh.Reset();
                }
            }
        }

        /// <summary>
        /// Creates the default spawn points only when the constructor has not supplied any, then
        /// returns this.
        /// </summary>
        protected virtual Level Build() {
            // if we're a LevelMetadata Level, we've got defined ShuffleBags and SpawnPoints, else we need to initialise SpawnPoints etc....
            if (SpawnPoints == null) {
                CreateSpawnPoints();
            }
            return this;
        }

        /// <summary>
        /// Replaces any existing list. Spawn points are added North, South, East, then West, which
        /// gives sixteen with the default ids, and no bag is assigned here.
        /// </summary>
        protected virtual void CreateSpawnPoints() {
            SpawnPoints = new List<ISpawnPoint>();
            foreach(string id in NorthDeckIds) {
                SpawnPoints.Add(new SpawnPoint(id));
            }
			foreach(string id in SouthDeckIds) {
                SpawnPoints.Add(new SpawnPoint(id));
            }
			foreach(string id in EastDeckIds) {
                SpawnPoints.Add(new SpawnPoint(id));
            }
			foreach(string id in WestDeckIds) {
                SpawnPoints.Add(new SpawnPoint(id));
            }
        }

        /// <summary>
        /// Checks every spawn point and every bag without stopping at the first problem, logs each
        /// failure, and returns false if any check failed. SpawnPoints must already be set.
        /// </summary>
        public bool Validate() {
            bool succeeded = true;
            foreach(ISpawnPoint sp in SpawnPoints) {
                if (sp.ShuffleBag == null) {
                    Log.Error($"Level.Validate() Level {this}, spawnPoint {sp} missing shuffleBag");
                    succeeded = false;
                }
                else if (sp.ShuffleBag.prng != Prng) {
                    Log.Error($"Level.Validate() Level {this}, spawnPoint.ShuffleBag {sp.ShuffleBag} prng doesn't match level Prng");
                    succeeded = false;
                }
            }
            if (ShuffleBags != null) {
                // each shuffleBag must be defined with an Id.
                foreach (ShuffleBag sh in ShuffleBags) {
                    if (String.IsNullOrEmpty(sh.Id)) {
                        Log.Error($"Level.Validate() Level {this}, shuffleBag {sh} missing id");
                        succeeded = false;
                    }
                }
                // shuffleBag Ids cannot be duplicated.
                if (ShuffleBags.GroupBy(s => s.Id).ToList().Count() != ShuffleBags.Count) {
                    Log.Error($"Level.Validate() Level {this}, shuffleBags have duplicate Ids");
                    succeeded = false;
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Writes properties into a JSON object that the caller has already opened; Serialize
        /// supplies the enclosing object. The key names match the ones Deserialize reads.
        /// </summary>
        public JsonWriter Writer(JsonWriter writer) {
            writer.WritePropertyName("id");
            writer.Write(Id);

            writer.WritePropertyName("turn");
            // The counters are widened to long when written.
            writer.Write((long)Turn);

            writer.WritePropertyName("matches");
            writer.Write((long)Matches);

            writer.WritePropertyName("magicSquares");
            writer.Write((long)MagicSquares);

            writer.WritePropertyName("seed");
            writer.Write(Seed);

            writer.WritePropertyName("prng");
            // The generator is saved as its ToString text, and Deserialize passes that text back
            // to Prng.Seed to restore it.
            writer.Write(Prng.ToString());

            if (ShuffleBag != null) {
                writer.WritePropertyName("shuffleBag");
                writer.WriteObjectStart();
                    // Each bag writes its own properties inside an object that this method opens
                    // and closes, and the bag list is written the same way inside an array.
                    writer = ShuffleBag.Writer(writer);
                writer.WriteObjectEnd();
            }

            if (ShuffleBags != null) {
                writer.WritePropertyName("shuffleBags");
                writer.WriteArrayStart();
                foreach(ShuffleBag sh in ShuffleBags) {
                    writer.WriteObjectStart();
                        writer = sh.Writer(writer);
                    writer.WriteObjectEnd();
                }
                writer.WriteArrayEnd();
            }
            return writer;
        }

        /// <summary>
        /// Passing false for prettyPrint produces condensed JSON instead of indented output.
        /// </summary>
        public string Serialize(bool prettyPrint = true) { // turn on/off for json condensed/optimisation.
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();
                writer = Writer(writer);
            writer.WriteObjectEnd();
            return writer.ToString();
        }

        // Purpose: read from JSON and update Level.
        public bool Deserialize(string json) {
            // Stays false unless every step below completes.
            bool succeeded = false;
            try {
                JsonData jsonData = JsonMapper.ToObject(json);
                if (jsonData.GetJsonType() == JsonType.None) {
                    throw new InvalidOperationException("json string invalid");
                }
                // Assume valid Level properties have been defined when game was "stored" - see Level.Serialize().
                if (jsonData.Keys.Contains("turn") && jsonData["turn"] != null) {
                    this.Turn = (int)jsonData["turn"];
                }
                if (jsonData.Keys.Contains("matches") && jsonData["matches"] != null) {
                    this.Matches = (int)jsonData["matches"];
                }
                if (jsonData.Keys.Contains("magicSquares") && jsonData["magicSquares"] != null) {
                    this.MagicSquares = (int)jsonData["magicSquares"];
                }

                // The seed must be applied before the prng: assigning Seed reseeds Prng through
                // SetSeed, and the saved prng text applied afterwards restores the generator's
                // state. In the opposite order, the seed would wipe out the restored state.
                if (jsonData.Keys.Contains("seed") && jsonData["seed"] != null) {
                    this.Seed = (string)jsonData["seed"];
                }
                if (jsonData.Keys.Contains("prng") && jsonData["prng"] != null) {
                    Prng.Seed((string)jsonData["prng"]);
                }
                if (jsonData.Keys.Contains("shuffleBag") && jsonData["shuffleBag"] != null) {
                    // A level with no main bag gets a new one built on the level's Prng, which is
                    // then filled from the saved object.
                    if (ShuffleBag == null) {
                        ShuffleBag = new ShuffleBag(Prng, null);
                    }
                    // A failed bag restore aborts the whole restore through the catch.
                    if (!ShuffleBag.Deserialize(jsonData["shuffleBag"].ToJson())) {
                        throw new InvalidOperationException("unable to restore the shuffle bag");
                    }
                }
                // Each saved bag is matched by id to an existing bag and restored in place; an id
                // with no match creates a new bag on Prng from the saved JSON and appends it. A
                // saved bag without an id throws, so any bags before it stay restored even though
                // false is returned.
                if (jsonData.Keys.Contains("shuffleBags") && jsonData["shuffleBags"] != null) {
                    JsonData shuffleBagsJsonData = jsonData["shuffleBags"];
                    for(int i = 0; i < shuffleBagsJsonData.Count; i++) {
                        string bagId = (string)shuffleBagsJsonData[i]["id"];
                        if (String.IsNullOrEmpty(bagId)) {
                            Log.Error($"Level.Deserialize() unable to find serialized bag id for index {i}");
                            throw new InvalidOperationException("unable to find serialized bag id");
                        }
                        if (ShuffleBags == null) {
                            ShuffleBags = new List<ShuffleBag>(); // make sure an empty List is defined rather than null, once we've recorded a shuffleBag.
                        }
                        ShuffleBag sb = ShuffleBags.Find(s => s.Id == bagId);
                        string sbJson = shuffleBagsJsonData[i].ToJson();
                        if (sb == null) {
                            sb = new ShuffleBag(Prng, sbJson);
                            ShuffleBags.Add(sb);
                        }
                        else if (!sb.Deserialize(sbJson)) {
                            throw new InvalidOperationException("unable to restore the shuffle bag " + bagId);
                        }
                    }
                }
                
                succeeded = true;
                // A restored level that already meets its magic-square target reports false, so
                // the caller starts over, even though the restored values remain in the fields.
                if (IsLevelUp) { // We've got all the skills required to progress to a new level, so start again:
                    succeeded = false;
                }
            } catch (Exception ex) {
                // Any exception, including a failed cast from a JSON value of the wrong type, is
                // logged and makes the method return false; fields assigned before the failure
                // keep their new values.
                Log.Error($"Level.Deserialize() failed with {ex.ToString()}");
            }
            return succeeded;
        }

        protected virtual bool GetIsLevelUp() {
            // For example, with a target of 3 this returns true once MagicSquares reaches 3 or
            // more. A target of 0 or below turns level-up off; Initialize sets 0, and neither
            // constructor changes it.
            if (MagicSquaresPerLevel > 0) { // allow to avoid level-up.
                return MagicSquares >= MagicSquaresPerLevel;
            }
            return false;
        }

        protected virtual string GetId() {
            return id;
        }

        protected virtual void SetId(string value) {
            id = value;
        }

        protected virtual int GetTurn() {
            return turn;
        }

        protected virtual void SetTurn(int value) {
            turn = value;
        }

        // Number is read-only:
        protected virtual int GetNumber() {
            return number;
        }

        protected virtual void SetNumber(int value) {
            // The value is ignored, so the number set by the constructor stays in place.
            Log.Error($"Level.SetNumber(value: {value}). Number is READ-ONLY for this product.");
        }

        protected virtual string GetSeed() {
            return seed;
        }

        // If value is not a valid seed we use a random seed.
        protected virtual void SetSeed(string value) {
            // The old value is saved before the new one is validated, so it is cached even when
            // the new input is rejected.
            previousSeed = seed; // cache for when current level is lost.
            int minSeed, intvalue, maxSeed;
            minSeed = 1;
            // Accepted seeds run from 1 to hex 7FFFFFFE inclusive.
            maxSeed = Int32.Parse("7FFFFFFE", NumberStyles.HexNumber);
            try {
                // For example, "1a" parses to 26. An empty or null string, non-hex text, or a
                // string longer than eight hex digits throws, and the value becomes -1. "80000000"
                // and "FFFFFFFF" parse to negative numbers.
                intvalue = Int32.Parse(value, NumberStyles.HexNumber);
            } catch {
                intvalue = -1;
            }
            // Any value outside the range, including -1 from a failed parse, is replaced by a
            // random seed from Seeds.
            if (intvalue < minSeed || intvalue > maxSeed) {
                SeedMetadata metadata = Seeds.Random();
                seed = metadata.Seed;
            }
            else {
                // An accepted value is normalized, so "00001a" gives 26 and is stored as "1A";
                // equivalent inputs therefore produce the same stored string.
                seed = intvalue.ToString("X");
            }
            // Every Seed assignment reseeds Prng at once, including the one made inside
            // Deserialize.
            Prng.Seed(seed);
        }

        // Primary Level Decks:
        protected virtual ShuffleBag GetShuffleBagNorth() {
            // Find returns null when no spawn point has this id, and reading its ShuffleBag then
            // throws. This getter therefore needs SpawnPoints to exist and to contain the side's
            // first id.
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds.First()); // the first spawn point holds the deck's ShuffleBag.
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagNorth(ShuffleBag value) {
            // update all the deck's spawn points.
            foreach(string id in NorthDeckIds) {
                // The setter throws at the first id in the list that has no matching spawn point,
                // and spawn points handled before that one keep the new bag.
                ISpawnPoint sp = SpawnPoints.Find(s => s.Id == id);
                sp.ShuffleBag = value;
            }
        }

        protected virtual ShuffleBag GetShuffleBagSouth() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds.First()); // the first spawn point holds the deck's ShuffleBag.
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagSouth(ShuffleBag value) {
            // update all the deck's spawn points.
            foreach(string id in SouthDeckIds) {
                ISpawnPoint sp = SpawnPoints.Find(s => s.Id == id);
                sp.ShuffleBag = value;
            }
        }

        protected virtual ShuffleBag GetShuffleBagEast() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds.First()); // the first spawn point holds the deck's ShuffleBag.
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagEast(ShuffleBag value) {
            // update all the deck's spawn points.
            foreach(string id in EastDeckIds) {
                ISpawnPoint sp = SpawnPoints.Find(s => s.Id == id);
                sp.ShuffleBag = value;
            }
        }

        protected virtual ShuffleBag GetShuffleBagWest() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds.First()); // the first spawn point holds the deck's ShuffleBag.
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagWest(ShuffleBag value) {
            // update all the deck's spawn points.
            foreach(string id in WestDeckIds) {
                ISpawnPoint sp = SpawnPoints.Find(s => s.Id == id);
                sp.ShuffleBag = value;
            }
        }

        // Secondary Level Decks:
        protected virtual ShuffleBag GetShuffleBagNorthLL() {
            // The secondary North properties map to NorthDeckIds by index: LL is 0, CL is 1, CR is
            // 2 and RR is 3.
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[0]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagNorthLL(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[0]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagNorthCL() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[1]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagNorthCL(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[1]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagNorthCR() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[2]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagNorthCR(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[2]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagNorthRR() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[3]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagNorthRR(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == NorthDeckIds[3]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagSouthLL() {
            // South uses the same index mapping as North: LL is 0, CL is 1, CR is 2 and RR is 3.
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[0]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagSouthLL(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[0]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagSouthCL() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[1]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagSouthCL(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[1]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagSouthCR() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[2]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagSouthCR(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[2]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagSouthRR() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[3]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagSouthRR(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == SouthDeckIds[3]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagEastBB() {
            // The secondary East properties map to EastDeckIds by index: BB is 0, CB is 1, CT is 2
            // and TT is 3.
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[0]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagEastBB(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[0]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagEastCB() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[1]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagEastCB(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[1]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagEastCT() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[2]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagEastCT(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[2]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagEastTT() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[3]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagEastTT(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == EastDeckIds[3]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagWestBB() {
            // West uses the same index mapping as East: BB is 0, CB is 1, CT is 2 and TT is 3.
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[0]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagWestBB(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[0]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagWestCB() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[1]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagWestCB(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[1]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagWestCT() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[2]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagWestCT(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[2]);
            sp.ShuffleBag = value;
        }

        protected virtual ShuffleBag GetShuffleBagWestTT() {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[3]);
            return sp.ShuffleBag;
        }

        protected virtual void SetShuffleBagWestTT(ShuffleBag value) {
            ISpawnPoint sp = SpawnPoints.Find(s => s.Id == WestDeckIds[3]);
            sp.ShuffleBag = value;
        }

        // override: allows game UI to "Get what you need as a simple text string".
        public override string ToString() {
            // Validate uses this text in its log messages, and it includes the previous seed next
            // to the current one.
            return $"{base.ToString()}, Id {Id}, LeaderboardId {LeaderboardId}, Caption {Caption}, Number {Number}, Turn {Turn}, Matches {Matches}, Magic Sqr {MagicSquares}, Seed {Seed}, Prng {Prng}, prevSeed {PreviousSeed}";
        }
    }
}
