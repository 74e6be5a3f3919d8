/*
 * Turns each correct answer into a wall-building step: the tapped item's brick model flies into
 * the 3D scene and lands as the next brick of the wall. Load fetches the brick prefab before the
 * base load, and AddItemWidget gives every item widget its own copy. FindGameObject collects the
 * scene camera, the placement effect and the wall bricks in child order. OnAnswerRight maps the
 * item's UI position into the scene, flies the current brick along a curved path, plays sound and
 * effect on landing, then advances _currentRoundCount and hands off to the base handler.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;
    using XPI;
    using static XPI.Res;

    public class HsQuYuan0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// Distance from the scene camera at which a brick appears, how high the path's middle
        /// point is lifted, and how far along the straight line that middle point sits.
        /// </summary>
        private readonly float _relativeDep = 30f;
        private readonly float _high = 1f;
        private readonly float _scale = 0.5f;
        public const string NAME = "HsQuYuan0202Block";
        private GameObject _itemPre;
        /// <summary>
        /// A shared two-point buffer that GetPath overwrites on every call and DOPath reads.
        /// </summary>
        private Vector3[] _paths = new Vector3[2];
        private List<Transform> _parts = new List<Transform>();
        private Camera _sceneCamera;
        private Transform _effect;
        private Transform _root;

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharacterquyuan_seg.prefab.item._zhuan_kuai_prefab, Token);
            // If the block was destroyed while the prefab loaded, base.Load is skipped entirely.
            if (Destroyed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                this._itemPre = res.Result;
            }

            await base.Load();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0202ItemWidget>(tran);
            // The widget is created even when the prefab failed to load, but it then gets no brick
            // copy.
            if (this._itemPre != null)
            {
                var itemTemp = Object.Instantiate(this._itemPre, tran);
                ((HsQuYuan0202ItemWidget)Items[index]).SetItem(itemTemp.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = FindObjectInGame<Camera>("Camera");

            this._effect = FindObjectInGame<Transform>("放置特效01");
            this._root = FindObjectInGame<Transform>("砌城墙");
            // Bricks are revealed in child order, so _parts[n] is the brick for round n and the
            // wall needs at least as many children as rounds.
            foreach (Transform tran in this._root)
            {
                this._parts.Add(tran);
            }
        }

        private Vector3[] GetPath(Vector3 starPos, Transform endPos)
        {
            // Example: start (0,0,0), brick at (4,0,0), scale 0.5 gives a middle of (2,0,0),
            // lifted to (2,1,0), ending at (4,0,0).
            var middlePos = ((endPos.position - starPos) * this._scale) + starPos;
            this._paths[0] = middlePos + (Vector3.up * this._high);
            this._paths[1] = endPos.position;
            return this._paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsQuYuan0202ItemWidget)itemBase;
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            // ScreenToWorldPoint reads z as distance from the camera; a camera at z=-10 gives a
            // depth of 20.
            worldPos.z = this._sceneCamera.transform.position.z + this._relativeDep;
            var realPos = this._sceneCamera.ScreenToWorldPoint(worldPos);
            item.Effect.gameObject.SetActive(false);
            this.GetPath(realPos, this._parts[this._currentRoundCount]);
            // DOPath starts from the current position, so the brick is moved to the item's mapped
            // spot first.
            this._parts[this._currentRoundCount].position = realPos;
            this._parts[this._currentRoundCount].gameObject.SetActive(true);

            this._parts[this._currentRoundCount].DOPath(this._paths, 1f, PathType.CatmullRom).SetLink(this._parts[this._currentRoundCount].gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterquyuan.seg/audio/sound/qy0202001.ogg", Token);
                // Reparenting with worldPositionStays false lets the next line's offset sit 0.2
                // above the landed brick.
                this._effect.transform.SetParent(this._parts[this._currentRoundCount], false);
                this._effect.transform.localPosition = new Vector3(0f, 0.2f, 0f);
                App.Main.EffectManager.PlayHolders(this._effect.name, this._effect.gameObject);
                // The round advances only when the flight ends, so the closure above still refers
                // to the brick that just landed.
                this._currentRoundCount++;
                base.OnAnswerRight(item);
            });
        }
    }
}
