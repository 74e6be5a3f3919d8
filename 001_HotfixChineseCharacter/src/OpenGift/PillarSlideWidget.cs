/*
 * Plays the slide sequence for one pillar. Load copies objects that InitFinder looks up into the
 * base fields, so InitFinder must run first. PlayAnimation moves the camera, then swings both
 * doors open over 0.2 s. When the left door finishes, the character is parented under the effect
 * for 3 s of skating, then turned. After that its original parent is restored, effects and looped
 * sound stop, and callBack runs, 1 s later unless this is the last pillar.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarSlideWidget : PillarWidget
    {
        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            // PathParent must have at least one child, since its first child becomes the start
            // point.
            _startPoint = PathParent.transform.GetChild(0);
            _lightAni = LightAni_Animator;
        }
        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera, Camera propCamera, Camera highestCamera, Action callBack)
        {
            // Both branches aim at the same camera point; only the last CameraMove argument
            // differs, 4.1 for map index 1 and 3.8 for every other map.
            if (_mapIndex == 1)
            {
                CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 4.1f);
            }
            else
            {
                CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 3.8f);
            }
            Transform duobaoTf = duoBaoAni.transform;
            int length = 2;
            Vector3 rot = Vector3.zero;
            rot.y = -180;
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01053.ogg", false);
            // Vector3 is a struct, so this tween has already taken y = -180 before rot is changed
            // to 180 for the left door below.
            RightDoor.transform.DOLocalRotate(rot, 0.2f).SetEase(Ease.Linear).SetLink(RightDoor);
            rot.y = 180;
            // Transform.Find returns null when no child has this name, and reading .gameObject on
            // it then throws, so the character model must carry this child.
            GameObject slideEffect = duobaoTf.Find("多宝滑冰特效").gameObject;
            slideEffect.SetActive(true);
            // Both door tweens last 0.2 s, but only the left door's completion drives the rest of
            // the sequence.
            LeftDoor.transform.DOLocalRotate(rot, 0.2f).SetEase(Ease.Linear).SetLink(LeftDoor).OnComplete(() =>
            {
                length = PathParent.transform.childCount;
                Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01123.ogg", true);
                // The original parent is kept so the character can be put back under it once the
                // turn finishes.
                Transform duobaoParent = duobaoTf.parent;
                // With zero local position, rotation and unit scale under the effect's first
                // child, the character moves exactly with that child while skating.
                duobaoTf.SetParent(Effect.transform.GetChild(0));
                duobaoTf.localScale = Vector3.one;
                duobaoTf.localPosition = Vector3.zero;
                duobaoTf.localEulerAngles = Vector3.zero;
                Effect.SetActive(true);
                duoBaoAni.SetTrigger("Skating");
                duoBaoHeadAni.SetTrigger("Skating");
                // Skating lasts 3 s before the turn, and SetLink ties the sequence to this
                // widget's object so it dies with it.
                DOTween.Sequence().AppendInterval(3).AppendCallback(() =>
                {
                    // The rotation is added to the current local rotation over 0.45 s rather than
                    // set absolutely.
                    duobaoTf.DOBlendableLocalRotateBy(new Vector3(-6.859f, 90f, -7.3f), 0.45f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject).OnComplete(() =>
                    {
                        // SetParent keeps world pose by default, so the character stays where the
                        // slide left it.
                        duobaoTf.SetParent(duobaoParent);
                        duoBaoAni.SetTrigger("Idle");
                        duoBaoHeadAni.SetTrigger("Idle");
                        Effect.SetActive(false);
                        slideEffect.SetActive(false);
                        // Stops the looped slide sound started when the doors opened.
                        Audio.Sound.GetInfo(@"opengiftmap.seg/audio/sound/sfxcggg01123.ogg").Stop(false, true);
                        if(!_isLastPillar)
                        {
                            DOTween.Sequence().AppendInterval(1).AppendCallback(() => 
                            {
                                callBack?.Invoke();
                            }).SetLink(gameObject);
                        }
                        else
                        {
                            callBack?.Invoke();
                        }
                    });
                }).SetLink(gameObject);
            });
        }
        
        public GameObject LightAni { get; private set; }

        public Animator LightAni_Animator { get; private set; }

        public GameObject PlayAniCamPoint { get; private set; }

        public GameObject TalkCamPoint { get; private set; }

        public GameObject PathParent { get; private set; }

        public GameObject LeftDoor { get; private set; }

        public GameObject RightDoor { get; private set; }

        public GameObject Effect { get; private set; }

        protected PillarSlideWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LightAni = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/汉字@指示灯_NOani_0", transform);
            LightAni_Animator = LightAni.GetComponent<Animator>();
            PlayAniCamPoint = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/PlayAniCamPoint", transform);
            TalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/TalkCamPoint", transform);
            PathParent = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/PathParent", transform);
            LeftDoor = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/汉字主版本-开礼物6-左门", transform);
            RightDoor = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/汉字主版本-开礼物6-右门", transform);
            Effect = BaseView.FindObject("汉字主版本-开礼物6-滑梯柱子01/多宝滑冰特效", transform);
        }
    }

}
