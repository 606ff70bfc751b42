// Stand-in for the PicaVoxel plug-in: a Volume of animation Frames, each a grid of Voxels (no mesh is built).
using System.Collections.Generic;
using UnityEngine;

namespace PicaVoxel
{
    public enum VoxelState : byte
    {
        Inactive,
        Active
    }

    /// <summary>One voxel: its state, colour and a free byte value.</summary>
    [System.Serializable]
    public struct Voxel
    {
        public VoxelState State;
        public Color Color;
        public byte Value;
    }

    /// <summary>One animation frame of a volume: its voxels.</summary>
    [System.Serializable]
    public class Frame
    {
        public Voxel[] Voxels = new Voxel[0];
    }

    /// <summary>A voxel model.</summary>
    public class Volume : MonoBehaviour
    {
        /// <summary>The model's pivot, in local units.</summary>
        public Vector3 Pivot;

        public List<Frame> Frames = new List<Frame>();

        /// <summary>Rebuilds the meshes from the voxel data; the stand-in has no meshes, the voxel data is all there is.</summary>
        public void UpdateAllChunks()
        {
        }

        /// <summary>Blows the model apart: every voxel of every frame becomes inactive.</summary>
        public void Destruct(float explosionForce, bool particles)
        {
            foreach (Frame frame in Frames)
            {
                for (int i = 0; i < frame.Voxels.Length; i++)
                {
                    frame.Voxels[i].State = VoxelState.Inactive;
                }
            }
            UpdateAllChunks();
        }
    }
}
