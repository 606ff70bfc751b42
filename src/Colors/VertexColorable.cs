/*
 * Gives a mesh one solid vertex color that can be read and set through IColorable. On Awake it
 * clones meshAsset into a dynamic mesh for this instance and assigns it to the MeshFilter, so
 * recoloring leaves the shared asset unchanged. It then applies the serialized color, and each
 * later color change rewrites every vertex color of that clone.
 */
using System;
using UnityEngine;

namespace BRIREVAN.Colors
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public class VertexColorable : BehaviourBase, IColorable
	{
		public Mesh meshAsset;

		[SerializeField]
		private Color color = new Color(0.9843137f, 0.60784316f, 0.60784316f, 1f);
		private Mesh mesh;
		private MeshFilter meshFilter;

		#region IColorable implementation
		public Color Color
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
		#endregion
		void Awake()
		{
			Initialize();
		}

		void Initialize()
		{
			if (mesh == null)
			{
				if (meshFilter == null)
				{
					meshFilter = this.GetComponent<MeshFilter>();
				}
				mesh = UnityEngine.Object.Instantiate(meshAsset);
				mesh.MarkDynamic();
				// DontSave keeps the runtime clone out of saved scenes, which matters because the
				// component also runs in edit mode.
				mesh.hideFlags = HideFlags.DontSave;
				mesh.name = meshAsset.name;
				meshFilter.mesh = mesh;
			}
			SetColor(color);
		}

		protected void OnDestroy()
		{
			if (meshFilter == null)
			{
				meshFilter = this.GetComponent<MeshFilter>();
			}
			if (meshFilter != null)
			{
				mesh = meshFilter.sharedMesh;
			}
			if (mesh)
			{
				UnityEngine.Object.DestroyImmediate(mesh, true);
				meshFilter.mesh = null;
			}
		}

		#region implemented abstract members of Colorable

		public virtual void UpdatePresentation(bool forceUpdate)
		{
			if (mesh != null)
			{
				var vertexCount = mesh.vertexCount;
				// A fresh array sized to the current vertex count is filled with one color, so a
				// 24-vertex cube gets 24 identical entries.
				var colors = new Color32[vertexCount];
				for (int i = 0; i < vertexCount; i++)
				{
					colors[i] = Color;
				}
				mesh.colors32 = colors;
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
