/*
 * Runs a round-based answer game in which each right answer sends a flagon from the picked UI item
 * along a raised path to the next waiting flagon in the scene. FindGameObject collects the
 * children of the flagon parent in child order and hides them. Load keeps the flagon prefab as a
 * template, which AddItemWidget copies into each item. OnAnswerRight takes the head of the list,
 * animates it and removes it once it lands. After the last round the scene camera moves to its end
 * point before the base handler runs.
 */
using System.Collections.Generic;
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBai0403Block";

        GameObject _itemPre;
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        Transform _flagonParent;
        Transform _flagonFlyStartPoint;
        List<Transform> _flagonList;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterlibai.seg/prefab/item/酒壶.prefab",
                Token);
            // Stops here if the block was destroyed while the prefab loaded; a missing prefab
            // still lets the base load run.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }

                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBai0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                var newItem = GameObject.Instantiate(_itemPre, tran);
                ((HsLiBai0403ItemWidget)Items[index]).SetItem(newItem.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsLiBai0403ItemWidget)itemBase;
            // Scene flagons are used in child order, so the list needs at least RoundCount
            // entries.
            var flagon = _flagonList[0];
            flagon.gameObject.SetActive(true);
            // From() tweens from the start point's scale and rotation to the flagon's own, so it
            // grows and turns into its resting pose over the same 1.2 s as the flight.
            flagon.DOScale(_flagonFlyStartPoint.localScale, 1.2f).From().SetLink(flagon.gameObject);
            flagon.DORotate(_flagonFlyStartPoint.eulerAngles, 1.2f).From().SetLink(flagon.gameObject);
            var wayPoints = new Vector3[3];
            wayPoints[0] = GetWorldPosition(item.Flagon.position);
            wayPoints[2] = flagon.position;
            // The middle point is halfway between start and end, lifted one unit: a start of
            // (0,0,0) and an end of (4,0,0) give (2,1,0).
            wayPoints[1] = (wayPoints[2] - wayPoints[0]) * .5f + wayPoints[0] + Vector3.up;
            // The resting position was read into wayPoints[2] before the flagon is moved to the
            // start point.
            flagon.position = wayPoints[0];
            item.Flagon.gameObject.SetActive(false);
            Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0403001.ogg", Token, false);
            flagon.DOPath(wayPoints, 1.2f).SetLink(flagon.gameObject).OnComplete(() =>
            {
                // Removing the head means the next answer uses the next child.
                _flagonList.RemoveAt(0);
                if (++_currentRoundCount >= RoundCount)
                {
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                        .OnComplete(() => { base.OnAnswerRight(item); });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        /// <summary>
        /// 转换世界坐标
        /// </summary>
        /// <param name="uiPos">UI坐标</param>
        /// <returns></returns>
        Vector3 GetWorldPosition(Vector3 uiPos)
        {
            var screenPoint = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            // ScreenToWorldPoint reads z as a distance in front of the camera; here that distance
            // is set to the camera's world z plus 23.
            screenPoint.z = _sceneCamera.transform.position.z + 23f;
            return _sceneCamera.ScreenToWorldPoint(screenPoint);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _flagonParent = FindObjectInGame<Transform>("酒壶");
            _flagonFlyStartPoint = FindObjectInGame<Transform>("新汉字-李白互动-酒壶 (12)");
            _flagonList = new List<Transform>();
            // Each child starts hidden and appears only when its round is answered.
            for (int i = 0; i < _flagonParent.childCount; i++)
            {
                _flagonList.Add(_flagonParent.GetChild(i));
                _flagonList[i].gameObject.SetActive(false);
            }
        }
    }
}
