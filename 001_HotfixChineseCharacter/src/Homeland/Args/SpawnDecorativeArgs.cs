/*
 * Argument object pairing a SpriteDecorateType with a tool name for spawning decoration.
 */
namespace Hotfix.ChineseCharacter.Homeland.Args
{
    public class SpawnDecorativeArgs
    {
        public SpriteDecorateType spriteDecorateType;
        public string toolName;
    }
}
