/*
 * Leaf kinds numbered 0 to 8 with None = 9, stages from 初级 = 0 through 茧 = 3, and one command key
 * for getting the think box.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    //叶子
    //成长状态
    public enum PianLeafType
    {

        蓝色叶子 =0,

        黄色叶子=1,

        绿色叶子=2,

        深绿色叶子=3,

        橙黄色叶子=4,

        翠绿色叶子=5,

        黄绿色叶子=6,

        枫叶=7,

        蓝绿叶子=8,

        None=9,

        
    }

    public enum  PianStatusType
    {
        初级 =0,
        二级 = 1,
        三级 =2,
        茧=3
    }
    public static class Z_0x7247Cmds
    {
        public const string GET_THINK_BOX = "z_0x7247cmds_get_think_box";
    }
}
