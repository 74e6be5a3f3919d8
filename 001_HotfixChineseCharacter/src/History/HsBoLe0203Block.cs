/*
 * Runs a round-based game in which every item widget carries UI copies of four objects, and a
 * right answer flies the matching scene object into a slot of its basket. Load fetches the four
 * prefabs, AddItemWidget instantiates one copy of each under every widget, and FindGameObject
 * finds the camera, the four flying objects and their baskets. InitItems switches to a new object
 * at rounds 0, 3, 6 and 9 and records its depth and original pose. OnAnswerRight reads _objIndex,
 * _distance and _currentRoundCount, and advances the round only when the flight ends.
 */
using System;
using System.Collections.Generic;
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0203Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private Transform[] _goodThings;
        private Transform[] _goodThingInBaskets;
        private Vector3 _thingOriEurler;
        private Vector3 _thingOriScale;
        /// <summary>
        /// Waypoints reused by every flight: the start, a point over the slot at basket height,
        /// then the slot itself.
        /// </summary>
        private Vector3[] _path = new Vector3[3];
        private GameObject[] _itemPres;
        private float _distance;
        private int _objIndex;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            _itemPres = new GameObject[4];
            // A Destroyed check follows each await so nothing is stored after the block is gone; a
            // failed load leaves its entry null.
            var itemPres0 = await AppCore.Res.LoadAsync<GameObject>("hscharacterbole.seg/prefab/item/衣服.prefab", Token);
            if (Destroyed) return;
            if (itemPres0 != null && itemPres0.Result != null)
                _itemPres[0] = itemPres0.Result;
            var itemPres1 = await AppCore.Res.LoadAsync<GameObject>("hscharacterbole.seg/prefab/item/桃子.prefab", Token);
            if (Destroyed) return;
            if (itemPres1 != null && itemPres1.Result != null)
                _itemPres[1] = itemPres1.Result;
            var itemPres2 = await AppCore.Res.LoadAsync<GameObject>("hscharacterbole.seg/prefab/item/钟.prefab", Token);
            if (Destroyed) return;
            if (itemPres2 != null && itemPres2.Result != null)
                _itemPres[2] = itemPres2.Result;
            var itemPres3 = await AppCore.Res.LoadAsync<GameObject>("hscharacterbole.seg/prefab/item/烤鸡.prefab", Token);
            if (Destroyed) return;
            if (itemPres3 != null && itemPres3.Result != null)
                _itemPres[3] = itemPres3.Result;
            await base.Load().SuppressCancellationThrow();
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBoLe0203ItemWidget>(tran);
            if (_itemPres != null)
            {
                // Copies are made in the same order as _goodThings, so _objIndex selects the same
                // object in the UI and in the scene.
                var result = new GameObject[4];
                result[0] = UnityEngine.Object.Instantiate(_itemPres[0], tran);
                result[1] = UnityEngine.Object.Instantiate(_itemPres[1], tran);
                result[2] = UnityEngine.Object.Instantiate(_itemPres[2], tran);
                result[3] = UnityEngine.Object.Instantiate(_itemPres[3], tran);
                ((HsBoLe0203ItemWidget)Items[index]).SetItem(result);
            }
        }

        protected override void InitItems(List<string> words)
        {
            switch (_currentRoundCount)
            {
                case 0:
                case 3:
                case 6:
                case 9:
                    // Rounds 0-2 use object 0, 3-5 object 1, 6-8 object 2, and 9 onward object 3;
                    // other rounds keep the previous _objIndex.
                    _objIndex = _currentRoundCount / 3;
                    // Projecting onto the camera's forward axis and subtracting the near clip
                    // gives a distance measured from the near plane, where a ScreenPointToRay ray
                    // starts; an object 10 units ahead with near clip 0.3 gives 9.7.
                    _distance = Vector3.Dot(_goodThings[_objIndex].position - _targetCamera.transform.position,
                        _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
                    // The pose is stored so it can be restored after each flight, because one
                    // Transform is flown for all rounds of this object.
                    _thingOriEurler = _goodThings[_objIndex].localEulerAngles;
                    _thingOriScale = _goodThings[_objIndex].localScale;
                    for (var i = 0; i < Items.Length; i++) ((HsBoLe0203ItemWidget)Items[i]).Index = _objIndex;
                    break;
            }

            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsBoLe0203ItemWidget)itemBase;
            item.Hide();
            // The UI copy's screen position is cast back into the scene at _distance, so the 3D
            // object appears where the tapped copy was.
            _goodThings[_objIndex].position =
                _targetCamera.ScreenPointToRay(AppCore.UI.UICamera.WorldToScreenPoint(item.ItemUIs[_objIndex].transform.position))
                    .GetPoint(_distance);
            Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0203001.ogg", Token, false);
            var good = _goodThings[_objIndex];
            var goodInBaskets = _goodThingInBaskets[_objIndex];
            good.gameObject.SetActive(true);
            var endPos = goodInBaskets.position;
            // The slot is child round minus objIndex times 3, for example round 4 with object 1
            // gives child 1.
            endPos.x = goodInBaskets.GetChild(_currentRoundCount - _objIndex * 3).position.x;
            endPos.z = goodInBaskets.GetChild(_currentRoundCount - _objIndex * 3).position.z;
            _path[0] = good.position;
            _path[1] = endPos;
            _path[2] = goodInBaskets.GetChild(_currentRoundCount - _objIndex * 3).position;
            good.DORotate(goodInBaskets.eulerAngles, 0.8f).SetLink(good.gameObject);
            good.DOScale(goodInBaskets.localScale, 0.8f).SetLink(good.gameObject);
            good.DOPath(_path, 1.3f).SetLink(good.gameObject).OnComplete(() =>
            {
                // Shows the slot's copy at full size, hides the flyer and resets its pose;
                // position is left, since the next answer overwrites it.
                goodInBaskets.GetChild(_currentRoundCount - _objIndex * 3).localScale = Vector3.one;
                good.gameObject.SetActive(false);
                good.localEulerAngles = _thingOriEurler;
                good.localScale = _thingOriScale;
                _currentRoundCount++;
                // After the last round the camera moves to its end point before the base handler
                // runs.
                if (_currentRoundCount == RoundCount)
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject)
                        .OnComplete(() => { base.OnAnswerRight(item); });
                else base.OnAnswerRight(item);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _goodThings = new Transform[4];
            _goodThings[0] = FindObjectInGame<Transform>("篮子/衣服");
            _goodThings[1] = FindObjectInGame<Transform>("篮子/桃子");
            _goodThings[2] = FindObjectInGame<Transform>("篮子/钟");
            _goodThings[3] = FindObjectInGame<Transform>("篮子/烤鸡");
            _goodThingInBaskets = new Transform[4];
            _goodThingInBaskets[0] = FindObjectInGame<Transform>("篮子/衣服篮子/衣服");
            _goodThingInBaskets[1] = FindObjectInGame<Transform>("篮子/桃子篮子/桃子");
            _goodThingInBaskets[2] = FindObjectInGame<Transform>("篮子/钟篮子/钟");
            _goodThingInBaskets[3] = FindObjectInGame<Transform>("篮子/烤鸡篮子/烤鸡");
        }
    }
}
