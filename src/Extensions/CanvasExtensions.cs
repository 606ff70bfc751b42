/*
 * Converts a world point to a canvas anchored position: it projects the point to viewport
 * coordinates, scales by the canvas RectTransform size and puts the origin at the canvas centre.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIREVAN.Extensions
{
    public static class CanvasExtensions
    {
		public static Vector2 WorldToCanvasAnchoredPosition(this Canvas canvas, Vector3 worldPosition, Camera camera = null)
		{
			if (camera == null)
			{
				camera = Camera.main;
			}

			Vector3 viewportPosition = camera.WorldToViewportPoint(worldPosition);

			RectTransform rectangle = canvas.GetComponent<RectTransform>();
			
			// For example, viewport (0.75, 0.5) on an 800 by 600 canvas gives (200, 0).
			return new Vector2(
				(viewportPosition.x * rectangle.sizeDelta.x) - (rectangle.sizeDelta.x * 0.5f),
				(viewportPosition.y * rectangle.sizeDelta.y) - (rectangle.sizeDelta.y * 0.5f));
		}
    }
}
