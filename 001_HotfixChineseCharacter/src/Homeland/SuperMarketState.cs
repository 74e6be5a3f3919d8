namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Values of HlSuperMarketProxy.state (an int): 0 no cashier flow, the trolley is outside;
    /// 1 scanning at the cashier; 2 paying, by phone or by counting money; 3 the trolley is
    /// leaving the cashier for outside. The English and the Chinese names come from the two
    /// files that use them and share these values.
    /// </summary>
    public enum SuperMarketState
    {
        None = 0,
        户外 = 0,
        Cashier = 1,
        PhoneCheckout = 2,
        收钱 = 2,
        CountCheckout = 3,
        半退出 = 3,
    }
}
