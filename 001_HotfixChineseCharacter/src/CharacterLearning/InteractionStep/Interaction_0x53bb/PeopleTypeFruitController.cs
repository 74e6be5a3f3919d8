/*
 * Controls one fruit figure that walks along path points, can be paused, is hit, and then flies
 * into a basket. FindOutside must run before Init, which reads PathTrans and BeginTrans. Move
 * stores its tween sequence in _s, which StopMove and ContinueMove pause and resume. Hit plays
 * effects, disables the collider, kills _s and reports the figure and its fruit type. MoveToBasket
 * then tweens it into a target and reparents it. HitEffect has a public setter and must be
 * assigned before Hit runs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    public class PeopleTypeFruitController : BaseWidgetWithSObject
    {
        public DynamicBoneCollider col;
        public Transform[] paths;

        /// <summary>
        /// Duration of each of the three MoveToBasket tweens.
        /// </summary>
        public float moveTime = 0.3f;
        /// <summary>
        /// Sets the length of the path walk and also the point in the sequence where the shrink
        /// starts.
        /// </summary>
        public float moveToTargetTime = 12.5f;

        /// <summary>
        ///     路径list
        /// </summary>
        private List<Vector3> _pathVec;

        /// <summary>
        ///     自己的trans
        /// </summary>
        private Transform _thisTrans;

        /// <summary>
        /// Null until Move runs; StopMove and ContinueMove check for null before using it.
        /// </summary>
        private Sequence _s;

        private int _fruitType;

        private Action<PeopleTypeFruitController, int> _hitSuccessCallBack;

        public void Init(int fruitNum, Action<PeopleTypeFruitController, int> hitSuccessCallBack)
        {
            _pathVec = new List<Vector3>();
            // The loop stops at childCount-1, so the last child of PathTrans is not used. With 5
            // children, the positions of children 0 to 3 become the path.
            for (int i = 0; i < PathTrans.childCount-1; i++)
            {
                _pathVec.Add(PathTrans.GetChild(i).position);
            }

            _fruitType = fruitNum;

            _thisTrans = transform;
            _thisTrans.position = BeginTrans.position;
            _thisTrans.localScale = Vector3.one * 1.3f;
            _thisTrans.localEulerAngles = new Vector3(-21,180,0);
            // The col child gets the opposite x angle to the -21 tilt set on the figure itself.
            col.transform.localEulerAngles = new Vector3(21,0,0);

            _hitSuccessCallBack = hitSuccessCallBack;
        }

        public void Move()
        {
            _thisTrans.gameObject.SetActive(true);
            _s = DOTween.Sequence().SetLink(gameObject);
            // The OnComplete hangs on the sequence, not on the path tween. With the defaults it
            // fires after 12.5 + 0.3 = 12.8s, once the shrink has finished, and hides the object.
            _s.Append(_thisTrans.DOPath(_pathVec.ToArray(), moveToTargetTime, PathType.Linear, PathMode.Full3D,10).SetEase(Ease.Linear).SetLink(gameObject)).OnComplete(
                () =>
                {
                    gameObject.SetActive(false);
                });
            // Inserting at moveToTargetTime starts the 0.3s shrink to zero as soon as the path
            // ends, which makes the sequence longer.
            _s.Insert(moveToTargetTime,_thisTrans.DOScale(Vector3.zero,0.3f).SetEase(Ease.Linear).SetLink(gameObject));
        }

        public void StopMove()
        {
            if (_s != null)
            {
                _s.Pause();
            }
        }

        public void ContinueMove()
        {
            if (_s != null)
            {
                // Resumes from the paused position, not from the start.
                _s.PlayForward();
            }
        }

        public void Hit()
        {
            // Switching the object off and back on restarts anything that runs on enable, even if
            // it is already showing; the effect is placed 1.37 units above the figure.
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = _thisTrans.position + new Vector3(0,1.37f,0f);
            CharacterEffect.SetActive(true);
            
            HitEffect.SetActive(false);
            // Parenting to the figure and zeroing the local transform copies the figure's world
            // position and rotation. Moving the effect to the figure's parent afterwards keeps
            // that pose but stops it from following the figure.
            HitEffect.transform.SetParent(_thisTrans);
            HitEffect.transform.localPosition = Vector3.zero;
            HitEffect.transform.localEulerAngles = Vector3.zero;
            HitEffect.transform.SetParent(_thisTrans.parent);
            HitEffect.SetActive(true);
            
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // With the collider off, the press button's raycast cannot find this figure again.
            Box.enabled = false;
            // Stops the path walk and the pending shrink where they are.
            _s.Kill();
            _hitSuccessCallBack?.Invoke(this,_fruitType);
        }

        public void MoveToBasket(Transform targetTrans, Action callBack)
        {
            _thisTrans.DOMove(targetTrans.position, moveTime).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
            _thisTrans.DORotate(new Vector3(-12.5f, 180, 0), moveTime).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
            // All three tweens last moveTime, and only the scale tween carries the completion
            // step.
            _thisTrans.DOScale(0.7f, moveTime).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(
                () =>
                {
                    gameObject.SetActive(false);
                    
                    // SetParent keeps the world position, so the figure stays where the tweens
                    // left it.
                    _thisTrans.SetParent(targetTrans);
                    
                    // Hides every child of the basket, including this figure, before the callback
                    // runs.
                    for (int i = targetTrans.childCount, j = 0; j < i; j++)
                    {
                        targetTrans.GetChild(j).gameObject.SetActive(false);
                    }
                    
                    callBack?.Invoke();
                    // The figure is reactivated at zero scale, with its animator set to normalized
                    // time 0 and speed 0, which freezes it.
                    _thisTrans.localScale = Vector3.zero;
                    gameObject.SetActive(true);

                    Anim.Play("", 0, 0f);
                    Anim.speed = 0f;
                });
        }

        private void BasketEffect(Transform targetTrans)
        {
            // Bounces the target to 1.2, then 0.8, then 1, with 0.3s for each step (0.9s in
            // total), chaining each step in the previous one's OnComplete.
            targetTrans.DOScale(1.2f, 0.3f).SetEase(Ease.InOutBack).SetLink(targetTrans.gameObject).OnComplete(() =>
            {
                targetTrans.DOScale(0.8f, 0.3f).SetEase(Ease.InOutBack).SetLink(targetTrans.gameObject).OnComplete(() =>
                {
                    targetTrans.DOScale(1, 0.3f).SetEase(Ease.InOutBack).SetLink(targetTrans.gameObject);
                });
            });
        }

        public Animator Anim { get; private set; }
        
        public Transform BeginTrans { get; private set; }
        
        public GameObject CharacterEffect { get; private set; }
        
        public GameObject HitEffect { get; set; }
        
        public BoxCollider Box { get; private set; }
        
        public Transform PathTrans { get; private set; }

        protected PeopleTypeFruitController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// col and Anim are looked up under the figure's own transform, and the BoxCollider comes
        /// from col's object.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            col = BaseView.FindObject("col", transform).GetComponent<DynamicBoneCollider>();
            Anim = BaseView.FindObject("汉字新字教学@水果人_NOani_0", transform).GetComponent<Animator>();
            Box = col.gameObject.GetComponent<BoxCollider>();
        }

        /// <summary>
        /// These lookups search the shared scene parent, not the figure.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            PathTrans = BaseView.FindObject("Game/路径点",outParent).transform;
            BeginTrans = BaseView.FindObject("Game/路径点/起点", outParent).transform;
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }
    }
}
