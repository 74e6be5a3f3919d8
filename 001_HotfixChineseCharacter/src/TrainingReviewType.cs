namespace Hotfix.ChineseCharacter
{
    public enum TrainingReviewType
    {
        /// <summary>
        /// None is last, not zero; a default-initialised field reads as the first member.
        /// </summary>
        识字表,//查看识字表，错字复习，自选复习，专题练习
        汉字复习练习库, //从汉字复习练习库出来的专题练习
        汉字复习自选, //从汉字复习练习库出来的自选复习
        随堂练习,//学习环节流程中的复习
        识字表错字复习,//从识字表出来的错字复习，可用于巩固，也可看图识字
        学习限制,
        三错复习,//答错三次的字的复习
        汉字识字,//看图识字
        学习计划,//从学习计划进入，结束后回到地图
        练习,//识字表的专属练习
        None //默认类型
    }
}
