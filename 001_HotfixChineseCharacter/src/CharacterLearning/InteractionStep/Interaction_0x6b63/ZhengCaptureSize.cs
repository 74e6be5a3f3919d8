/*
 * Capture size sources with explicit values: CameraSize = 0, ScreenResolution = 1, FixedSize = 2.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public enum ZhengCaptureSize
    {
        CameraSize = 0,
        ScreenResolution =1,
        FixedSize = 2
    }
    
    
    
    
}
