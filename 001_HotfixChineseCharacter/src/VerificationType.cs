/*
 * Seven verification categories, from 海洋生物 at zero to 饮料 at six.
 */
namespace Hotfix.ChineseCharacter
{
    public enum VerificationType
    {
        海洋生物,//0
        陆地生物,
        裙子,
        裤子,
        水果,
        蔬菜,
        饮料
    }
}
