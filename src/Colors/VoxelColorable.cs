/*
 * Recolors a chosen subset of voxels in a PicaVoxel Volume. The first read of Volume finds it
 * among the children and runs Initialize, which tags voxels by writing the TargetColor flag into
 * their Value. UpdatePresentation then sets the color of every tagged voxel in every frame and
 * rebuilds the chunks, and SetColor triggers it on each change.
 */
using PicaVoxel;
using UnityEngine;
using System;

namespace BRIREVAN.Colors
{
	public class VoxelColorable : BehaviourBase, IColorable
	{
		[Flags]
		public enum VoxelFlags : byte
		{
			TargetColor = 1 << 0
		}

		[SerializeField, Tooltip("The color of the voxels colorable vertices")]
		protected Color color;
		protected Volume volume;
		public Color targetColor = Color.black;
		public Volume Volume
		{
			get
			{
				if (volume == null)
				{
					volume = GetComponentInChildren<Volume>();
					Initialize();
				}
				return volume;
			}
		}
		public virtual Color Color
		{
			get
			{
				return GetColor();
			}
			set
			{
				SetColor(value);
			}
		}
		#region implemented abstract members of Colorable

		public virtual void UpdatePresentation(bool forceUpdate)
		{
			if (Volume)
			{
				foreach (Frame frame in Volume.Frames)
				{
					for (int i = 0; i < frame.Voxels.Length; i++)
					{
						Voxel voxel = frame.Voxels[i];
						if ((voxel.Value & (byte)VoxelFlags.TargetColor) == (byte)VoxelFlags.TargetColor)
						{
							frame.Voxels[i].Color = Color;
						}
					}
				}
				Volume.UpdateAllChunks();
			}
		}


		protected void Initialize()
		{
			if (volume)
			{
				foreach (Frame frame in volume.Frames)
				{
					for (int i = 0; i < frame.Voxels.Length; i++)
					{
						Voxel voxel = frame.Voxels[i];
						// Black acts as a wildcard that tags every voxel, while any other
						// targetColor tags only voxels whose color equals it exactly.
						if (targetColor == Color.black || voxel.Color == targetColor)
						{
							// Assigning the flag replaces the whole Value byte rather than adding
							// one bit to it.
							frame.Voxels[i].Value = (byte)VoxelFlags.TargetColor;
						}
					}
				}
				volume.UpdateAllChunks();
			}
			else
			{
				Log.Error(string.Format("VoxelColorable.Initialize() color {0}, targetColor {1} failed, Volume is null", color, targetColor));
			}
		}

		protected virtual Color GetColor()
		{
			return color;
		}

		protected virtual void SetColor(Color value)
		{
			color = value;
			UpdatePresentation(true);
		}
		#endregion
	}
}
