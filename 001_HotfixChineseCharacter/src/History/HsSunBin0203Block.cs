/*
 * Runs a quiz block with one arrow per answer: item widgets bind to children of the "箭" container
 * in the SunBin0203 UI, and a right answer hides the item, makes the "太一" animator attack with its
 * cast effect, then sends the item's drag effect from a point above that character back to the
 * arrow. A coroutine spaces these steps in time and calls base.OnAnswerRight only at its end. On
 * the final round every item replays its drag effect with a random stagger, the camera moves to
 * "cep", and Happy is triggered before the base continues. Each widget's _isNeedGenerate flag
 * makes its arrow drop in again only after a drag effect has hidden it.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0203Block : HsGameBaseBlock
    {
        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;

            // The UI set here holds the "箭" container that AddItemWidget searches.
            _uiProfile = UIs.FrmSunBin0203;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = AddWidget<HsSunBin0203ItemWidget>(tran);
            Items[index] = item;
            var arrows = FindObjectInUI<Transform>("箭");
            // Child order must match item order: widget i takes child i, so the container needs a
            // child for every item.
            item.SetItem(arrows.GetChild(index));
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Drag effects start half a unit above the character along its up axis, mapped through
            // OnSetPos with the scene camera.
            _moveEndPos = OnSetPos(_targetAnima.transform.position + _targetAnima.transform.up * .5f, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsSunBin0203ItemWidget)itemBase;
            item.SpecialHide();

            // Running as a coroutine lets the waits below pass without blocking; base progression
            // waits until it ends.
            AddCoroutine(ItemEffectPlay(item));
        }

        private IEnumerator ItemEffectPlay(HsSunBin0203ItemWidget item)
        {
            _targetAnima.SetTrigger("Attack");
            // The cast effect restarts 0.5 s after Attack, and the round is counted 0.8 s after
            // that.
            yield return Coro.Wait(.5f);
            App.Main.EffectManager.HideHolders(_effect.name, _effect.gameObject);
            App.Main.EffectManager.PlayHolders(_effect.name, _effect.gameObject);
            yield return Coro.Wait(.8f);
            _currentRoundCount++;
            // The counter is incremented first, so equality means this answer finished the last
            // round.
            if (_currentRoundCount == RoundCount)
            {
                // Every item replays its effect, each after its own random 0 to 0.5 s delay.
                foreach (var t in Items)
                {
                    var itemTemp = (HsSunBin0203ItemWidget)t;
                    AddTimeOut(() =>
                    {
                        Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0203001.ogg", Token);
                        itemTemp.DragEffectMoveFrom(_moveEndPos);
                    }, Random.Range(0, .5f));
                }

                // 2.2 s covers the largest 0.5 s delay plus the 1 s flight; the next 0.5 s wait
                // matches the camera move.
                yield return Coro.Wait(2.2f);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, .5f).SetLink(_sceneCamera.gameObject);
                yield return Coro.Wait(.5f);
                _targetAnima.SetTrigger("Happy");
                base.OnAnswerRight(item);
            }
            else
            {
                Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/sb0203001.ogg", Token);
                item.DragEffectMoveFrom(_moveEndPos);
                // 1.5 s leaves time for the 1 s flight before the base continues.
                yield return Coro.Wait(1.5f);
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _targetAnima = FindObjectInGame<Animator>("太一");
            _effect = FindObjectInGame("太一/太一施法");
        }

        public const string NAME = "HsSunBin0203Block";
        private Vector3 _moveEndPos;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _effect;
        private Animator _targetAnima;
    }

    public class HsSunBin0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform DragEffect { get; private set; }
        public Transform Arrow { get; private set; }
        public GameObject EndEffect { get; private set; }
        private Vector3 _oriPos, _oriScale;

        /// <summary>
        /// Starts true so the first ShowItem drops the arrow in; set true again when a drag effect
        /// lands and hides the arrow.
        /// </summary>
        private bool _isNeedGenerate = true;
        private Renderer _arrowRenderer;

        protected HsSunBin0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Arrow = item.Find("箭");
            DragEffect = item.Find("精灵施法特效");
            // The item needs children "箭", "精灵施法特效" and "箭/箭消失特效"; Transform.Find returns null
            // otherwise and .gameObject then throws.
            EndEffect = item.Find("箭/箭消失特效").gameObject;
            transform.position = item.position;
            
            _oriPos = Arrow.localPosition;
            _oriScale = Arrow.localScale;
            _arrowRenderer = Arrow.GetComponent<Renderer>();
            _shakeTran = Arrow;
        }

        public override void ShowItem()
        {
            _canClick = false;
            Arrow.localPosition = _oriPos;
            Arrow.localScale = _oriScale;
            App.Main.EffectManager.HideHolders(EndEffect.name, EndEffect);
            if (_isNeedGenerate)
            {
                _arrowRenderer.enabled = true;
                Arrow.gameObject.SetActive(true);
                // From() makes the arrow start 800 units higher and settle at rest with an OutBack
                // overshoot over 0.5 s.
                Arrow.transform.DOBlendableMoveBy(Vector3.up * 800, .5f).From().SetEase(Ease.OutBack).SetLink(Arrow.gameObject);
                _isNeedGenerate = false;
            }

            base.ShowItem();
        }

        /// <summary>
        /// Both callers in this block pass no callback.
        /// </summary>
        public void DragEffectMoveFrom(Vector3 fromPos, System.Action callback = null)
        {
            App.Main.EffectManager.PlayHolders(DragEffect.name, DragEffect.gameObject);
            App.Main.EffectManager.PlayHolders(EndEffect.name, EndEffect);
            // With From(), the effect jumps to fromPos and travels back to where it was over 1 s;
            // on arrival the arrow renderer is disabled while the object stays active.
            DragEffect.DOMove(fromPos, 1f).From().SetLink(DragEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactersunbin.seg/audio/sound/hdhd0504002.ogg", Token);
                _arrowRenderer.enabled = false;
                _isNeedGenerate = true;
                callback?.Invoke();
            });
        }
    }
}
