/*
 * Holds the picture address, video address and jump link that ShopMallWidget uses to show and open
 * its entry.
 */
namespace Hotfix.ChineseCharacter
{
    public class AccountActivityConfig
    {
        public string picUrl;
        public string videoUrl;
        public string link;

        public AccountActivityConfig(string pUrl, string vUrl, string l)
        {
            this.picUrl = pUrl;
            this.videoUrl = vUrl;
            this.link = l;
        }
    }
}
