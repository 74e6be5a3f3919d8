/*
 * Drives the gift-box character in the bridge-building gift game. It moves the box into view,
 * fires Animator triggers, plays sounds and a scare particle effect, and hops the box forward for
 * each bridge step before opening it at the end. Initialize caches the Animator, shadow, scare
 * effect and start position. InitGiftCharacter must then supply the proxy and set up
 * boxCommonBase, because every later delay is taken from the proxy's clip lengths. MoveToNextPos
 * chooses between an ordinary hop (GiftMove) and the final show (GiftLastShow), which hands off to
 * the shared gift-box widget.
 */
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class BBGiftCharacterWidget : BaseWidget
    {
        #region 初始化

        protected BBGiftCharacterWidget(Transform transform) : base(transform)
        {
        }


        protected override void InitFinder()
        {
            base.InitFinder();
            // This GiftBoxCommonShowWidget is exposed as CommonPartRef_Widget. InitGiftCharacter
            // adds a second one on the same transform as boxCommonBase, and that second one is the
            // widget initialised and shown later.
            CommonPartRef = BaseView.FindObject("GiftBox_公共部分",transform);
            CommonPartRef_Widget = AddWidget<GiftBoxCommonShowWidget>(CommonPartRef.transform);
            ThinkBoxPos = BaseView.FindObject("ThinkBoxPos",transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _giftTF = transform;
            // The first child holds the Animator. The shadow, and every rotation and slide of the
            // character, act on this child, while the appear move and the jumps act on the root.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _shadowTf = _anim.transform.Find("影子");
            _anim.transform.localEulerAngles = Vector3.zero;
            // GiftBoxAppear tweens the box down to here, four units below its placed local
            // position; a box placed at y = 6 ends at y = 2.
            _oriPos = _giftTF.localPosition - Vector3.up * 4;
            // Child index 3 is taken as the scare effect, so the hierarchy order matters.
            _scareEF = transform.GetChild(3).gameObject;
        }

        /// <summary>
        /// Must run after Initialize and before any movement call. It sets _proxy, which every
        /// clip-length lookup uses, and _scarePS, which IsPayScareEF needs when showing.
        /// </summary>
        public void InitGiftCharacter(OpenGiftProxy proxy, Camera upUiCam,System.Action showGiftOverShow)
        {
            this._proxy = proxy;
            boxCommonBase = AddWidget<GiftBoxCommonShowWidget>(CommonPartRef.transform);
            boxCommonBase.InitGiftBox(proxy,upUiCam,showGiftOverShow);

            _scarePS = _scareEF.GetComponent<ParticleSystem>();
            IsPayScareEF(false);
        }

        #endregion
        /// <summary>
        /// Restarts the particles only when showing; hiding just deactivates the object.
        /// </summary>
        void IsPayScareEF(bool isShow = false)
        {
            _scareEF.SetActive(isShow);
            if(isShow)
                _scarePS.Play();
        }

        #region 盒子状态

        public void GiftBoxAppear(System.Action action)
        {
            (_giftTF).DOLocalMove(_oriPos,0.5f).OnComplete(()=>{
            Facade.SendNotification("opengiftbuildbridgecmds_change_shadowref_parent",this.transform);
            SetBoolAnim("Naughty");
                _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01044.ogg", Token);
                // action runs after the full length of the naughty clip, and then the character
                // returns to Idle.
                ChineseCharacterUtility.Invoke(() =>
                {
                     action?.Invoke();
                     SetBoolAnim("Idle");
                },_proxy.GetClipLengthByName("吞吞怪_开礼物6_调皮表演", _anim));
            }).SetLink(_giftTF.gameObject);
        }
        
        public Vector3 GetThinkBoxPos()
        {
            return ThinkBoxPos.transform.position;
        }
        private OpenGiftProxy _proxy;
        private GameObject _scareEF;
        private ParticleSystem _scarePS;
        private Animator _anim;
        private Vector3 _oriPos;
        private Transform _shadowTf;
        private Transform _giftTF;
        private int _jumpIndex;
        public GiftBoxCommonShowWidget boxCommonBase;
        /// <summary>
        /// Despite the name, this fires a trigger; the six bool parameters are cleared first.
        /// </summary>
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetTrigger(animName);
        }

        private void ResetAnim()
        {
            _anim.SetBool("Idle",false);
            _anim.SetBool("Scare",false);
            _anim.SetBool("Jump",false);
            _anim.SetBool("Open",false);
            _anim.SetBool("Naughty",false);
            _anim.SetBool("Close",false);
        }

        /// <summary>
        /// Waits time seconds before acting: 1.5 by default, plus 0.3 on the last step, so 1.8. It
        /// then either hops forward or, when isEnd, plays the final opening.
        /// </summary>
        public void MoveToNextPos(bool isEnd, BridgeType bridgeType, TweenCallback callback = null, float time = 1.5f)
        {
            if (isEnd)
                time += 0.3f;
            // These are the left values: a 15° tilt about Y and a slide of -0.2. 右 flips both, to
            // -15° and 0.2. moveX is used only by GiftLastShow.
            float angel = 15, moveX = -0.2f;
            ChineseCharacterUtility.Invoke(()=>{
                switch (bridgeType)
                {
                    case BridgeType.右:
                    case BridgeType.左:
                    // Any BridgeType other than 中 and 右 takes the 左 values and turns in 0.2 s
                    // before moving on. GiftLastShow, however, slides only for 左 and 右.
                    default:
                        if (bridgeType == BridgeType.右)
                        {
                            moveX = -moveX;
                            angel = -angel;
                        }
                        (_anim.transform).DOLocalRotate(Vector3.up * angel, 0.2f).OnComplete(() =>
                        {
                            if (!isEnd)
                                GiftMove(callback);
                            else
                                GiftLastShow(bridgeType, moveX);
                        }).SetLink(_anim.transform.gameObject);
                        break;
                    case BridgeType.中:
                        if (!isEnd)
                            GiftMove(callback);
                        else
                            GiftLastShow(bridgeType, moveX);
                        break;
                }
            }, time);
        }

        void GiftMove(TweenCallback callback)
        {
            SetBoolAnim("Scare");
                _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01112.ogg", Token);
            IsPayScareEF(true);
            var time = _proxy.GetClipLengthByName("吞吞怪_开礼物3_惊吓", _anim);
            // callback fires 0.45 s before the scare clip ends; for a 1.2 s clip that is at 0.75
            // s.
            ChineseCharacterUtility.Invoke(() => { callback?.Invoke(); }, time - 0.45f);
            ChineseCharacterUtility.Invoke(()=>{
                (_anim.transform).DOLocalRotate( new Vector3(0, 180, 0), 0.36f).OnComplete(()=>{
                    PlayJumpAudioEffect();
                    SetBoolAnim("Jump");
                    Vector3 endPos = _giftTF.localPosition;
                    // Each hop moves the box 4.8 units along local z, with a jump height of 1, one
                    // bounce and a 1 s duration. The shadow shrinks to nothing during the jump and
                    // grows back to 1.4 on landing.
                    endPos.z += 4.8f;
                    _shadowTf.DOScale(Vector3.zero, 0.2f).SetLink(_shadowTf.gameObject);
                    _giftTF.DOLocalJump(endPos, 1, 1, 1).OnComplete(() =>
                    {
                        SetBoolAnim("Idle");
                        _shadowTf.DOScale(Vector3.one * 1.4f, 0.36f).SetLink(_shadowTf.gameObject);
                        _anim.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.36f).SetRelative(true).SetLink(_anim.gameObject);
                    }).SetLink(_giftTF.gameObject);
                }).SetLink(_anim.gameObject);
            }, time);
        }
        
        void GiftLastShow(BridgeType bridgeType,float moveX)
        {
            SetBoolAnim("Scare");
                _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01112.ogg", Token);
            IsPayScareEF(true);
            // This wait covers the panic clip plus the open clip, and 0.5 s is added when it is
            // used.
            var time = _proxy.GetClipLengthByName("吞吞怪_开礼物5_惊慌", _anim) + _proxy.GetClipLengthByName("吞吞怪_开礼物3_打开", _anim);
            // Sequence: wait for the scare clip, then open and shift the character. After the
            // panic and open clips plus 0.5 s, show the shared gift box, and 0.2 s later play the
            // common sound.
            DOTween.Sequence().AppendInterval(_proxy.GetClipLengthByName("吞吞怪_开礼物3_惊吓", _anim))
                .AppendCallback(() =>
                {
                     _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01042.ogg", Token);
                    SetBoolAnim("Open");
                    switch (bridgeType)
                    {
                        case BridgeType.右:
                        case BridgeType.左:
                            (_anim.transform).DOLocalMoveX(moveX, 0.2f).OnComplete(() =>
                            {
                                // After the side slide, CommonPartRef is moved to the character's
                                // new world position so the shared part lines up with it.
                                CommonPartRef.transform.position = _anim.transform.position;
                            }).SetLink(_anim.gameObject);
                            break;
                        case BridgeType.中:
                            (_anim.transform).DOLocalMoveZ(-0.1f, 0.2f).SetLink(_anim.gameObject);
                            break;
                    }
                }).AppendInterval(time + 0.5f).AppendCallback(() =>
                {
                    boxCommonBase.PrepareAndShowGiftBox(0.5f,0f);
                }).AppendInterval(0.2f).AppendCallback(() =>
                {
                    _ = Sound.PlayAsync("opengiftcommon.seg/audio/sound/sfxcggg01030.ogg", Token);
                }).SetLink(_anim.gameObject).SetLink(boxCommonBase.gameObject).SetLink(CommonPartRef);
        }

        #endregion
        
        /// <summary>
        /// Returns the same fixed 0.77 s after which it switches back to Idle, so callers can wait
        /// the same time.
        /// </summary>
        public float CloseGiftBox()
        {
            SetBoolAnim("Close");
            ChineseCharacterUtility.Invoke(() =>
            {
                SetBoolAnim("Idle");
            }, 0.77f);
            return 0.77f;
        }
        
        /// <summary>
        /// Plays the three jump sounds in order for the first three hops. _jumpIndex keeps counting
        /// and nothing in this class resets it, so from the fourth hop on no sound plays.
        /// </summary>
        public void PlayJumpAudioEffect()
        {
            switch (_jumpIndex)
            {
                case 0:
                    _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01037.ogg", Token);
                    break;
                case 1:
                    _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01038.ogg", Token);
                    break;
                case 2:
                    _ = Sound.PlayAsync("opengiftbuildbridge.seg/audio/sound/sfxcggg01039.ogg", Token);
                    break;
            }
            _jumpIndex += 1;
        }

        public GameObject CommonPartRef { get; private set; }
        public GiftBoxCommonShowWidget CommonPartRef_Widget { get; private set; }
        public GameObject ThinkBoxPos { get; private set; }
    }
}
