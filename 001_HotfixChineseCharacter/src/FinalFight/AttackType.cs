namespace Hotfix.ChineseCharacter.FinalFight
{
    /// <summary>
    /// Attack and hit kinds stored as ints in FinalFightDataProxy.soldierAttackType and
    /// soldierBeHitType. SoldierWidget.ShowBeHitEffect reads 0 as the common hit, 1 as the turtle
    /// shell, 2 as the water shield and 3 as the water balloon, so BenBen's fire lands as the
    /// common hit and the turtle's poison as the water balloon.
    /// </summary>
    public static class AttackType
    {
        public const int Common = 0;
        public const int FireSkillName = 0;
        public const int Poison = 3;
    }
}
