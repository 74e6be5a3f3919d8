/*
 * Base class for the subtitle container. Initialize forwards to the overridable Init, and HidePop
 * by tool name and HideAllPop are empty hooks that subclasses fill in.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSubTitleMainBaseWidget : BaseWidget
    {
        protected HlSubTitleMainBaseWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            Init();
        }
        protected virtual void Init()
        {
        }

        /// <summary>
        /// In the base class this does nothing for any toolName.
        /// </summary>
        public virtual void HidePop(string toolName)
        {

        }

        public virtual void HideAllPop()
        {

        }
    }
}
