/*
 * Controls one tappable obstacle in this interaction. Init maps an integer to an ObstacleType, and
 * Show pops the obstacle in with a scale tween. After that, a self-restarting coroutine bobs the
 * parent transform up and down for the cloud-like types. Taps go to the owner's click callback
 * with a flag for bird types. Duang plays a squash-and-stretch bounce on the parent and sets
 * _isDuanOver when the vertical scale settles; Falling waits on that flag for birds. CountDown
 * starts the exit sequence for the type, and the thunder, bird and nest sequences end by passing
 * the parent to the time-passes callback.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{

    /// <summary>
    /// Tweens are linked to the game object, and coroutines run on RefSObject, so removing
    /// coroutines from RefSObject stops every sequence this widget started.
    /// </summary>
    public class Dawn_ObstacleController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Init does not use these ordinal values: SetData maps 0 to Clound, 1 to BirdNest, 2 to
        /// ThunderClound, 3 to Bird and 4 to RainbowClound.
        /// </summary>
        [Serializable]
        public enum ObstacleType  //0-雷云 1-白云 2-小鸟 3-鸟巢 4-彩虹
        {
            ThunderClound,
            Clound,
            Bird,
            BirdNest,
            RainbowClound
        }
        /// <summary>
        /// Filled in Initialize only for objects whose name marks them as a bird; BirdTimePasses
        /// plays all of these together, and WaitToSetOffBirdEffect stops them.
        /// </summary>
        public List<EffectHolder> birdEffect;
        public GameObject OverEffect { get; private set; }
        public GameObject ThunderCloundEffect { get; private set; }
        public GameObject ThunderEffect { get; private set; }
        public GameObject BirdNestEffect { get; private set; }
        /// <summary>
        /// Falling positions and plays this, so it must be assigned before a Bird or BirdNest
        /// countdown runs.
        /// </summary>
        public GameObject FallingEffect { get; set; }
        /// <summary>
        /// OnPointerClick forwards taps to the click callback only while this is true.
        /// </summary>
        public bool canClick;
        /// <summary>
        /// Length of each half of the bounce, so one full squash-and-return takes 0.16 s at the
        /// default value.
        /// </summary>
        public float duangTime = 0.08f;
        /// <summary>
        /// With fallingTime and tempWaitTime, this sets when Falling plays the landing effect:
        /// fallingTime - tempOffesetTime - downTime, which is 0.8 - 0.3 - 0 = 0.5 s by default.
        /// </summary>
        public float tempOffesetTime = 0.3f;
        public float tempWaitTime = 1.7f;
        public float fallingTime = 0.8f;

        /// <summary>
        /// Set when the vertical scale of the bounce returns to 1; Falling waits for it on birds
        /// and then clears it.
        /// </summary>
        private bool _isDuanOver;
        /// <summary>
        /// Randomised in Init and negated at the start of each ShakeMove pass, so the bob
        /// alternates direction.
        /// </summary>
        private float _randomDis;
        private float _randomTime;
        /// <summary>
        /// Parent's local position captured in Init; ReStartCor and the end of Falling restore it.
        /// </summary>
        private Vector3 _oriParentPos;
        private Transform _parentTrans;
        private Transform _thisTrans;
        /// <summary>
        /// ID of the newest ShakeMove pass, kept so that Falling and ReStartCor can cancel the
        /// loop.
        /// </summary>
        private CoroutineID _shakeCor;
        private Animator _anim;
        private Action<Dawn_ObstacleController,bool,Transform> _clickCallBack;
        private Action<Transform> _timePassesCallBack;
        private Action _thunderCallBack;
        public ObstacleType type;

        protected Dawn_ObstacleController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Name checks choose which child effects to look up; an obstacle whose name carries the
        /// end marker gets a shorter falling offset of 0.2.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            if(this.transform.name.Contains("终点"))
            {
                tempOffesetTime = 0.2f;
            }
            // The tap handler fires on press-down, not on release.
            GesturesExtension.OnDown(this.gameObject, OnPointerClick);
            if (this.gameObject.name.Contains("雷云"))
            {
                ThunderCloundEffect = BaseView.FindObject("雷云默认特效", transform);
                ThunderCloundEffect.GetComponent<EffectHolder>().Play();
                ThunderEffect = BaseView.FindObject("电击消失特效", transform);
            }
            if (this.gameObject.name.Contains("小鸟"))
            {
                birdEffect = new List<EffectHolder>();
                EffectHolder[] effectHolders = transform.GetComponentsInChildren<EffectHolder>();
                for (int i = 0; i < effectHolders.Length; i++)
                {
                     birdEffect.Add(effectHolders[i]);
                }
            }
        }

        /// <summary>
        /// Transforms and the start position are cached before Show, because Show's tween
        /// completion starts ShakeMove, which reads _parentTrans.
        /// </summary>
        public void Init(int typeNum, Action<Dawn_ObstacleController, bool,Transform> clickCallBack,Action<Transform> timePassesCallBack,Action thunderCallBack)
        {
            _thisTrans = this.transform;
            _parentTrans = this.transform.parent;
            _oriParentPos = _parentTrans.localPosition;

            _randomTime = UnityEngine.Random.Range(1.8f, 2.2f);
            _randomDis = UnityEngine.Random.Range(0.1f, 0.15f);

            // The Animator on the first child is frozen at speed 0 until PlayTrampled sets it
            // running.
            _anim = this.transform.GetChild(0).GetComponent<Animator>();
            if (null != _anim)
            {
                _anim.speed = 0;
            }

            SetData(typeNum);

            Show();

            _clickCallBack = clickCallBack;
            _timePassesCallBack = timePassesCallBack;
            _thunderCallBack = thunderCallBack;
        }

        /// <summary>
        /// Scales from 0 to 1 over 0.3 s. On completion it clears every coroutine on RefSObject
        /// before starting the shake, so only one shake loop is alive.
        /// </summary>
        public void Show()
        {
            this.gameObject.SetActive(true);
            this.transform.localScale = Vector3.zero;
            this.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
            {
                ILRSTunnel.CurrentScene.Coroutine.RemoveAll(this.RefSObject);
                _shakeCor = this.RefSObject.StartCor( ShakeMove());
            });
        }

        /// <summary>
        /// Each pass tweens the parent's Y by _randomDis over _randomTime, waits, then starts a
        /// fresh pass and stores its ID. With distance 0.12 and time 2.0, the parent moves -0.12
        /// and then +0.12 in turn around its start. ThunderClound only switches its effect on, and
        /// Bird has no case, so neither moves.
        /// </summary>
        IEnumerator ShakeMove()
        {
            _randomDis = -_randomDis;
            switch (type)
            {
                case ObstacleType.ThunderClound:
                    if (null != ThunderCloundEffect)
                    {
                        ThunderCloundEffect.SetActive(true);
                    }
                    break;
                case ObstacleType.Clound:
                    _parentTrans.DOLocalMoveY(_parentTrans.localPosition.y + _randomDis, _randomTime).SetEase(Ease.Linear).SetLink(gameObject);
                    yield return Coro.Wait(_randomTime);
                    _shakeCor = this.RefSObject.StartCor( ShakeMove());
                    break;
                case ObstacleType.BirdNest:
                    _parentTrans.DOLocalMoveY(_parentTrans.localPosition.y + _randomDis, _randomTime).SetEase(Ease.Linear).SetLink(gameObject);
                    yield return Coro.Wait(_randomTime);
                    _shakeCor = this.RefSObject.StartCor( ShakeMove());
                    break;
                case ObstacleType.RainbowClound:
                    _parentTrans.DOLocalMoveY(_parentTrans.localPosition.y + _randomDis, _randomTime).SetEase(Ease.Linear).SetLink(gameObject);
                    yield return Coro.Wait(_randomTime);
                    _shakeCor = this.RefSObject.StartCor( ShakeMove());
                    break;
            }
        }

        public void OnPointerClick()
        {
            // The remote-control cursor is hidden on every tap, even when clicks are disabled.
            global::Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            if(canClick)
            {   
                // True for Bird and BirdNest; every other type reports false.
                bool isClickBird = false;
                switch (type)
                {
                    case ObstacleType.Bird:
                        isClickBird = true;
                        break;
                    case ObstacleType.BirdNest:
                        isClickBird = true;
                        break;
                    case ObstacleType.ThunderClound:
                        break;
                    case ObstacleType.Clound:
                        break;
                    case ObstacleType.RainbowClound:
                        break;
                   
                }
                        _clickCallBack?.Invoke(this, isClickBird, _parentTrans);
            }
        }

        /// <summary>
        /// Kills running tweens and snaps the parent back before cancelling the old shake pass and
        /// starting a new one from the original position.
        /// </summary>
        public void ReStartCor()
        {
            _parentTrans?.DOKill();
            _parentTrans.localPosition = _oriParentPos;
            if (null != _shakeCor)
            {
                ChineseCharacterUtility.RemoveCor(_shakeCor);
            }
            _shakeCor = this.RefSObject.StartCor( ShakeMove());
        }

        /// <summary>
        /// Removes every coroutine on RefSObject, including any countdown or falling sequence, not
        /// only the shake loop.
        /// </summary>
        public void StopAllCoroutines()
        {
             ILRSTunnel.CurrentScene.Coroutine.RemoveAll(this.RefSObject);
        }

        /// <summary>
        /// Clound only plays a sound after 0.5 s, and RainbowClound does nothing; neither calls the
        /// time-passes callback.
        /// </summary>
        public void CountDown()
        {
            switch (type)
            {
                case ObstacleType.ThunderClound:
                    this.RefSObject.StartCor( ThunderCloudTimePasses());
                    break;
                case ObstacleType.Clound:
                    this.RefSObject.Invoke(() =>
                    {
                        Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07901.ogg");
                    }, 0.5f);
                    break;
                case ObstacleType.Bird:
                    this.RefSObject.StartCor( BirdTimePasses());
                    break;
                case ObstacleType.BirdNest:
                    this.RefSObject.StartCor( BirdNestTimePasses());
                    break;
                case ObstacleType.RainbowClound:       
                    break;
            }
        }

        /// <summary>
        /// Timeline: at 0.5 s it plays the sound and strike effect and fires the thunder callback.
        /// At 1.3 s it shrinks the obstacle over 0.2 s. At 1.5 s it destroys the idle effect and
        /// reports the parent. The strike effect stops at 1.5 s and is hidden at 2.5 s.
        /// </summary>
        IEnumerator ThunderCloudTimePasses()
        {
            yield return Coro.Wait(0.5f);
            //放雷电音效
            Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07904.ogg");

            ThunderEffect.GetComponent<EffectHolder>().Play();
            this.RefSObject.StartCor( WaitToSetEffectFalse(ThunderEffect, 1f, true));
            _thunderCallBack?.Invoke();
            yield return Coro.Wait(0.8f);
            _thisTrans.DOScale(0, 0.2f).SetLink(gameObject);
            yield return Coro.Wait(0.2f);
            UnityEngine.Object.Destroy(ThunderCloundEffect);
            _timePassesCallBack?.Invoke(_parentTrans);
        }

        /// <summary>
        /// The effects stop 0.96 s after they start. Falling starts 0.16 s in, which matches one
        /// full bounce at the default duangTime, and it still waits for _isDuanOver.
        /// </summary>
        IEnumerator BirdTimePasses()
        {
            yield return Coro.Wait(0.5f);
            //放小鸟音效
            Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07903.ogg");
            for (int i =0;i < birdEffect.Count;i++)
            {
                birdEffect[i].Play();
            }
            PlayTrampled();
            this.RefSObject.StartCor( WaitToSetOffBirdEffect());
            yield return Coro.Wait(0.16f);
            this.RefSObject.StartCor( Falling(PauseTrampled));
        }

        IEnumerator WaitToSetOffBirdEffect()
        {
            yield return Coro.Wait(0.96f);
            for (int i = 0; i < birdEffect.Count; i++)
            {
                 birdEffect[i].Stop();
            }
        }

        /// <summary>
        /// The first child is hidden while the nest falls and is reactivated through Falling's
        /// action once the fall ends.
        /// </summary>
        IEnumerator BirdNestTimePasses()
        {
            yield return Coro.Wait(0.5f);
            BirdNestEffect.SetActive(true);
            this.RefSObject.StartCor( WaitToSetEffectFalse(BirdNestEffect, 0.5f));
            this.transform.GetChild(0).gameObject.SetActive(false);
            this.RefSObject.StartCor( Falling(()=>{this.transform.GetChild(0).gameObject.SetActive(true);}));
        }

        /// <summary>
        /// Cancels the shake first so it cannot fight the drop tween. Only birds wait frame by
        /// frame for the bounce to finish.
        /// </summary>
        IEnumerator Falling(Action action)
        {
            if (null != _shakeCor)
            {
                ChineseCharacterUtility.RemoveCor(_shakeCor);
            }
            while (!_isDuanOver && type == ObstacleType.Bird)
            {
                yield return new WaitForEndOfFrame();
            }
            _isDuanOver = false;
            _parentTrans?.DOKill();
            //隐藏落到地板上
            Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07905.ogg");
            float downTime = 0;
            // A parent at or below 0.42 plays the landing effect earlier and waits longer by the
            // same 0.35 s. At y = 0.3 the effect plays at 0.15 s and the obstacle hides at 2.2 s;
            // above 0.42 these times are 0.5 s and 2.2 s, so the total stays the same.
            if (_parentTrans.localPosition.y <= 0.42f)
            {
                downTime = 0.35f;

            }
            _parentTrans.DOLocalMoveY(-1.65f, fallingTime).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(fallingTime - tempOffesetTime- downTime);

            // The effect is placed at the parent's world X but at a fixed height of 0.1.
            FallingEffect.transform.position = new Vector3(_parentTrans.position.x, 0.1f, 0f);
            FallingEffect.GetComponent<EffectHolder>().Play();
            this.RefSObject.StartCor(WaitToSetEffectFalse(FallingEffect, 0.5f));
            yield return Coro.Wait(tempWaitTime+ downTime);
            // The callback receives the parent while it is still at its fallen position; the
            // parent is moved back only afterwards.
            _thisTrans.localScale = Vector3.zero;
            action?.Invoke();
            _timePassesCallBack?.Invoke(_parentTrans);
            _parentTrans.localPosition = _oriParentPos;
        }

        /// <summary>
        /// Stops the effect after time seconds. With isHide set, it also deactivates the effect one
        /// second later.
        /// </summary>
        IEnumerator WaitToSetEffectFalse(GameObject effect, float time,bool isHide = false)
        {
            yield return Coro.Wait(time);
            effect.GetComponent<EffectHolder>()?.Stop();
            if (isHide)
            {
                yield return Coro.Wait(1);
                effect.SetActive(false);
            }

        }

        /// <summary>
        /// BirdNest has no case, so it does not bounce, but the callback is still invoked with its
        /// type. Bird changes the layer on its own transform, and the other types change it on the
        /// parent.
        /// </summary>
        public void Duang(Action<ObstacleType> callBack)
        {
            switch (type)
            {
                case ObstacleType.ThunderClound:
                    SetLayer();
                    CheckTypeToDuang();
                    break;
                case ObstacleType.Clound:
                    SetLayer();
                    CheckTypeToDuang();
                    break;
                case ObstacleType.Bird:
                    SetLayerToDefault();
                    CheckTypeToDuang();
                    break;
                case ObstacleType.RainbowClound:
                    SetLayer();
                    CheckTypeToDuang();
                    break;
            }
            callBack?.Invoke(type);
        }

        void SetLayer()
        {
            ChineseCharacterUtility.ChangeLayer(_parentTrans.transform, 12);
        }

        void SetLayerToDefault()
        {
            ChineseCharacterUtility.ChangeLayer( _thisTrans.transform, 0);
        }


        /// <summary>
        /// Runs three tween chains in parallel, each lasting 2 × duangTime: a 0.2 drop and return,
        /// a Y squash to 0.8 and back, and an X stretch to 1.2 and back. Only the Y-scale chain
        /// sets _isDuanOver.
        /// </summary>
        void CheckTypeToDuang()
        {
            _parentTrans.DOLocalMoveY(_parentTrans.localPosition.y -0.2f, duangTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => 
            {
                // The return target is read when the drop completes, so it is relative to where
                // the drop actually ended.
                _parentTrans.DOLocalMoveY(_parentTrans.localPosition.y + 0.2f, duangTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => 
                {
                });
            });
            _parentTrans.DOScaleY(0.8f, duangTime).SetLink(gameObject).OnComplete(() =>
            {
                _parentTrans.DOScaleY(1f, duangTime).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
                {
                    _isDuanOver = true;
                });
            });
            _parentTrans.DOScaleX(1.2f, duangTime).SetLink(gameObject).OnComplete(() =>
            {
                _parentTrans.DOScaleX(1f, duangTime).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
                {
                });
            });
        }

        /// <summary>
        /// Any value outside 0 to 4 leaves type unchanged.
        /// </summary>
        void SetData(int typeNum)
        {
            switch (typeNum)
            {
                case 0:
                    type = ObstacleType.Clound;
                    break;
                case 1:
                    type = ObstacleType.BirdNest;
                    break;
                case 2:
                    type = ObstacleType.ThunderClound;
                    break;
                case 3:
                    type = ObstacleType.Bird;
                    break;
                case 4:
                    type = ObstacleType.RainbowClound;
                    break;
            }
        }

        void PlayTrampled()
        {
            _anim.speed = 1;
        }

        void PauseTrampled()
        {
            _anim.Play("", 0);
            _anim.speed = 0;
        }

        /// <summary>
        /// Looks the effect up globally by name on each call, plays it, and deactivates it 2
        /// seconds later.
        /// </summary>
        public void ShowOverEffect()
        {
            OverEffect = GameObject.Find("到达终点特效");
            OverEffect.GetComponent<EffectHolder>().Play();
            this.RefSObject.Invoke(() =>
            {
                OverEffect.SetActive(false);
            }, 2);
        }
    }
}
