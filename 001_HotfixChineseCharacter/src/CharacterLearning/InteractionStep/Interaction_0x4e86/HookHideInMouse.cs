/*
 * Runs a two-step hiding spot. The first tap lifts a rag and sets a mouse running on a looped
 * path; a tap while it is out stuns it and hands over the hook. Init reads the path points from
 * the children of MovePathParent. ShowMouse plays the path in bursts of running and idling.
 * isCovered picks the OnDown branch, and base.OnDown runs only on the stun tap.
 */
using System;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class HookHideInMouse : HookHideBase
    {
        public Transform Mouse { get; private set; }
        public Animator RagAnim { get; private set; }
        public Animator MouseAnim { get; private set; }

        public Transform MovePathParent { get; private set; }
        public Collider RagColl { get; private set; }
        public Transform Shadow { get; private set; }

        public GameObject DizzyEffect { get; private set; }
        public GameObject HitEffect { get; private set; }

        /// <summary>
        /// True until the first tap; nothing here sets it back.
        /// </summary>
        public bool isCovered = true;
        /// <summary>
        /// Seconds per lap of the path tween.
        /// </summary>
        public float runDuration = 2.5f;

        private Vector3[] _wps;
        /// <summary>
        /// Length of each run burst. It starts at 4 and drops by 1 per burst, giving runs of 4, 3,
        /// 2 and 1 s, each followed by 1 s idle. After that the mouse stays paused.
        /// </summary>
        private float _currentRunDuration;
        /// <summary>
        /// Kept alive with SetAutoKill(false) so it can be paused and resumed between bursts.
        /// </summary>
        private Tween _moveTween;
        private Vector3 _shadowAngles = new Vector3(90, 90, 0);
        /// <summary>
        /// Handle to ShowMouse, so the stun tap can stop it.
        /// </summary>
        private CoroutineID _moveCor;
        /// <summary>
        /// True from the reveal until the stun; gates the shadow reset in Update.
        /// </summary>
        private bool _isMouseOutRun;

        protected HookHideInMouse(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Mouse = BaseView.FindObject("汉字新字教学@老鼠_NOani_0", transform).transform;
            RagAnim = BaseView.FindObject("汉字新字教学@抹布_NOani_0", transform).GetComponent<Animator>();
            MouseAnim = BaseView.FindObject("汉字新字教学@老鼠_NOani_0", transform).GetComponent<Animator>();
            MovePathParent = BaseView.FindObject("老鼠移动点", transform).transform;
            RagColl = BaseView.FindObject("汉字新字教学@抹布_NOani_0", transform).GetComponent<Collider>();
            Shadow = BaseView.FindObject("汉字新字教学@老鼠_NOani_0/影子 (3)", transform).transform;
            DizzyEffect = BaseView.FindObject("汉字新字教学@老鼠_NOani_0/眩晕效果", transform);
            HitEffect = BaseView.FindObject("汉字新字教学@老鼠_NOani_0/引导点/老鼠受击", transform);
            Hook = BaseView.FindObject("汉字新字教学@老鼠_NOani_0/pelvis/Spine1/Spine2/Spine3/Neck1/head/jaw-pt/jaw/koushui_01/koushui_02/koushui_03/koushui_04/鱼钩 (2)",
                transform).transform;
            GuidePoint = BaseView.FindObject("汉字新字教学@老鼠_NOani_0/引导点", transform).transform;
            HookFlyToPoint = BaseView.FindObject("鱼钩飞向点", transform).transform;
        }

        public override void Init(Action<HookHideBase> onDown, Action<HookHideBase, Transform> onGetHook)
        {
            base.Init(onDown, onGetHook);
            // One waypoint per child, in child order and in world space; the order fixes the
            // route.
            _wps = new Vector3[MovePathParent.childCount];
            for (int i = 0; i < _wps.Length; i++)
            {
                _wps[i] = MovePathParent.GetChild(i).position;
            }

            _currentRunDuration = 4;
        }

        public override void FindOutside(Transform outParent)
        {
        }

        public override void OnDown(PointerEventData ed)
        {
            // Locks input on both branches; only the reveal branch unlocks it again, 1 s later.
            SetInteractable(false);

            if (isCovered)
            {
                RagColl.enabled = false;
                _moveCor = ChineseCharacterUtility.StartCor(RefSObject, ShowMouse());
                isCovered = false;
                _isMouseOutRun = true;
                ChineseCharacterUtility.Invoke(RefSObject, 1f, () => { SetInteractable(true); });
            }
            else
            {
                base.OnDown(ed);
                // The tween is killed and the coroutine removed, so the mouse stops where it is
                // and no later burst sets Run or Idle over the Dizzy trigger.
                _moveTween.Kill();
                HitEffect.SetActive(true);
                DizzyEffect.SetActive(true);
                MouseAnim.SetTrigger("Dizzy");
                Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13107.ogg");
                FindHook();
                ChineseCharacterUtility.RemoveCor(_moveCor);
                isHookBeenFound = true;
                _isMouseOutRun = false;
            }
        }

        private System.Collections.IEnumerator ShowMouse()
        {
            RagAnim.SetTrigger("Play");
            Audio.Sound.Play("z_0x4e86.seg/audio/sound/sfxcgxzle13101.ogg");
            yield return Coro.Wait(0.2f);
            // The mouse grows to full scale as it comes out.
            Mouse.DOScale(Vector3.one, 0.2f)
                .SetLink(Mouse.gameObject);
            // A closed Catmull-Rom path through _wps, linear, looking slightly ahead and looping
            // forever. It is created paused and driven by the loop below.
            _moveTween = Mouse.DOPath(_wps, runDuration, PathType.CatmullRom)
                .SetOptions(true)
                .SetEase(Ease.Linear)
                .SetLookAt(0.01f)
                .SetLoops(-1)
                .SetLink(Mouse.gameObject)
                .SetAutoKill(false)
                .Pause();
            _moveTween.PlayForward();
            while (_currentRunDuration > 0)
            {
                MouseAnim.SetTrigger("Run");
                _moveTween.PlayForward();
                yield return Coro.Wait(_currentRunDuration);
                _moveTween.Pause();
                MouseAnim.SetTrigger("Idle");
                _currentRunDuration--;
                yield return Coro.Wait(1f);
            }
        }

        private void Update()
        {
            if (_isMouseOutRun)
            {
                // Reapplies fixed world angles so the shadow does not turn as the mouse follows
                // the path.
                Shadow.eulerAngles = _shadowAngles;
            }
        }

        public override void StopFeedback()
        {
            base.StopFeedback();
            // The path tween exists only once the rag is lifted, so it is killed and the mouse set
            // idle only then.
            if (!isCovered)
            {
                _moveTween.Kill();
                MouseAnim.SetTrigger("Idle");
            }
        }

        public override void StopAnimation()
        {
            base.StopAnimation();
            // Speed 0 freezes the mouse in its current pose.
            MouseAnim.speed = 0;
        }
    }
}
