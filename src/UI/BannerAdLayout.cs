/*
 * Sizes a UI layout element for a banner ad from the screen's pixel height, choosing one of three
 * height tiers and subtracting a fixed border.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using BRIREVAN.Extensions;

namespace BRIREVAN.UI
{
    public class BannerAdLayout : LayoutElement
    {
        private float borderSize = 20f;

        public override void CalculateLayoutInputVertical()
        {
            float height;
            // A 1080-pixel-tall screen takes the first tier, 90 - 20 = 70, which becomes both the
            // minimum and preferred height.
            if (UnityEngine.Screen.height >= 720)
            {
                height = 90f - borderSize;
            }
            else if (UnityEngine.Screen.height >= 400)
            {
                height = 50f - borderSize;
            }
            else
            {
                height = 32f - borderSize;
            }

            minHeight = height;
            preferredHeight = height;
        }
    }
}
