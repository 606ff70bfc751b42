/*
 * Fits the board to a viewport rectangle on each ViewportUpdateEvent, scaling it to the shorter
 * side of the area and centring it in the longer one. It also runs in edit mode. The computed
 * scale and position are rounded and written to the transform only when they differ from the
 * current values, and scale is capped by maxScale.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Events.UI;

namespace BRIREVAN.Boards
{
    [ExecuteInEditMode]
    public class BoardViewportController : EventHandler
    {
        // Public
        public int tileCount = 8;
        public float tileSize = 1f;
        public float borderWidth = .1f;
        public float maxScale = 100f;

        // Private
        private Vector3 scale;
        private Vector3 pivot;

        public override void SubscribeEvents()
        {
            Events.AddListener<ViewportUpdateEvent>(OnViewportUpdate);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<ViewportUpdateEvent>(OnViewportUpdate);
        }

        private void OnViewportUpdate(ViewportUpdateEvent e)
        {
            //
            // Auto-size the board to available viewport area
            //
            Vector3[] corners = new Vector3[4];
            e.RectTransform.GetWorldCorners(corners);

            //Renderer camera is orthographic and all corners are at same distance
            float height = Mathf.Abs(corners[0].y - corners[1].y);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0
            // and 1 give the height and corners 0 and 3 the width.
            float width = Mathf.Abs(corners[0].x - corners[3].x);
            float value = width;
            if (width > height)
            {
                value = height;
            }

            // Fits all tiles plus a border on each side into the square, e.g. value 10, border
            // 0.1, 8 tiles of size 1 gives (10 - 0.2) / 8 = 1.225.
            float localScale = (value - borderWidth * 2) / (tileCount * tileSize);
            // Half a tile's width, plus half the spare length of the longer side, centres the
            // square; e.g. width 12 and height 10 shift x by an extra 1.
            float localPositionX = corners[0].x + value / tileCount / 2 + (width - value) / 2 + borderWidth;
            float localPositionY = corners[0].y + value / tileCount / 2 + (height - value) / 2 + borderWidth;

            // round off to reasonable values to avoid micro adjustments
            localScale = Mathf.Round(localScale * 1000) / 1000f;
            localPositionX = Mathf.Round(localPositionX * 100) / 100f;
            localPositionY = Mathf.Round(localPositionY * 100) / 100f;

            // Apply if different and can be represented on screen
            if (transform.localScale.x != localScale && localScale <= maxScale)
            {
                // A scale above maxScale is skipped, not clamped, so the previous scale stays.
                scale = new Vector3(localScale, localScale, localScale);
                transform.localScale = scale;
            }
            // Only x and y are compared; z is carried over from the current position.
            if (transform.localPosition.x != localPositionX || transform.localPosition.y != localPositionY)
            {
                pivot = new Vector3(localPositionX, localPositionY, transform.localPosition.z);
                transform.localPosition = pivot;
            }

        }
    }
}
