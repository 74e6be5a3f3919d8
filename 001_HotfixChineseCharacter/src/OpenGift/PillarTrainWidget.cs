/*
 * Plays the train sequence for one pillar and overrides how its light piece is hidden, shown and
 * lit. HideOrgan pulls a transform effect out from the parent of LightEffect, then scales that
 * parent to zero. ShowOrgan plays that effect and grows the parent back. SetLight shows a glow
 * effect holder and a sound. PlayAnimation moves the camera and runs DoPlayAnimation on the
 * scene's coroutine runner. That coroutine seats the character on the train and lets it ride, then
 * places it at the first walk point. It walks toward the second point for 1.5 s, with a door
 * effect 0.2 s in, before idling and invoking callBack.
 */
using System;
using App.Main;
using ILRuntime.Redstone;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarTrainWidget : PillarWidget
    {
        private Animator _trainAni;
        private Animator _monkeyAni;
        private Transform _sitPosition;
        private Transform[] _walkPoints;

        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            // Unlike the first child used as start point elsewhere, here PathParent itself is the
            // start point.
            _startPoint = PathParent.transform;
            _trainAni = TrainAni_Animator;
            _monkeyAni = MonkeyAni_Animator;
            _sitPosition = SitPosition.transform;
            // Exactly two walk points are taken, so WalkPoints needs at least two children.
            _walkPoints = new Transform[2];
            for(int i = 0; i < 2; ++i)
            {
                _walkPoints[i] = WalkPoints.transform.GetChild(i);
            }
        }

        protected override void HideOrgan()
        {
            Transform organTf = LightEffect.transform.parent;
            _lightShowEffect = organTf.Find("通用变身效果01_场景层").gameObject;
            //将变身特效取出
            _lightShowEffect.transform.SetParent(organTf.parent);
            // The effect was moved out before this scale, so it keeps its own size while only the
            // light piece collapses to zero.
            organTf.localScale = Vector3.zero;
        }

        public override void ShowOrgan()
        {
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01127.ogg", false);
            // ShowOrgan reads _lightShowEffect, which this class assigns in HideOrgan, and uses
            // that object's own name as the holder name.
            EffectManager.ShowHolders(_lightShowEffect.name, _lightShowEffect);
            Transform organTf = LightEffect.transform.parent;
            // Grows the light piece from zero to unit scale over 0.3 s with an overshoot ease.
            organTf.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetLink(organTf.gameObject);
        }

        public override void SetLight(Texture lightTexture)
        {
            EffectManager.ShowHolders("灯泡发光特效", LightEffect);
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01121.ogg", false);
        }

        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera, Camera propCamera, Camera highestCamera, Action callBack)
        {
            CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 5f);
            // With no current scene the coroutine is not added and callBack never runs.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimation(duoBaoAni, duoBaoHeadAni, callBack));
        }

        private IEnumerator DoPlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Action callBack)
        {
            Transform duobaoTf = duoBaoAni.transform;
            Transform parent = duobaoTf.parent;
            // The character is first snapped to PathParent, then tweened over 0.2 s to the seat's
            // world position and rotation.
            duoBaoAni.transform.position = PathParent.transform.position;
            duoBaoAni.SetTrigger("Sit");
            duoBaoHeadAni.SetTrigger("Sit");
            duobaoTf.DOMove(_sitPosition.position, 0.2f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            duobaoTf.DORotate(_sitPosition.eulerAngles, 0.2f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            // The 0.8 s wait outlasts the 0.2 s tweens, so the character is seated before it is
            // parented.
            yield return Coro.Wait(0.8f);
            //切换父级
            duobaoTf.SetParent(_sitPosition);
            // Because _sitPosition lies under the train's bone chain, the parented character rides
            // along while the train and monkey clips play.
            _monkeyAni.Play("猩猩_开礼物6_打鼓");
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01048.ogg", false);
            _trainAni.Play("行驶");
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01049.ogg", false);
            yield return Coro.Wait(2.16f);
            //切换父级
            duobaoTf.SetParent(parent);
            // After 2.16 s of riding, the character is detached with its world pose kept, and the
            // train is hidden.
            _trainAni.gameObject.SetActive(false);
            yield return Coro.Wait(0.2f);
            //传送多宝
            duobaoTf.position = _walkPoints[0].position;
            duobaoTf.localEulerAngles = _walkPoints[0].localEulerAngles;
            duobaoTf.localScale = _walkPoints[1].localScale;
            duoBaoAni.Play("多宝_开礼物6_走路");
            duoBaoHeadAni.Play("多宝_开礼物6_走路");
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01047.ogg", true);
            // A zero-length tween snaps the character's last child to this local rotation at once.
            duobaoTf.GetChild(duobaoTf.childCount - 1).DOLocalRotate(new Vector3(95f,35f,35f),0).SetLink(duobaoTf.gameObject);
            // The walk takes 1.5 s, and the waits of 0.2 s and 1.3 s that follow add up to 1.5 s,
            // so idle is triggered as the walk ends.
            duobaoTf.DOMove(_walkPoints[1].position, 1.5f, false).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            yield return Coro.Wait(0.2f);
            EffectManager.ShowHolders("门光芒特效",DoorEffect);
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01050.ogg", false);
            //剩余时间
            yield return Coro.Wait(1.3f);
            duoBaoAni.SetTrigger("Idle");
            duoBaoHeadAni.SetTrigger("Idle");
            // Stops the looped walk sound started when the walk began.
            Audio.Sound.GetInfo(@"opengiftmap.seg/audio/sound/sfxcggg01047.ogg").Stop(false, true);
            if (!_isLastPillar)
            {
                // Only pillars that are not the last wait an extra 1 s before callBack.
                yield return Coro.Wait(1f);
            }
            callBack?.Invoke();
        }

        public GameObject LightEffect { get; private set; }

        public GameObject TrainAni { get; private set; }

        public Animator TrainAni_Animator { get; private set; }

        public GameObject MonkeyAni { get; private set; }

        public Animator MonkeyAni_Animator { get; private set; }

        public GameObject PathParent { get; private set; }

        public GameObject SitPosition { get; private set; }

        public GameObject PlayAniCamPoint { get; private set; }

        public GameObject TalkCamPoint { get; private set; }

        public GameObject WalkPoints { get; private set; }

        public GameObject DoorEffect { get; private set; }

        protected PillarTrainWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LightEffect = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/汉字主版本-开礼物6-小火车柱子气泡/灯泡发光特效", transform);
            TrainAni = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/汉字@小火车_NOani_0", transform);
            TrainAni_Animator = TrainAni.GetComponent<Animator>();
            MonkeyAni = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/汉字@小火车_NOani_0/Bone001/Bone002/Bone003/Point001/汉字@猩猩_NOani_0", transform);
            MonkeyAni_Animator = MonkeyAni.GetComponent<Animator>();
            PathParent = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/汉字@小火车_NOani_0/Bone001/Bone002/Point002/PathParent", transform);
            SitPosition = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/汉字@小火车_NOani_0/Bone001/Bone002/Point002/SitPosition", transform);
            PlayAniCamPoint = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/PlayAniCamPoint", transform);
            TalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/TalkCamPoint", transform);
            WalkPoints = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/WalkPoints", transform);
            DoorEffect = BaseView.FindObject("汉字主版本-开礼物6-小火车柱子/门光芒特效", transform);
        }
    }
}
