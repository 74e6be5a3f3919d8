/*
 * Controls one sheep through dragging, falling, landing and jumping. Only sheep created with
 * isLeft false get a drag widget. OnDown saves the start position, OnDrag clamps the sheep and
 * turns it according to how far it has moved left, and OnUp tells the owner which side it was
 * dropped on. Landing is driven by trigger events, and PlayJump starts a coroutine that hides the
 * model and shows an effect after the jump time.
 */
using System;
using System.Collections;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class SheepController_020 : BaseWidgetWithSObject
    {
        public GameObject NoAnimGo { get; private set; }
        public GameObject DestroyEffect { get; private set; }
        public GameObject ShowEffect { get; private set; }
        public GameObject DownEffect { get; private set; }
        public Animator Anim { get; private set; }
        public Transform SelfTrans { get; private set; }

        //创造关系
        public DragEvent3D dragEvent;

        /// <summary>
        /// num identifies this sheep in both callbacks.
        /// </summary>
        public int num;
        public int sheepType;
        private Transform _oriParentTrans;
        private float _oriX;
        private Vector3 _oriVec3;
        private Action<int> _onClickCallBack;
        private Action<bool, int, int> _onUpCallBack;
        /// <summary>
        /// In this code, only AutoClick sets this.
        /// </summary>
        public bool isCorrect;

        private Camera _mainCam;
        public float bigTime = 0.8f;
        public float time = 0.3f;

        public float height = 2f;

        /// <summary>
        /// These are the lower clamps for dragging. Both axes are capped above at 3.
        /// </summary>
        public float limitX = -2.3f;
        public float limitY = 2f;

        protected SheepController_020(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SelfTrans = transform;
            NoAnimGo = BaseView.FindObject("羊", transform);
            DestroyEffect = BaseView.FindObject("消失特效", transform);
            ShowEffect = BaseView.FindObject("出现特效", transform);
            DownEffect = BaseView.FindObject("掉落特效_羊", transform);
            Anim = BaseView.FindObject("羊", transform).GetComponent<Animator>();
        }

        //在大场景接口
        public void FindOutside(Transform outParent)
        {
        }

        public void Init(bool isLeft, Camera mainCam, Action<int> onClickCallBack, Action<bool, int, int> onUpCallBack)
        {
            _mainCam = mainCam;
            _oriParentTrans = SelfTrans.parent;
            if (!isLeft)
            {
                // Dragging happens on a plane facing world forward through the sheep's start
                // position, so Z stays fixed.
                dragEvent = AddWidget<DragEvent3DWidget>(transform).SetDrag(_mainCam, OnDown, OnDrag, OnUp);
                dragEvent.SetPlane(new Plane(Vector3.forward, transform.position));
            }

            _onClickCallBack = onClickCallBack;
            _onUpCallBack = onUpCallBack;
            gameObject.HandleOnTriggerEnterEvent(obj => OnTriggerEnter(obj as Collider));
        }

        public void AutoClick()
        {
            // Runs the same down-and-up path as a real drag and drops at x = -1.5, so the up
            // callback reports true.
            isCorrect = true;
            OnDown(null);
            SelfTrans.position = new Vector3(-1.5f, 2.77f, -1f);
            SelfTrans.eulerAngles = new Vector3(0, 90, 0);
            OnUp(null);
        }

        private void OnDown(DragEvent3D evt)
        {
            _oriX = SelfTrans.position.x;
            _oriVec3 = SelfTrans.localPosition;
            _onClickCallBack?.Invoke(num);
        }

        private void OnDrag(DragEvent3D evt)
        {
            var curVec3 = SelfTrans.position;
            var resX = Mathf.Clamp(curVec3.x, limitX, 3f);
            var resY = Mathf.Clamp(curVec3.y, limitY, 3f);
            SelfTrans.position = new Vector3(resX, resY, curVec3.z);
            // Example with _oriX 1.7 and limitX -2.3: at x 1.7 the Y rotation is 90, at -0.3 it is
            // 0, and at the limit -2.3 it is -90.
            SelfTrans.localEulerAngles = new Vector3(0, 90 - (_oriX - SelfTrans.position.x) / (_oriX - limitX) * 180, 0);
        }

        private void OnUp(DragEvent3D evt)
        {
            // A drop left of world x 0 reports true.
            _onUpCallBack?.Invoke(SelfTrans.position.x < 0, num, sheepType);
        }

        public void BackToOriPos(bool isNeedEffect, Action callBack)
        {
            SelfTrans.SetParent(_oriParentTrans);
            // Restores the local position saved at the last OnDown.
            SelfTrans.localPosition = _oriVec3;
            SelfTrans.localEulerAngles = new Vector3(0, 90, 0);
            callBack?.Invoke();
        }


        public void MoveDown()
        {
            PlayFalling();
            Audio.Sound.Play("z_0x5de6.seg/audio/sound/sfxcgxzzuo06701.ogg");
            // Drops 4 units in local Y over one second. A landing trigger kills this tween.
            SelfTrans.DOLocalMoveY(-4, 1).SetEase(Ease.Linear).SetLink(SelfTrans.gameObject);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name.Contains("跷跷板"))
            {
                DownEffect.SetActive(false);
                DownEffect.SetActive(true);
                // Stops the fall and snaps to local Y 0.22 at once.
                SelfTrans.DOKill();
                SelfTrans.DOLocalMoveY(0.22f, 0).SetLink(SelfTrans.gameObject);
                PlayIdle();
            }

            // Only a sheep whose own name contains 小羊 stops when it touches another one.
            if (other.gameObject.name.Contains("小羊"))
                if (gameObject.name.Contains("小羊"))
                {
                    SelfTrans.DOKill();
                    PlayIdle();
                }
        }

        public void PlayFalling()
        {
            Anim.SetTrigger("Fall");
        }

        public void PlayDrag()
        {
            Anim.SetTrigger("Drag");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayJumpPre()
        {
            Anim.SetTrigger("JumpPre");
        }

        public void PlayJump()
        {
            Anim.SetTrigger("Jump");
            ChineseCharacterUtility.StartCor(RefSObject, WaitToShowDestroyEffect());
        }

        IEnumerator WaitToShowDestroyEffect()
        {
            // Type 0 waits time (0.3 s by default), and any other type waits bigTime (0.8 s).
            var jumpTime = sheepType == 0 ? time : bigTime;
            yield return Coro.Wait(jumpTime);
            NoAnimGo.SetActive(false);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            // Hides and then shows the effect holders so the effect plays again.
            EffectManager.HideHolders(ShowEffect.name, ShowEffect);
            EffectManager.ShowHolders(ShowEffect.name, ShowEffect);
        }
    }
}
