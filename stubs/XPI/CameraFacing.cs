// Stand-in for the platform's device-camera sides (XPI.CameraFacing): the numbers the code saves for
// the camera it uses (0 is the rear camera, the default of an unsaved value).
namespace XPI
{
    public static class CameraFacing
    {
        public const int Back = 0;
        public const int Front = 1;
    }
}
