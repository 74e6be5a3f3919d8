// Stand-in for the platform's ads: an ad service, so it shows nothing and logs the call.
namespace Babybus.Evo.Product
{
    public enum ADPosition
    {
        Bottom,
        BottomCenter,
        Right,
        上,
    }
}

namespace Babybus.Evo.Product.Ads
{
    public static class BannerAD
    {
        public static void Show(ADPosition position = ADPosition.Bottom)
        {
            UnityEngine.Debug.Log($"[BannerAD] Show({position}): no ads here");
        }

        public static void Hide()
        {
            UnityEngine.Debug.Log("[BannerAD] Hide: no ads here");
        }
    }

    public static class InsertAD
    {
        public static void Show()
        {
            UnityEngine.Debug.Log("[InsertAD] Show: no ads here");
        }
    }
}
