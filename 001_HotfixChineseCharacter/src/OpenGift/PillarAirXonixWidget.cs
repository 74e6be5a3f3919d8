/*
 * Plays a pillar scene in which the character is pulled into a flying ball, launched, and rebuilt
 * at another path point. InitFinder looks up child objects under one fixed node below this
 * widget's transform. Load then caches their transforms and animators into fields, so it relies on
 * InitFinder having run first. PlayAnimation moves the cameras and starts DoPlayAnimation on the
 * current scene's coroutine runner. That coroutine reparents the character under a holder, tweens
 * the holder toward the eat point, hides and relocates the character, then scales it back in and
 * finally invokes the callback.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarAirXonixWidget : PillarWidget
    {
        /// <summary> 指示灯动画</summary>
        public GameObject LightAni { get; private set; }

        public Animator LightAni_Animator { get; private set; }

        /// <summary> 附加镜头点 </summary>
        public GameObject PlayAniCamPoint { get; private set; }

        /// <summary> 会双 </summary>
        public GameObject AirXonix { get; private set; }

        public Animator AirXonix_Animator { get; private set; }

        /// <summary>
        /// Set from AirXonix_Animator in Load; DoPlayAnimation fires its "Eat" and "Launch"
        /// triggers.
        /// </summary>
        private Animator _airXonixAni;

        /// <summary> 飞行特效 </summary>
        public GameObject AircraftEffect { get; private set; }

        /// <summary> 多宝卡带镜头点 </summary>
        public GameObject TalkCamPoint { get; private set; }

        /// <summary> 运动轨迹主节点</summary>
        public GameObject PathParent { get; private set; }

        /// <summary> 吸入点 </summary>
        public GameObject EatPoint { get; private set; }

        /// <summary>
        /// Cached from EatPoint and DuobaoParent in Load; the holder transform carries the
        /// character during the suck-in move.
        /// </summary>
        private Transform _eatPoint, _duobaoParent;

        /// <summary> 多宝的父节点 </summary>
        public GameObject DuobaoParent { get; private set; }

        protected PillarAirXonixWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Every lookup is relative to this widget's transform; the two Animator properties
            // come straight from GetComponent on the found objects.
            LightAni = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/汉字@指示灯_NOani_0", transform);
            LightAni_Animator = LightAni.GetComponent<Animator>();
            PlayAniCamPoint = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/PlayAniCamPoint", transform);
            AirXonix = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/汉字@飞行球_NOani_0", transform);
            AirXonix_Animator = AirXonix.GetComponent<Animator>();
            AircraftEffect = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/汉字@飞行球_NOani_0/花苞飞行特效", transform);
            TalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/TalkCamPoint", transform);
            PathParent = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/PathParent", transform);
            EatPoint = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/EatPoint", transform);
            DuobaoParent = BaseView.FindObject("汉字主版本-开礼物6-绿色柱子01/DuobaoParent", transform);
        }

        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            // Child 0 of PathParent is the start point, and DoPlayAnimation reads child 1 as the
            // landing point, so PathParent needs at least two children.
            _startPoint = PathParent.transform.GetChild(0);
            _lightAni = LightAni_Animator;
            _airXonixAni = AirXonix_Animator;
            _eatPoint = EatPoint.transform;
            _duobaoParent = DuobaoParent.transform;
        }
        
        /// <summary>
        /// 气流动画 
        /// </summary>
        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera,
            Camera propCamera, Camera highestCamera,
            System.Action callBack)
        {
            CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 3.8f);
            // Map index 2 passes 1.5 as the flight power, and every other map passes 1. Because of
            // the null-conditional call, nothing runs when there is no current scene, and the
            // callback is then never invoked.
            if (_mapIndex == 2) ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimation(duoBaoAni, duoBaoHeadAni, 1.5f, callBack));
            else ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimation(duoBaoAni, duoBaoHeadAni, 1,callBack));
        }

        private IEnumerator DoPlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni,float power, System.Action callBack)
        {
            var duobaoTf = duoBaoAni.transform;
            // The character is put on layer 13 while it is being sucked in, and it is set back to
            // layer 0 after it returns to its original parent.
            ChangeLayer(duobaoTf, 13);
            // The character's last child is handled as its shadow: it shrinks to zero at 0.8 s and
            // grows back alongside the character at the end.
            var duobaoShadowTf = duobaoTf.GetChild(duobaoTf.childCount - 1);

            // Parenting the holder to the character and zeroing its local pose copies the
            // character's world pose. Reparenting it to this widget keeps that pose, so moving the
            // holder then drags the character.
            _duobaoParent.SetParent(duobaoTf);
            _duobaoParent.localEulerAngles = Vector3.zero;
            _duobaoParent.localPosition = Vector3.zero;
            _duobaoParent.SetParent(transform);
            // The original parent is saved here so the character can be restored to it once the
            // holder's move is done.
            var oriDuobaoTf = duobaoTf.parent;
            duobaoTf.SetParent(_duobaoParent);

            Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01118.ogg");
            _airXonixAni.SetTrigger("Eat");
            EffectManager.ShowHolders("花朵吸入多宝特效", AirXonix);
            duoBaoAni.SetTrigger("SuckUp");
            duoBaoHeadAni.SetTrigger("SuckUp");
            yield return Coro.Wait(0.8f);
            duobaoShadowTf.DOScale(Vector3.zero, 0.1f).SetEase(Ease.Linear).SetLink(duobaoShadowTf.gameObject);
            yield return Coro.Wait(0.35f);
            // Only x is moved. With InCirc easing the motion starts slowly and speeds up, and the
            // following 1 s wait outlasts the 0.8 s tween.
            _duobaoParent.DOMoveX(_eatPoint.position.x, 0.8f).SetEase(Ease.InCirc)
                .SetLink(_duobaoParent.gameObject);
            
            yield return Coro.Wait(1f);

            duobaoTf.SetParent(oriDuobaoTf);
            ChangeLayer(duobaoTf, 0);

            _airXonixAni.SetTrigger("Launch");
            Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01119.ogg");
            // The character stays hidden while the ball launches, and the 2 s wait covers that
            // launch.
            duobaoTf.gameObject.SetActive(false);
            yield return Coro.Wait(2f);

            var endPoint = PathParent.transform.GetChild(1).position;
            EffectManager.ShowHolders("花苞飞行特效", AircraftEffect);
            AircraftEffect.Move(endPoint, 1,  null, power, Ease.Linear);
            // The character is placed at the landing point while hidden, so it reappears where the
            // flight effect ends.
            duobaoTf.position = endPoint;
            yield return Coro.Wait(1f);
            
            EffectManager.HideHolders("花苞飞行特效", AircraftEffect);
            EffectManager.ShowHolders("花苞落地特效", AircraftEffect);
            EffectManager.ShowHolders("多宝生成特效", AircraftEffect);
            // Keeps the x rotation and turns the character to face 180 degrees on y.
            duobaoTf.localEulerAngles = new Vector3(duobaoTf.localEulerAngles.x, 180, 0);
            duobaoTf.gameObject.SetActive(true);
            Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01120.ogg");
            // The character grows from zero to full scale over 1 s, and the shadow grows from the
            // zero it was shrunk to earlier.
            duobaoTf.localScale = Vector3.zero;

            duobaoTf.DOScale(Vector3.one, 1).SetLink(duobaoTf.gameObject);
            duobaoShadowTf.DOScale(Vector3.one, 1f).SetEase(Ease.Linear).SetLink(duobaoShadowTf.gameObject);
            yield return Coro.Wait(1f);
            // Pillars that are not last wait 1.5 s more, so the callback fires 2.5 s after the
            // character reappears instead of 1 s.
            if(!_isLastPillar) yield return Coro.Wait(1.5f);
            callBack?.Invoke();
        }
    }
}
