/*
 * Keeps a per-effect-type cache of animation clips and a fixed table of text colours for the
 * character effect widget. The widget asks GetAnimationClip for a cached clip, loads one itself
 * when needed and stores it back through AddAnimationClip. The cache lives as long as this
 * registered proxy, so every widget sharing it sees the same clips until Clear empties it.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterEffectProxy : BaseProxy
    {
        public new const String NAME = "CharacterEffectProxy";

        /// <summary>
        /// One clip per effect type. AddAnimationClip fills it, GetAnimationClip reads it, and
        /// Clear empties it.
        /// </summary>
        private Dictionary<CharacterEffectType , AnimationClip> _animationClipDic = new Dictionary<CharacterEffectType, AnimationClip>();

        public CharacterEffectProxy() : base(NAME) { }

        protected override void OnRegistered() { }

        protected override void OnRemoved() { }

        /// <summary>
        /// The first clip stored for a type is kept, and later calls for the same type are ignored
        /// rather than overwriting it. A null clip is stored like any other and is later returned
        /// as null.
        /// </summary>
        public void AddAnimationClip(CharacterEffectType type , AnimationClip clip)
        {
            if (!_animationClipDic.ContainsKey(type))
            {
                _animationClipDic.Add(type, clip);
            }
        }

        /// <summary>
        /// An unknown type returns null instead of throwing, which callers treat as "no clip to
        /// play".
        /// </summary>
        public AnimationClip GetAnimationClip(CharacterEffectType type)
        {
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


        /// <summary>
        /// Each channel is a 0-255 byte value divided by 255 to fit Unity's 0-1 range, with alpha
        /// fixed at 1. For example, 243f / 255f ≈ 0.953. Any type not listed in the switch keeps
        /// the starting white.
        /// </summary>
        public UnityEngine.Color GetColor(ColorType type)
        {
            UnityEngine.Color color = UnityEngine.Color.white;
            switch (type)
            {
                case ColorType.红色:
                    color = new UnityEngine.Color(243f / 255f, 54f / 255f, 32f / 255f, 1);
                    break;
                case ColorType.红棕色:
                    color = new UnityEngine.Color(207f / 255f, 78f / 255f, 62f / 255f, 1);
                    break;
                case ColorType.黄色:
                    color = new UnityEngine.Color(253f / 255f, 212f / 255f, 82f / 255f, 1);
                    break;
                case ColorType.马车黄:
                    color = new UnityEngine.Color(255f / 255f, 179f / 255f, 69f / 255f, 1);
                    break;
                case ColorType.蓝色:
                    color = new UnityEngine.Color(64f / 255f, 183f / 255f, 225f / 255f, 1);
                    break;
                case ColorType.绿色:
                    color = new UnityEngine.Color(85f / 255f, 167f / 255f, 56f / 255f, 1);
                    break;
                case ColorType.深紫色:
                    color = new UnityEngine.Color(116f / 255f, 12f / 255f, 176f / 255f, 1);
                    break;
                case ColorType.淡紫色:
                    color = new UnityEngine.Color(175f / 255f, 100f / 255f, 197f / 255f, 1);
                    break;
                case ColorType.橙色:
                    color = new UnityEngine.Color(251f / 255f, 142f / 255f, 57f / 255f, 1);
                    break;
                case ColorType.粉色:
                    color = new UnityEngine.Color(245f / 255f, 100f / 255f, 100f / 255f, 1);
                    break;
                case ColorType.棕色:
                    color = new UnityEngine.Color(121f / 255f, 82f / 255f, 57f / 255f, 1);
                    break;
                case ColorType.玫红色:
                    color = new UnityEngine.Color(234f / 255f, 92f / 255f, 201f / 255f, 1);
                    break;
                case ColorType.白色:
                    color = new UnityEngine.Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
                    break;
            }
            return color;
        }
    }
}
