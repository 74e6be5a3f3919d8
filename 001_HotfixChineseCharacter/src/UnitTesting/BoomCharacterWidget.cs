/*
 * A bomb variant of the character widget. Up parents it to a hole transform and raises it from
 * local Y -1 to 0. When the rise ends, clicking is enabled and SetHide is started with the stay
 * time. A click while clickable hides the bomb prop, replays the explosion holders, shakes the
 * camera given to InitCamera, plays a sound, schedules the hide after 2 seconds and reports false
 * to the click callback. Down sinks the widget and hands the hole back through the add-hole
 * callback. PlayBoomEffect shakes _cameraTf, so InitCamera is expected before the first click.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class BoomCharacterWidget : CharacterWidget
    {
        public UnityEngine.GameObject Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__zha_dan { get; private set; }
        public UnityEngine.GameObject Tong_yong_zha_dan_bao_zha01 { get; private set; }
        
        /// <summary>
        /// Per-axis shake strength for the camera shake; the z strength is lower than x and y.
        /// </summary>
        Vector3 _vibratoVector;
        UnityEngine.Transform _cameraTf;
        
        protected override void Initialize()
        {
            base.Initialize();
            _vibratoVector = new Vector3(1.08f, 1.08f, 0.6f);
            // The inherited prop field now points at the bomb object, so Up and OnPointerDown
            // toggle it through _propObj.
            _propObj = Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__zha_dan;
        }

        protected override void OnPointerDown()
        {
            if (!_isCanClick)
            {
                return;
            }

            // Cleared first so further taps during the explosion do nothing; only the rise in Up
            // sets it true again.
            _isCanClick = false;
            // Drops any pending hit coroutine held by the base class, if a current scene exists.
            if (_hitCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hitCor);
            }
            _propObj.SetActive(false);
            PlayBoomEffect();
            Audio.Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs046.ogg");
            // Replaces the hide that Up queued with _stayTime, so Down runs 2 seconds after the
            // tap.
            SetHide(2f);
            _clickCallback?.Invoke(false, this);
        }

        public void InitCamera(UnityEngine.Transform cameraTf)
        {
            _cameraTf = cameraTf;
        }

        void PlayBoomEffect()
        {
            // Hidden first and then shown, so the explosion holders start from a hidden state on
            // every explosion.
            App.Main.EffectManager.HideHolders(Tong_yong_zha_dan_bao_zha01.name, Tong_yong_zha_dan_bao_zha01);
            App.Main.EffectManager.ShowHolders(Tong_yong_zha_dan_bao_zha01.name, Tong_yong_zha_dan_bao_zha01);
            // Shakes the camera for 0.4 s; SetLink ties the tween to the camera object so it is
            // killed if that object is destroyed.
            _cameraTf.DOShakePosition(0.4f, _vibratoVector).SetLink(_cameraTf.gameObject);
            
        }
        
        public override void Up(UnityEngine.Transform tf)
        {
            base.Up(tf);
            // Clears any explosion left over from the previous round before the bomb reappears.
            App.Main.EffectManager.HideHolders(Tong_yong_zha_dan_bao_zha01.name, Tong_yong_zha_dan_bao_zha01);
            _propObj.SetActive(true);
            transform.SetParent(tf);
            // A zero-duration tween snaps local Y to -1 under the new parent, which is the start
            // point of the rise.
            transform.DOLocalMoveY(-1f, 0f).SetLink(gameObject);
            // Clicking stays off until the 0.3 s OutBack rise completes; only then does the hide
            // timer start, using the value from SetWaitTime.
            transform.DOLocalMoveY(0f, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                _isCanClick = true;
                SetHide(_stayTime);
            }).SetLink(gameObject);
        }
        
        public override void Down(System.Action callback = null)
        {
            // With SetDownSwitch(false), Down returns at once, and that includes the call
            // scheduled by SetHide.
            if (!_isCanDown)
            {
                return;
            }
        
            _isCanClick = false;
            _upTween?.Kill();
            _downTween?.Kill();
            if (_hideCor != null)
            {
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCor);
            }
            _grimaceTween?.Kill();
            // Kills every remaining tween on the transform, such as an unfinished rise, so it
            // cannot fight the sink.
            transform.DOKill();
            // Sinks to local Y -0.7 over 0.5 s. Only when the sink finishes is the widget freed,
            // the hole returned once and cleared, and the object deactivated before the caller's
            // callback runs.
            transform.DOLocalMoveY(-0.7f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    _isUse = false;
                    if (_holeTf != null)
                    {
                        _addHoleCallback?.Invoke(_holeTf);
                        _holeTf = null;
                    }
                    gameObject.SetActive(false);
                    callback?.Invoke();
                }).SetLink(gameObject);
        }        
        protected BoomCharacterWidget(UnityEngine.Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Finds the bomb prop and the explosion effect as children of this transform, by exact
            // name.
            Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__zha_dan = FindObject("汉字主版本-测试—抓地精场景-炸弹", transform);
            Tong_yong_zha_dan_bao_zha01 = FindObject("通用炸弹爆炸01", transform);

        }
    }
}
