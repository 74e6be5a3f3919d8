/*
 * Gives each item widget a copy of a loaded prefab and a matching 3D object under the camera, then
 * plays a throw when an answer is right. On a right answer the 3D object is moved to where the UI
 * copy shows on screen, the UI copy shrinks to zero, and the 3D object flies along a raised curve
 * to a random end point. During the flight, the first drop to y <= 0 places and plays the water
 * effect once, and the flag is cleared only by InitItems. The base right-answer handling runs only
 * after the flight completes.
 */
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using Object = UnityEngine.Object;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.Audio;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0105Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaQian0105Block";
        private Camera _targetCamera;
        private Transform[] _endPoints;
        private GameObject _waterEffect;
        private GameObject _itemPre;
        private AnimationCurve _curve;
        private float _distance;
        private Vector3 _pos;
        private Vector3[] _path = new Vector3[3];
        private bool _isInWater = false;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override async UniTask Load()
        {
            var resItem = await AppCore.Res.LoadAsync<GameObject>(
                "hscharactersimaqian.seg/prefab/item/粽子.prefab", Token);
            // The block may be destroyed while loading, so it returns here and skips base.Load.
            if (Destroyed)
                return;
            if (resItem != null && resItem.Result != null)
                _itemPre = resItem.Result;
            await base.Load();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaQian0105ItemWidget>(tran);
            // If the prefab failed to load, the widget gets no SetItem call and its transforms
            // stay null.
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                // Item i pairs with the camera child whose name ends in i + 1, so index 0 uses
                // suffix 1.
                var item3d = FindObjectInGame<Transform>("Camera/粽子" + (index + 1));
                (Items[index] as HsSiMaQian0105ItemWidget)!.SetItem(item.transform, item3d);
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _waterEffect = FindObjectInGame("入水特效2");
            var endTran = FindObjectInGame<Transform>("终点");
            _endPoints = new Transform[endTran.childCount];
            for (int i = 0; i < _endPoints.Length; i++)
            {
                _endPoints[i] = endTran.GetChild(i);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
                _curve = AppCore.ComplexData.GetCurve("司马迁_关卡1-5");
            else
                _curve = AnimationCurve.Constant(0, 1, 0);
        }
        protected override void InitItems(List<string> words)
        {
            _isInWater = false;
            base.InitItems(words);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsSiMaQian0105ItemWidget;
            // This is the 3D object's depth along the camera's forward axis, minus the near plane,
            // because the screen ray below starts on the near plane. The object lands at about its
            // old depth, under the UI copy's screen point.
            _distance = Vector3.Dot(item.Zong3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.ZongUITran.position);
            item.Zong3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.ZongUITran.localScale = Vector3.zero;
            item.Zong3dTran.gameObject.SetActive(true);
            _path[0] = item.Zong3dTran.position;
            _path[2] = _endPoints[Random.Range(0, _endPoints.Length)].position;
            // The middle control point is the midpoint lifted 3 units: start (0,2,0) and end
            // (4,0,0) give (2,4,0).
            _path[1] = (_path[0] + _path[2]) * 0.5f;
            _path[1].y += 3;
            Sound.PlayAsync("hscharactersimaqian.seg/audio/sound/smq0105001.ogg", Token);
            item.Zong3dTran.DOPath(_path, 1, PathType.CatmullRom, resolution: 10).SetEase(_curve).SetLink(item.Zong3dTran.gameObject).OnUpdate(() =>
            {
                // This fires on the first frame at or below y = 0, and the splash goes at that x
                // and z on the y = 0 plane.
                if (item.Zong3dTran.position.y <= 0 && !_isInWater)
                {
                    _isInWater = true;
                    _waterEffect.transform.position = new Vector3(item.Zong3dTran.position.x, 0, item.Zong3dTran.position.z);
                    App.Main.EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                }
            }).OnComplete((() =>
            {
                item.Zong3dTran.gameObject.SetActive(false);
                base.OnAnswerRight(item);
            }));
        }
    }
}
