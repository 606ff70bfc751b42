using UnityEngine;

namespace BRIREVAN.Tokens.Jugo
{
    /// <summary>
    /// Colours of the particle tokens by number, 1 to 14, from warm to cool; used where a token
    /// is drawn as a flat block, such as level icons.
    /// </summary>
    [System.Serializable]
    public class TokenNumberColors
    {
        public Color number1 = new Color(0.898f, 0.224f, 0.208f);
        public Color number2 = new Color(0.957f, 0.263f, 0.212f);
        public Color number3 = new Color(1.000f, 0.439f, 0.263f);
        public Color number4 = new Color(1.000f, 0.596f, 0.000f);
        public Color number5 = new Color(1.000f, 0.757f, 0.027f);
        public Color number6 = new Color(1.000f, 0.922f, 0.231f);
        public Color number7 = new Color(0.804f, 0.863f, 0.224f);
        public Color number8 = new Color(0.545f, 0.765f, 0.290f);
        public Color number9 = new Color(0.298f, 0.686f, 0.314f);
        public Color number10 = new Color(0.000f, 0.588f, 0.533f);
        public Color number11 = new Color(0.000f, 0.737f, 0.831f);
        public Color number12 = new Color(0.129f, 0.588f, 0.953f);
        public Color number13 = new Color(0.247f, 0.318f, 0.710f);
        public Color number14 = new Color(0.404f, 0.227f, 0.718f);
    }
}
