/*
 * Loads a magic circle prefab under the game prefab, then on each right answer flies every item
 * effect to the next circle point and lights that point. Point indices come from a counter that
 * persists across answers, so with two effects the first answer lights points 0 and 1, the next
 * lights 2 and 3, and so on. Only the last effect of an answer, one second after landing, counts
 * the round and reports to the base. On the final round the finish effect, a 2-second camera move
 * and the bird scaling play first, and the report waits 4 seconds.
 */
using System;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using Hotfix;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsCangJie0202Block";
        
        // 魔法阵
        private MagicCircleWidget _magicCircle;
        
        // 魔力类型
        private MagicCircleType _magicType;
        
        // 场景相机
        private Camera _sceneCamera;
        // 鸟的位置
        private Transform _bird;
        // 相机结束位置
        private Transform _endCameraPoint;
        // 当前进度小球位置
        private int _currentIndex = 0;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }
        
        protected override async UniTask Load()
        {
            // Base loading finishes first with cancellation exceptions suppressed; Destroyed is
            // checked after the next await because the block may be torn down while loading.
            await base.Load().SuppressCancellationThrow();

            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);

            if (Destroyed) return;
            
            if (res != null && res.Result != null)
            {
                // The instance is placed in game-prefab local space with a fixed scale, offset and
                // 25-degree tilt.
                var magicCircleObj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                magicCircleObj.transform.localScale = Vector3.one * 1.35f;
                magicCircleObj.transform.localPosition = new Vector3(-2.88f, 0f, 8.98f);
                magicCircleObj.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
                _magicCircle = AddWidget<MagicCircleWidget>(magicCircleObj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            
            // Each effect gets the current point index before the counter increments, so the
            // effects in one answer land on consecutive points.
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Only the call with isLast true ever invokes this callback, so base handling runs
                // once per answer.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
                {
                    base.OnAnswerRight(item);
                });
                _currentIndex++;
            }
        }

        /// <summary>
        /// Plays the effect sound, restarts the effect, and flies it over 1 second to the screen
        /// position of circle point index, then lights that point.
        /// </summary>
        private void SetMove(Transform effect, int index,bool isLast,Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                
                if (isLast)
                {
                    AddTimeOut(() =>
                    {
                        // The round is counted here, one second after the last effect lands, not
                        // when the answer is given.
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            _magicCircle.PlayFinishEffect();
                            _sceneCamera.transform.DORotate(_endCameraPoint.eulerAngles, 2f).SetLink(_sceneCamera.gameObject);
                            _sceneCamera.transform.DOMove(_endCameraPoint.position, 2f).SetLink(_sceneCamera.gameObject);
                            // The dance trigger fires only after the bird has finished scaling to
                            // 0.72.
                            _bird.DOScale(0.72f, 2f).SetLink(_bird.gameObject).OnComplete(() =>
                            {
                                _bird.GetComponent<Animator>().SetTrigger("召唤舞蹈");
                            });
    
                            // The 4-second wait outlasts the 2-second camera and bird tweens
                            // before base handling runs.
                            AddTimeOut(() =>
                            {
                                action?.Invoke();
                            },4f);
                            return;
                        }
                        action?.Invoke();
                    },1f);
                    
                }
            });
        }

        /// <summary>
        /// The scene camera, the bird and the camera end point are looked up here; SetMove uses
        /// them only on the final round.
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bird = FindObjectInGame<Transform>("毕月乌_NOani_0");
            _endCameraPoint = FindObjectInGame<Transform>("CameraPoint");
        }
    }
}
