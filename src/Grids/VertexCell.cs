using BRIREVAN.Colors;
using BRIREVAN.Events;
using TMPro;
using UnityEngine;
using Event = BRIREVAN.Events.Event;

namespace BRIREVAN.Grids
{
    /// <summary>
    /// A presentation component that allows a single tile on the Grid present something. A view for visualizing a vertex on the game board.
    /// </summary>
    [RequireComponent(typeof(VertexColorable))]
    public class VertexCell : GridCell
    {
        #region Inspector
        /// <summary>
        /// Must be assigned even though RequireComponent adds the component, since Dimensions and
        /// Size read its meshAsset.
        /// </summary>
        public VertexColorable colorable;
        /// <summary>
        /// Only XY and XZ are handled. Other planes log an error and behave like XY.
        /// </summary>
        public MapPlane plane;
        [SerializeField]
        protected int value;
        protected bool selected;
        public TextMeshPro textCoordinates;
        #endregion
        #region Public

        #region Properties
        /// <summary>
        /// Reference to token on the cell, if present.
        /// </summary>
        public CellToken Token
        {
            get
            {
                // First CellToken among the active children, or null when the cell is empty.
                return GetComponentInChildren<CellToken>();
            }
        }
        /// <summary>
        /// Gets or sets the Color of the presentation
        /// </summary>
        public override Color Color
        {
            get { return GetColor(); }
            set { SetColor(value); }
        }

        /// <summary>
        /// Gets or sets the value of the cell (used in game logic)
        /// </summary>
        public int Value
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// Gets or sets whether the cell is selected
        /// </summary>
        public bool Selected
        {
            get { return GetSelected(); }
            set { SetSelected(value); }
        }

        /// <summary>
        /// Gets the dimensions of the cell as if it were on a (0,0) origin
        /// </summary>
        public override Vector2 Dimensions
        {
            // Uses the raw mesh bounds, so transform scale is not included. Example: bounds
            // 2×0.2×2 on XZ gives (2, 2).
            get
            {
                Vector3 size = colorable.meshAsset.bounds.size;
               
                switch (plane)
                {
                    case MapPlane.XY:
                        return new Vector2(size.x, size.y);
                    case MapPlane.XZ:
                        return new Vector2(size.x, size.z);
                   
                    default:
                        Log.Error($"VertexCell.Size() unhandled plane {plane}");
                        return new Vector2(size.x, size.y);
                }
               
            }
        }
        public virtual Vector3 Size
        {
            get { return colorable.meshAsset.bounds.size; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets position where the passed in dockable should location itself on this cell
        /// </summary>
        /// <param name="dockable">dockable with a Pivot interface</param>
        /// <returns>position where the dockable pivot should be to dock on this cell</returns>
        public Vector3 DockedPosition(IPivotable dockable)
        {
            // Local offset from the cell centre to where the dockable's pivot should be. Example
            // on XZ: Size.y 0.2 and Pivot.y 0.5 give y = 0.6. On XY the offset goes toward −z.
            float elevation = 0f;
            switch (plane)
            {
                case MapPlane.XY:
                    return new Vector3(0f, 0f, -(Size.z / 2f + dockable.Pivot.z + elevation));
                case MapPlane.XZ:
                    return new Vector3(0f, Size.y / 2f + dockable.Pivot.y + elevation, 0f);

                default:
                    Log.Error($"DockedPosition unhandled plane {plane}");
                    return new Vector3(0f, 0f, -( Size.z / 2f + dockable.Pivot.z + elevation));
            }
           
        }

        /// <summary>
        /// Sets the angle of the tile around the Y axis
        /// </summary>
        /// <param name="angle"></param>
        public override void SetAngle(float angle)
        {
            // Replaces the whole local rotation, so any X or Z tilt is dropped.
            transform.localRotation = Quaternion.Euler(0f, angle, 0f);
        }

        /// <summary>
        /// Adds the angle of the tile around the Y axis
        /// </summary>
        /// <param name="angle"></param>
        public override void AddAngle(float angle)
        {
            // eulerAngles.y is read back in 0–360. For example, 350 + 20 gives 370, which is the
            // same orientation as 10.
            transform.localRotation = Quaternion.Euler(0f, transform.localRotation.eulerAngles.y + angle, 0f);
        }
        #endregion
        #endregion

        #region Protected
        protected virtual bool GetSelected()
        {
            return selected;
        }

        /// <summary>
        /// Lifts the cell 0.5 toward the viewer when selected and sets that axis back to 0
        /// otherwise. Any earlier offset on that axis is overwritten.
        /// </summary>
        protected virtual void  SetSelected(bool value)
        {
            selected = value;
            float offset = 0.5f;
            Vector3 savePos = transform.localPosition;
            float z = selected ? offset : 0;
            switch (plane)
            {
                case MapPlane.XY:
                    transform.localPosition = new Vector3(savePos.x, savePos.y, -z);
                    break;
                case MapPlane.XZ:
                    transform.localPosition = new Vector3(savePos.x, z, savePos.z);
                    break;
                default:
                    Log.Error($"VertexCell.SetSelected() unhandled plane {plane}");
                    break;
            }
             
            // Raised on every call, even when the state does not change and even for an unhandled
            // plane.
            EventManager.Instance.Raise(new GridCellSelectedEvent() { Cell = this, Selected = value });
        }

        /// <summary>
        /// Used internally to push any changed fields onto the presentation
        /// </summary>
        /// <param name="forceUpdate"></param>
        public override void __UpdatePresentation(bool forceUpdate)
        {
            if (colorable != null)
                colorable.Color = Color;
        }

        protected virtual Color GetColor()
        {
            return colorable.Color;
        }

        protected virtual void SetColor(Color value)
        {
            colorable.Color = value;
        }

        protected virtual int GetValue()
        {
            return value; 
        }

        /// <summary>
        /// The value is stored even when it is not 1–3. Such values log an error and keep the
        /// current color.
        /// </summary>
        protected virtual void SetValue(int value)
        {
            this.value = value;
            switch (value)
            {
                case 1:
                    Color = new Color(0.52156866f, 0.85882354f, 0.9137255f); // sky blue
                    break;
                case 2:
                    Color = new Color(0.7764706f, 0.8784314f, 0.13333334f); // spring green
                    break;
                case 3:
                    Color = new Color(1f, 0.84313726f, 0.34117648f); // fall gold
                    break;
                default:
                    Log.Error($"VertexCell.SetValue(value: {value}) not handled");
                    break;
            }
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return $"{base.ToString()}, Value={Value}, Color={Color}, Size={Size}, localPosition {transform.localPosition}, position {transform.position}";
        }
        #endregion
    }
}
