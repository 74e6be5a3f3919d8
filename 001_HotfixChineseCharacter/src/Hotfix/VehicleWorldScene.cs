/*
 * Sets up and tears down the VehicleWorld scene. OnInit builds the scene view once. OnAwake
 * subscribes to the sub-app's GameReady event, saves the physics timestep and shadow settings
 * before overriding the timestep, and starts an asynchronous load of five shaders. When the loads
 * finish, their maximumLOD is set by performance level, and shadows are reduced on Mid and Low.
 * OnDispose unsubscribes, restores the saved settings and kills all tweens. _isInScene tells the
 * async continuation whether the scene is still alive.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;
using static XPI.Sys;

namespace Hotfix.VehicleWorld
{
    public sealed class VehicleWorldScene : HotfixScene
    {
        public override Scene.Tag SceneTag => Scene.Tag.Fixed;

        private bool _isInScene;
        private float _oriFixedTimestep;
        private float _oriMaximumAllowedTimestep;
        private ShadowResolution _oriShadowResolution;
        private float _oriShadowDistance;
        /// <summary>
        /// Set only in OnAwake, so OnDispose restores only values that were actually saved, never
        /// the field defaults.
        /// </summary>
        private bool _isNeedResetUnitySettings;
        private bool _isInited;

        protected override string SceneName()
        {
            return "VehicleWorld";
        }

        protected override void OnInit()
        {
            // This guard stops a repeated OnInit from building a second view.
            if (_isInited)
            {
                return;
            }
            
            new VehicleWorldSceneView(this);
            _isInited = true;
        }

        protected override void OnAwake()
        {
            _isInScene = true;
            // Disabling auto-ready leaves the scene waiting until the GameReady event, keyed by
            // sub-app ID, invokes Ready.
            _autoReady = false;

            AppCore.Caster.Add(AppCore.SubAppID + "GameReady", Ready);

            _oriFixedTimestep = Time.fixedDeltaTime;
            _oriMaximumAllowedTimestep = Time.maximumDeltaTime;
            // A 0.05 s fixed step gives 20 physics steps per second, and the 0.1 s cap lets one
            // frame run at most two fixed steps.
            Time.fixedDeltaTime = 0.05f;
            Time.maximumDeltaTime = 0.1f;

            // Saved here because SetShadowShaderPass may lower them for Mid and Low devices.
            _oriShadowResolution = QualitySettings.shadowResolution;
            _oriShadowDistance = QualitySettings.shadowDistance;

            _isNeedResetUnitySettings = true;

            // This is an async void call, so OnAwake returns before any shader has loaded.
            SetShadowShaderPass();
        }

        private async void SetShadowShaderPass()
        {
            int count = 5;
            Task<Shader>[] loadShaderTasks = new Task<Shader>[count];
            loadShaderTasks[0] = LoadShader("_com/shaders/matcap_textureadd_shadow.shader");
            loadShaderTasks[1] = LoadShader("vehicleworld/shaders/texture shadow/unlit-color texture cast shadow.shader");
            loadShaderTasks[2] = LoadShader("vehicleworld/shaders/texture shadow/unlit-color texture shadow mixed2.shader");
            loadShaderTasks[3] = LoadShader("_com/shaders/unlit-color texture shadow paint -test.shader");
            loadShaderTasks[4] = LoadShader("vehicleworld/shaders/texture shadow/unlit-color texture shadow.shader");

            // All five loads run concurrently, and execution resumes only when every task has
            // finished.
            await Task.WhenAll(loadShaderTasks);

            // The scene can be disposed during the await; returning here keeps QualitySettings
            // from being changed after OnDispose restored them.
            if (Destroyed || this == null || !_isInScene)
            {
                return;
            }

            // The default of 150 stands for any level not listed. For example, Mid gives LOD 100,
            // Medium shadow resolution and a shadow distance of 12, while High changes only the
            // LOD.
            int lodLevel = 150;
            PerfLevel perfLevel = Perf.Overall;
            switch (perfLevel)
            {
                case PerfLevel.High:
                    lodLevel = 100;
                    break;
                case PerfLevel.Mid:
                    lodLevel = 100;
                    QualitySettings.shadowResolution = ShadowResolution.Medium;
                    QualitySettings.shadowDistance = 12;
                    break;
                case PerfLevel.Low:
                    lodLevel = 150;
                    QualitySettings.shadowResolution = ShadowResolution.Medium;
                    QualitySettings.shadowDistance = 12;
                    break;
            }

            for (int i = 0; i < count; i++)
            {
                // The tasks are already complete, so Result does not block; it is null when
                // LoadShader gave up.
                var shader = loadShaderTasks[i].Result;
                if (shader != null)
                {
                    shader.maximumLOD = lodLevel;
                }
            }
        }

        private async Task<Shader> LoadShader(string path)
        {
            IRes<Shader> shader = await AppCore.Res.LoadAsync<Shader>(path);
            // Returns null when the scene was destroyed during the load or when no resource came
            // back.
            if (Destroyed || shader == null)
            {
                return null;
            }

            return shader.Result;
        }

        protected override void OnDispose()
        {
            _isInScene = false;
            // The key must match the one used in OnAwake, or the handler stays subscribed.
            AppCore.Caster.Remove(AppCore.SubAppID + "GameReady", Ready);

            if (_isNeedResetUnitySettings)
            {
                Time.fixedDeltaTime = _oriFixedTimestep;
                Time.maximumDeltaTime = _oriMaximumAllowedTimestep;
                QualitySettings.shadowResolution = _oriShadowResolution;
                QualitySettings.shadowDistance = _oriShadowDistance;
            }
            
            // This kills every active DOTween tween, not only this scene's, and passing false
            // means the tweens are not completed first.
            DOTween.KillAll(false);
        }
    }
}
