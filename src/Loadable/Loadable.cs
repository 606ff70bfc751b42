/*
 * Rebuilds a GameObject's children from a JSON text asset and writes them back out in the same
 * form. At runtime Awake calls Load, which looks for the asset first under the product-code folder
 * and then under Base. Load compares a CRC of the current children's serialization with the hash
 * stored in the file, and only on a mismatch destroys the children and instantiates the prefabs
 * the file lists. Serialize writes the product, a hash of its own hash-less output, and a
 * "resources" array of child asset names, transforms and nested component data, which is the shape
 * Deserialize reads back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using BRIREVAN.Extensions;
using BRIREVAN.Products;
using BRIREVAN.Extensions.LitJson;

using LitJson;

namespace BRIREVAN.Loadable
{
	/// <summary>
	/// Generic Loadable component that generates & instanciates GameObject prefabs from single Json file.
	/// </summary>
	public class Loadable 
		: BehaviourBase
		, IJsonSerializable
		, ILoadable
	{
		#region Fields
		/// <summary>
		/// Written out as the "product" field; ValidateHash checks the file's product against
		/// Product.ProductCode, not against this field.
		/// </summary>
		public string serializedProduct;
		/// <summary>
		/// Resource name of the JSON text asset, tried under "&lt;ProductCode&gt;/" first and then
		/// under "Base/".
		/// </summary>
		public string assetName;
		#endregion
		#region Behaviour
		/// <summary>
		/// Outside play mode nothing is loaded here, so edit-time children stay as they are.
		/// </summary>
		protected virtual void Awake()
		{
			// NOTE: are we in app at runtime ?
			if (Application.isPlaying)
			{
                Load();
            }
			else
			{
				// NOTE: avoid loading the data at edit time, we load on demand intead
			}
        }
		#endregion
		#region ILoadable
		/// <summary>
		/// Returns true when the asset was found and its hash did not match, whatever Deserialize
		/// itself reports; returns false otherwise, or on an exception.
		/// </summary>
		public bool Load()
		{
			List<string> source = new List<string>();
			
			TextAsset textAsset=null;
			string path=string.Empty;
			bool loaded = false;
			
			source.Add(string.Format("{0}/{1}", Product.ProductCode.ToString(), assetName));
			source.Add(string.Format("Base/{0}", assetName));
			
			try
			{
				foreach (string src in source)
				{
					path = src;
					// A missing resource gives null, so the loop falls through to the Base path.
					textAsset = (TextAsset) Resources.Load(path, typeof(TextAsset));
					if (textAsset != null)
					{
						break;
					}
				}

				if (textAsset != null)
				{
					// Hashed with pretty printing on, which matches Serialize's default. A file
					// written with prettyPrint false stores a different hash and is therefore
					// reloaded every time.
					string serializedGameObject = DoSerialize(null, true);
                    string hash = serializedGameObject.CRC().ToString();
                    // A match means the current children already reflect the file, so they are
                    // kept. A mismatch, another product, an empty hash or a parse failure all lead
                    // to a full reload.
                    if (!ValidateHash(hash, textAsset.text))
					{
						// The old children must go first, or the file's prefabs would be added
						// beside them.
						Unload();
						Deserialize(textAsset.text);
						loaded = true;
					}
				}
				else
				{
				}
			}
			catch (Exception ex)
			{
				Log.Error(string.Format("Loadable.Load() failed with {0}", ex.ToString()));
			}
			// Runs whether loading succeeded, was skipped or threw.
			ApplicationHelper.UnloadUnusedAssets();
			return loaded;
		}
		/// <summary>
		/// Children are collected into a list first: DestroyImmediate removes each child at once,
		/// so destroying by index while counting would skip every other child.
		/// </summary>
		public void Unload()
		{
			List<Transform> children = new List<Transform>();
			
			for (int i = 0; i < this.transform.childCount; i++)
			{
				children.Add( this.transform.GetChild(i) );
			}
			foreach (Transform child in children)
			{
				DestroyImmediate(child.gameObject);
			}
		    ApplicationHelper.UnloadUnusedAssets();
		}
		public void Save()
		{
		}
		#endregion
		#region Behaviour
		/// <summary>
		/// Unused assets are released only in play mode.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (Application.isPlaying)
			{
				ApplicationHelper.UnloadUnusedAssets();
			}
			else
			{
			}
		}
		#endregion
		#region IJsonSerializable
		/// <summary>
		/// The stored hash is the CRC of the output without a hash field, which is exactly what
		/// Load recomputes from the live children.
		/// </summary>
		public string Serialize(bool prettyPrint = true)
		{
			string serializedGameObject = DoSerialize(null, prettyPrint);
            string hash = serializedGameObject.CRC().ToString();
            return DoSerialize(hash, prettyPrint);
		}

        /// <summary>
        /// Each child is written under its GameObject name, which Deserialize sets to the prefab
        /// asset name, so the two round-trip. RectTransform children get no transform entry and are
        /// reset on load.
        /// </summary>
        public JsonWriter Writer(JsonWriter writer)
		{
			writer.WritePropertyName("resources");
			writer.WriteArrayStart();
			for (int i=0; i<transform.childCount;i++)
			{
				Transform child = transform.GetChild(i);
				writer.WriteObjectStart();
				writer.WritePropertyName("asset");
				writer.Write(child.name);
				RectTransform childRectTransform = child.GetComponent<RectTransform>();
				if (childRectTransform != null)
				{
					// NOTE: UI elements should only use their anchors to position their children, not their local position.
					// in practice, this means that nested Loadable Loadable added as children of a RectTransform child should use stretched anchors...
				}
				else
				{
					writer.WriteTransform(child);
				}

				JsonData data = null;
				IJsonSerializable component = child.GetComponent(typeof(IJsonSerializable)) as IJsonSerializable;
				if (component != null)
				{
					// NOTE: we only leave an extra data element if it is not empty
					string serializedComponent = component.Serialize();
					// A child whose serialization is empty gets no "data" property at all.
					if ( !string.IsNullOrEmpty(serializedComponent) )
					{
						// Parsing and rewriting embeds the nested JSON as an object rather than as
						// a quoted string.
						data = JsonMapper.ToObject(serializedComponent);
						writer.WritePropertyName("data");
						JsonMapper.ToJson(data, writer);				
					}
				}
				writer.WriteObjectEnd();
			}
			writer.WriteArrayEnd();
			return writer;
		}
		#endregion
        #region Serialization
        protected virtual string DoSerialize(string hash = null, bool prettyPrint = true)
		{
			JsonWriter writer = new JsonWriter();
			writer.PrettyPrint = prettyPrint;

			writer.WriteObjectStart();
			
			writer.WritePropertyName("product");
			writer.Write(serializedProduct);

			if (hash != null)
			{
				writer.WritePropertyName("hash");
				writer.Write(hash);
			}

			writer = Writer(writer);
			
			writer.WriteObjectEnd();
			
			return writer.ToString();
		}
		#endregion
		/// <summary>
		/// Returns true if at least one prefab was instantiated. Any exception stops the remaining
		/// entries and leaves the children created so far in place.
		/// </summary>
		public bool Deserialize(string json)
		{
			bool loaded = false;
			string path = string.Empty;
			List<string> source = new List<string>();
			try
			{
				JsonData data = JsonMapper.ToObject(json);
				JsonData resources = data["resources"];
				// Entries are handled in file order, and each one becomes a child added after any
				// existing children.
				for (int i=0; i<resources.Count;i++)
				{
					JsonData resource = resources[i];
					GameObject child = null;
					GameObject prefab = null;

					// Entries without an asset name are skipped silently.
					if ( resource.Keys.Contains("asset") && resource["asset"] != null)
					{
						string prefabAssetName = (string)resource["asset"];
						
						source.Clear();
						source.Add(string.Format("{0}/{1}", Product.ProductCode.ToString(), prefabAssetName));
						source.Add(string.Format("Base/{0}", prefabAssetName));
						
						foreach (string src in source)
						{
							path = src;
							prefab = (GameObject) Resources.Load(path);
							if (prefab != null)
							{
								break;
							}
						}
						
						if (prefab != null)
						{
							child = Instantiate(prefab);
                            // NOTE: disables Awake(), OnEnable(), and Start() calls
                            child.SetActive(false);

							child.transform.SetParent(transform, true);	// NOTE: worldPositionStays fixed Android only
							
							// Renaming drops the suffix Instantiate adds, so a later Serialize
							// writes the asset name back.
							child.name = prefabAssetName;
							
							if ( resource.Keys.Contains("transform") && resource["transform"] != null)
							{
								if ( resource["transform"].Keys.Contains("position") && resource["transform"]["position"] != null)
								{
									// Values are read as the doubles the writer writes. A missing axis key
									// throws, which ends the whole deserialize.
									child.transform.localPosition = new Vector3((float)(double)resource["transform"]["position"]["x"], (float)(double)resource["transform"]["position"]["y"], (float)(double)resource["transform"]["position"]["z"]);
								}
								if ( resource["transform"].Keys.Contains("scale") && resource["transform"]["scale"] != null)
								{
									child.transform.localScale = new Vector3((float)(double)resource["transform"]["scale"]["x"], (float)(double)resource["transform"]["scale"]["y"], (float)(double)resource["transform"]["scale"]["z"]);
								}
								if ( resource["transform"].Keys.Contains("rotation") && resource["transform"]["rotation"] != null)
								{
									child.transform.localRotation = new Quaternion((float)(double)resource["transform"]["rotation"]["x"], (float)(double)resource["transform"]["rotation"]["y"], (float)(double)resource["transform"]["rotation"]["z"], (float)(double)resource["transform"]["rotation"]["w"]);
								}
							}
							else
							{
								// Without a transform entry, a UI child gets zero offset, zero
								// size delta and unit scale, and any other child is placed at the
								// parent's origin with unit scale.
								RectTransform childRectTransform = child.GetComponent<RectTransform>();
								if (childRectTransform != null)
								{
                                    // NOTE: UI elements should only use their anchors to position their children, not their local position.
                                    // in practice, this means that nested Loadable Loadable added as children of a RectTransform child should use stretched anchors...
                                    childRectTransform.localPosition = Vector3.zero;
                                    childRectTransform.sizeDelta = Vector2.zero;
                                    childRectTransform.anchoredPosition = Vector2.zero;
                                    childRectTransform.localScale = Vector3.one;
                                }
								else
								{
									child.transform.localPosition = Vector3.zero;
									child.transform.localScale = Vector3.one;
								}			
							}
							// Data is applied while the child is still inactive, so its Awake and
							// OnEnable run only after the data is in place.
							if ( resource.Keys.Contains("data") && resource["data"] != null)
							{
								IJsonSerializable component = child.GetComponent(typeof(IJsonSerializable)) as IJsonSerializable;
								if (component != null)
								{
									component.Deserialize(JsonMapper.ToJson(resource["data"]));
								}
							}
                            child.SetActive(true);
							loaded = true;
						}
						else
						{
							Log.Error(string.Format("Loadable.Deserialize() for product={0} failed to load 'assetName={1}'. Prefab resource missing.", Product.ProductCode.ToString(), prefabAssetName));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(string.Format("Loadable.Deserialize() failed with {0}", ex.ToString()));
			}
			return loaded;
		}
		#region Hash
		/// <summary>
		/// Valid only when the stored product equals the current ProductCode and the stored hash is
		/// non-empty and equals the given one. An exception while reading the JSON is logged and
		/// gives false.
		/// </summary>
		public bool ValidateHash(string hash, string json)
		{
			bool valid = false;
			try
			{
				JsonData data = JsonMapper.ToObject(json);
				string storedHash = (string) data["hash"];
				string storedProduct = (string)data["product"];

				if (storedProduct != BRIREVAN.Products.Product.ProductCode.ToString())
				{
				}
				else
				{ 
                    if (storedHash != string.Empty && hash == storedHash)
					{
						valid = true;
					}
				}
            }
			catch (Exception ex)
			{
				Log.Error(string.Format("Loadable.ValidateHash() failed with {0}", ex.ToString()));
			}
            return valid;
        }
        #endregion
    }
}
