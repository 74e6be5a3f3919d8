using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Small helpers on engine types that the homeland widgets call.
    /// </summary>
    public static class HomelandExtensions
    {
        /// <summary>
        /// Sets only the alpha of the graphic's colour, e.g. 0 before a fade-in.
        /// </summary>
        public static void ColorAlpha(this Graphic graphic, float alpha)
        {
            Color color = graphic.color;
            color.a = alpha;
            graphic.color = color;
        }

        /// <summary>
        /// Length of the controller's clip with this name; 0 when the animator has no such clip.
        /// </summary>
        public static float GetAnimationLenghtByName(this Animator animator, string clipName)
        {
            if (animator == null || animator.runtimeAnimatorController == null)
                return 0;

            return ChineseCharacterUtility.GetAnimatorLength(animator, clipName);
        }
    }
}
