// Stand-in for the shell's localization hook: the project hands over its text source.
namespace App.Main
{
    public interface ILocalizable
    {
        string DebugName { get; }
        string GetText(string id, string language = null);
    }

    public static class LocalizationManager
    {
        static ILocalizable _localizable;

        public static void Init(ILocalizable localizable)
        {
            _localizable = localizable;
        }

        public static void ClearUp()
        {
            (_localizable as System.IDisposable)?.Dispose();
            _localizable = null;
        }
    }
}
