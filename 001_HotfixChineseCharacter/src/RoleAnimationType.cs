/*
 * Lists role animation clips. Each trailing comment gives the member's value, from 0 to 13, so
 * inserting a member shifts every later value and any integer stored or cast from it.
 */
namespace Hotfix.ChineseCharacter
{
    public enum RoleAnimationType
    {
        主角_通用_说话,                             //0
        主角_通用_待机,                             //1
        多宝_大地图_打招呼单手挥,                    //2
        多宝_大地图_打招呼双手挥,                    //3
        多宝_大地图_打招呼向前探,                    //4
        主角_通用_跑步,                             //5
        多宝_boss战斗_持续攻击待机,                  //6
        多宝_boss战斗_基础攻击,                      //7
        多宝_boss战斗_中级攻击,                      //8
        多宝_boss战斗_高级攻击,                      //9
        多宝_boss战斗_受击,                         //10
        多宝_boss战斗_死亡,                         //11
        多宝_boss战斗_结尾秀,                       //12
        多宝_boss战斗_套装合体动作timeline,           //13
    }
}
