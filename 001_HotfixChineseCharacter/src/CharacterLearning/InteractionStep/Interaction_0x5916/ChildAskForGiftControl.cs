/*
 * Drives one child character in the gift-guessing step: it finds its own animator, hand attach
 * point and shadow node, then offers calls that scale it in and out, walk it along a path, turn it
 * back and fire animator triggers. Initialize adds the shadow widget on the node InitFinder found,
 * so InitFinder has to have set ShadowObj before that call. The walk sound started in DoPath is
 * kept in a field so TurnBack or disposal can stop it. isBoy only selects which of two clips the
 * disappointed and hold reactions play.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
    public class ChildAskForGiftControl : BaseWidgetWithSObject
    {
        public UpdateShadowWidget shadow;
        public Transform Child { get; private set; }
        public Animator Anim { get; private set; }
        public Transform TempGiftPoint { get; private set; }
        public Transform GiftPoint { get; private set; }
        public GameObject DisappearEffectObj { get; private set; } 
        public Transform ShadowObj { get; private set; }
        /// <summary>
        /// Handle of the walk sound; null until DoPath runs, which is why every stop uses the
        /// null-conditional call.
        /// </summary>
        XPI.Aud.IAudioPlaybackInfo _walkSound;
        public bool isBoy = true;
        protected override void Initialize()
        {
            base.Initialize();
            shadow = AddWidget<UpdateShadowWidget>(ShadowObj);
            // The flag comes from the GameObject name, so renaming the object in the prefab
            // changes which reaction clips play.
            if (gameObject.name.Contains("女孩"))
            {
                isBoy = false;
            }
        }
        #region 构造

        protected ChildAskForGiftControl(Transform transform) : base(transform) { }

        #endregion

        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
            Child = transform;
            Anim = gameObject.GetComponent<Animator>();
            TempGiftPoint = BaseView.FindObject("TempGiftPoint", transform).transform;
            //层级的主角不一样，启用不一样的挂点节点
            if (transform.name.Contains("公主"))
            {
                // The two bone paths differ only in the ribcage segment between Spine3 and
                // RCollarbone1; the rest of the chain down to the palm attach node is the same.
                GiftPoint = BaseView.FindObject("pelvis/Spine1/Spine2/Spine3/RCollarbone1/RCollarbone/RUpperarm/RForearm/RPalm/物品_挂点", transform).transform;
            }
            else
            {
                GiftPoint = BaseView.FindObject("pelvis/Spine1/Spine2/Spine3/ribcage/RCollarbone1/RCollarbone/RUpperarm/RForearm/RPalm/物品_挂点", transform).transform;
            }
            ShadowObj = BaseView.FindObject("影子", transform).transform;
        }

        #endregion

        #region 加载外部Assets

        public void FindOutside(Transform outParent)
        {
            // The effect lives outside the character's own hierarchy, so it is looked up under the
            // caller's parent instead of under transform.
            DisappearEffectObj = BaseView.FindObject("[猜礼物]/牛消失特效 (1)", outParent);
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
            // From() makes Vector3.one the starting scale and tweens back to whatever scale the
            // transform has when Show is called; SetLink ties the tween's lifetime to the
            // GameObject.
            transform.DOScale(Vector3.one,0.3f).SetLink(gameObject).From();
        }
        
        public void Hide(bool isShowEffect)
        {
            // Deactivation waits for the 0.3 s shrink to complete, so the object stays active
            // while it shrinks.
            transform.DOScale(Vector3.zero,0.3f).SetLink(gameObject).OnComplete(()=>
            {
                gameObject.SetActive(false);
            });
        }

        public void StartUpdateShadow()
        {
            shadow.StartFollow();
        }

        /// <summary>
        /// Teleports to the first waypoint, faces the last one on a level line, then follows every
        /// waypoint over d seconds at constant speed along a Catmull-Rom curve; wps needs at least
        /// one element.
        /// </summary>
        public void DoPath(Vector3[] wps,float d)
        {
            Child.position = wps[0];
            Anim.SetTrigger("Walk");
            var end = wps[wps.Length - 1];
            // Copying the child's own height into the target keeps LookAt from tilting the
            // character, e.g. target (4, 2, 0) seen from (0, 0, 0) becomes (4, 0, 0).
            end.y = Child.position.y;
            Child.LookAt(end);
            Child.DOPath(wps,d,PathType.CatmullRom,PathMode.Full3D).SetEase(Ease.Linear).SetLink(Child.gameObject);
            _walkSound = Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08502.ogg", true);
        } 

        public void TurnBack()
        {

            // Rotating to local zero undoes the facing set by LookAt in DoPath; the path tween
            // itself is left running.
            Child.DOLocalRotate(Vector3.zero,0.3f).SetLink(Child.gameObject);
            _walkSound?.Stop(false,true);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }  
        
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayDisappointed()
        {
            Anim.SetTrigger("Disappointed");
            if (isBoy)
                Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08505.ogg");
            else
                Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08506.ogg");
        }
        
        public void PlayHold()
        {
            Anim.SetTrigger("Hold");
            // The hold clip starts 0.5 s after the Hold trigger, scheduled through RefSObject.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                if (isBoy)
                    Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08503.ogg");
                else
                    Audio.Sound.Play("z_0x5916.seg/audio/sound/sfxcgxzwai08504.ogg");
            });
        }
        
        public void PlayHoldTalk()
        {
            Anim.SetTrigger("HoldTalk");
        }
        
        public void PlayHoldIdle()
        {
            Anim.SetTrigger("HoldIdle");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops a walk sound that is still running when the widget is disposed.
            _walkSound?.Stop(false,true);
        }

        #endregion
    }
}
