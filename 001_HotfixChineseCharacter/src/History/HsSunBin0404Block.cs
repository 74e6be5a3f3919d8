/*
 * Runs an answer game in which each correct answer flies a straw item onto the next piece of a
 * prebuilt straw group and reveals that piece. Load fetches the straw prefab, and FindGameObject
 * collects the group's children in order. InitGameData reparents the group under the UI object and
 * scales it. OnAnswerRight hands the item to MovetoTarget; that method's callback shows the
 * current piece, advances the index and then calls the base handler.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0404Block : HsGameBaseBlock
    {
        private GameObject _itemPre;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        public const string NAME = "HsSunBin0404Block";
        private Transform _strawAll;
        private List<Transform> _strawList = new List<Transform>();
        /// <summary>
        /// Reveals begin at child 6, so answers never touch pieces 0 to 5; the list needs an entry
        /// at 6 plus one more for each later correct answer.
        /// </summary>
        int _currentIndex = 6;
        private GameObject _dropEffectOriginal;
        protected override async UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>("hscharactersunbin.seg/prefab/item/稻草.prefab", Token);
            if (Destroyed)
                return;
            if (item != null && item.Result != null)
                _itemPre = item.Result;
            
            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _strawAll = FindObjectInGame<Transform>("稻草");
            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _strawList.Add(_strawAll.GetChild(i));
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSunBin0404ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject go = Object.Instantiate(_itemPre, tran);
                ((HsSunBin0404ItemWidget)Items[index]).SetItem(go.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _strawAll.SetParent(_uiProfile.uiObj.transform);
            // The group's local scale is multiplied by the UI root's x scale only, which assumes a
            // uniform root scale.
            _strawAll.localScale = _strawAll.localScale * AppCore.UI.UIRoot.transform.localScale.x;
            var obj = AddWidget<ManGu_Space2Widget>(_sceneObj.transform);
            obj.HideHole();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsSunBin0404ItemWidget item = (HsSunBin0404ItemWidget)itemBase;
            item.MovetoTarget(_strawList[_currentIndex], _uiProfile.uiObj.transform, () =>
            {
                // The index is read and advanced inside the callback, after the 0.5s move has
                // finished, not when the answer arrives.
                _strawList[_currentIndex].gameObject.SetActive(true);
                _currentIndex++;
                base.OnAnswerRight(item);
            });
        }
    }
}
