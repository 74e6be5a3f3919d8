// Stand-in for ArabicSupport: Arabic text shaping for display.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        /// <summary>The text as shown; text with no Arabic letters comes back unchanged.</summary>
        public static string Fix(string str) => str;
    }
}
