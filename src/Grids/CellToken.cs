/*
 * A board token that sits under a VertexCell and is drawn either as a sprite or as a PicaVoxel
 * volume found among its children. SetNumber picks a name from Names by index. It then either
 * swaps the sprite or replaces the child voxel volume with a prefab of that name. SetOwner maps
 * the owner string to a tint. Pivot exposes the current volume's pivot so
 * VertexCell.DockedPosition can place the token on the cell, and each member looks the volume up
 * again rather than caching it.
 */
using System.Collections.Generic;
using BRIREVAN.Events;
using BRIREVAN.Products;
using BRIREVAN.Tokens;
using UnityEngine;
using Event = BRIREVAN.Events.Event;

namespace BRIREVAN.Grids
{
    public class CellToken : Token, IPivotable
    {
        /// <summary>
        /// Indexed by the token number in SetNumber; a number at or beyond Count is logged as an
        /// error instead of shown.
        /// </summary>
        public List<string> Names;

        #region Public
        public VertexCell Cell
        {
            // Null when the token has no parent or the parent carries no VertexCell component.
            get
            {
                VertexCell cell = null;
                GameObject parent = transform.parent != null ? transform.parent.gameObject : null;
                if (parent != null)
                {
                    cell = parent.GetComponent<VertexCell>();
                }
                return cell;
            }
        }
        public Vector3 Pivot
        {
            // Zero when no voxel volume is present, so a sprite-only token docks as if its pivot
            // were at its own origin.
            get
            {
                PicaVoxel.Volume volume = gameObject.GetComponentInChildren<PicaVoxel.Volume>();
                if (volume)
                {
                    return volume.Pivot;
                }
                else
                {
                    return Vector3.zero;
                }
            }
        }
        public virtual void Info()
        {
            PicaVoxel.Volume volume = gameObject.GetComponentInChildren<PicaVoxel.Volume>();
            if (volume)
            {
                foreach (var item in volume.Frames)
                {
                    for (int i = 0; i < item.Voxels.Length; i++)
                    {
                    }
                }
            }
        }
        public void Destruct()
        {
            // The volume's own Destruct call runs before the token object is destroyed; the token
            // is destroyed whether or not a volume exists.
            PicaVoxel.Volume volume = gameObject.GetComponentInChildren<PicaVoxel.Volume>();
            if (volume != null)
            {
                volume.Destruct(3f, true);
            }
            Destroy(gameObject);
        }
        #endregion

        #region Overrides
        protected override void SetNumber(int value)
        {
            number = value;
            // Same as number < Names.Count; with three names, a number of 2 shows Names[2] and a
            // number of 3 goes to the error branch.
            if (number <= Names.Count - 1)
            {
                string name = Names[number];
                #region sprite
                {
                    
                    // An active sprite object selects sprite mode; otherwise the token is drawn
                    // with voxels.
                    if (sprite.gameObject.activeSelf)
                    {
                        sprite.sprite = SpriteManager.Sprite(name);
                    }
                    else
                    {
                        // The old volume is fetched before the prefab is created so that the
                        // lookup cannot return the new one.
                        PicaVoxel.Volume volume = gameObject.GetComponentInChildren<PicaVoxel.Volume>();
                        GameObject go = Product.CreatePrefab($"Voxels/{name}", gameObject, null);
                        if (go != null)
                        {
                            // The old volume is removed only after the new one is created, so a
                            // missing prefab keeps the previous look. DestroyImmediate rather than
                            // Destroy means later child lookups in the same frame find only the
                            // new volume.
                            if (volume != null)
                            {
                                DestroyImmediate(volume.gameObject);
                            }
                            // Resetting the local pose means the volume Pivot, not a leftover
                            // offset from the prefab, decides where the token sits.
                            go.name = "VoxelVolume";
                            go.transform.localPosition = Vector3.zero;
                            go.transform.localRotation = Quaternion.identity;
                        }
                    }
                }
                #endregion
            }
            else
            {
                Log.Error($"CellToken.SetNumber({value}) number={number}, ID={GetInstanceID()} unhandled number");
            }
        }

        protected override void SetKind(TokenKind value)
        {
            return;// if overriden, then no need to access sprite
        }

        /// <summary>
        /// Only stores the value; the transform is not moved here.
        /// </summary>
        protected override void SetLocation(Vector3 value)
        {
            location = value;
        }
        protected override Color GetColor()
        {
            return color;
        }
        protected override void SetOwner(string value)
        {
            base.SetOwner(value);
            // Null becomes empty so ToUpper cannot fail, and the match ignores case: "p2" gives
            // yellow, while any other value, empty included, gives white.
            string owner = string.IsNullOrEmpty(value) ? string.Empty : value;
            switch (owner.ToUpper())
            {
                case "P1":
                    Color = new Color(0.8666667f, 0.8666667f, 0.8666667f);
                    break;
                case "P2":
                    Color = Color.yellow;
                    break;
                case "P3":
                    Color = Color.green;
                    break;
                case "P4":
                    Color = Color.red;
                    break;
                default:
                    Color = Color.white;
                    break;
            }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            PicaVoxel.Volume volume = gameObject.GetComponentInChildren<PicaVoxel.Volume>();
            if (volume != null)
            {
                return $"{base.ToString()}, Volume.Frames.Count={volume.Frames.Count}";
            }
            else
            {
                return base.ToString();
            }
        }
        #endregion
    }
}
