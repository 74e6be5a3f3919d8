namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public static class ColorValueExtension
    {
        /// <summary>
        /// A 0-255 colour channel as the 0-1 value Color takes, e.g. 255 gives 1.
        /// </summary>
        public static float Color255To1(this float value)
        {
            return value / 255f;
        }
    }
}
