/*
 * Controls a draggable tool built on DragBase_035. Init sets the drag limits and start position,
 * collects ten numbered hit zones and their effects from under BubbleEffect, brings the tool on
 * screen, and only then enables dragging and guidance. While the tool is held, a looping sound, a
 * scale pulse and a trail effect play. Numeric hit names each count once, and a non-numeric hit
 * starts a loop that sends a character notice every 2 s. That loop pauses when the tool leaves a
 * "boxes" collider or is released, and resumes while dragging over one. Finish waits for release,
 * and InitFinder and FindOutside must fill the properties Init copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    public class WashBallController_035 : DragBase_035
    {
        /// <summary>
        /// Starts true so that a Finish before any press goes through at once; OnDown clears it and
        /// OnUp sets it again.
        /// </summary>
        private bool _isUp = true;

        /// <summary>
        /// Hit zone numbers already counted; a repeated hit on the same zone is ignored.
        /// </summary>
        private List<int> _hitIndexes = new List<int>();

        public GameObject[] pawPawEffect;

        public BoxCollider[] hitGoBox;

        /// <summary>
        /// Looping notice tween, built on the first non-numeric hit, paused and resumed by the
        /// "boxes" checks, and killed in Finish.
        /// </summary>
        private Tween _showCharacterT;

        private Tween _scaleT;

        private IAudioPlaybackInfo _info;

        /// <summary>
        /// Kept so that OnDispose can stop the release-waiting coroutine if it is still running.
        /// </summary>
        private CoroutineID _cor;

        private Vector3[] _pathVec;

        public GameObject TailEffect
        {
            get;
            private set;
        }

        public Transform SonTrans
        {
            get;
            private set;
        }

        public Collider Box
        {
            get;
            private set;
        }

        public GameObject BubbleEffect
        {
            get;
            private set;
        }

        public override void Init(int hitNum, Action finishCallBack)
        {
            // Limits, start position, sonTrans, box and the audio key are set before base.Init so
            // that the base setup sees them; SonTrans and Box must already be set by FindOutside
            // and InitFinder.
            limitPos = new Vector4(0.08f, 0.92f, 0.12f, 0.7f);
            oripos = new Vector3(1.098f, 1.574f, -0.99f);
            sonTrans = SonTrans;
            box = Box;
            _audioKey = "z_0x513f.seg/audio/voice/vxzer001.ogg";
            base.Init(hitNum, finishCallBack);
            // Exactly ten zones are read. The first child of BubbleEffect needs at least ten
            // children, and each of those children needs a BoxCollider and a child of its own
            // holding the effect.
            hitGoBox = new BoxCollider[10];
            pawPawEffect = new GameObject[10];
            Transform child = BubbleEffect.transform.GetChild(0);
            for (int i = 0; i < hitGoBox.Length; i++)
            {
                hitGoBox[i] = child.GetChild(i).GetComponent<BoxCollider>();
                pawPawEffect[i] = hitGoBox[i].transform.GetChild(0).gameObject;
                hitGoBox[i].enabled = true;
            }
            base.gameObject.SetActive(value: true);
            // The box collider stays as the base left it until the on-screen move completes, after
            // which dragging, guidance and the finger hint start.
            ToolInScreen(delegate
            {
                box.enabled = true;
                Guidance(false);
                Finger();
            });
            _boxTriggerWidget.Init(OnTriggerEnter, OnTriggerExit);
        }

        protected override void HitAction(string hitGoName)
        {
            int result = -1;
            // Numeric names index hitGoBox and pawPawEffect directly. For example, "3" is counted
            // once, disabling zone 3's collider and showing its effect; a second "3" does nothing.
            if (int.TryParse(hitGoName, out result))
            {
                if (!_hitIndexes.Contains(result))
                {
                    _hitIndexes.Add(result);
                    base.HitAction(hitGoName);
                    hitGoBox[result].enabled = false;
                    pawPawEffect[result].SetActive(value: true);
                }
            }
            else if (_showCharacterT == null)
            {
                // Any non-numeric name builds the loop only once: send PLAY_INTERACTION_CHARACTER,
                // wait 2 s, and repeat forever until paused or killed.
                _showCharacterT = DOTween.Sequence().SetLink(base.gameObject).AppendCallback(delegate
                {
                    Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
                }).AppendInterval(2f)
                    .SetLoops(-1);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name.Contains("boxes"))
            {
                _showCharacterT?.Pause();
            }
        }

        protected override void Finish()
        {
            _showCharacterT?.Kill();
            // Finishing is deferred until the tool is released, so base.Finish and the off-screen
            // move never happen while it is still held.
            _cor = ChineseCharacterUtility.StartCor(RefSObject, StartWaitMouseUp());
        }

        private IEnumerator StartWaitMouseUp()
        {
            while (!_isUp)
            {
                // Polls once per frame until OnUp sets _isUp.
                yield return new WaitForEndOfFrame();
            }
            base.Finish();
            ToolOutScreen();
        }

        public override void OnDown(DragEvent3D data)
        {
            // Disposes any earlier loop sound first, so that one looping sound plays per press.
            _info?.Dispose();
            _info = Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12707.ogg", loop: true);
            base.OnDown(data);
            ScaleAnim();
            EffectManager.ShowHolders("浴球泡泡拖尾", TailEffect);
            ChineseCharacterUtility.ChangeLayer(TailEffect.transform, 12);
            // Cleared last, so Finish's coroutine keeps waiting from this press until the matching
            // OnUp.
            _isUp = false;
        }

        public override void OnUp(DragEvent3D data)
        {
            _info?.Dispose();
            StopScaleAnim();
            base.OnUp(data);
            EffectManager.HideHolders("浴球泡泡拖尾", TailEffect);
            _isUp = true;
            // Releasing pauses the notice loop, and a later drag over "boxes" resumes it.
            _showCharacterT?.Pause();
        }

        public override void OnDrag(DragEvent3D data)
        {
            base.OnDrag(data);
            FingerRayCheck();
        }

        private void FingerRayCheck()
        {
            // Casts from the pointer through every collider, not just the nearest, so a "boxes"
            // collider behind another object still resumes the loop.
            RaycastHit[] array = Physics.RaycastAll(_mainCam.ScreenPointToRay(Input.mousePosition));
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i].collider.name.Contains("boxes"))
                {
                    _showCharacterT?.PlayForward();
                    break;
                }
            }
        }

        private void StopScaleAnim()
        {
            _scaleT?.Kill();
            // Replaces the Y-only pulse with a uniform scale of 1.2 over 0.1 s.
            transform.DOScale(1.2f, 0.1f).SetLink(base.gameObject);
        }

        private void ScaleAnim()
        {
            // Kills every tween on the transform, including the release scale from StopScaleAnim,
            // before the pulse starts.
            transform.DOKill();
            // The pulse shrinks Y to 1 over 0.3 s, then grows it back to 1.2 over 0.6 s, and
            // repeats until StopScaleAnim kills it.
            _scaleT = DOTween.Sequence().SetLink(base.gameObject).Append(transform.DOScaleY(1f, 0.3f).SetLink(base.gameObject))
                .Append(transform.DOScaleY(1.2f, 0.6f).SetLink(base.gameObject))
                .SetLoops(-1);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_cor != null)
            {
                ChineseCharacterUtility.RemoveCor(_cor);
            }
            _info?.Dispose();
        }

        public override void AutoFinish(Action callBack)
        {
            // The path visits every hit zone's world position in array order, 0 to 9, over 2 s.
            // The callback runs first, and the same callback is then passed to base.AutoFinish.
            _pathVec = new Vector3[hitGoBox.Length];
            for (int i = 0; i < hitGoBox.Length; i++)
            {
                _pathVec[i] = hitGoBox[i].transform.position;
            }
            transform.DOPath(_pathVec, 2f).OnComplete(delegate
            {
                callBack?.Invoke();
                base.AutoFinish(callBack);
            });
        }

        protected override void Finger()
        {
            // Start and end points are projected from world to screen by the main camera and then
            // back to world by the UI camera. The start is offset 0.1 left and 0.3 up from the
            // tool, and the end is the SonTrans position.
            _startGuidePos = UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 0.3f, 0f)));
            _endGuidePos = UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(sonTrans.position));
            base.Finger();
        }

        protected WashBallController_035(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // TailEffect and Box come from the tool's own transform; Init later copies Box into
            // box.
            TailEffect = BaseView.FindObject("浴球泡泡拖尾", transform);
            Box = gameObject.GetComponent<Collider>();
        }

        public override void FindOutside(Transform outParent)
        {
            // Both lookups are relative to outParent, so it must contain the PageItems/小孩
            // hierarchy for SonTrans and BubbleEffect to resolve.
            SonTrans = BaseView.FindObject("PageItems/小孩", outParent).transform;
            BubbleEffect = BaseView.FindObject("PageItems/小孩/汉字新字教学@儿子_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/儿子泡泡特效", outParent);
        }
    }
}
