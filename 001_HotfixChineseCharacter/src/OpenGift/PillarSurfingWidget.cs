/*
 * Plays the surfing sequence for one pillar. Load copies objects found by InitFinder into fields,
 * hides the surfboard at zero scale and starts an endless texture scroll on the waves.
 * PlayAnimation moves the camera and hands DoPlayAnimation to the current scene's coroutine
 * runner. The coroutine jumps the character from the first path point onto the second and parents
 * it to the board while the board's animator rides. The splash shows 0.2 s into the ride and hides
 * at 2.1 s, when the board fades out. On map 0 the character then walks to MovePoint for 1 s.
 * Before callBack, the character goes idle and turns to face y = 180, with a 1.5 s pause unless
 * this is the last pillar.
 */
using UnityEngine;
using DG.Tweening;
using System;
using App.Main;
using ILRuntime.Redstone;
using System.Collections;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarSurfingWidget : PillarWidget
    {
        private Transform _surfboardTf;
        private Transform _movePoint;
        private Animator _surfboardAni;

        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            // DoPlayAnimation also reads child 1, so PathParent needs at least two children.
            _startPoint = PathParent.transform.GetChild(0);
            _lightAni = LightAni_Animator;
            _surfboardTf = Chong_lang_ban.transform;
            _movePoint = MovePoint.transform;
            // The board starts invisible and is grown back to unit scale at the start of
            // DoPlayAnimation.
            _surfboardTf.localScale = Vector3.zero;
            // The waves need at least two materials; offset moves from its start to (0, 5) over 2
            // s and restarts forever, until WavesObj is destroyed.
            WavesObj.GetComponent<MeshRenderer>().materials[1].DOOffset(new Vector2(0, 5), 2).SetEase(Ease.Linear).SetLoops(-1).SetLink(WavesObj);
            _surfboardAni = _surfboardTf.GetComponent<Animator>();
        }

        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera, Camera propCamera, Camera highestCamera, Action callBack)
        {
            CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 3.8f);
            // With no current scene the coroutine is never added, so callBack is not invoked.
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimation(duoBaoAni, duoBaoHeadAni, callBack));
        }

        private IEnumerator DoPlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Action callBack)
        {
            Transform duobaoTf = duoBaoAni.transform;
            // Saved so the character can be returned to its own parent after riding the board.
            Transform parent = duobaoTf.parent;
            _surfboardTf.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(_surfboardTf.gameObject);
            duobaoTf.position = PathParent.transform.GetChild(0).position;
            duoBaoAni.SetTrigger("JumpDown");
            duoBaoHeadAni.SetTrigger("JumpDown");
            yield return Coro.Wait(0.25f);
            Transform nextTf = PathParent.transform.GetChild(1);
            // Layer 13 is kept for the whole ride and set back to 0 when the splash is hidden.
            ChangeLayer(duobaoTf, 13);
            // The shadow is taken to be the last child; it shrinks to 0 in 0.05 s and is reset to
            // unit scale after the ride.
            Transform duobaoShadowTf = duobaoTf.GetChild(duobaoTf.childCount - 1);
            duobaoShadowTf.DOScale(0, 0.05f).SetEase(Ease.Linear).SetLink(duobaoShadowTf.gameObject);
            // One jump of height 0.5 over 0.35 s, with the rotation matched to the second path
            // point; the following 0.35 s wait lets both tweens land before parenting.
            duobaoTf.DOJump(nextTf.position, 0.5f, 1, 0.35f, false).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            duobaoTf.DORotate(nextTf.eulerAngles, 0.35f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            yield return Coro.Wait(0.35f);
            // World pose is kept, so the character sits where it landed and follows the board's
            // animator from here on.
            duobaoTf.SetParent(_surfboardTf);
            duoBaoAni.SetTrigger("Surfing");
            duoBaoHeadAni.SetTrigger("Surfing");
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01122.ogg", false);
            _surfboardAni.enabled = true;
            yield return Coro.Wait(0.2f);
            EffectManager.ShowHolders("滑水溅水特效", Chong_lang_ban);
            yield return Coro.Wait(1.9f);
            ChangeLayer(duobaoTf, 0);
            EffectManager.HideHolders("滑水溅水特效", Chong_lang_ban);
            duobaoShadowTf.localScale = Vector3.one;
            // Fading materials[0] to zero over 0.5 s, then deactivating the board, removes it
            // while the character is already detached below.
            _surfboardTf.GetComponent<MeshRenderer>().materials[0].DOFade(0, 0.5f).SetEase(Ease.Linear).SetLink(_surfboardTf.gameObject).OnComplete(()=> 
            {
                _surfboardTf.gameObject.SetActive(false);
            });
            duobaoTf.SetParent(parent);
            Vector3 rot = Vector3.zero;
            // Only the roll is cleared: a local rotation of (5, 90, 12) becomes (5, 90, 0), and
            // later (5, 180, 0) for the final turn.
            rot = duobaoTf.localEulerAngles;
            rot.z = 0;
            if (_mapIndex == 0)
            {
                duobaoTf.DOLocalRotate(rot, 0.2f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
                duoBaoAni.SetTrigger("Walk");
                duoBaoHeadAni.SetTrigger("Walk");
                Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01047.ogg", true);
                duobaoTf.DOMove(_movePoint.position, 1, false).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
                // The 1 s wait matches the DOMove duration, so the walk sound stops on arrival.
                yield return Coro.Wait(1f);
                Audio.Sound.GetInfo(@"opengiftmap.seg/audio/sound/sfxcggg01047.ogg").Stop(false, true);
            }
            duoBaoAni.SetTrigger("Idle");
            duoBaoHeadAni.SetTrigger("Idle");
            rot.y = 180;
            duobaoTf.DOLocalRotate(rot, 0.2f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            if(!_isLastPillar)
            {
                yield return Coro.Wait(1.5f);
            }
            callBack?.Invoke();
        }

        public GameObject LightAni { get; private set; }

        public Animator LightAni_Animator { get; private set; }

        public GameObject PlayAniCamPoint { get; private set; }

        public GameObject WavesObj { get; private set; }

        public GameObject TalkCamPoint { get; private set; }

        public GameObject MovePoint { get; private set; }

        public GameObject Chong_lang_ban { get; private set; }

        public GameObject PathParent { get; private set; }
        
        protected PillarSurfingWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LightAni = BaseView.FindObject("汉字主版本-开礼物6-水柱子/汉字@指示灯_NOani_0", transform);
            LightAni_Animator = LightAni.GetComponent<Animator>();
            PlayAniCamPoint = BaseView.FindObject("汉字主版本-开礼物6-水柱子/PlayAniCamPoint", transform);
            WavesObj = BaseView.FindObject("汉字主版本-开礼物6-水柱子/汉字主版本-开礼物6-水滑梯02", transform);
            TalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-水柱子/TalkCamPoint", transform);
            MovePoint = BaseView.FindObject("汉字主版本-开礼物6-水柱子/MovePoint", transform);
            Chong_lang_ban = BaseView.FindObject("汉字主版本-开礼物6-水柱子/冲浪板", transform);
            PathParent = BaseView.FindObject("汉字主版本-开礼物6-水柱子/PathParent", transform);
        }
    }
}
