/*
 * Handles right answers in a drag-and-drop round: two pooled effects fly from the answered item to
 * two scene parts, and each part then moves and rotates into its matching assembled slot.
 * `_currentIndex` advances by two per answer, and the second part's arrival triggers the round
 * bookkeeping. On the last round the part root and the scene camera are tweened to end points
 * before the base handler runs.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0104Block : HsGameBaseBlock
    {
        //移动特效target
        private Transform _itemEffect;
        private Transform _itemEffect_2;
        /// <summary>
        /// Next slot in `_parts`/`_rightPos`. Each right answer uses two slots: first 0 and 1, then
        /// 2 and 3.
        /// </summary>
        private int _currentIndex = 0;
        public const string NAME = "HsLuBan0104Block";

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // Two effect instances, read back as indices 0 and 1 in InitGameData.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _itemEffect_2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }


        private Transform _root;
        private Transform _rightPosRoot;
        private Transform _endRightEndPoint;
        private GameObject _dragEffect;
        private GameObject _dragEffect_2;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            
            // The first part's move has no callback, so only the second move drives round
            // progress.
            SetMove(_itemEffect, item.transform, _dragEffect , _currentIndex, null);
            _currentIndex++;
           
            // The index is passed by value, so later increments don't change which part this move
            // targets.
            SetMove(_itemEffect_2, item.transform, _dragEffect_2, _currentIndex , () => {
                //回合数
                _currentRoundCount++;
                // On the final round the root and camera tween for 1s after a 0.5s delay, and the
                // base handler only runs when the camera tween completes.
                if (_currentRoundCount == RoundCount)
                {
                    _root.DOMove(_endRightEndPoint.position, 1f).SetDelay(0.5f).SetLink(_root.gameObject);
                    _root.DORotate(_endRightEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_root.gameObject);
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() => {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // The base handler runs 0.2s after the second part settles.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 0.2f);
                }
            }); 

            _currentIndex++;
        }

        /// <summary>
        /// Flies `moveEffect` from the item to the part and then tweens the part onto
        /// `_rightPos[index]`. `action` fires once the part reaches its slot, about 2s after the
        /// call.
        /// </summary>
        private void SetMove(Transform moveEffect, Transform itemTrans, GameObject dragEffect , int index , System.Action action)
        {
            //拖尾
            moveEffect.position = itemTrans.position;
            // Turning the effect off and on again restarts it from its new position.
            moveEffect.gameObject.SetActive(false);
            moveEffect.gameObject.SetActive(true);
            moveEffect.DOMove(OnSetPos(_parts[index].position, _sceneCamera), 1f).SetLink(moveEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg",Token);
                dragEffect.transform.position = _parts[index].position;
                dragEffect.gameObject.SetActive(false);
                dragEffect.gameObject.SetActive(true);
                // Every part except index 0 pulses.
                if (index != 0)
                {
                    // Waits 1s, which is when the 1s placement tween ends, then scales to 5.5 and
                    // yoyos back over two loops.
                    _parts[index].DOScale(5.5f, 0.07f).SetDelay(1).SetLoops(2, LoopType.Yoyo).SetLink(_parts[index].gameObject);
                }
                _parts[index].DORotateQuaternion(_rightPos[index].rotation, 1f).SetLink(_parts[index].gameObject);
                _parts[index].DOMove(_rightPos[index].position, 1f).SetLink(_parts[index].gameObject).OnComplete(() =>
                {
                    action?.Invoke();
                });
                dragEffect.transform.DOMove(_rightPos[index].position, 1f).SetLink(dragEffect);
            });
        }

        public HsLuBan0104Block() { }

        /// <summary>
        /// These lists are paired by index, so both roots need the same child order and at least
        /// 2×RoundCount children.
        /// </summary>
        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _rightPos = new List<Transform>();

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endRightEndPoint = this.FindObjectInGame<Transform>("ObjEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效");
            _dragEffect_2 = FindObjectInGame("拖尾特效 (1)");
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _root = this.FindObjectInGame<Transform>("锯子/零件");
            _rightPosRoot = this.FindObjectInGame<Transform>("锯子/组装完成");
            // Children are read in hierarchy order, which sets which part each answer uses.
            foreach (Transform Part in _root)
            {
                _parts.Add(Part);
            }
            foreach (Transform rightpos in _rightPosRoot)
            {
                _rightPos.Add(rightpos);
            }
        }
    }



}
