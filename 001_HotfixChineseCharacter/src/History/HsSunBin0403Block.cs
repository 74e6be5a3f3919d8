/*
 * Runs a multi-round answer game in which each correct answer plays a digging sequence that lowers
 * blend shape 0 on a hole mesh in equal steps. Load fetches a tool prefab and an effect prefab
 * before the base load, and AddItemWidget attaches an instance of each to every item widget.
 * InitGameData derives the per-round step from RoundCount. OnAnswerRight lowers the target weight
 * and starts ItemOperate, which tweens the weight in two half-steps. Control returns to the base
 * answer handling only after that sequence ends, and on the last round only after a camera move.
 */
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0403Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private GameObject _itemEffect;
        private ManGu_Space2Widget _space2Widget;

        private float _delta;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        public const string NAME = "HsSunBin0403Block";

        private SkinnedMeshRenderer _holeMeshRender;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        protected override async UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token);
            // Destroyed is checked after each await because the block can be torn down while
            // loading; returning here also skips base.Load.
            if (Destroyed)
                return;
            if (item != null && item.Result != null)
                _itemPre = item.Result;

            var effect = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if (Destroyed)
                return;
            if (effect != null && effect.Result != null)
                _itemEffect = effect.Result;

            // Cancellation of the base load is swallowed rather than thrown to the caller.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _holeMeshRender = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunBin0403ItemWidget>(tran);
            // If the tool prefab did not load, the widget gets no tool or effect, and its ToolAnim
            // and Effect stay null.
            if (_itemPre != null)
            {
                GameObject go = Object.Instantiate(_itemPre, tran);
                // The effect is parented under the tool instance, so it follows the tool's moves.
                GameObject effect = Object.Instantiate(_itemEffect, go.transform);
                ((HsSunBin0403ItemWidget)Items[index]).SetItem(go.transform, effect);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _space2Widget = AddWidget<ManGu_Space2Widget>(_sceneObj.transform);
            // Step per round for a weight that starts at 100; for example, RoundCount 4 gives 25,
            // so targets go 100, 75, 50, 25, 0.
            _delta = 100f / RoundCount;
        }

        /// <summary>
        /// _oldScale is the weight at the start of the current dig and _currentScale is its target;
        /// both start at the full weight of 100.
        /// </summary>
        float _oldScale = 100;
        float _currentScale = 100;
        /// <summary>
        /// Each right answer steps the target down by _delta from the previous target.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSunBin0403ItemWidget item = (HsSunBin0403ItemWidget)itemBase;
            itemBase.SpecialHide();
            // _currentRoundCount rises only at the end of ItemOperate, so this guard stops further
            // steps once every round has been counted.
            if (_currentRoundCount < RoundCount)
            {
                _oldScale = _currentScale;
                _currentScale -= _delta;
            }

            AddCoroutine(ItemOperate(item));
        }

        IEnumerator ItemOperate(HsSunBin0403ItemWidget item)
        {
            var endPoint = OnSetPos(_holeMeshRender.transform.position, _sceneCamera);
            item.ToolAnim.transform.DOMove(endPoint, 0.5f).SetLink(item.ToolAnim.gameObject);
            yield return Coro.Wait(0.5f);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token, true);
            item.ToolAnim.SetTrigger("挖土");
            // Each dig waits 0.32s after the trigger before showing the effect and starting the
            // weight tween.
            yield return Coro.Wait(0.32f);
            item.Effect.SetActive(true);
            _space2Widget.HideHole();
            // First half-step: with _oldScale 100 and _delta 25, the weight tweens from 100 to
            // 87.5 over 0.45s.
            DOTween.To(() => _oldScale, x => 
            {
                _holeMeshRender.SetBlendShapeWeight(0, x);
            }, _oldScale - _delta * 0.5f, 0.45f).SetLink(_holeMeshRender.gameObject);
            yield return Coro.Wait(0.45f);
            // The dig sound is stopped once the tween's time has passed.
            Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty08001.ogg")?.Stop(false, true);
            item.Effect.SetActive(false);
            yield return Coro.Wait(0.4f);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token, true);
            item.ToolAnim.SetTrigger("挖土");
            yield return Coro.Wait(0.32f);
            item.Effect.SetActive(true);
            // Second half-step, from the midpoint down to _currentScale, for example 87.5 to 75.
            DOTween.To(() => _oldScale - _delta * 0.5f, x =>
            {
                _holeMeshRender.SetBlendShapeWeight(0, x);
            }, _currentScale, 0.45f).SetLink(_holeMeshRender.gameObject);
            yield return Coro.Wait(0.45f);
            Audio.Sound.GetInfo("historystory.seg/audio/sound/hdty08001.ogg")?.Stop(false, true);

            item.Effect.SetActive(false);
            // The tool is moved 1000 units along x over 1s; ShowItem later puts it back at its
            // recorded position.
            item.ToolAnim.transform.DOMove(item.ToolAnim.transform.position + new Vector3(1000f, 0, 0), 1f)
                .SetLink(item.ToolAnim.gameObject);
            yield return Coro.Wait(1f);
            // The counter is incremented here, after the animation, so the final round is detected
            // only when its digging has finished; on that round base.OnAnswerRight runs when the
            // camera reaches _cameraEndPoint.
            if (++_currentRoundCount >= RoundCount)
            {
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .OnComplete(() => base.OnAnswerRight(item)).SetLink(_sceneCamera.gameObject);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }
    }
}
