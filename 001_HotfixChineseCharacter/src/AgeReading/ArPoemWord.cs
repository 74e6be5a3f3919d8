/*
 * Pairs a word string with its pinyin string as one value.
 */
namespace Hotfix.ChineseCharacter.AgeReading 
{
    public struct ArPoemWord 
    {
        public string word;
        public string pinyin;
    }
}
