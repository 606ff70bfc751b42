/*
 * Holds two public static, reassignable glyph strings.
 */
namespace BRIREVAN
{
    public class Glyphs
    {
        public static string BullsEye = "┇";
        public static string Spinner = "┏";
    }
}
