/*
 * Each correct answer moves one scene part from the answered widget's on-screen spot into its
 * resting place. Load fetches a prefab before the base load, and AddItemWidget puts a copy under
 * each widget. OnAnswerRight maps that copy from the UI camera's screen to a point in front of the
 * scene camera. It then tweens the round's part from there and advances the round counter when the
 * tween completes.
 */
using System;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0103Block : HsGameBaseBlock
    {
        public new const string NAME = "HsZhengHe0103Block";
        private Camera _sceneCamera;
        private GameObject _itemPre;
        /// <summary>
        /// Screen-space z given to ScreenToWorldPoint, putting the start point 0.5 units in front
        /// of the scene camera.
        /// </summary>
        private readonly float _dep = 0.5f;
        /// <summary>
        /// Indexed by _currentRoundCount, so there must be at least as many children as rounds.
        /// </summary>
        private Transform[] _parts;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            var parts = FindObjectInGame<Transform>("物资");
            _parts = new Transform[parts.childCount];
            for (int i = 0; i < parts.childCount; i++)
            {
                _parts[i] = parts.GetChild(i);
            }
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/物资.prefab", Token);
            // Returning here skips the base load entirely once the block is destroyed.
            if (Destroyed)
                return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            // SuppressCancellationThrow turns a cancelled base load into a result instead of an
            // exception.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0103ItemWidget>(tran);
            // Only when the prefab loaded does a widget get a copy bound as its Effect.
            if (_itemPre != null)
            {
                var go = GameObject.Instantiate(_itemPre, tran);
                ((HsZhengHe0103ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0103001.ogg", Token);
            var item = (HsZhengHe0103ItemWidget)itemBase;
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            // Replaces the screen point's depth, so the conversion lands on the same pixel at _dep
            // from the scene camera.
            worldPos.z = _dep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);
            item.Effect.localScale = Vector3.zero;
            _parts[_currentRoundCount].gameObject.SetActive(true);
            // From() makes the part start at the converted point and end at its placed position.
            // The counter increments only on completion, just before the base call.
            _parts[_currentRoundCount].DOMove(worldPos, 1f).From().SetLink(_parts[_currentRoundCount].gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });


        }
    }
}
