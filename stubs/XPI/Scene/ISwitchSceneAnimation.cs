// Stand-in for the platform's scene-switch animation contract (XPI.Scene): the switch awaits the
// four phases in order around the scene load.
using System.Threading.Tasks;

namespace XPI.Scene
{
    public interface ISwitchSceneAnimation
    {
        /// <summary>From the current scene to the loading screen.</summary>
        Task CurrentToLoadingPhase();
        /// <summary>The loading screen is up; the old scene can go.</summary>
        Task LoadingPhaseComplete();
        /// <summary>From the loading screen to the target scene.</summary>
        Task LoadingToTargetPhase();
        /// <summary>The target scene is shown.</summary>
        Task TargetPhaseComplete();
    }
}
