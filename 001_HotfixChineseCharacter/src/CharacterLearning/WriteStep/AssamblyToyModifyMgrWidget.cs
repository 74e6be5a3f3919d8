/*
 * Animates toy parts flying into an assembled toy as strokes are written, on top of a
 * ToyModifyBaseWidget that holds the real parts. InitManager binds the toy and resets the
 * counters. Each FlyToToyPartPos call then clones the next part under CloneTfs and flies a holder
 * from the given position to that part's spot. When the holder lands, the real part switches to
 * its normal render. The stroke counter decides which flight carries the finish callback, and the
 * part index decides which part flies. CompleteGameMethod removes the toy, destroys the clones and
 * stops the flights, while StartFlow bobs the toy up and down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class AssamblyToyModifyMgrWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set by InitManager and cleared by CompleteGameMethod; every flight reads its toyPartTfs
        /// list and changes its render state.
        /// </summary>
        private ToyModifyBaseWidget _curToyModifyBaseWidget;

        public GameObject CloneTfs { get; private set; }

        private int _perFlyNum = 1;
        /// <summary>
        /// The two stroke counters decide when the last flight runs, and _curAssemblyPartIndex
        /// picks the next entry of toyPartTfs to clone.
        /// </summary>
        private int _totalStrokeCount;
        private int _currentStrokeCount;
        private int _curAssemblyPartIndex;
        /// <summary>
        /// Scratch list reused by GetToyCenterPos so each call does not allocate a new list.
        /// </summary>
        private List<Renderer> _rds = new();

        private MaterialPropertyBlock _matBlock;
        /// <summary>
        /// Handles of started flight coroutines, kept so CompleteGameMethod can stop flights that
        /// are still running.
        /// </summary>
        private List<CoroutineID> _flyCorList = new();

        /// <summary>
        /// Amplitude and half-cycle time of the StartFlow bobbing.
        /// </summary>
        protected float _flowDistance = 0.1f;
        protected float _halfDuration = 1f;

        private CurveMover _curveMover;

        private Tween _flowTween;
        protected AssamblyToyModifyMgrWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CloneTfs = BaseView.FindObject("CloneTfs", transform);
        }

        /// <summary>
        /// Must run before any FlyToToyPartPos call: InitToy fills toyPartTfs and hides the parts,
        /// and both counters restart at zero.
        /// </summary>
        public void InitManager(ToyModifyBaseWidget widget, int strokeCount)
        {
            _curToyModifyBaseWidget = widget;
            _curToyModifyBaseWidget.InitToy(strokeCount);
            _totalStrokeCount = strokeCount;
            _currentStrokeCount = 0;
            _curAssemblyPartIndex = 0;
        }

        public void ResetToyAndShow()
        {
            _curToyModifyBaseWidget?.AppearToy();

        }


        /// <summary>
        /// /飞入
        /// </summary>
        public void FlyToToyPartPos(Vector3 pos, Action cb, Action finish)
        {
            // With strokeCount 3, calls one and two fly without finish. The third brings the
            // counter to 3 and passes finish, so finish fires only after the last part lands.
            _currentStrokeCount++;

            if (_currentStrokeCount >= _totalStrokeCount)
            {
                ToyPartFly(pos, cb, finish);
            }
            else
            {
                ToyPartFly(pos, cb);
            }
            // Incremented only after the flight starts, because ToyPartFly reads the current index
            // both to pick the part and as the toyIndex restored on landing.
            _curAssemblyPartIndex++;
        }


        #region 积木飞入玩具
        private void ToyPartFly(Vector3 startPos, Action cb, Action finish = null)
        {
            var partsTf = GetToyPartsObjTF();

            // The holder comes back already placed at the part's visual center in the toy, so that
            // position is read as the target before the holder is moved to the start point.
            var targetPos = partsTf.transform.position;
            partsTf.position = startPos;

            // FlyMethod puts the layer back to 0 by a delayed call, about 0.93 s after the flight
            // starts.
            partsTf.gameObject.SetLayer(13);

            // With a factor of 1, the first and second scale tweens in FlyMethod end at the same
            // size.
            float partsScale = 1f;

            _flyCorList.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyMethod(partsTf, partsScale, targetPos, _curAssemblyPartIndex, cb, finish)));
        }

        IEnumerator FlyMethod(Transform curFlyTF, float partsScale, Vector3 flyEndPos, int toyIndex, Action cb, Action finish = null)
        {
            curFlyTF.gameObject.SetActive(true);

            var flyScale = curFlyTF.localScale;
            // The holder grows from zero to its stored scale with OutBounce over 0.25 s. After the
            // 0.28 s wait, an OutBack tween over 0.65 s targets that same scale.
            curFlyTF.localScale = Vector3.zero;
            curFlyTF.DOScale(flyScale * partsScale, 0.25f).SetEase(Ease.OutBounce).SetLink(curFlyTF.gameObject);

            Audio.Sound.Play("writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty090.ogg");
            yield return Coro.Wait(0.28f);

            Audio.Sound.Play("writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty091.ogg");
            curFlyTF.DOScale(flyScale, 0.65f).SetEase(Ease.OutBack).SetLink(curFlyTF.gameObject);


            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // Guards against the holder having been destroyed by CompleteGameMethod before
                // this delayed call fires.
                if (curFlyTF != null)
                {
                    curFlyTF.gameObject.SetLayer(0);
                }
            }, 0.65f);

            CurveMover.Move(curFlyTF.gameObject, flyEndPos, 0.8f, null, 0.7f, Ease.InOutQuart, false, false);

            // cb runs as the move begins, about 0.28 s into the flight, not when the part lands.
            cb?.Invoke();

            // Counted from the start of the flight, the real part is restored at about 0.93 s, the
            // clone is hidden at about 1.03 s, and finish fires at about 1.53 s.
            yield return Coro.Wait(0.65f);
            _curToyModifyBaseWidget.SetOnePartNormalRender(toyIndex);

            yield return Coro.Wait(0.1f);
            Audio.Sound.Play("writestep_assamblytoymodify.seg/audio/sound/sfxcgxzty099.ogg");
            curFlyTF.gameObject.SetActive(false);

            yield return Coro.Wait(0.5f);
            finish?.Invoke();
        }

        /// <summary>
        /// / 克隆积木飞
        /// </summary>
        private Transform GetToyPartsObjTF()
        {
            // Requires _curAssemblyPartIndex to be below toyPartTfs.Count, so there must be at
            // least as many parts as flights.
            var firstPatTF = _curToyModifyBaseWidget.toyPartTfs[_curAssemblyPartIndex];

            // The empty holder makes scaling and moving happen around the clone's visual center
            // rather than around the part's own pivot.
            Transform curFlyTF = new GameObject("飞行物体").transform;
            curFlyTF.SetParent(CloneTfs.transform);
            curFlyTF.localEulerAngles = Vector3.zero;
            curFlyTF.localScale = firstPatTF.localScale;

            var cloneTF = GameObject.Instantiate(firstPatTF.gameObject, CloneTfs.transform).transform;

            var rds = cloneTF.GetComponentsInChildren<Renderer>();
            for (int index = 0; index < rds.Length; index++)
            {
                // 0 is the value ToyModifyBaseWidget uses for its normal render, so the clone
                // flies in normal colours whatever render the source part has.
                SetPartColor(rds[index]);

            }
            cloneTF.position = firstPatTF.position;
            cloneTF.rotation = firstPatTF.rotation;
            cloneTF.localScale = firstPatTF.localScale;

            // The holder goes to the center of the clone's renderer bounds. The clone is then
            // reparented with its world pose kept, so it looks unchanged.
            curFlyTF.position = GetToyCenterPos(new List<Transform>() { cloneTF });
            cloneTF.SetParent(curFlyTF);

            return curFlyTF;
        }

        private void SetPartColor(Renderer renderer)
        {
            if (_matBlock == null)
            {
                _matBlock = new MaterialPropertyBlock();
            }
            // Reading the block first keeps the renderer's other per-renderer overrides; only
            // _BlendRange is changed.
            renderer.GetPropertyBlock(_matBlock);
            _matBlock.SetFloat("_BlendRange", 0);
            renderer.SetPropertyBlock(_matBlock);
        }

        private Vector3 GetToyCenterPos(List<Transform> tfs)
        {
            _rds.Clear();
            for (int index = 0; index < tfs.Count; index++)
            {
                _rds.AddRange(tfs[index].GetComponentsInChildren<Renderer>());
            }

            // With no renderers the error is logged and the holder sits at the world origin.
            if (_rds.Count <= 0)
            {
                Debug.LogError("---没有Renderer---");
                return Vector3.zero;
            }

            // Starting at the first center with zero size keeps the origin out of the box.
            // Renderers centered at (0,0,0) and (2,0,0) give a center of (1,0,0).
            var bounds = new Bounds(_rds[0].bounds.center, Vector3.zero);
            for (int index = 0; index < _rds.Count; index++)
            {
                bounds.Encapsulate(_rds[index].bounds);
            }
            return bounds.center;
        }
        #endregion

        public void CompleteGameMethod()
        {
            if (_curToyModifyBaseWidget != null)
            {
                _curToyModifyBaseWidget.gameObject.SetActive(false);
                RemoveWidget(_curToyModifyBaseWidget, true);
            }
            _curToyModifyBaseWidget = null;

            if (CloneTfs.transform.childCount > 0)
            {
                // Children are walked from last to first. GameObject.Destroy removes them at the
                // end of the frame.
                for (int i = CloneTfs.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject.Destroy(CloneTfs.transform.GetChild(i).gameObject);
                }
            }

            // Stops flights still in progress so no later step of theirs touches the removed toy.
            for (int index = 0; index < _flyCorList.Count; index++)
            {
                ChineseCharacterUtility.RemoveCor(_flyCorList[index]);
            }
        }

        public void StartFlow()
        {
            var transform = _curToyModifyBaseWidget.transform;
            // Killing the old sequence keeps a second StartFlow call from stacking two bobbing
            // loops.
            _flowTween?.Kill();
            // The moves are up d over h, down 2d over 2h, then up d over h, so they net to zero
            // and each loop ends where it began. With 0.1 and 1 s, the toy sways 0.1 above and
            // below its start on a 4 s cycle, forever. Blendable moves add to other position
            // tweens, and SetLink kills the sequence with the GameObject.
            _flowTween = DOTween.Sequence()
                .Append(transform.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration).SetEase(Ease.Linear))
                .Append(transform.DOBlendableMoveBy(Vector3.up * -2f * _flowDistance, 2f * _halfDuration).SetEase(Ease.Linear))
                .Append(transform.DOBlendableMoveBy(Vector3.up * _flowDistance, _halfDuration).SetEase(Ease.Linear))
                .SetLoops(-1)
                .SetAutoKill(false)
                .SetLink(transform.gameObject);
        }
    }
}
