/*
 * Chooses device-dependent limits and texture sizes from the overall performance tier, and
 * classifies the screen's aspect ratio. OnRegistered only sets the static mode and channel flags.
 * InitConfig must be called separately before the limits, UIDragScale or screenResolution are
 * read; until then they hold their defaults, and the enum's default is Over_w16h9.
 */
using UnityEngine;
using XPI;

namespace Hotfix
{
    public class GlobalConfigProxy : BaseProxy
    {
        public new const string NAME = "GlobalConfigProxy";

        public enum ScreenResolution 
        {
            Over_w16h9,
            w16h9,
            w4h3,
            w1h1
        }
        
        public static Vector2 UIDragScale;
        public static bool IsSubApp;
        public static bool IsForeignChannel;
        public ScreenResolution screenResolution;

        public bool IsPoolDevice { get; private set; }
        public int VehicleCountLimit { get; private set; }
        public int CarTexSize { get; private set; }
        public int CarDecorationTexSize { get; private set; }
        public int CarStampSize { get; private set; }
        public int CarDecalCountLimit { get; private set; }
        public int UnloadCarAssetsCountLimit { get; private set; }

        public GlobalConfigProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
            IsSubApp = !AppCore.StandaloneMode;
            // IsForeignChannel is true when either channel check is true.
            if (Sys.Info.ChannelInfo.IsForeignChannel || Sys.Info.ChannelInfo.IsMainlandChannelOversea)
            {
                IsForeignChannel = true;
            }
            else
            {
                IsForeignChannel = false;
            }
        }

        /// <summary>
        /// Tier0 gets the lower set of values, such as 256 against 512 for car textures and 18
        /// against 30 decals; every other tier gets the higher set.
        /// </summary>
        public void InitConfig()
        {
            Sys.PerfLevel PerfLv = Sys.Perf.Overall;
            if (PerfLv == Sys.PerfLevel.Tier0)
            {
                IsPoolDevice = true;
                VehicleCountLimit = 29;
                CarTexSize = 256;
                CarDecorationTexSize = 256;
                CarStampSize = 128;
                CarDecalCountLimit = 18;
                UnloadCarAssetsCountLimit = 5;
            }
            else
            {
                IsPoolDevice = false;
                VehicleCountLimit = 59;
                CarTexSize = 512;
                CarDecorationTexSize = 512;
                CarStampSize = 256;
                CarDecalCountLimit = 30;
                UnloadCarAssetsCountLimit = 10;
            }
            // With uiCamera.aspect 1.7778 on a 1920x1080 screen this gives (1.7778*1080/1920,
            // 1080/1080) = (1.0, 1.0); the same aspect on 1280x720 gives (1.5, 1.5).
            UIDragScale = new Vector2(AppCore.UI.uiCamera.aspect * 1080f / Screen.width, 1080f / Screen.height);
            GetScreenResolution();
        }

        /// <summary>
        /// Bounds are checked from widest down and the first match wins: 2400x1080 (2.22) is
        /// Over_w16h9, 1920x1080 (1.78) w16h9, 1024x768 (1.33) w4h3, 1080x1080 (1.0) w1h1. Only the
        /// first bound is inclusive.
        /// </summary>
        private void GetScreenResolution()
        {
            float screenW = Screen.width;
            float screenH = Screen.height;
            float ratio = screenW / screenH;
            if (1.9777778f <= ratio)
            {
                screenResolution = ScreenResolution.Over_w16h9;
                return;
            }
            if (1.3777778f < ratio)
            {
                screenResolution = ScreenResolution.w16h9;
                return;
            }
            if (1.1833334f < ratio)
            {
                screenResolution = ScreenResolution.w4h3;
                return;
            }
            
            screenResolution = ScreenResolution.w1h1;
        }

        protected override void OnRemoved() { }
    }
}
