/*
 * Rescales this object to cover the canvas whenever the viewport changes. Scale measures the
 * object's unscaled screen size and computes a fit factor per axis. It can make the two factors
 * uniform, then enlarges both by a depth ratio for objects that sit behind the canvas plane.
 */
using System;
using EventHandler=BRIREVAN.Events.EventHandler;
using UnityEngine;
using BRIREVAN.Events;
using BRIREVAN.Extensions;

namespace BRIREVAN.Backgrounds
{
    [ExecuteInEditMode]
    public class BackgroundStretch : EventHandler
    {
        public enum ScaleMode
        {
            Fit = 0,
            FitAspect = 1
        }

        public ScaleMode scaleMode = ScaleMode.FitAspect;

        #region Overridden VSEventHandler Methods
        public override void SubscribeEvents()
        {
            Events.AddListener<Events.UI.ViewportUpdateEvent>(OnViewportUpdate);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<Events.UI.ViewportUpdateEvent>(OnViewportUpdate);
        }
        #endregion
        #region Private Methods
        // Called by ViewportUpdateEvent events.
        private void OnViewportUpdate(Events.UI.ViewportUpdateEvent e)
        {
            Scale();
        }

        private void Scale()
        {
            float width, height;

            // Requires a GameObject named Canvas that carries a Canvas component.
            GameObject canvasObject = GameObject.Find("Canvas");
            Canvas canvas = canvasObject.GetComponent<Canvas>();
            float scaleFactor = canvas.scaleFactor;

            Rect viewport = canvas.pixelRect;
            float canvasWidth = viewport.width / scaleFactor;
            float canvasHeight = viewport.height / scaleFactor;
            #region Background Defintion

            Vector3[] corners = new Vector3[4];
            transform.GetScreenCorners(corners);

            float defWidth = Math.Abs(corners[0].x - corners[3].x);
            float defHeight = Math.Abs(corners[0].y - corners[1].y);

            Vector3 localScale = transform.localScale;
            // Dividing by the current scale gives the unscaled size, so repeated calls set the
            // scale rather than compounding it.
            defWidth = defWidth / localScale.x;
            defHeight = defHeight / localScale.y;

            float defAspect = defWidth / defHeight;
            #endregion
            #region Scaling

            // Fit
            // Fit stretches each axis independently. Both factors are multiplied back by
            // scaleFactor.
            width = canvasWidth / defWidth * scaleFactor;
            // scaleFactor cancels, so each factor is viewport pixels over unscaled pixels: a
            // 1000×500 viewport over a 100×100 background gives width 10 and height 5.
            height = canvasHeight / defHeight * scaleFactor;

            // Fill
            float xHalf = viewport.width / 2.0f;
            float zDist = canvas.planeDistance;
            float zDef = transform.position.z - canvas.transform.position.z + zDist;
            float xTan = xHalf / zDist;
            float xDef = xTan * zDef;
            float xRatio = xDef / xHalf;
            // xHalf cancels, so ratio is the mean of 1 and zDef/zDist. A background twice as far
            // as the canvas plane gets 1.5, and one on the plane gets 1.
            float ratio = (xRatio - 1.0f) / 2.0f + 1.0f;

            // FitAspect
            if (scaleMode != ScaleMode.Fit)
            {
                // Uniform scaling takes the larger factor, so the viewport is covered and the
                // other axis overflows. In the 1000×500 example, aspect 2 is not below 1, so
                // height becomes 10.
                if (viewport.width / viewport.height < defAspect)
                {
                    width = height;
                }
                else
                {
                    height = width;
                }
            }

            width *= ratio;
            height *= ratio;

            transform.localScale = new Vector3(width, height, 1.0f);
            #endregion
        }
        #endregion
    }
}
