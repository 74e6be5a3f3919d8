// Stand-in for the engine's WWW: only its URL escaping, which is real.
namespace UnityEngine
{
    public static class WWW
    {
        /// <summary>Form-encodes a string for a URL (a space becomes '+').</summary>
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
