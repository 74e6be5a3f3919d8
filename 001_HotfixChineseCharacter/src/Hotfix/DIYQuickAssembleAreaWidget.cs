/*
 * Drives the quick-assemble area's guide character and its lift platform: the guide scales in and
 * out, plays talk, take-out and take-back animations timed to audio, and the platform rises with
 * the car on it. Coroutines run on the scene area "DIYWorkShopArea", which PlayGuideTalk,
 * PlayEndTalk or PlayTakeOut look up on first use and cache in _area. PlayTakeBack uses that cache
 * without looking it up, so one of those calls must come first. _isTakingOut links TakeOut and
 * TakeBack: TakeOut waits while it is set and sets it after its trigger, and TakeBack clears it.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// DIYQuickAssembleAreaWidget
    /// </summary>
    public partial class DIYQuickAssembleAreaWidget : DIYAreaBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/quickassemble/diyquickassemblearea.prefab";
        public Transform guiderTrans;
        public Transform showPoint;
        public Transform liftPlatformTrans;
        public GameObject liftEffect;
        private Animator _guiderAnim;

        private bool _isTakingOut = false;
        private SArea _area;
        
        

        protected override void Initialize()
        {
            base.Initialize();
            _isTakingOut = false;
            // The Animator sits on the guide's first child, so the guide needs at least one child.
            _guiderAnim = guiderTrans.GetChild(0).GetComponent<Animator>();
            // Starts at zero scale so ShowGuider's tween grows it from nothing.
            guiderTrans.localScale = Vector3.zero;
            // The car holder becomes a child of the lift platform, so it moves with the platform
            // in LiftUpPlatform.
            CarParentTrans.transform.SetParent(liftPlatformTrans);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time",0f);
        }

        

        public void ShowGuider()
        {
            // SetLink ties the tween to the guide's GameObject, so destroying that object kills
            // the tween.
            guiderTrans.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetLink(guiderTrans.gameObject);
            guiderTrans.gameObject.SetActive(true);
        }

        public void HideGuider()
        {
            // Turns the guide off at once. Hide instead shrinks it to zero and leaves it active.
            guiderTrans.gameObject.SetActive(false);

        }

        public void PlayGuideTalk(System.Action cb )
        {
            if (_area==null)
            {
                _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            }
            _area.Coroutine.Add(_area,GuideTalk(cb));
        }

        public void PlayEndTalk(System.Action cb,string v )
        {
            if (_area==null)
            {
                _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            }
            _area.Coroutine.Add(_area,EndTalk(cb, v));
        }
        
        IEnumerator EndTalk(System.Action cb,string v )
        {
            _guiderAnim.SetTrigger("Talk");
            XPI.Aud.IAudioPlaybackInfo voice = Audio.Voice.Play(v, false);
            // Waits for the clip's length, then 0.3 s after Idle. A 2 s clip calls cb about 2.3 s
            // after the start.
            yield return Coro.Wait(voice.Length);
            _guiderAnim.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
            cb.Invoke();
        }

        IEnumerator GuideTalk(System.Action cb)
        {
            _guiderAnim.SetTrigger("Talk");
            // Same sequence as EndTalk, with a fixed clip.
            XPI.Aud.IAudioPlaybackInfo voice = Audio.Voice.Play("$voice/vs6901008.ogg", false);
            yield return Coro.Wait(voice.Length);
            _guiderAnim.SetTrigger("Idle");
            yield return Coro.Wait(0.3f);
            cb.Invoke();
        }

        public void PlayTakeOut()
        {
            if (_area==null)
            {
                _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            }
            _area.Coroutine.Add(_area, TakeOut());
        }

        IEnumerator TakeOut()
        {
            
            //防止动画没有归位
            while (_isTakingOut)
            {
                yield return Coro.Wait(0.1f);
            }
            // Runs only once any earlier take-out has been taken back. Until then the loop checks
            // again every 0.1 s.
            _guiderAnim.SetTrigger("TakeOut");
            Audio.Sound.Play("vehicleworld/audio/sound/charactersound/sfxs6999020.ogg", false);
            yield return Coro.Wait(0.5f);
            // Marks the guide as holding the car out, 0.5 s after the trigger, until TakeBack
            // clears it.
            _isTakingOut = true;
            
            //播放车辆出库动画
            AppCore.Facade.SendNotification("diyquickassembleblockcmds_take_out_finish");
            yield return Coro.Wait(0.5f);
            _guiderAnim.SetTrigger("Idle");
        }

        public void PlayTakeBack()
        {
            // Needs _area to be cached by an earlier call.
            _area.Coroutine.Add(_area,TakeBack());
        }

        IEnumerator TakeBack()
        {
            // Without a take-out this ends at once and plays nothing.
            if (_isTakingOut)
            {
                // Hides showPoint by scaling it to zero. This class does not scale it back up.
                showPoint.localScale = Vector3.zero;
                _guiderAnim.SetTrigger("TakeBack");
                // Waits 1 s for the animation, then clears the flag, which lets a waiting TakeOut
                // go on.
                yield return Coro.Wait(1f);
                _isTakingOut = false;
            }
        }

        public void Hide()
        {
            guiderTrans.DOScale(0, 0.5f).SetEase(Ease.InBack);
        }

        public void LiftUpPlatform(string v,System.Action cb)
        {
            Audio.Voice.Play(v, false);
            // A relative move of 6.5 units up over 1.5 s after a 0.6 s delay: it starts at about
            // 0.6 s and ends near 2.1 s. The blendable move adds to other moves on the same
            // transform.
            liftPlatformTrans.DOBlendableLocalMoveBy(Vector3.up * 6.5f, 1.5f, false).SetDelay(0.6f).SetEase(Ease.InBack).OnStart(() =>
            {
                if (this != null)
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903049.ogg", false);
                }
            }).OnComplete(() =>
            {
                if (this != null)
                {
                    cb.Invoke();
                }
            });
            // The effect turns on at once, before the delayed rise starts.
            liftEffect.SetActive(true);
        }

        protected override void OnDispose()
        {
            base.OnDispose(); 
            if (null!=liftPlatformTrans)
            {
                // Kills tweens that target the platform, so a pending lift's OnComplete does not
                // call cb after disposal.
                liftPlatformTrans.DOKill();
            }
        }
    }
}

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// DIYQuickAssembleAreaWidget_Generate
    /// </summary>
    public partial class DIYQuickAssembleAreaWidget
    {

        protected DIYQuickAssembleAreaWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // The guider is found under the root, showPoint under the guider, and the effect under
            // the lift platform. The names must match the prefab exactly.
            guiderTrans = BaseView.FindObject("Guider", transform).transform;
            showPoint = BaseView.FindObject("showPoint", guiderTrans).transform;
            liftPlatformTrans = BaseView.FindObject("宝莎拉蒂-DIY场景-展示区-升降台", transform).transform;
            liftEffect = BaseView.FindObject("喷火特效", liftPlatformTrans);
        }
    }
}
