/*
 * Test keys for stepping to the next or previous sprite, changing an effect, and two ANIMACER
 * triggers.
 */
namespace Hotfix
{
    public static class ZTestCmds
    {
        // 初始化下一个图片
        public const string INIT_NEXT_SPRITE = "ztestcmds_init_next_sprite";
        
        public const string INIT_LAST_SPRITE = "ztestcmds_init_last_sprite";
        
        
        public const string CHANGE_EFFECT = "ztestcmds_change_effect";
     
        public const string ANIMACER_TEST = "ztestcmds_animacer_test";
        
        public const string ANIMACER_HAPPY = "ztestcmds_animacer_happy";
        
    }
}
