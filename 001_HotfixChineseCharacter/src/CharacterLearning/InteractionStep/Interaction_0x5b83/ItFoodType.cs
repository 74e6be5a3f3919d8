namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    /// <summary>
    /// None is last at 4, so real foods are 0 to 3.
    /// </summary>
    public enum ItFoodType
    {
        Radish=0,    //萝卜
        Fish  =1, //鱼
        Grass=2,//草
        Bone=3, //骨头
        None=4,//无
    }
    
}
