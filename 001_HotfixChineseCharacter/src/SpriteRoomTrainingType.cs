/*
 * Six training kinds, with 综合 last at value 5.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SpriteRoomTrainingType
    {
        汉字,
        词语,
        句子,
        书写,
        跟读,
        综合
    }
}
