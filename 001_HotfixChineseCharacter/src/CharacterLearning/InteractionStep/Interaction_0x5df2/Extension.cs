/*
 * Adds Reset to Transform, which puts it at its parent's origin with no rotation and unit scale;
 * the slingshot uses it on each fired candy.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    #region Module
    using UnityEngine;
    #endregion

    public static  class Extension
    {
        public static void Reset(this Transform tf)
        {
            tf.localPosition = Vector3.zero;
            tf.localEulerAngles = Vector3.zero;
            tf.localScale = Vector3.one;
        }
    }
}
