using System;
using UnityEngine;

namespace BRIREVAN.Themes
{
    /// <summary>
    /// The look of a product: its prefabs and colours. An asset held by the Product asset.
    /// </summary>
    public class Theme : ScriptableObject
    {
        public Prefabs prefabs = new Prefabs();
        public Colors colors = new Colors();

        /// <summary>
        /// Prefabs the application instantiates.
        /// </summary>
        [Serializable]
        public class Prefabs
        {
            /// <summary>
            /// Background animation, instantiated under the GameManager when background
            /// animations are on; none when null.
            /// </summary>
            public GameObject productBackgroundAnimation;
        }

        /// <summary>
        /// Colours used by the UI.
        /// </summary>
        [Serializable]
        public class Colors
        {
            /// <summary>
            /// Highlighted option, e.g. the current breadcrumb.
            /// </summary>
            public Color colorOptions = Color.white;
            /// <summary>
            /// Disabled option, e.g. the other breadcrumbs.
            /// </summary>
            public Color colorDisabled = Color.gray;
            /// <summary>
            /// Studio logo foreground and background on the splash screen.
            /// </summary>
            public Color colorBRIREVANLogoFG = Color.white;
            public Color colorBRIREVANLogoBG = Color.black;
        }
    }
}
