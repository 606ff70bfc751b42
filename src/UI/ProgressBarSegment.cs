/*
 * Shows one progress bar segment by tinting its Image: On switches between an opaque ColorOn and a
 * faded ColorOff, and Active shows or hides the image's GameObject.
 */
using BRIREVAN.Events;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

namespace BRIREVAN.UI
{
    public class ProgressBarSegment: BehaviourBase
    {
        public Color ColorOn { get; set; }
        public Color ColorOff { get; set; }
        public Image image;
        public bool On { get { return GetOn(); } set { SetOn(value); } }
        bool on;

        public bool Active
        {
            get
            {
                return image.gameObject.activeSelf;
            }
            set
            {
                image.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Each enable resets both colours and turns the segment off, so custom colours are lost
        /// and the image shows at alpha 0.2.
        /// </summary>
        protected void OnEnable()
        {
            ColorOn = new Color(1, 1, 1, 1);
            ColorOff = new Color(1, 1, 1, 0.2f);

            On = false;
        }

        bool GetOn()
        {
            return on;
        }

        /// <summary>
        /// Colours are applied only here, so a changed ColorOn or ColorOff shows at the next On
        /// assignment.
        /// </summary>
        void SetOn(bool value)
        {
            on = value;

            if (on)
            {
                image.color = ColorOn;
            }
            else
            {
                image.color = ColorOff;
            }
        }
    }
}
