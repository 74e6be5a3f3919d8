// Stand-in for the shell's readers of the app settings (Babybus.Uno.UnoCfg).
namespace App.Main
{
    public static class UnoCfgExtensions
    {
        /// <summary>The "projectCode" setting; empty when the platform gave none.</summary>
        public static string ProjectCode(this Babybus.Uno.UnoCfg.Section app) => app.ProjectCode();
    }
}
