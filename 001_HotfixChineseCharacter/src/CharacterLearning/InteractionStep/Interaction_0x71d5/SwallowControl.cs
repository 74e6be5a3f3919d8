/*
 * Drives the swallow through an entry flight along path points, flights to tapped worms, the eat
 * sequence and turns toward the camera. FlyToEat cancels any running flight, makes the previous
 * target clickable again and starts GoEatAndGetReady. That coroutine lands beside the worm, eats
 * it if it is still showing, and then calls the callbacks stored by SetEatCallback. Rotation and
 * movement tweens are killed before each new flight so that only one tween drives the transform.
 * SetEatCallback must run before FlyToEat, and FindOutside must run before ShowByPath.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x71d5
{
    public class SwallowControl : BaseWidgetWithSObject
    {
        public Transform SwallowTrans { get; private set; }
        public Animator Anim { get; private set; }

        public GameObject EatWormObj { get; private set; }
        public GameObject DisapearEffectObj { get; private set; }

        public Transform ShowPathPointParent { get; private set; }

        /// <summary>
        /// Kept so that a new flight or turn can kill the running rotation first.
        /// </summary>
        private Tween _turnToCameraTween;

        private CoroutineID _flyToEatCor;

        private Action _eatCallback;
        private Action _eatFinishCallback;

        /// <summary>
        /// Worm currently being flown to; its collider stays off until it is eaten or replaced by a
        /// new target.
        /// </summary>
        private WormControl _targetWorm;
        public bool isReadyToGotToEat;

        /// <summary>
        /// Added to the worm's position, so the swallow stops one unit lower and 0.32 further along
        /// z.
        /// </summary>
        public Vector3 eatOffset = new Vector3(0, -1, 0.32f);

        /// <summary>
        /// X nudge: the first value applies when the swallow starts right of the worm, the second
        /// when it is left or level.
        /// </summary>
        public Vector2 leftRightX = new Vector2(0.25f, -0.25f);

        protected override void Initialize()
        {
            base.Initialize();
            // Hidden until ShowByPath activates it.
            gameObject.SetActive(false);
        }

        public void SetEatCallback(Action eatCallback, Action eatFinishCallback)
        {
            _eatCallback = eatCallback;
            _eatFinishCallback = eatFinishCallback;
        }

        /// <summary>
        /// Flies through the children of ShowPathPointParent in sibling order over d seconds at
        /// constant speed, facing ahead; SetLink ties the tween's life to this gameObject.
        /// </summary>
        public void ShowByPath(float d)
        {
            var list = new Vector3[ShowPathPointParent.childCount];
            for (int i = 0; i < ShowPathPointParent.childCount; i++)
            {
                list[i] = ShowPathPointParent.GetChild(i).position;
            }

            gameObject.SetActive(true);
            SwallowTrans.DOPath(list, d).SetEase(Ease.Linear).SetLookAt(0.01f).SetLink(gameObject);
        }

        public void FlyToEat(WormControl worm)
        {
            if (_flyToEatCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_flyToEatCor);
            }

            // Re-enables the previous target so it can still be tapped if its eat never finished.
            if (_targetWorm != null)
            {
                _targetWorm.SetClickable(true);
            }

            _targetWorm = worm;
            _targetWorm.SetClickable(false);
            _turnToCameraTween?.Kill();
            // Stops any path tween still moving the swallow before the new flight starts.
            SwallowTrans.DOKill();
            _flyToEatCor = RefSObject.StartCor(GoEatAndGetReady(worm));
        }

        /// <summary>
        /// Moves in a straight line from the current position to endPos over d seconds. When lookAt
        /// is set, the swallow first turns toward endPos's x at its own height, 0.1 toward negative
        /// z.
        /// </summary>
        public void FlyToPoint(Vector3 endPos, float d, bool lookAt = true)
        {
            Vector3[] points = new Vector3[2];
            points[0] = SwallowTrans.position;
            points[1] = endPos;
            if (lookAt)
            {
                SwallowTrans.LookAt(new Vector3(points[1].x, points[0].y, points[0].z - 0.1f));
            }

            SwallowTrans.DOPath(points, d).SetEase(Ease.Linear).SetLink(gameObject);
        }

        private IEnumerator GoEatAndGetReady(WormControl worm)
        {
            // Example: with the worm at x 1 and the swallow at x 3, the target x is 1.25; with the
            // swallow at x 0, it is 0.75.
            Vector3 targetPoint = worm.Worm.position + eatOffset;
            if (SwallowTrans.position.x > worm.Worm.position.x)
            {
                targetPoint.x += leftRightX.x;
            }
            else
            {
                targetPoint.x += leftRightX.y;
            }

            SwallowTrans.LookAt(new Vector3(worm.Worm.position.x, SwallowTrans.position.y, SwallowTrans.position.z - 0.1f));

            // Skips the 0.5 s flight when the swallow is already in place.
            if (Vector3.Distance(SwallowTrans.position, targetPoint) > 0.001f)
            {
                FlyToPoint(targetPoint, 0.5f, false);
                yield return Coro.Wait(0.5f);
            }

            // A worm that hid during the flight is neither eaten nor counted, but the finish
            // callback still runs, so taps are re-enabled.
            if (worm.isShowing)
            {
                // Counting happens before the animation, so the final eat is detected at once.
                _eatCallback?.Invoke();
                PlayEat();
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                Audio.Sound.Play("z_0x71d5.seg/audio/sound/sfxcgxzyan11904.ogg");
                // The worm disappears 0.25 s into the eat animation.
                yield return Coro.Wait(0.25f);

                worm.GetEat();
                _targetWorm = null;
                yield return Coro.Wait(0.6f);
            }

            // Turns to 180 degrees, not the 195 used when the round ends.
            TurnLookAtCamera(false);
            _eatFinishCallback?.Invoke();
        }

        /// <summary>
        /// Kills any running rotation so two turns do not fight; over selects 195 degrees,
        /// otherwise 180, reached in 0.3 s.
        /// </summary>
        public void TurnLookAtCamera(bool over = true)
        {
            _turnToCameraTween?.Kill();
            _turnToCameraTween = SwallowTrans.DORotate(new Vector3(0, over ? 195 : 180, 0), 0.3f).SetLink(gameObject);
        }

        public void Hide()
        {
            DisapearEffectObj.SetActive(true);
            Anim.gameObject.SetActive(false);
        }

        public void PlayIdle()
        {
            // Fades animator layer 1 to weight 0 over 0.25 s; PlayTalk fades the same layer to 1.
            DOTween.To(() => Anim.GetLayerWeight(1), (x) => Anim.SetLayerWeight(1, x), 0, 0.25f).SetEase(Ease.Linear)
                .SetLink(gameObject);
        }

        public void PlayTalk()
        {
            DOTween.To(() => Anim.GetLayerWeight(1), (x) => Anim.SetLayerWeight(1, x), 1, 0.25f).SetEase(Ease.Linear)
                .SetLink(gameObject);
        }

        public async void PlayEat()
        {
            Anim.SetTrigger("Eat");
            // Toggled off first so an already active effect restarts.
            EatWormObj.SetActive(false);
            EatWormObj.SetActive(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.8f)).SuppressCancellationThrow();
            // Stops if the widget was disposed during the delay.
            if (IsDisposed) return;
            EatWormObj.SetActive(false);
        }
        
        protected SwallowControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SwallowTrans = transform;
            Anim = BaseView.FindObject("燕子_NOani_0", transform).GetComponent<Animator>();
            EatWormObj = BaseView.FindObject("汉字新字教学@燕子_汉字-燕_吃虫子_dj", transform);
            DisapearEffectObj = BaseView.FindObject("消失特效", transform);
        }

        /// <summary>
        /// Must run before ShowByPath, which reads the path points found here.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // 物体查找，放在分离的物体上
            ShowPathPointParent = BaseView.FindObject("Path", outParent).transform;
        }
    }
}
