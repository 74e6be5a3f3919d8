/*
 * Fetches the daemon's shared caster, then logs that the daemon started.
 */
using Daemon;

public static class DaemonStartup
{
    private static void Run()
    {
        // Later calls return early once initialized.
        DGlobal.Init();
        XPI.Log.Info("DaemonAssembly Started");
    }
}
