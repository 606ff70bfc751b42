using System;
using System.Linq;
using System.Security;
using System.Collections.Generic;
using LitJson;

namespace BRIREVAN.Random {
	/// <summary>
	/// Shuffle bag.
	/// </summary>
	public class ShuffleBag : IJsonSerializable, IResetable, IShuffleBag {
		/// <summary>
		/// The random number generator used to pick items from bag.
		/// </summary>
		public IRandom prng;
		
		/// <summary>
		/// The mode.
		/// </summary>
		public ShuffleBagMode mode = ShuffleBagMode.AutoRefill;

		/// <summary>
		/// The items remaining in the bag.
		/// </summary>
		public List<BRIREVAN.Tokens.TokenSerializer> contents = new List<BRIREVAN.Tokens.TokenSerializer>();
		
		/// <summary>
		/// The items filling the bag.
		/// </summary>
		public List<BRIREVAN.Tokens.TokenSerializer> fullBag = new List<BRIREVAN.Tokens.TokenSerializer>();
		
		/// <summary>
		/// The start bag.
		/// </summary>
		public List<BRIREVAN.Tokens.TokenSerializer> startBag = new List<BRIREVAN.Tokens.TokenSerializer>();

		/// <summary>
		/// The reserve bag (for sequence then auto).
		/// </summary>
		public List<BRIREVAN.Tokens.TokenSerializer> reserveBag = new List<BRIREVAN.Tokens.TokenSerializer>();

		/// <summary>
		/// Initializes a new instance of the <see cref="BRIREVAN.Random.ShuffleBag"/> class.
		/// </summary>
		/// <param name="prng">Prng.</param>
		/// <param name="metadata">For reconstructing objects.</param>
		public ShuffleBag(IRandom prng, string metadata = null) {
	        // contents holds what is left to draw, fullBag is what a refill restores, and startBag
	        // is what Reset restores. reserveBag replaces fullBag once in SequenceThenAuto.
	        // metadata, when given, is read through Deserialize.
	        this.prng = prng;
			if(metadata != null) {
		        Deserialize(metadata);	            
			}
	    }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
        public string Id { get; set; }
	    
		/// <summary>
		/// Add the specified tokenSerializer.
		/// </summary>
		/// <param name="tokenSerializer">Token.</param>
		public void Add(BRIREVAN.Tokens.TokenSerializer tokenSerializer, int count = 1) {
			// The same token reference goes into every list count times, and nothing is copied.
			for(int i = 0; i < count; i++) {
	        	fullBag.Add(tokenSerializer);
	        	startBag.Add(tokenSerializer);
				contents.Add(tokenSerializer);
			}
		}

		/// <summary>
		/// Adds to reserveBag of limited sequence.
		/// </summary>
		/// <param name="tokenSerializer">Token.</param>
		public void AddReserve(BRIREVAN.Tokens.TokenSerializer tokenSerializer, int count = 1) {
        	for(int i = 0; i < count; i++) {
				reserveBag.Add(tokenSerializer);
			}
		}

		/// <summary>
		/// Pick a random item, remove it, and return it.
		/// </summary>
		public BRIREVAN.Tokens.TokenSerializer Next() {
			BRIREVAN.Tokens.TokenSerializer tokenSerializer = null;

			// An empty fullBag returns null even if contents still holds items.
			if (fullBag.Count == 0) {
				return null;
			}
			else if (contents.Count == 0) {
				if (mode == ShuffleBagMode.AutoRefill || mode == ShuffleBagMode.SequenceRepeat) {
					// Refill copies the list, so draws never shrink fullBag.
					Refill();
	            }
	            else if (mode == ShuffleBagMode.SequenceThenAuto) {
	                if (reserveBag.Count > 0) {
	                    // The switch happens once. The reserve becomes both contents and fullBag,
	                    // and mode becomes AutoRefill, so later draws are random.
	                    Refill(reserveBag);
	                    fullBag.Clear();

	                    for (int i = 0; i < reserveBag.Count(); i++) {
	                        fullBag.Add(reserveBag[i]);
	                    }
						
						mode = ShuffleBagMode.AutoRefill;
					}
					else {
		            	Log.Warning(string.Format("ShuffleBag.Next looks like someone forgot to fill the reserve bag."));
		                Refill();
		            }
				}
				else {
					// Other modes return null once contents is empty.
					return null;
				}
	        }
	        
			// Sequence modes hand out items from the front, in the order they were added.
			if (mode == ShuffleBagMode.SequenceThenAuto || mode == ShuffleBagMode.SequenceRepeat) {
				tokenSerializer = contents.First();
				contents.Remove(contents.First());
	            return tokenSerializer;
			}
			else {
				// Random(0, n − 1) rounds to the nearest integer, so every index from 0 to n−1 can
				// come out. e.g. three items give 0, 1 or 2.
				long position = prng.Random(0, contents.Count - 1);
				tokenSerializer = contents[(int)position];				
				if (mode != ShuffleBagMode.SequenceRepeat) {
					contents.RemoveAt((int)position);
	       		}
			}
	
	        return tokenSerializer;
	    }

		/// <summary>
		/// Clear this Instance.
		/// </summary>
	    public void Clear() {
	        startBag.Clear();
			fullBag.Clear();
			reserveBag.Clear();
	        contents.Clear();
	    }
	    
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset() {
	        // Restores startBag, not fullBag or mode. After a SequenceThenAuto switch, the start
	        // sequence comes back but draws stay random.
	        Refill(startBag);
	    }
	    
		/// <summary>
		/// Refills the with items.
		/// </summary>
		/// <param name="items">Items.</param>
		public void Refill(List<BRIREVAN.Tokens.TokenSerializer> items = null) {
			if (items == null) {
				// ToList copies, so later removals from contents leave fullBag and startBag
				// intact.
				contents = fullBag.ToList();
			}
			else {
				contents = items.ToList();
			}
	    }

		/// <summary>
		/// Writer the specified JsonWriter writer.
		/// </summary>
		/// <param name="JsonWriter">JsonWriter writer.</param>
		public JsonWriter Writer(JsonWriter writer) {
			if (!string.IsNullOrEmpty(Id)) {
				writer.WritePropertyName("id");
                writer.Write(Id);
            }

			// Only adjacent equal tokens merge: [A, A, B, A] is written as A×2, B×1, A×1.
			List<BRIREVAN.Tokens.TokenSerializer> contentsDedup = new List<BRIREVAN.Tokens.TokenSerializer>();			
			List<int> counts = new List<int>();
        	int i = 0;

			while (i < contents.Count) {
				BRIREVAN.Tokens.TokenSerializer c = contents[i];
    			int count = 1;
    			for (int j = i+1; j < contents.Count; j++) {
					BRIREVAN.Tokens.TokenSerializer token = contents[j];
        			if (token.Equals(c)) {
          				count += 1;
        			}
        			else {
      					break;
        			}
      			}

    			// Count is set on the token object itself, which Add shares across all lists and
    			// runs, so each run's count is kept apart and set just before it is written.
    			counts.Add(count);
    			contentsDedup.Add(c);
    			i += count;
 			}

			// Only id and contents are written; neither mode nor the prng state is saved.
			writer.WritePropertyName("contents");
			writer.WriteArrayStart();
			int run = 0;
			foreach(BRIREVAN.Tokens.TokenSerializer t in contentsDedup) {
				t.Count = counts[run++];
				writer.WriteObjectStart();
				writer = t.Writer(writer);
    			writer.WriteObjectEnd();
			}
			writer.WriteArrayEnd();

			return writer;
        }

		/// <summary>
		/// Serialize this instance.
		/// </summary>
		public string Serialize(bool prettyPrint = true) {
			JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = prettyPrint;
            writer.WriteObjectStart();
			writer = Writer(writer);
			writer.WriteObjectEnd();
			return writer.ToString();
        }

		/// <summary>
		/// Deserialize the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		public bool Deserialize(string json) {
			bool isOk = false;
			// Deserializing into a bag that already has a startBag replaces contents only.
			bool init = (startBag.Count <= 0);

			try {
				JsonData jsonSource = JsonMapper.ToObject(json);
				
				if (jsonSource.Keys.Contains("id")) {
					if (jsonSource["id"] != null) {
                    	Id = (string)jsonSource["id"];
					}
                }
                
                if (jsonSource.Keys.Contains("mode")) {
                	if (jsonSource["mode"] != null) {
                    	// The match is case-insensitive. An unknown name throws, and the method
                    	// returns false.
                    	mode = (ShuffleBagMode)Enum.Parse(typeof(ShuffleBagMode), (string)jsonSource["mode"], true);
					}
                }

                // contents is cleared before "contents" is looked up, so a failure after this
                // point leaves contents empty.
                contents.Clear();
                
                // Expand serialized tokens (contain counts) into startBag/fullBag/contents

                JsonData jsonContents = jsonSource["contents"];
                for (int i = 0; i < jsonContents.Count; i++) {
                	BRIREVAN.Tokens.TokenSerializer token = new BRIREVAN.Tokens.TokenSerializer(JsonMapper.ToJson(jsonContents[i]));
                	
                	// A Count below 1 adds no copies of that token.
                	if (token.Count < 1) {
                		Log.Warning(string.Format("ShuffleBag.Deserialize() bad serializer Count value = {0}", token.Count));
                	}
                	
                	for(int j = 1; j <= token.Count; j++) {
                		// Each copy is a separate object with Count 1, unlike Add, which shares
                		// one reference.
                		BRIREVAN.Tokens.TokenSerializer t = new BRIREVAN.Tokens.TokenSerializer(JsonMapper.ToJson(jsonContents[i]));
                		// clobber tokens count to 1, since they all an instance of 
                		// the same TokenSerializer token.Count times.
                		t.Count = 1; 
                		contents.Add(t);
                		if (init) {
	                		startBag.Add(t);
	                		fullBag.Add(t);
	                	}
                	}
                }

				isOk = true;
			} 
			catch(Exception e) {
				Log.Error(string.Format("ShuffleBag.Deserialize() failed with {0}", e.ToString()));
			}
			
			return isOk;
		}

	    /// <summary>
	    /// Returns a <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.ShuffleBag"/>.
	    /// </summary>
	    /// <returns>A <see cref="System.String"/> that represents the current <see cref="BRIREVAN.Random.ShuffleBag"/>.</returns>
	    public override string ToString() {
	        // prng is printed through its own ToString; ParkerMiller shows its seed in hex.
	        return string.Format("{0}, contents.Count {1}, startBag.Count {2}, fullBag.Count {3}, mode {4} prng.Seed() {5}", 
				base.ToString(), contents.Count, startBag.Count, fullBag.Count, mode, prng);
	    }
	}
}
