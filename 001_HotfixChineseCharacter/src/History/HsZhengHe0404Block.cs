/*
 * Attaches a copy of a loaded prefab to each answer item as its visual. On a correct answer it
 * hides that copy and flies the matching scene object into place from where the item appears on
 * screen. Load assigns _itemPre before awaiting base.Load, so item slots built during base loading
 * can receive a copy, and a failed load leaves items without one. FindGameObject fills _endLists
 * from the children of one scene transform. _currentRoundCount picks the entry for each round and
 * advances only when the flight tween completes.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0404Block : HsGameBaseBlock
    {
        private UnityEngine.GameObject _itemPre;
        public const string NAME = nameof(HsZhengHe0404Block);
        private UnityEngine.Transform _endAll;
        private UnityEngine.Camera _sceneCamera;
        /// <summary>
        /// Distance added to the scene camera's z when the item's screen point is projected back
        /// into the scene.
        /// </summary>
        private readonly float _dep = 30;
        private List<UnityEngine.Transform> _endLists = new List<UnityEngine.Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var resGameItem = await Res.LoadAsync<UnityEngine.GameObject>("hscharacterzhenghe.seg/prefab/item/树叶.prefab", Token);
            // The block may be destroyed during the await; in that case the prefab is not kept and
            // base loading does not run.
            if (!Destroyed)
            {
                if (resGameItem != null && resGameItem.Result != null)
                {
                    _itemPre = resGameItem.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, UnityEngine.Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0404ItemWidget>(tran);
            //添加道具
            if(_itemPre != null)
            {
                UnityEngine.GameObject itemObj = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsZhengHe0404ItemWidget)Items[index]).SetItem(itemObj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            //隐藏掉底部的洞洞
            var xinShiQi_Forest1Widget = this.AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform);
            xinShiQi_Forest1Widget.HideHole();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhengHe0404ItemWidget)itemBase;
            // Maps the item from UI space into the scene: the UI camera gives a screen point, and
            // the scene camera turns it back into a world point. The z set below is the projection
            // depth, so with the scene camera at z = -10 the depth is 20 and the point lies 20
            // units in front of that camera.
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Stone.position);
            worldPos.z = _sceneCamera.transform.position.z + this._dep;
            worldPos = _sceneCamera.ScreenToWorldPoint(worldPos);
            Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0404001.ogg", Token);

            // Zero scale hides the copy while leaving it active; ShowItem restores the saved
            // scale.
            item.Stone.localScale = UnityEngine.Vector3.zero;
            _endLists[_currentRoundCount].gameObject.SetActive(true);
            // From() makes the object start at the projected point and travel to its own current
            // position, which is why it is activated first.
            _endLists[_currentRoundCount]
                .DOMove(worldPos, 1f)
                .SetLink(_endLists[_currentRoundCount].gameObject)
                .From()
                .OnComplete(() =>
                {
                    // The round counter advances before base handling runs, so the next answer
                    // targets the next entry of _endLists.
                    _currentRoundCount += 1;
                    base.OnAnswerRight(item);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endAll = FindObjectInGame<UnityEngine.Transform>("树叶");
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            // Enumerating a Transform yields its direct children in sibling order, and that order
            // decides which object each round uses.
            foreach (UnityEngine.Transform child in _endAll)
            {
                _endLists.Add(child);
            }
        }
    }

    public class HsZhengHe0404ItemWidget : HsGameItemBaseWidget
    {
        public UnityEngine.Transform Stone { get; private set; }
        private UnityEngine.Vector3 _oriPos;
        private UnityEngine.Vector3 _oriScale;

        protected HsZhengHe0404ItemWidget(UnityEngine.Transform transform) : base(transform)
        {

        }
        public void SetItem(UnityEngine.Transform item){
            Stone = item;
            // The copy is placed at the slot's origin, and the negative x scale mirrors it. This
            // pose is saved as the one ShowItem restores.
            item.localPosition = UnityEngine.Vector3.zero;
            item.localEulerAngles = new UnityEngine.Vector3(3.56f,180,357);
            item.localScale = new UnityEngine.Vector3(-205,205,205);
            _oriPos = Stone.localPosition;
            _oriScale = Stone.localScale;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            this.Stone.localPosition = this._oriPos;
            this.Stone.localScale = this._oriScale;
            this.Stone.gameObject.SetActive(true);
            base.ShowItem();
        }
        
    }
}
