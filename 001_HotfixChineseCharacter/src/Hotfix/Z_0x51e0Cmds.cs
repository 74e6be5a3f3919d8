/*
 * Holds the single CIECLE_LINE key, prefixed with the lowercased class name.
 */
namespace Hotfix
{
    public static class Z_0x51e0Cmds
    {
        public const string CIECLE_LINE = "z_0x51e0cmds_ciecle_line";
    }
}
