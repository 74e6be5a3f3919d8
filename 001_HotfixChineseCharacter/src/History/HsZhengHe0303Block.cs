/*
 * Runs a round-based answer block where each correct answer makes one scene object fly from the
 * tapped item's on-screen spot to its place in the scene. Load fetches three item prefabs one
 * after another and then runs the base load. AddItemWidget puts a copy of one of them under each
 * item widget. FindGameObject and InitGameData collect the scene camera and the children of the
 * "冰块" root into _parts, which _currentRoundCount indexes in OnAnswerRight.
 */
using System.Collections.Generic;
using App;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0303Block : HsGameBaseBlock
    {
        /// <summary>
        /// Added to the scene camera's z position to give the depth passed to ScreenToWorldPoint in
        /// OnAnswerRight.
        /// </summary>
        private readonly float                      _dep   = 2;
        /// <summary>
        /// Filled once in InitGameData in sibling order, so round n reveals the n-th child of the
        /// root.
        /// </summary>
        private          List<Transform>            _parts = new List<Transform>();
        public const     string                     NAME = "HsZhengHe0303Block";
        private          Camera                     _sceneCamera;
        private          Transform                  _iceRoot;
        private          GameObject                 _itemPre1, _itemPre3;
        private          GameObject                 _itemPre13;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // After each await the method returns if the block was destroyed, which also skips
            // base.Load; a load with no result leaves its prefab field null.
            var loadAssert = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/鱼冰块1.prefab", Token);
            if (this.Destroyed) return;
            if (loadAssert != null && loadAssert.Result != null)
            {
                _itemPre1 = loadAssert.Result;
            }

            loadAssert = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/鱼冰块3.prefab", Token);
            if (this.Destroyed) return;
            if (loadAssert != null && loadAssert.Result != null)
            {
                _itemPre3 = loadAssert.Result;
            }

            loadAssert = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/鱼冰块13.prefab", Token);
            if (this.Destroyed) return;
            if (loadAssert != null && loadAssert.Result != null)
            {
                _itemPre13 = loadAssert.Result;
            }

            // Cancellation of the base load is swallowed instead of thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Every index gets a widget, but only indices 0 to 3 get a prefab copy and a SetItem
            // call; 0 and 3 share the same prefab.
            Items[index] = this.AddWidget<HsZhengHe0303ItemWidget>(tran);
            if (index == 0 || index == 3)
            {
                // A null prefab means no copy and no SetItem, so that widget's Effect stays unset.
                if (_itemPre3 != null)
                {
                    var item = UnityEngine.Object.Instantiate(_itemPre3, tran);
                    ((HsZhengHe0303ItemWidget)Items[index]).SetItem(item.transform);
                }
            }
            else if (index == 1)
            {
                if (_itemPre1 != null)
                {
                    var item = UnityEngine.Object.Instantiate(_itemPre1, tran);
                    ((HsZhengHe0303ItemWidget)Items[index]).SetItem(item.transform);
                }
            }
            else if (index == 2)
            {
                if (_itemPre13 != null)
                {
                    var item = UnityEngine.Object.Instantiate(_itemPre13, tran);
                    ((HsZhengHe0303ItemWidget)Items[index]).SetItem(item.transform);
                }
            }
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _iceRoot     = FindObjectInGame<Transform>("冰块");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Enumerating a Transform gives only its direct children, in sibling order.
            foreach (Transform fish in _iceRoot)
            {
                _parts.Add(fish);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsZhengHe0303ItemWidget)itemBase;
            // The effect's world position is projected through the UI camera, given a new depth,
            // and then turned back into a world point by the scene camera, so the part appears to
            // start under the tapped UI item.
            var vector3 = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            vector3.z = _sceneCamera.transform.position.z + _dep;
            vector3   = _sceneCamera.ScreenToWorldPoint(vector3);
            item.Effect.gameObject.SetActive(false);
            //播放音效
            Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0504002.ogg", Token);
            // _parts must have an entry at the current round index, so the root needs at least as
            // many children as there are rounds.
            _parts[_currentRoundCount].gameObject.SetActive(true);
            // From() tweens from the converted point back to the part's placed position over 1
            // second; SetLink ends the tween if the part's GameObject is destroyed.
            _parts[_currentRoundCount].DOMove(vector3, 1).From().SetLink(_parts[_currentRoundCount].gameObject).OnComplete(() =>
            {
                // The round count is raised before the base handler runs, so the base logic sees
                // the next round.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
        }
    }
}
