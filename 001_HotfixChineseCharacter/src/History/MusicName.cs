namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// Music a level names in HsGameBaseBlock.MusicNames.
    /// </summary>
    public enum MusicName
    {
        Beauty_KSX_Cainiyanghuanhao_music,
        Game_PreGetPrize_Rand_Main_music,
        Pre_Cry_Intonation_2_Music
    }
}
