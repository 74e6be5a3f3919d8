/*
 * ILocalizable that forwards every text lookup to AppCore.GetText and carries a debug name;
 * Dispose has nothing to release.
 */
using System;

namespace Hotfix
{
    public class DefaultLocalizable : App.Main.ILocalizable, IDisposable
    {
        public DefaultLocalizable(string debugName)
        {
            DebugName = debugName;
        }

        public string DebugName { get; }

        public string GetText(string id, string language = null)
        {
            return AppCore.GetText(id, language);
        }

        public void Dispose()
        {
        }
    }
}
