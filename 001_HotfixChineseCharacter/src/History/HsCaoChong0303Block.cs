/*
 * Runs a boat-loading round in which answering an on-screen stone makes a 3D stone rise from that
 * spot and arc into the boat. After the stone prefab loads, each answer item gets a UI stone copy
 * and is paired with the matching child of the Camera object as its 3D stone. On a correct answer,
 * the 3D stone is placed where the UI stone appears on screen and sent along a curved path to the
 * first unfilled slot. The real stone in that slot is then shown and the slot is removed from the
 * list. The widget restores both stones' original poses when it is shown again.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaoChong0303Block";
        
        private GameObject _itemPre;
        private Camera _targetCamera;
        
        private float _distance;
        private Vector3 _pos;
        private Transform _oriParent;

        private List<Transform> _stoneLists = new List<Transform>();

        private Vector3[] _path = new Vector3[4];
        
        protected override void InitData()
        {
            base.InitData();
            // Turns off the base block's stay-item effect loading for this game.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0303001.ogg",Token,true);
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharactercaochong.seg/prefab/item/石头.prefab", Token);
            if (Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                // If loading fails, _itemPre stays null and AddItemWidget gives items no stones.
                _itemPre = res.Result;
            }
            // The prefab is loaded before the base load so it is ready when items are created.
            await base.Load().SuppressCancellationThrow();
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");

            // The boat's stone slots, filled in child order: each correct answer fills and removes
            // _stoneLists[0].
            Transform towers = FindObjectInGame<Transform>("船/chuan_00/chuan_01/chuan_02/石头");
            for (int i = 0; i < towers.childCount; i++)
            {
                _stoneLists.Add(towers.GetChild(i));
            }
        }
        
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaoChong0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject ga= UnityEngine.Object.Instantiate(_itemPre, tran);
                // The 3D stone is the index-th child of the Camera object, so item order must
                // match that hierarchy.
                Transform target = FindObjectInGame<Transform>("Camera").GetChild(index);
                ((HsCaoChong0303ItemWidget)Items[index]).SetStone(target,ga.transform);
            }
        }

        
        
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsCaoChong0303ItemWidget item = (HsCaoChong0303ItemWidget)itemBase;
            // The depth of the 3D stone in front of the camera, measured from the near plane;
            // ScreenPointToRay starts its ray on the near plane.
            _distance = Vector3.Dot(item.Stone3dTran.position - _targetCamera.transform.position,  _targetCamera.transform.forward)- _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.StoneUITran.position);
            // Puts the 3D stone on the camera ray through the UI stone's screen point at its
            // current depth, so it appears where the UI stone was.
            item.Stone3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            _oriParent = item.Stone3dTran.parent;
            item.Stone3dTran.SetParent(_stoneLists[0].parent);
            item.Stone3dTran.gameObject.SetActive(true);
            item.StoneUITran.localScale = Vector3.zero;
            // Worked path example: start (-2,0.2,3) and slot (2,0.5,1) give path[1] = midpoint
            // (0,0.35,2) raised to (0,1.5,2), and path[2] = (2,1,1). CatmullRom then arcs up and
            // drops onto the slot.
            _path[0] = item.Stone3dTran.localPosition;
            _path[3] = _stoneLists[0].localPosition;
            _path[1] = (_path[0] +  _path[3])*0.5f;
            _path[1].y = 1.5f;
            _path[2] = _stoneLists[0].localPosition;
            _path[2].y = 1f;
            item.Stone3dTran.DORotate(_stoneLists[0].eulerAngles,1f).SetLink(item.Stone3dTran.gameObject);
            item.Stone3dTran.DOScale( _stoneLists[0].lossyScale,1f).SetLink(item.Stone3dTran.gameObject);
            item.Stone3dTran.DOLocalPath(_path,1f,PathType.CatmullRom).SetLink(item.Stone3dTran.gameObject).OnComplete(()=>
            {
                Sound.PlayAsync("hscharactercaochong.seg/audio/sound/cc0303002.ogg", Token);
                item.Stone3dTran.SetParent(_oriParent);
                item.Stone3dTran.gameObject.SetActive(false);
                _stoneLists[0].gameObject.SetActive(true);
                // The slot is removed only on completion, so the next answer targets the next
                // slot.
                _stoneLists.RemoveAt(0);
                base.OnAnswerRight(item);
            });
        }
    }

    public class HsCaoChong0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone3dTran { get; private set; }
        public Transform StoneUITran { get; private set; }
        
        private Vector3 _oriLoStone3dPos;
        private Vector3 _oriLoStone3dEuler;
        private Vector3 _oriLoStone3dScale;
        private Vector3 _oriLoStoneUIScale;
        

        protected HsCaoChong0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetStone(Transform stone3d,Transform stoneUI)
        {
            Stone3dTran = stone3d;
            StoneUITran = stoneUI;
            // Fixed local pose and scale that fit the instantiated stone prefab inside the item.
            StoneUITran.localPosition = new Vector3(2, -76, 20);
            StoneUITran.localEulerAngles = new Vector3(14.011f,-180f,-1.437f);
            StoneUITran.localScale = Vector3.one * 112;
            _oriLoStone3dPos = Stone3dTran.localPosition;
            _oriLoStone3dEuler = Stone3dTran.localEulerAngles;
            _oriLoStone3dScale = Stone3dTran.localScale;
            _oriLoStoneUIScale = StoneUITran.localScale;
            // Makes the item's shake act on the UI stone.
            _shakeTran = stoneUI;
        }

        public override void ShowItem()
        {
            // OnAnswerRight moves and hides the 3D stone and zeroes the UI stone's scale, so the
            // poses recorded in SetStone are restored here.
            StoneUITran.localScale = _oriLoStoneUIScale;
            Stone3dTran.localPosition = _oriLoStone3dPos;
            Stone3dTran.localEulerAngles = _oriLoStone3dEuler;
            Stone3dTran.localScale = _oriLoStone3dScale;
            base.ShowItem();
        }
    }
}
