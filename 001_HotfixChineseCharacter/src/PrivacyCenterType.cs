/*
 * Lists nine privacy center entries, numbered 0 to 8 as the trailing comments show.
 */
namespace Hotfix.ChineseCharacter {
    public enum PrivacyCenterType
    {
        隐私政策,//0
        用户协议,//1
        儿童隐私保护指引,//2
        举报联系方式,//3
        个人信息收集清单,//4
        第三方信息共享清单,//5
        个性化推荐管理,//6
        APP备案号,//7
        视听备案号,//8
    }
}
