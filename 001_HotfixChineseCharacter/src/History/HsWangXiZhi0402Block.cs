/*
 * Runs a step where each option is a jar: a prefab copy shown under the option's widget, paired
 * with a 3D jar from a separate parent. On a correct answer, the 3D jar is moved to where the copy
 * appears and then flown onto the next jar of a pile. The jar prefab is loaded before the base
 * load so `AddItemWidget` can instantiate it. Pile jars are used in child order and removed from
 * `_wineJarLists` as they are revealed. After the last round, the camera moves to its end point
 * before the base handler runs.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiZhi0402Block : HsGameBaseBlock
    {
        private List<Transform> _wineJarLists = new List<Transform>();

        private GameObject _itemPre;
        private Transform _jiuGangParent;
        private float _distance;
        private Vector3 _pos;

        public const string NAME = "HsWangXiZhi0402Block";
        private Camera _targetCamera;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var itemObj = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterwangxizhi.seg/prefab/item/酒缸.prefab", Token);
            // Returns before the base load if the block was destroyed while the prefab loaded.
            if (Destroyed) return;
            if (itemObj != null && itemObj.Result != null)
            {
                _itemPre = itemObj.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// Option `index` is paired with child `index` of the option jar parent, which is looked up
        /// once on the first call. Without a loaded prefab the widget gets no jars.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            if (_jiuGangParent == null)
            {
                _jiuGangParent = FindObjectInGame<Transform>("选项酒缸");
            }

            Items[index] = AddWidget<HsWangXiZhi0402ItemWidget>(tran);
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsWangXiZhi0402ItemWidget)Items[index]).SetItem(_jiuGangParent.GetChild(index), item.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Counted before the tweens, so the completion callback compares against the already
            // updated total.
            _currentRoundCount++;
            itemBase.SpecialHide();
            var item = (HsWangXiZhi0402ItemWidget)itemBase;
            // Depth of the 3D jar along the camera's view axis, minus the near clip distance. The
            // ray from `ScreenPointToRay` starts on the near plane. For example, depth 10 with
            // near plane 0.3 gives 9.7, so the point lands back at depth 10.
            _distance = Vector3.Dot(item.WineJar3dTran.position - _targetCamera.transform.position,
                _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            // Screen position of the UI jar as seen by the UI camera, reused below as a ray
            // through the scene camera.
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.WineJarUITran.position);
            item.WineJar3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            //每个地方都需要手动设置，常规的转换方式出来的顺序都不对
            Audio.Sound.PlayAsync("hscharacterwangxizhi.seg/audio/sound/wxz0402001.ogg", Token);
            item.WineJar3dTran.gameObject.SetActive(true);
            item.WineJarUITran.gameObject.SetActive(false);

            // Rotation, scale and position all tween for 1 second toward pile jar 0, so they
            // finish together. The pile needs at least as many children as rounds.
            item.WineJar3dTran.DORotate(_wineJarLists[0].eulerAngles, 1f).SetLink(item.WineJar3dTran.gameObject);
            item.WineJar3dTran.DOScale(_wineJarLists[0].lossyScale, 1f).SetLink(item.WineJar3dTran.gameObject);
            item.WineJar3dTran.DOMove(_wineJarLists[0].position, 1f).SetLink(item.WineJar3dTran.gameObject)
                .OnComplete(() =>
                {
                    item.WineJar3dTran.gameObject.SetActive(false);
                    _wineJarLists[0].gameObject.SetActive(true);
                    // Dropping the filled jar makes index 0 the next free pile jar for the
                    // following answer.
                    _wineJarLists.RemoveAt(0);
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                            .SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var tran = FindObjectInGame<Transform>("酒堆");
            for (int i = 0; i < tran.childCount; i++)
            {
                _wineJarLists.Add(tran.GetChild(i));
            }
        }
    }
}
