/*
 * Runs a hiding spot where tapping a toy train switches it between running and stopped, and the
 * first start opens its cover to reveal the hook. OnDown flips _isMoving. A start before the hook
 * is found runs PlayTrain, which plays the train and pauses it after showHookDelay. It then opens
 * the cover, raises the hook, plays the show effect and calls FindHook. Finally it resumes the
 * train, starts closing the cover and unlocks input. Later starts fire Play if it never played, or
 * resume the animator with a looped sound. Stops set the animator speed to 0.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInTrain : HookHideBase
    {
        /// <summary>
        /// Seconds the train runs before it freezes to open the cover.
        /// </summary>
        public float showHookDelay = 0.5f;
        public Animator Anim { get; private set; }
        public Transform CoverPoint { get; private set; }
        public GameObject ShowEffect { get; private set; }
        /// <summary>
        /// Current toggle state; StopFeedback also clears it.
        /// </summary>
        private bool _isMoving;
        /// <summary>
        /// Set once Play has fired, so later starts only resume the animator speed.
        /// </summary>
        private bool _isPlaied;

        protected HookHideInTrain(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@玩具火车_NOani_0", transform).GetComponent<Animator>();
            CoverPoint = BaseView.FindObject("汉字新字教学@玩具火车_NOani_0/玩具火车_1/玩具火车_2/玩具火车_3/玩具火车_4/玩具火车_5/玩具火车_15/车盖",
                transform).transform;
            Hook = BaseView.FindObject("汉字新字教学@玩具火车_NOani_0/玩具火车_1/玩具火车_2/玩具火车_3/玩具火车_4/玩具火车_5/玩具火车_15/鱼钩 (2)",
                transform).transform;
            GuidePoint = BaseView.FindObject(
                "汉字新字教学@玩具火车_NOani_0/玩具火车_1/玩具火车_2/玩具火车_3/玩具火车_4/玩具火车_18/引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject(
                "汉字新字教学@玩具火车_NOani_0/玩具火车_1/玩具火车_2/玩具火车_3/玩具火车_4/玩具火车_18/鱼钩飞向点", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        public override void FindOutside(Transform outParent)
        {
            ShowEffect = BaseView.FindObject("[找鱼钩]/展示特效", outParent);
        }

        public override void OnDown(PointerEventData ed)
        {
            base.OnDown(ed);
            if (_isMoving)
            {
                // Speed 0 keeps the train's pose, and the looped run sound is stopped with it.
                Anim.speed = 0;
                _isMoving = false;
                Audio.Sound.GetInfo("z_0x4e86.seg/audio/sound/sfxcgxzle13103.ogg")?.Stop(false, true);
            }
            else
            {
                // Input is locked for all of PlayTrain, 0.5+0.3+0.3+1.1 = 2.2 s with the default
                // delay, so no tap can toggle the train mid-reveal.
                if (!isHookBeenFound) ChineseCharacterUtility.StartCor(RefSObject, PlayTrain());
                else if (!_isPlaied)
                {
                    Anim.SetTrigger("Play");
                    _isPlaied = true;
                }
                else
                {
                    Anim.speed = 1;
                    Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13103.ogg", true);
                }

                _isMoving = true;
            }
        }

        private System.Collections.IEnumerator PlayTrain()
        {
            SetInteractable(false); //禁用交互物件 直到 播放动画结束
            Anim.SetTrigger("Play");
            _isPlaied = true;
            yield return Coro.Wait(showHookDelay);
            Anim.speed = 0;
            // The cover swings -80° about its local x in 0.3 s. The tween updates in LateUpdate,
            // after the animator has written that frame's pose.
            CoverPoint.DOBlendableLocalRotateBy(Vector3.right * -80, 0.3f)
                .SetUpdate(UpdateType.Late)
                .SetLink(CoverPoint.gameObject);
            yield return Coro.Wait(0.3f);
            // Over 0.3 s the hook rises 1 world unit and scales to one.
            Hook.DOMove(Hook.position + Vector3.up * 1, 0.3f)
                .SetEase(Ease.Linear)
                .SetLink(Hook.gameObject);
            Hook.DOScale(Vector3.one, 0.3f)
                .SetEase(Ease.Linear)
                .SetLink(Hook.gameObject);
            yield return Coro.Wait(0.3f);
            // The hook moves to layer 12, and the show effect restarts at its position.
            ChineseCharacterUtility.ChangeLayer(Hook, 12);
            ShowEffect.SetActive(false);
            ShowEffect.transform.position = Hook.transform.position;
            ShowEffect.SetActive(true);
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13108.ogg");
            yield return Coro.Wait(1.1f);
            ShowEffect.SetActive(false);
            FindHook();
            isHookBeenFound = true;
            // The train resumes and the cover closes with the opposite 80° over 0.5 s. Input
            // returns at once, while the cover is still closing.
            Anim.speed = 1;
            CoverPoint.DOBlendableLocalRotateBy(Vector3.right * 80, 0.5f)
                .SetUpdate(UpdateType.Late)
                .SetLink(CoverPoint.gameObject);
            SetInteractable(true);
        }

        public override void StopFeedback()
        {
            base.StopFeedback();
            // Freezes the train only if it is moving, and clears the toggle so the next tap starts
            // it.
            if (_isMoving)
            {
                Anim.speed = 0;
                _isMoving = false;
            }
        }
    }
}
