namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Scene layers the training games test against by number. The fruit-string game lifts a
    /// dragged fruit to layer 9 and gives the drop targets' trigger colliders layer 10
    /// (TFruitStringSitWidget), so a drop is found by raycasting for FruitDrag.
    /// </summary>
    public static class TransLayer
    {
        public enum LayerType
        {
            FruitDrag = 10,
        }
    }
}
