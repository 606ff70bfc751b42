// Stand-in for UnityEngine.WWW: only its URL escaping is used.
namespace UnityEngine
{
    public class WWW
    {
        /// <summary>Escapes the text for a URL query (spaces as '+', as Unity does).</summary>
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
