// Stand-in for the engine's WebCamTexture: there is no camera device here, so nothing plays.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>No camera devices.</summary>
        public static WebCamDevice[] devices => new WebCamDevice[0];

        readonly string _deviceName;
        public bool isPlaying { get; private set; }
        public bool didUpdateThisFrame => false;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            _deviceName = deviceName;
        }

        public void Play()
        {
            // Only logs, so isPlaying stays false. Unity's Play starts the named camera.
            Debug.Log($"[WebCamTexture] Play '{_deviceName}': no camera device");
        }

        public void Pause()
        {
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public Color[] GetPixels() => EnsurePixels();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => new Color[blockWidth * blockHeight];
    }
}
