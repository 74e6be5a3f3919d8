namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 服务器存档的数据类型 (hash type). A type is stored and requested under the same number as
    /// the GameDataType its proxy uploads with.
    /// </summary>
    public enum EHashType
    {
        VocabularyAndCalendar = (int)GameDataType.learningdata,
        Guide = (int)GameDataType.guidedata,
        Game = (int)GameDataType.gamedata,
        Homeland = (int)GameDataType.homelanddata,
        ExtensionCodeAdrGoogle = (int)GameDataType.extensiondata,
        Common = (int)GameDataType.commondata,
        NewHomeland = (int)GameDataType.newHomelanddata,
        TrainStation = (int)GameDataType.trainData,
        CCourses = (int)GameDataType.connectcoursedata,
    }
}
