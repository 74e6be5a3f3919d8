/*
 * Controls one dumbbell on the conveyor. Init wires the trigger and the callbacks, and Move runs
 * the ride, which ends by shrinking and destroying the dumbbell unless a collider whose name
 * contains "R" hits it first. After a hit, the hit callback receives the dumbbell and MoveToBasket
 * flies it into the basket. The same trigger turns the hint on when the dumbbell reaches "In" and
 * off once no dumbbell remains past "Out".
 */
using System;
using DG.Tweening;
using static Hotfix.AppCore;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class DumbbellController_Widget : BaseWidget
    {
        private Transform _thisTrans;
        private Sequence _sequence;
        private float _moveTime = 0.5f;
        private float _targetX = 2.75f;
        private float _targetY = 0.15f;
        private float _moveToTargetXTime = 4.7f;
        private float _moveToTargetYTime = 0.3f;
        private GameObject _characterEffect;

        public MeshRenderer Skmr { get; private set; }
        public BoxCollider Box { get; private set; }
        public GameObject Sides { get; private set; }
        public GameObject Shadow_s { get; private set; }
        public GameObject In { get; private set; }
        public GameObject Out { get; private set; }

        protected DumbbellController_Widget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Skmr = BaseView.FindObject("新字教学-第32课场景-汉字工-大哑铃", transform).GetComponent<MeshRenderer>();
            Sides = BaseView.FindObject("Sides", transform);
            Box = base.gameObject.GetComponent<BoxCollider>();
            Shadow_s = BaseView.FindObject("新字教学-第32课场景-汉字工-大哑铃/汉字工-小哑铃影子", transform);
        }

        //在大场景接口
        public void FindOutside(Transform outParent)
        {
            In = BaseView.FindObject("In", outParent);
            Out = BaseView.FindObject("Out", outParent);
        }

        private Action<DumbbellController_Widget> _hitSuccessCallBack;
        private Action<bool> _changeHintEffect;

        public void Init(Action<DumbbellController_Widget> hitSuccessCallBack, Action<bool> changeHintEffect, GameObject character)
        {
            _thisTrans = transform;
            // Move shrinks X and Y to zero, so the scale is reset when the dumbbell is set up.
            _thisTrans.localScale = Vector3.one;
            _hitSuccessCallBack = hitSuccessCallBack;
            _changeHintEffect = changeHintEffect;
            AddWidget<BoxTriggerWidget>(transform).Init(OnTriggerEnter, null, null);
            _characterEffect = character;
        }

        public void Move()
        {
            _sequence = DOTween.Sequence();
            // The timeline slides to local X 2.75 over 4.7 s, then drops to local Y 0.15 over 0.3
            // s, then destroys the object.
            _sequence.Append(_thisTrans.DOLocalMoveX(_targetX, _moveToTargetXTime).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(_thisTrans.DOLocalMoveY(_targetY, _moveToTargetYTime).SetEase(Ease.Linear).SetLink(gameObject))
                .OnComplete(() => { Object.Destroy(gameObject); }).SetLink(gameObject);
            // Inserted at 4.7 s, the shrink runs alongside the 0.3 s drop, so the dumbbell
            // vanishes as it falls off. The Z scale is kept.
            _sequence.Insert(_moveToTargetXTime, _thisTrans.DOScale(new Vector3(0, 0, _thisTrans.localScale.z), _moveToTargetYTime).SetEase(Ease.Linear).SetLink(gameObject));
        }

        public void StopMove()
        {
            if (_sequence != null)
                _sequence.Pause();
        }

        public void ContinueMove()
        {
            if (_sequence != null)
                _sequence.PlayForward();
        }

        private void OnTriggerEnter(Collider other)
        {
            // A hit changes the material and turns off the collider so no further triggers arrive.
            // It also pauses the ride, snaps the dumbbell to local Y 0.75, hides the small shadow
            // and passes the dumbbell to the hit callback.
            if (other.name.Contains("R"))
            {
                ChangeMatValue();
                Box.enabled = false;
                Sides.SetActive(true);
                _sequence.Pause();
                _thisTrans.DOLocalMoveY(0.75f, 0).SetLink(gameObject);
                Shadow_s.SetActive(false);
                _hitSuccessCallBack?.Invoke(this);
            }

            if (other.name.Contains("In"))
            {
                _changeHintEffect?.Invoke(true);
            }
            else if (other.name.Contains("Out"))
            {
                var isAllOut = true;
                // Casts 0.9 units from the Out marker along its negative right axis. If any other
                // collider whose name contains "铃" is found there, a dumbbell is still in the zone
                // and the hint stays on.
                var objs = Physics.RaycastAll(new Ray(other.transform.position, -other.transform.right), 0.9f);
                for (var i = 0; i < objs.Length; i++)
                    if (objs[i].collider.name.Contains("铃") && objs[i].collider.gameObject != gameObject)
                    {
                        isAllOut = false;
                        break;
                    }

                if (isAllOut) _changeHintEffect?.Invoke(false);
            }
        }

        public void MoveToBasket(Transform targetTrans, Action callBack)
        {
            // Moving the effect and then toggling it off and on makes it play again at the
            // dumbbell's position.
            _characterEffect.SetActive(false);
            _characterEffect.transform.position = _thisTrans.position;
            _characterEffect.SetActive(true);
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Audio.Sound.Play("z_0x5de5.seg/audio/sound/sfxcgxzgong02201.ogg");
            // The jump, rotation and scale each take 0.5 s. The scale tween's completion calls
            // back first and then destroys the dumbbell immediately.
            _thisTrans.DOJump(targetTrans.position, 1f, 1, _moveTime).SetEase(Ease.Linear).SetLink(gameObject);
            _thisTrans.DORotate(targetTrans.localEulerAngles, _moveTime).SetEase(Ease.Linear).SetLink(gameObject);
            _thisTrans.DOScale(0.7f, _moveTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                callBack?.Invoke();
                Object.DestroyImmediate(gameObject);
            }).SetLink(gameObject);
        }

        private void ChangeMatValue()
        {
            // Sets _Degree to 1.3 on the renderer's first material instance.
            var mat = Skmr.materials[0];
            mat.SetFloat("_Degree", 1.3f);
            Skmr.materials[0] = mat;
        }
    }
}
