/*
 * Puts a copy of a loaded item prefab under every answer slot. A right answer flies that copy to a
 * round's target in the scene and grows the target to full size. Load must finish before
 * AddItemWidget runs, because each slot gets a copy only when the prefab loaded. After the grow
 * step the copy slides off to the right screen edge and is hidden, and only then does the base
 * right-answer handling run. The shared _currentRoundCount picks the target and moves forward one
 * step per right answer.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0302Block";
        private Camera _sceneCamera;
        private Transform _cameraAll;
        private Transform _stoneAll;
        private Vector3 _oriCameraPos;
        private GameObject _itemPre;
        /// <summary>
        /// Filled from the children of the camera container in InitGameData, in sibling order.
        /// </summary>
        private readonly List<Transform> _cameraLists = new List<Transform>();
        /// <summary>
        /// Children of the "淤积泥沙" container in sibling order; child i is the target for round i, so
        /// there must be at least as many children as rounds.
        /// </summary>
        private readonly List<Transform> _stoneLists = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._cameraAll = this.FindObjectInGame<Transform>("相机节点");
            this._stoneAll = this.FindObjectInGame<Transform>("淤积泥沙");
        }

        protected override void InitData()
        {
            base.InitData();
            // Cleared before loading, as this block shows its own prefab copy on each item.
            this._proxy.isLoadStayItemEffect = false;
        }
        
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterdayu.seg/prefab/item/放大镜.prefab", this.Token);
            // The await may finish after the block is torn down; returning here skips both the
            // assignment and the base load.
            if (this.Destroyed)
            {
                return;
            }

            // A failed or empty load leaves _itemPre null, so widgets are still added but get no
            // copy.
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            
            // Cancellation of the base load through Token ends the await quietly instead of
            // throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsDaYu0302ItemWidget>(tran);
            // Without a copy, Item stays null and ShowItem skips its reset.
            if (_itemPre != null)
            {
                var newObj = GameObject.Instantiate(_itemPre, tran);
                ((HsDaYu0302ItemWidget)Items[index]).SetItem(newObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform stone in _cameraAll)
            {
                _cameraLists.Add(stone);
            }

            foreach (Transform stone in _stoneAll)
            {
                _stoneLists.Add(stone);
            }

            _oriCameraPos = _sceneCamera.transform.position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0302001.ogg", Token, false);
            var item = (HsDaYu0302ItemWidget)itemBase;
            // The copy lands at OnSetPos of the current target plus an offset scaled by the UI
            // root's x scale; with a scale of 0.01 the offset is (0.35, -0.3, 0).
            item.Item.DOMove(OnSetPos(_stoneLists[_currentRoundCount].position, _sceneCamera) +
                             new Vector3(35, -30, 0) * AppCore.UI.UIRoot.transform.localScale.x, 1f).SetLink(item.Item.gameObject)
                .OnComplete(() =>
                {
                    // The round counter moves forward only after the target indexing here, so the
                    // grown target is the one the copy flew to.
                    _stoneLists[_currentRoundCount].DOScale(1f, 0.5f).SetLink(_stoneLists[_currentRoundCount].gameObject);
                    _currentRoundCount++;
                    // After a 0.75 s delay the copy slides to x = Screen.width, so the base
                    // handler runs about 2.75 s after the answer.
                    item.Item.DOMoveX(Screen.width, 1f).SetDelay(0.75f).SetLink(item.Item.gameObject).OnComplete(() =>
                    {
                        item.Item.gameObject.SetActive(false);
                        base.OnAnswerRight(item);
                    });
                });
            
        }
    }

    public class HsDaYu0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform Item { get; private set; }
        private Vector3 _oriPos;
        protected HsDaYu0302ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Item = item;
            // The zeroed local position is recorded as the reset point, and the copy is turned 180
            // degrees about y.
            Item.localPosition = Vector3.zero;
            Item.localEulerAngles = new Vector3(0f, 180f, 0f);
            _oriPos = Item.localPosition;
            _shakeTran = Item;
        }
        
        public override void ShowItem()
        {
            if (Item != null)
            {
                // Undoes the right-answer slide and deactivation so the copy can show again.
                Item.localPosition = _oriPos;
                Item.gameObject.SetActive(true);
            }
            
            base.ShowItem();
        }
    }
}
