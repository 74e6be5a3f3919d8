/*
 * Runs a level where each right answer flies a bone piece along a curve into a basket, where it
 * shows as the next bone pile. Each item widget takes the child of the Camera object at its own
 * index as its bone. OnAnswerRight tweens the bone's path, rotation and scale toward the current
 * pile together, then reveals that pile. _pileIndex walks the piles while _currentRoundCount
 * counts answers. When every pile is filled before the last round, OnBasketMove slides the basket
 * out, hides the piles, brings it back and resets _pileIndex.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0504Block : HsGameBaseBlock
    {
        /// <summary>
        /// Number of bone piles, set in InitGameData; filling that many triggers a basket swap.
        /// </summary>
        private int _maxRoundCount;
        private int _pileIndex;
        public const string NAME = "HsCangJie0504Block";
        private Vector3[] _endPos = new Vector3[3];
        /// <summary>
        /// Control points that OnGetPath refills before each flight.
        /// </summary>
        private Vector3[] _paths = new Vector3[4];

        #region UI绑定成员变量

        #region UI自动生成代码
        // 此区域代码由工具自动生成。如需更改，重新生成即可。但请勿在此区域中添加其他代码。

        /// <summary>
        /// 游戏对应的摄像机对象
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 装骨块的篮子
        /// </summary>
        private Transform _basket;

        /// <summary>
        /// 三个骨头堆所对应的终点
        /// </summary>
        private Transform[] _endPoints;

        /// <summary>
        /// 三个生成的骨头堆
        /// </summary>
        private GameObject[] _bone; 

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _basket = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子");
            _endPoints = new Transform[3];
            _endPoints[0] = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子/Cube 1");
            _endPoints[1] = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子/Cube 2");
            _endPoints[2] = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子/Cube 3");
            // Every child of the pile parent becomes a pile, in sibling order.
            var boneAll = this.FindObjectInGame<Transform>("新汉字-仓颉关卡-篮子/一堆骨甲");
            _bone = new GameObject[boneAll.childCount];
            for (var index = 0; index < boneAll.childCount; index++)
            {
                _bone[index] = boneAll.GetChild(index).gameObject;
            }
        }
        #endregion

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCangJie0504ItemWidget>(tran);
            // Widget i uses child i of the Camera object, so that object's children must follow
            // the item order.
            var item = this.FindObjectInGame<Transform>("Camera").GetChild(index);
            ((HsCangJie0504ItemWidget)Items[index]).SetItem(item);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (var index = 0; index < _endPoints.Length; index++)
            {
                // The world point goes to screen space with the scene camera, then back to world
                // with the UI camera. ScreenToWorldPoint reads the screen z, the depth from the
                // scene camera, as the distance from the UI camera.
                _endPos[index] = _sceneCamera.WorldToScreenPoint(_endPoints[index].position);
                _endPos[index] = AppCore.UI.UICamera.ScreenToWorldPoint(_endPos[index]);
            }

            _maxRoundCount = _bone.Length;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsCangJie0504ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0504001.ogg", Token);
            OnGetPath(item.Bone.position, _bone[_pileIndex].transform.position);
            // Rotation, scale and path all take 0.8 s, so the bone reaches the pile's pose as it
            // arrives.
            item.Bone.DORotate(_bone[_pileIndex].transform.eulerAngles, 0.8f).SetLink(item.Bone.gameObject);
            item.Bone.DOScale(_bone[_pileIndex].transform.localScale, 0.8f).SetLink(item.Bone.gameObject);
            item.Bone.DOPath(_paths, 0.8f, PathType.CatmullRom).SetLink(item.Bone.gameObject).OnComplete(() =>
            {
                item.Bone.localScale = Vector3.zero;
                _bone[_pileIndex].SetActive(true);
                _currentRoundCount++;
                _pileIndex++;
                // Example with three piles and RoundCount 5: answers 1 and 2 fill piles 0 and 1,
                // and answer 3 fills pile 2 and swaps the basket. Answers 4 and 5 then fill piles
                // 0 and 1 again, and answer 5 ends without a swap because this check comes first.
                if (_currentRoundCount == RoundCount)
                {
                    base.OnAnswerRight(item);
                }
                else
                {
                    if (_pileIndex == _maxRoundCount)
                    {
                        OnBasketMove(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                }
            });
        }

        private void OnGetPath(Vector3 startPos, Vector3 endPos)
        {
            // Example: start (0,0,0) and end (10,0,0) give points (0,0,0), (3.5,1,0.4),
            // (7,0.7,0.4) and (10,0,0), an arc that lifts and bows toward positive z before
            // landing.
            var pointOne = (endPos - startPos) * 0.35f + startPos;
            var pointSecond = ((endPos - startPos) * 0.7f + startPos);
            _paths[0] = startPos;
            _paths[1] = pointOne + new Vector3(0, 1f, 0.4f);
            _paths[2] = pointSecond + new Vector3(0, 0.7f, 0.4f);
            _paths[3] = endPos;
        }

        private void OnBasketMove(System.Action action)
        {
            // Reset before the tweens start, so the next pile used is pile 0.
            _pileIndex = 0;
            var oriPos = _basket.localPosition.x;
            // Waits 0.8 s, slides out to local x 10.24 over 0.5 s, and hides the piles only once
            // it is there.
            _basket.DOLocalMoveX(10.24f, 0.5f).SetDelay(0.8f).SetLink(_basket.gameObject).OnComplete(() =>
            {
                for (var index = 0; index < _bone.Length; index++)
                {
                    _bone[index].SetActive(false);
                }
                // A zero-duration tween to local x -1.32 comes before the 0.5 s slide back to the
                // saved x; action runs after that slide.
                _basket.DOLocalMoveX(-1.32f, 0f).SetLink(_basket.gameObject);
                _basket.DOLocalMoveX(oriPos, 0.5f).SetLink(_basket.gameObject).OnComplete(() =>
                {
                    action?.Invoke();
                });
            });
        }
    }
}
