// Stand-in for ILRuntime.Redstone's bridging message names sent from the hot-fix domain to the platform.
namespace ILRuntime.Redstone
{
    /// <summary>Message names (sent as their ToString) on the domain's caster channel.</summary>
    public enum ILRSBridgingMessages
    {
        /// <summary>A scene finished assembling and is ready to show.</summary>
        SceneReady,
    }
}
