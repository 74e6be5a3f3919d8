// Stand-in for the platform's banner ads: an ad service, so it shows nothing and logs the call.
namespace Babybus.Evo.Product
{
    public enum ADPosition
    {
        Bottom,
    }
}

namespace Babybus.Evo.Product.Ads
{
    public static class BannerAD
    {
        public static void Show(ADPosition position)
        {
            UnityEngine.Debug.Log($"[BannerAD] Show({position}): no ads here");
        }
    }
}
