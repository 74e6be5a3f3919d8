/*
 * Controls one piggy bank, whether a pooled small one or the single big one. Init sets the owner's
 * callbacks and the off-screen limit for its size. Show parents it under the moving parent and
 * pops it in. Update reports when it has scrolled out or reached a set x. PlayGetHit moves the
 * shared character effect to this pig, plays the hit animation, raises the coin and sends the
 * pronunciation notification. PlayExplode is for the big pig's ending. ResetItem puts the pig back
 * under the pool parent in its idle state.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5143
{
    using App.Main;
    using DG.Tweening;
    using System;
    using UnityEngine;
    
    /// <summary>
    /// 储钱罐的碰撞体不走动画
    /// </summary>
    public class PiggyBankItem : ItemInPoolBaseWidget
    {
        public Animator Anim { get; private set; }//动画组件
        public Transform Coin { get; private set; }//金币parent
        public Collider  Coll { get; private set; }//碰撞组件
        public GameObject CoinEffect { get; private set; }//金币特效
        public GameObject ExplodeEffect { get; private set; }//大猪爆炸特效
        private bool _isBigPiggy;//是否是大储钱罐
        private GameObject _characterEffect;//汉字特效
        private Transform _oriParent;//原来的父物体
        /// <summary>
        /// -6.5 for small pigs and -6 for the big one. While showing, Update calls _onOut on every
        /// frame the x is below this limit, until ResetItem clears _isShowing.
        /// </summary>
        private float _xOutLimit;//出屏幕的x坐标
        /// <summary>
        /// Added to the Show position; only the big pig gets a y shift, of -0.07.
        /// </summary>
        private Vector3 _setPositionOffset;//设置位置的偏移
        private bool _isShowing;//是否显示中
        private Vector3 _oriCoinPos;
        private Action<PiggyBankItem> _onOut;
        private Action _onInPosition;
        private float _inPositionX;
        /// <summary>
        /// The in-position callback fires once, on the first showing frame with x at or below
        /// _inPositionX, and this flag is then cleared.
        /// </summary>
        private bool _isCheckInPosition;

        protected PiggyBankItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@小猪储钱罐_NOani_0", transform).GetComponent<Animator>();
            Coin = BaseView.FindObject("汉字新字教学@小猪储钱罐_NOani_0/28课-小猪储钱罐_1/28课-小猪储钱罐_2/28课-小猪储钱罐_3/硬币", transform).transform;
            Coll = gameObject.GetComponent<Collider>();
            // Only the object with the big pig's name looks up the effects. On other pigs
            // CoinEffect and ExplodeEffect stay null, which ResetItem and PlayExplode check for.
            if (transform.name == "大储钱罐")//大储钱罐才有特效
            {
                CoinEffect = BaseView.FindObject("爆金币特效/金币喷洒效果", transform);
                ExplodeEffect = BaseView.FindObject("大猪消失效果", transform);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The coin's starting local position is saved so hits and resets can put it back.
            _oriCoinPos = Coin.localPosition;
            gameObject.HandleUpdateEvent(Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if(null==gameObject)return;
            gameObject.UnHandleUpdateEvent(Update);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="characterEffect"></param>
        /// <param name="onOut"></param>
        /// <param name="parent"></param>
        /// <param name="isbigPiggy"></param>
        public void Init(GameObject characterEffect,Action<PiggyBankItem> onOut,Transform parent, bool isbigPiggy = false)
        {
            // Parent that ResetItem returns the item to.
            _oriParent = parent;
            _isBigPiggy = isbigPiggy;
            _setPositionOffset = Vector3.zero;
            if (isbigPiggy)
            {
                _xOutLimit = -6f;
                _setPositionOffset.y = -0.07f;
            }
            else
            {
                _xOutLimit = -6.5f;
            }
            _characterEffect = characterEffect;
            // Init must run before Show, since Update invokes _onOut without a null check.
            _onOut = onOut;
        }

        /// <summary>
        /// 设置到位回调
        /// </summary>
        /// <param name="x"></param>
        /// <param name="onInPosition"></param>
        public void SetInPositionCallback(float x, Action onInPosition)
        {
            _inPositionX = x;
            _onInPosition = onInPosition;
            _isCheckInPosition = true;
        }

        /// <summary>
        /// 重置物体
        /// </summary>
        public override void ResetItem()
        {
            transform.SetParent(_oriParent);//返回父物体
            transform.localPosition = Vector3.zero;//返回坐标
            PlayIdle();//播放闲置
            Coin.localPosition = _oriCoinPos;//初始化金币组件
            if (CoinEffect != null)
            {
                EffectManager.HideHolders(CoinEffect.name, CoinEffect);//金币效果
            }
            _isShowing = false;
            base.ResetItem();
        }

        /// <summary>
        /// 显示物体
        /// </summary>
        public void Show(Vector3 position, Transform parent)
        {
            transform.SetParent(parent);
            transform.position = position + _setPositionOffset;
            // From() makes this a grow from scale 0 up to the current scale over 0.3 s.
            transform.DOScale(0, 0.3f).SetLink(gameObject).From();
            PlayIdle();
            // Re-enabled because PlayGetHit turns a small pig's collider off and pooled items are
            // reused.
            Coll.enabled = true;
            _isShowing = true;
        }

        /// <summary>
        /// 播放闲置
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        /// <summary>
        /// 播放被击
        /// </summary>
        public void PlayGetHit()
        {
            // One effect is shared by all pigs. It is hidden, moved beside this pig (1.3 units
            // right for the big pig, 0.4 for small ones) and then shown again.
            _characterEffect.SetActive(false);
            if (_isBigPiggy)
            {
                _characterEffect.transform.position = transform.position + new Vector3(1.3f, 0.18f, 0);
            }
            else
            {
                _characterEffect.transform.position = transform.position + new Vector3(0.4f, 0.18f, 0);
                //小储钱罐要晃动不能被碰撞
                Coll.enabled = false;
                transform.DOBlendableMoveBy(Vector3.up * 0.5f, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).SetLink(gameObject);
            }
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Anim.SetTrigger("Play");
            //动金币
            Coin.DOKill(true);
            Coin.localPosition = _oriCoinPos;//初始化坐标
            Coin.DOBlendableMoveBy(Vector3.up * 1f, 0.5f).SetEase(Ease.OutBack).SetLink(Coin.gameObject);
            Audio.Sound.Play("z_0x5143.seg/audio/sound/sfxcgxzyuan10101.ogg");
        }

        /// <summary>
        /// 播放爆炸效果
        /// </summary>
        public void PlayExplode()
        {
            if (ExplodeEffect != null)
            {
                EffectManager.HideHolders(ExplodeEffect.name, ExplodeEffect);//爆炸效果
                EffectManager.ShowHolders(ExplodeEffect.name, ExplodeEffect);//爆炸效果
            }
            if (CoinEffect != null)
            {
                Audio.Sound.Play("z_0x5143.seg/audio/sound/sfxcgxzyuan10105.ogg");
                EffectManager.HideHolders(CoinEffect.name, CoinEffect);//金币效果
                EffectManager.ShowHolders(CoinEffect.name, CoinEffect);//金币效果
            }
            // The collider and animated model are switched off, leaving only the effects.
            Coll.enabled = false;//禁用碰撞
            Anim.gameObject.SetActive(false);//隐藏动画层
        }

        private void Update()
        {
            if (_isShowing)
            {
                if (transform.position.x < _xOutLimit)
                {
                    _onOut.Invoke(this);
                }
                if (_isCheckInPosition && transform.position.x <= _inPositionX)
                {
                    _onInPosition.Invoke();
                    _isCheckInPosition = false;
                }
            }
        }
    }
}
