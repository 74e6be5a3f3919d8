/*
 * Runs a round-based placement game in which each correct answer flies the item's object along a
 * curved four-point path into the next slot under the "蚕茧" end group. It then reveals that slot
 * and only afterwards passes the answer to the base block. Slots are filled in child order
 * starting at index 6, one per correct answer. After the final round, the camera rig moves to an
 * end point before the base logic continues.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using Cinemachine;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using UnityEngine;

    public class HsLeiZu0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0303Block";
        private Vector3[] _path = new Vector3[4];
        /// <summary>
        /// Index into _endLists of the next slot to fill. Starting at 6, the first correct answer
        /// targets the seventh child of _endAll, and each completed flight advances it by one.
        /// </summary>
        private int _currentIndex = 6;
        private List<Transform> _endLists = new List<Transform>();
        private Transform _endAll;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLeiZu0303ItemWidget>(tran);
            // Pairs the widget at index with the child at the same index, so widget order must
            // match the child order under that object.
            Transform item = FindObjectInGame<Transform>("Camera/Camera/蚕茧").GetChild(index);
            ((HsLeiZu0303ItemWidget)Items[index]).SetItem(item);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0303001.ogg", Token, true);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLeiZu0303ItemWidget item = (HsLeiZu0303ItemWidget)itemBase;
            item.SpecialHide();
            // The path is built from world positions, so reparenting the object below does not
            // change where the flight starts or ends.
            SetPath(item.FruitTransform.position, _endLists[_currentIndex].position);

            Transform oriParent = item.FruitTransform.parent;
            // Reparenting under _endAll first makes the scale tween's target, the slot's
            // localScale, match the size of that sibling slot.
            item.FruitTransform.SetParent(_endAll);
            item.FruitTransform.DORotate(Vector3.zero, 1f).SetLink(item.FruitTransform.gameObject);
            item.FruitTransform.DOScale(_endLists[_currentIndex].localScale, 1f).SetLink(item.FruitTransform.gameObject);
            item.FruitTransform
                .DOPath(_path, 1f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetLink(item.FruitTransform.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterleizu.seg/audio/sound/lzhd0303002.ogg", Token, false);
                    // The flown object goes back to its original parent and is hidden at zero
                    // scale, while the activated slot child now shows in its place.
                    item.FruitTransform.SetParent(oriParent);
                    item.FruitTransform.localScale = Vector3.zero;
                    _endLists[_currentIndex].gameObject.SetActive(true);
                    _currentIndex++;
                    _currentRoundCount++;
                    // The last round waits for a 1.5 s camera move before calling the base, and
                    // other rounds wait 0.5 s. Either way, the base answer handling only runs
                    // after the flight has ended.
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1.5f)
                            .SetLink(_sceneCamera.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                    else
                    {
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                    }
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endAll = FindObjectInGame<Transform>("蚕茧");
            _sceneCamera = FindObjectInGame<Camera>("Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            // Caches the direct children of _endAll in hierarchy order, and _currentIndex indexes
            // into this list.
            foreach (Transform tran in _endAll)
            {
                _endLists.Add(tran);
            }
        }

        /// <summary>
        /// 设置计算路径
        /// </summary>
        /// <param name="startPos">起点</param>
        /// <param name="endPos">终点</param>
        private void SetPath(Vector3 startPos, Vector3 endPos)
        {
            // Two control points at 70% and 90% along the straight line, raised by 0.6 and 0.3 on
            // y, give an arc that peaks early and then drops into the target. For example, start
            // (0,0,0) and end (10,0,0) yield (7,0.6,0) and (9,0.3,0).
            Vector3 posFirst = (endPos - startPos) * 0.7f + startPos;
            posFirst.y += 0.6f;
            Vector3 posSecond = (endPos - startPos) * 0.9f + startPos;
            posSecond.y += 0.3f;
            _path[0] = startPos;
            _path[1] = posFirst;
            _path[2] = posSecond;
            _path[3] = endPos;
        }
    }
}
