/*
 * Drives one bee in the bee interaction. The bee grows in, then turns -360° on its local Y axis in
 * looping laps whose length depends on a speed level, and the "光圈特效橙色" holder is shown during a
 * fixed fraction of each lap. A trigger hit stops the motion, restarts the shared character effect
 * at the bee, plays feedback and passes the Point transform to the owner. After that the owner
 * either sends the bee off along the "路径" points captured in Init or flies it along a given path
 * for the ending. A self-restarting coroutine repeats a flying sound, and the exit moves remove
 * its latest ID, held in _flyCor.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using App.Main;
using System.Collections;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    public class BeeController_021 : BaseWidgetWithSObject
    {
        #region   ---组件属性---
        public Camera UICam { get; private set; }
        public Transform Point { get; private set; }
        public BoxCollider Box { get; private set; }
        #endregion
        #region   ---数据属性---
        /// <summary>
        /// Children of the "路径" object in sibling order; Init turns them into world positions for
        /// MoveOutScreen.
        /// </summary>
        public List<Transform> Path { get; private set; }
        #endregion

        [Header("----高速运动时间")]
        public float highMoveTime = 3.8f;
        [Header("----中速运动时间")]
        public float midMoveTime = 4.8f;
        [Header("----低速运动时间")]
        public float lowMoveTime = 6f;
        [Header("----极限运动时间")]
        public float limitMoveTime = 6f;
        /// <summary>
        /// Fraction of a lap at which the halo is shown; added to percentGreenToRed it gives the
        /// fraction at which the halo is hidden again.
        /// </summary>
        public float percentRedToGreen = 0.58f;
        public float percentGreenToRed = 0.26f;
        /// <summary>
        /// Length of each half of the squash in Duang, so a whole bounce takes twice this.
        /// </summary>
        public float duangTime = 0.2f;
        #region   ---引用类变量---
        private List<Vector3> _pathVecs;
        private CoroutineID _flyCor;
        private Action<Transform> _hitCallBack;
        private Action _canClickCallBack;
        private Sequence _sequence;
        /// <summary>
        /// Read only in the end-of-lap callback, so setting it changes speed at the next lap
        /// boundary, not immediately.
        /// </summary>
        public bool slowDownSpeed;
        public string hitName = "";
        private BoxTriggerWidget _boxTriggerWidget;
        private GameObject _characterEffect;
        #endregion

        #region   ---初始化窗体---
        protected override void InitFinder()
        {
            base.InitFinder();
            Point = BaseView.FindObject("汉字新字教学@昆虫_小_抖动翅膀_NOani_0/mifeng01/mifeng02/mifeng03/mifeng04",transform).transform;
            Box = gameObject.GetComponent<BoxCollider>();
            Path = new List<Transform>();
            // The path is looked up two levels up, next to this bee's parent, so bees under the
            // same group find the same exit points.
            Transform temPath = BaseView.FindObject("路径",transform.parent.parent).transform;

            for (int i = 0;i<temPath.childCount;i++)
            {
                Path.Add(temPath.GetChild(i));
            }
        }

        public void FindOutside(Transform outParent) 
        {
            UICam = BaseView.FindObject("UICamera",outParent).GetComponent<Camera>();
        }

        #endregion
        protected BeeController_021(Transform transform) : base(transform)
        {
        }
        public void Init(GameObject characterEffect, Action<Transform> hitCallBack,Action canClickCallBack)
        {
            _characterEffect = characterEffect;
            _boxTriggerWidget = AddWidget<BoxTriggerWidget>(transform);
            // Only the enter callback is wired, and it leads to the hit handling in
            // OnTriggerEnter.
            _boxTriggerWidget.Init(OnTriggerEnter, null, null);
            transform = transform;

            // 截取局部路径
            _pathVecs = new List<Vector3>();
            // Positions are copied once here, so later moves of the path objects do not change
            // where MoveOutScreen sends the bee.
            for (int i =0;i<Path.Count;i++)
            {
                _pathVecs.Add(Path[i].position);
            }
            _hitCallBack = hitCallBack;
            _canClickCallBack = canClickCallBack;
        }
        public void Show()
        {
            // The collider is enabled only after the grow-in finishes, so the bee cannot be hit
            // while it is still appearing.
            transform.DOScale(1,0.2f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> { Box.enabled = true; });
        }
        /// <summary>
        /// speedType 0, 1 and 2 pick the low, mid and high lap times, and any other value keeps the
        /// 3 s default. With guidance the bee makes one scripted partial turn instead, so _sequence
        /// is not built and no halo callbacks are added.
        /// </summary>
        public void Fly(int speedType,bool isNeedGuidance = false)
        {   
            _flyCor = ChineseCharacterUtility.StartCor(RefSObject,FlyAudioCor());
            float flyTime = 3f;
            switch (speedType) 
            {
                case 0:
                    flyTime = lowMoveTime;
                    break;
                case 1:
                    flyTime = midMoveTime;
                    break;
                case 2:
                    flyTime = highMoveTime;
                    break;
            }
            if (isNeedGuidance)
            {
                ChineseCharacterUtility.StartCor(RefSObject, Guidance());
                return;
            }
            Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07001.ogg", true);
            // One lap is a -360° local Y rotation. The appended callback runs at the end of every
            // lap. When slowDownSpeed is set, it replaces the sequence with an endless one using
            // limitMoveTime and re-adds the halo timing to that sequence.
            _sequence = DOTween.Sequence().SetLink(gameObject).Append(transform.DOLocalRotate(new Vector3(0f, -360f, 0), flyTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(gameObject)).AppendCallback(() => { if (slowDownSpeed) { _sequence.Kill();_sequence = DOTween.Sequence().SetLink(gameObject).Append(transform.DOLocalRotate(new Vector3(0f, -360f, 0), limitMoveTime, RotateMode.FastBeyond360).SetEase(Ease.Linear)).SetLoops(-1).SetLink(gameObject);ChangeEffect(limitMoveTime);}}).SetLoops(-1);
            ChangeEffect(flyTime);
        }
        /// <summary>
        /// Inserts halo callbacks at lap-relative times, so they repeat on every loop. Example with
        /// time 6: hidden at 0 s, shown at 6 × 0.58 = 3.48 s, hidden at 6 × (0.58 + 0.26) = 5.04 s.
        /// </summary>
        private void ChangeEffect(float time)
        {
            _sequence.InsertCallback(0,()=>{
                EffectManager.HideHolders("光圈特效橙色", gameObject);
            });
            _sequence.InsertCallback(time * percentRedToGreen, () => {
                EffectManager.ShowHolders("光圈特效橙色", gameObject);
            });
            _sequence.InsertCallback(time * (percentRedToGreen + percentGreenToRed),()=>{
                EffectManager.HideHolders("光圈特效橙色", gameObject);
            });
        }

        // ---碰撞
        private void OnTriggerEnter(Collider other)
        {
            // Both the lap sequence and any other tweens on the transform are stopped, so the bee
            // holds where it was hit.
            _sequence.Kill();
            transform.DOKill();
            // Turning the shared effect off, moving it and turning it on again restarts it at the
            // hit position.
            _characterEffect.SetActive(false);
            _characterEffect.transform.position = transform.position;
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            

            Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07003.ogg", false);
            EffectManager.HideHolders("光圈特效橙色", gameObject);
            EffectManager.ShowHolders("跳跃成功特效", gameObject);
            _hitCallBack?.Invoke(Point);
            Duang();

            
        }

        /// <summary>
        /// Each return tween reads position and scale when the first half completes, so the bee
        /// goes down 0.2 then up 0.2, Y scale to 0.8 then 1, and X scale to 1.2 then 1. Each half
        /// lasts duangTime.
        /// </summary>
        private void Duang()
        {
            transform.DOLocalMoveY(transform.localPosition.y - 0.2f, duangTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                transform.DOLocalMoveY(transform.localPosition.y + 0.2f, duangTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> {
                });;
            });
            transform.DOScaleY(0.8f, duangTime).SetLink(gameObject).OnComplete(()=> {
                transform.DOScaleY(1, duangTime).SetEase(Ease.InOutBack).SetLink(gameObject).OnComplete(() => {
                });;
            });;
            transform.DOScaleX(1.2f, duangTime).SetLink(gameObject).OnComplete(()=> {
                transform.DOScaleX(1, duangTime).SetEase(Ease.InOutBack).SetLink(gameObject).OnComplete(() => {
                });;
            });;
        }
        public void MoveOutScreen()
        {
            // Skips the exit when the transform is already gone.
            if (transform == null)
            {
                return;
            }
            // Follows the captured points for 1 s on a Catmull-Rom curve. On arrival it allows
            // clicking again, ends the flying-sound coroutine chain and stops the looping sound
            // started in Fly.
            transform.DOPath(_pathVecs.ToArray(),1,PathType.CatmullRom).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> { 
                _canClickCallBack?.Invoke();
                if (_flyCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_flyCor);
                }
                Audio.Sound.GetInfo("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07001.ogg").Stop(false, true);
            });
        } 
        

        /// <summary>
        /// Puts the bee in a fixed start pose: scaled to 1.3 and turned 180° on Y. It then follows
        /// accountPath for 1.8 s, and its first child turns to 7° on Y over 0.5 s before the sound
        /// chain is removed.
        /// </summary>
        public void MoveToScreenCenter(Vector3[] accountPath)
        {
            _flyCor = ChineseCharacterUtility.StartCor(RefSObject,FlyAudioCor());
            transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
            transform.position = new Vector3(3.89f, 4.5f, -3.76f);
            transform.localEulerAngles = new Vector3(0, 180, 0);
            transform.DOPath(accountPath, 1.8f,PathType.Linear).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> 
            {   
                transform.GetChild(0).DOLocalRotate(new Vector3(0,7,0),0.5f).SetLink(gameObject).OnComplete(()=>{
                    if (_flyCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_flyCor);
                    }
                });
            });
        }

        /// <summary>
        /// Starts a 5.6 s full turn but kills it after 4.2 s, so the bee stops 4.2 / 5.6 × 360 =
        /// 270° round. It then shows the halo, requests the click guide and allows clicking.
        /// </summary>
        private IEnumerator Guidance()
        {
            transform.DOLocalRotate(new Vector3(0f, -360f, 0), 5.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(4.2f);
            transform.DOKill();
            EffectManager.ShowHolders("光圈特效橙色",gameObject);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",Vector3.zero);
            _canClickCallBack?.Invoke();
        }

        public void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }


        /// <summary>
        /// Plays the flying sound once, waits for its length, then starts a fresh copy of itself
        /// and stores the new ID. Removing _flyCor therefore ends the copy that is waiting at that
        /// moment, which breaks the chain.
        /// </summary>
        private IEnumerator FlyAudioCor()
        {
            yield return Coro.Wait(Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07001.ogg",false).Length);
            _flyCor = ChineseCharacterUtility.StartCor(RefSObject,FlyAudioCor());
        }

        
    }
} 
