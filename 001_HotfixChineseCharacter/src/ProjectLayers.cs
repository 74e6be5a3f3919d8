/*
 * Names Unity layer indices as integer constants, so code can set or test layers without raw
 * numbers.
 */
namespace Hotfix.ChineseCharacter
{
    public class ProjectLayers
    {
        public const int DEFAULT = 0; //默认层
        public const int TRANSPARENTFX = 1; //TransparentFX 层
        public const int IGNORERAYCAST = 2; //IgnoreRaycast 层
        public const int WATER = 4; //Water 层
        public const int UI = 5;

        public const int LAYER9 = 9;
        public const int LAYER10 = 10;

        public const int EFFECT = 15;
    } 
}
