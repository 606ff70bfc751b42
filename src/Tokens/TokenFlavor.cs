namespace BRIREVAN.Tokens
{
    /// <summary>
    /// The variant of a token within its kind: shapes, card suits or omega colours.
    /// </summary>
    public enum TokenFlavor
    {
        None,
        Circle,
        Triangle,
        BoobyCircle,
        BoobyTriangle,
        Heart,
        Diamond,
        Club,
        Spade,
        OmegaBlack,
        OmegaWhite
    }
}
