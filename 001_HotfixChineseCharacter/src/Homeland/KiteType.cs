namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 风筝种类. HlParkKiteMachineBlock casts 0..Count-1 to this type, and the kite machine parses
    /// the second part of a button's name ("xxx_Fish").
    /// </summary>
    public enum KiteType
    {
        Fish,
        Butterfly,
        Bird,
    }
}
