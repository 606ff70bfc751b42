/*
 * A one-by-one grid cell that hands its colour to an IColorable component on the same object and
 * keeps an integer value and a selection flag. Its public properties go through protected virtual
 * getters and setters, so subclasses can change behaviour. Setting Value recolours the cell for
 * values 1 to 3, and setting Selected enlarges or resets its scale.
 */
using BRIREVAN.Colors;
using UnityEngine;

namespace BRIREVAN.Grids 
{
    public class BlockCell : GridCell
    {
		protected IColorable colorable;

        [SerializeField]
        protected int value;

		protected bool selected;

		public TMPro.TextMeshPro textCoordinates; 

		#region GridCell
		/// <summary>
		/// Found on first use and cached. If the object has no IColorable component, the lookup
		/// repeats on every access and callers get null.
		/// </summary>
		public IColorable Colorable
		{
			get
			{
				if (colorable == null)
				{
					this.colorable = this.GetComponent<IColorable>();
				}

				return this.colorable;
			}
		}

		public override Color Color
		{
			get { return GetColor(); }
			set { SetColor(value); }
		}

		public int Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		public bool Selected
		{
			get { return GetSelected(); }
			set { SetSelected(value); }
		}

		public override Vector2 Dimensions
		{
			get { return new Vector2(1, 1); }
		}

		public override void SetAngle(float angle)
		{
			this.transform.localRotation = Quaternion.Euler(0, angle, 0);
		}

		public override void AddAngle(float angle)
		{
			// Adds to the current Y Euler angle and sets X and Z to zero. For example, 350 plus 20
			// gives 370, which reads back as 10.
			this.transform.localRotation = Quaternion.Euler(0, this.transform.localRotation.eulerAngles.y + angle, 0);
		}
		#endregion

		#region BlockCell
		protected virtual bool GetSelected()
		{
			return selected;
		}

		protected virtual void SetSelected(bool value)
		{
			this.selected = value;
			if (!this.selected)
			{
				this.transform.localScale = Vector3.one;
			}
			else
			{
				// Selection scales the cell by 1.3 in x and y and 1.5 in z. Deselecting resets the
				// scale to (1,1,1) and does not restore any earlier scale.
				this.transform.localScale = new Vector3(1.3f, 1.3f, 1.5f);
			}
		}

		public override void __UpdatePresentation(bool forceUpdate)
		{
			this.Colorable.UpdatePresentation(forceUpdate);
		}

		protected virtual Color GetColor()
		{
			return this.Colorable.Color;
		}

		protected virtual void SetColor(Color value)
		{
			this.Colorable.Color = value;
		}

		protected virtual int GetValue()
		{
			return this.value;
		}

		protected virtual void SetValue(int value)
		{
			// The value is stored before the switch, so an unhandled value is kept but leaves the
			// colour unchanged and logs an error.
			this.value = value; 
			switch (value)
			{
				case 1:		Color = new Color(0.52156862745f, 0.85882352941f, 0.91372549020f); break;
				case 2: 	Color = new Color(0.77647058824f, 0.87843137255f, 0.13333333333f); break;
				case 3: 	Color = new Color(1.00000000000f, 0.84313725490f, 0.34117647058f); break;
				default:	Log.Error($"BlockCell.SetValue(value: {value}) not handled"); break;
			}
        }
        #endregion  
    }
}
