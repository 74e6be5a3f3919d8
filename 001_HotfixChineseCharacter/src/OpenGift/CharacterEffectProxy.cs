/*
 * Keeps animation clips by CharacterEffectType and maps ColorType values to fixed colors. A type
 * can hold one clip: later adds for the same type are ignored until Clear empties the map. Lookups
 * of a missing type return null, and colors with no case fall back to white.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class CharacterEffectProxy : BaseProxy
    {
        /// <summary>
        /// One clip per type; filled by AddAnimationClip and emptied only by Clear.
        /// </summary>
        private Dictionary<CharacterEffectType, AnimationClip> _animationClipDic = new Dictionary<CharacterEffectType, AnimationClip>();

        /// <summary>
        /// new hides the base NAME; this value is passed to the base constructor.
        /// </summary>
        public new const string NAME = "CharacterEffectProxy";

        public CharacterEffectProxy () : base(NAME)
        {
        }

        protected override void OnRegistered ()
        {
        }

        protected override void OnRemoved ()
        {
        }

        public void AddAnimationClip (CharacterEffectType type, AnimationClip clip)
        {
            // The first clip wins: adding a type that is already present leaves the stored clip
            // unchanged.
            if (!_animationClipDic.ContainsKey(type))
            {
                _animationClipDic.Add(type, clip);
            }
        }

        public AnimationClip GetAnimationClip (CharacterEffectType type)
        {
            // Returns null for a type that was never added or has been cleared, so callers must
            // check.
            if (_animationClipDic.ContainsKey(type))
            {
                return _animationClipDic[type];
            }
            return null;
        }

        public void Clear()
        {
            _animationClipDic.Clear();
        }

        public Color GetColor (ColorType type)
        {
            // Starts as white, so any ColorType without a case below, as well as 白色, yields white.
            var color = Color.white;
            switch (type)
            {
                case ColorType.红色:
                    color = new Color(0.95294118f, 0.21176471f, 0.1254902f, 01f);
                    break;
                case ColorType.红棕色:
                    color = new Color(0.81176471f, 0.30588236f, 0.24313726f, 01f);
                    break;
                case ColorType.黄色:
                    color = new Color(0.99215686f, 0.83137256f, 0.32156864f, 01f);
                    break;
                case ColorType.马车黄:
                    color = new Color(1f, 0.7019608f, 0.27058825f, 01f);
                    break;
                case ColorType.蓝色:
                    color = new Color(0.25098039f, 0.71764706f, 0.88235295f, 01f);
                    break;
                case ColorType.绿色:
                    color = new Color(0.33333334f, 0.654902f, 0.21960784f, 1f);
                    break;
                case ColorType.深紫色:
                    color = new Color(0.45490196f, 0.047058824f, 0.6901961f, 1f);
                    break;
                case ColorType.淡紫色:
                    color = new Color(0.6862745f, 0.39215687f, 0.77254903f, 1f);
                    break;
                case ColorType.橙色:
                    color = new Color(0.9843137f, 0.5568628f, 0.22352941f, 1);
                    break;
                case ColorType.粉色:
                    color = new Color(0.9607843f, 0.39215687f, 0.39215687f, 1f);
                    break;
                case ColorType.棕色:
                    color = new Color(0.4745098f, 0.32156864f, 0.22352941f, 1f);
                    break;
                case ColorType.玫红色:
                    color = new Color(0.91764706f, 0.36078432f, 0.7882353f, 1f);
                    break;
                case ColorType.白色:
                color = new Color(1f, 1f, 1f, 01f);
                break;
            }
            return color;
        }
    }
}
