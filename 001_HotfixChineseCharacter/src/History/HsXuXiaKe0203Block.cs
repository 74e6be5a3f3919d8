/*
 * Runs a round-based quiz scene in which each correct answer flies one effect from the chosen item
 * to the next point of a magic circle and lights that point. After the last round it shows the
 * finish effect and the fire, then pans the camera. InitData picks the effect for _magicType, Load
 * adds the circle under the game prefab, and OnAnswerRight drives the per-round animation before
 * handing back to the base class.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Playables;
using Random = System.Random; 

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 
    /// 0203 魔法、巫术、 
    /// </summary>
    public class HsXuXiaKe0203Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        public const string NAME = "HsXuXiaKe0203Block";
        
        /// <summary>
        /// Selects both the circle prefab and the item effect path, so changing it changes both
        /// together.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        private Camera _sceneCamera;
        /// <summary> 
        /// 摄像机终点
        /// </summary>
        private Transform _cameraEndPoint;
        private GameObject _fireEffect;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one effect instance is requested, which is why OnAnswerRight uses
            // _itemEffectTrans[0].
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is swallowed rather than thrown. The Destroyed check
            // after the next await stops work on a block torn down while loading.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                var gameObject = GameObject.Instantiate(res.Result,_view.GamePrefab.transform);
                gameObject.transform.localScale = Vector3.one * 1.35f;
                gameObject.transform.localPosition = new Vector3(-3f, 0f, 2.08f);
                gameObject.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(gameObject.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos"); 
            _fireEffect = FindObjectInGame("火焰特效_燧人");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
       _itemEffectTrans[0].position = item.transform.position;
            // Turning the effect off and on again restarts what it plays when enabled, so it
            // replays from the item's position each round.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the circle point for the current round, converted through OnSetPos
            // with the scene camera. The index is read before the counter is raised, so the first
            // right answer flies to Points[0].
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera),1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                //如果播放完了最后一个点之后就直接播放完成
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _fireEffect.SetActive(true);
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    { 
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // Non-final rounds return to the base flow after a timeout of 1, while the
                    // final round waits for the camera tween instead.
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 1);
                }
            });
        }
    }
}
