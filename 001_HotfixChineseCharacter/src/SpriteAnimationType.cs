/*
 * Lists sprite animation clips, grouped by prefix into battle, training, common and other clips.
 * The zero default is 剧情战斗_展示, and Normal comes last, at value 34.
 */
namespace Hotfix.ChineseCharacter
{
    public enum SpriteAnimationType
    {
        剧情战斗_展示,
        家园_坐着待机,
        家园_打招呼,
        战斗_BUFF,
        战斗_大招全屏攻击,
        战斗_待机,
        战斗_晕眩,
        战斗_死亡循环,
        战斗_被攻击,
        战斗_跑步,
        战斗_进入死亡,
        战斗_远程攻击,
        精灵训练_2跳起,
        训练_击晕,
        训练_吃东西,
        训练_喷东西,
        训练_玩球,
        训练_玩球_dj,
        训练_跳舞1,
        训练_跳跃_1预备,
        训练_跳跃_2过度,
        训练_跳跃_3降落,
        训练_魔法,
        通用_开心反馈2,
        通用_待机,
        通用_沮丧,
        通用_走路,
        精灵之家_拉气球,
        精灵之家_玩球,
        精灵之家_玩球_dj,
        精灵岛_太阳施法,
        精灵岛_下雨施法,
        衣橱_静止待机,
        训练_品尝糖果,
        Normal
    }
}
