/*
 * Transform helpers. RecursivelySetLayer and FindTransform walk a transform's descendants.
 * MaxBounds merges the world-space renderer bounds of a transform and its active descendants, and
 * GetScreenCorners projects those bounds through Camera.main to get a screen-space rectangle.
 */
using UnityEngine;

namespace BRIREVAN.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Goes depth-first through every descendant, inactive ones included, because foreach over
        /// a Transform lists its direct children whatever their active state.
        /// </summary>
        public static void RecursivelySetLayer(this Transform trans, int layer)
        {
            trans.gameObject.layer = layer;

            foreach(Transform child in trans)
            {
                child.RecursivelySetLayer(layer);
            }
        }

        public static Transform FindTransform(this Transform parent, string name)
        {
            if (parent.name == name)
            {
                return parent;
            }
            // GetComponentsInChildren includes the parent itself and, with no argument, skips
            // inactive objects, so an inactive descendant with a matching name is not found. The
            // first match in the returned order wins, and null means no match.
            Transform[] children = parent.GetComponentsInChildren<Transform>();

            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

		/// <summary>
		/// Fills corners[0..3] with the screen rectangle around the eight box corners, in the order
		/// bottom-left, top-left, top-right, bottom-right, with screen y growing upward. Only x and
		/// y are set, so the array needs at least four entries and keeps its existing z values.
		/// </summary>
		public static void GetScreenCorners(this Transform transform, Vector3[] corners)
		{
			float minX = Mathf.Infinity, minY = Mathf.Infinity, maxX = -Mathf.Infinity, maxY = -Mathf.Infinity;

			Bounds bounds = transform.MaxBounds();
			Vector3 centre = bounds.center;
			Vector3 extents = bounds.extents;
			Vector3[] realCorners = new Vector3[]
				{
					new Vector3(centre.x - extents.x, centre.y + extents.y, centre.z - extents.z),
					new Vector3(centre.x + extents.x, centre.y + extents.y, centre.z - extents.z),
					new Vector3(centre.x - extents.x, centre.y - extents.y, centre.z - extents.z),
					new Vector3(centre.x + extents.x, centre.y - extents.y, centre.z - extents.z),
					new Vector3(centre.x - extents.x, centre.y + extents.y, centre.z + extents.z),
					new Vector3(centre.x + extents.x, centre.y + extents.y, centre.z + extents.z),
					new Vector3(centre.x - extents.x, centre.y - extents.y, centre.z + extents.z),
					new Vector3(centre.x + extents.x, centre.y - extents.y, centre.z + extents.z)
				};

			for(int i = 0; i < realCorners.Length; i++)
			{
				// Each corner is projected through Camera.main, so a main camera must exist.
				Vector3 screenPointCorn = Camera.main.WorldToScreenPoint(realCorners[i]);
				if (screenPointCorn.x > maxX)
				{
					maxX = screenPointCorn.x;
				}
				if (screenPointCorn.x < minX)
				{
					minX = screenPointCorn.x;
				}
				if (screenPointCorn.y > maxY)
				{
					maxY = screenPointCorn.y;
				}
				if (screenPointCorn.y < minY)
				{
					minY = screenPointCorn.y;
				}
			}

			corners[0].x = minX;
			corners[0].y = minY;
			corners[1].x = minX;
			corners[1].y = maxY;
			corners[2].x = maxX;
			corners[2].y = maxY;
			corners[3].x = maxX;
			corners[3].y = minY;
		}

		// https://answers.unity.com/questions/1156224/how-can-i-get-rectransform-to-fit-to-3d-object-the.html
		public static Bounds MaxBounds(this Transform transform)
		{
			// With no renderer anywhere in the hierarchy, the default Bounds is returned: centred
			// at the origin with zero size.
			var bound = new Bounds();
			var encapsulate = false;
			GetBoundsWithChildren(transform, ref bound, ref encapsulate);

			return bound;
		}

		/// <summary>
		/// The first renderer found sets pBound's min and max and sets encapsulate; later ones grow
		/// it. This way the empty starting Bounds never pulls the result toward the origin. Returns
		/// whether this subtree added any renderer.
		/// </summary>
		private static bool GetBoundsWithChildren(Transform transform, ref Bounds pBound, ref bool encapsulate)
		{
			var tempBound = new Bounds();
			var boundIsAssigned = false;
			var renderer = transform.gameObject.GetComponent<Renderer>();
			if (renderer != null)
			{
				tempBound = renderer.bounds;
				if (encapsulate)
				{
					pBound.Encapsulate(tempBound.min);
					pBound.Encapsulate(tempBound.max);
				}
				else
				{
					pBound.min = tempBound.min;
					pBound.max = tempBound.max;
					encapsulate = true;
				}
				boundIsAssigned = true;
			}

			foreach (Transform child in transform)
			{
				// activeSelf skips each inactive child together with its whole subtree, while the
				// root is measured whatever its own state.
				if (child.gameObject.activeSelf && GetBoundsWithChildren(child, ref pBound, ref encapsulate))
				{
					boundIsAssigned = true;
				}
			}
			return boundIsAssigned;
		}
    }
}
