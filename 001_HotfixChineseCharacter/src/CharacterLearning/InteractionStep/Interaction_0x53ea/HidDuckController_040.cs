/*
 * One hiding spot in the hide-and-seek game. Init enables its collider and listens for
 * pointer-down. A press plays sounds and an effect chosen by type. Type 0 also opens the lid, and
 * type 1 hides the first child after 0.1 s. Either way the collider is disabled and hitNum is
 * reported to the callback.
 */
using System;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    using Babybus.Evo.Gestures;
    using DG.Tweening;

    public class HidDuckController_040 : BaseWidgetWithSObject
    {

        public GameObject BoxEffect { get; private set; }

        public BoxCollider Box { get; private set; }

        /// <summary>
        /// 0 marks the box and 1 marks a haystack. FoundDuckController_040.SetData assigns these
        /// values.
        /// </summary>
        public int type = 1;

        /// <summary>
        /// This value is sent to the callback and used by the receiver as an array index.
        /// </summary>
        public int hitNum = 1;
        private Transform _thisTrans;
        private Action<int> _callBack;

        public Transform top;

        public void Init(Action<int> callBack)
        {
            Box.enabled = true;
            _thisTrans = transform;
            _callBack = callBack;

            transform.OnDown(OnPointerClick);
        }

        public void OnPointerClick()
        {
            switch (type)
            {
                case 0:
                    Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15201.ogg");
                    Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15210.ogg");
                    OpenBox();
                    App.Main.EffectManager.ShowHolders("箱子打开特效", gameObject);
                    // Box.enabled going false is how FoundDuckController_040 later tells this spot
                    // has already been found.
                    Box.enabled = false;
                    break;
                case 1:
                    Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15202.ogg");
                    Audio.Sound.Play("z_0x53ea.seg/audio/sound/sfxcgxzzhi15209.ogg");
                    App.Main.EffectManager.ShowHolders("草垛爆开过渡特效", gameObject);
                    Box.enabled = false;
                    ChineseCharacterUtility.Invoke(RefSObject, 0.1f, () =>
                    {
                        _thisTrans.GetChild(0).gameObject.SetActive(false);
                    });

                    break;
            }
            // The callback runs for any type value. For values other than 0 or 1, no sound or
            // effect plays first.
            _callBack?.Invoke(hitNum);
        }

        private void OpenBox()
        {
            if (top != null)
            {
                // LocalAxisAdd adds -85 degrees on X to the lid's current rotation rather than
                // setting an absolute angle.
                top.DOLocalRotate(new Vector3(-85, 0, 0), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .SetLink(top.gameObject);
            }
        }

        public void OnTvClick(Action callBack)
        {
            gameObject.OnClick(() => { callBack?.Invoke(); });
        }

        protected HidDuckController_040(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Takes the first BoxCollider found on this object or its children.
            Box = gameObject.GetComponentInChildren<BoxCollider>();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
