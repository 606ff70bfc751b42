using UnityEngine;

namespace BRIREVAN.Tokens.Jugo
{
    /// <summary>
    /// Colours of the proto tokens: the three pips (TokenName 16 to 18) and the two omegas
    /// (19 and 20).
    /// </summary>
    [System.Serializable]
    public class TokenProtoColors
    {
        public Color PiCherry = new Color(0.871f, 0.192f, 0.388f);
        public Color PiLemon = new Color(1.000f, 0.969f, 0.000f);
        public Color PiBlueberry = new Color(0.310f, 0.525f, 0.969f);
        public Color OmPlus = new Color(0.950f, 0.950f, 0.950f);
        public Color OmMinus = new Color(0.150f, 0.150f, 0.150f);
    }
}
