/*
 * Sets up a magic-circle round game: the circle prefab chosen by `_magicType` is loaded under the
 * game prefab, and one item effect is hidden at the start of each round. On a right answer, the
 * effect flies from the chosen item to the circle point for the current round, and that point is
 * then played. `_currentRoundCount` is shared by the effect target, the point index and the end
 * test. The last round plays the finish effect, moves the camera to its end point and scales up
 * the dragon before the base answer handling runs.
 */
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0503Block";
        
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _dragon;
        
        /// <summary>
        /// One value drives the circle prefab path, the item effect path and the effect sound, so
        /// changing it changes all three together.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        private MagicCircleWidget _magicCircle;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only index 0 of `_itemEffectTrans` is used, once per right answer.
            _itemEffectNum = 1;
        }


        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // Kept hidden until `OnAnswerRight` places it on the answered item.
            _itemEffectTrans[0].gameObject.SetActive(false);
        }
        

        protected override async UniTask Load()
        {
            // Cancellation of the base load does not throw here, so the circle load still runs and
            // relies on the `Destroyed` check below.
            await base.Load().SuppressCancellationThrow();
            var loadRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Returns if the block was destroyed while the load was awaited, before anything is
            // instantiated under a view that is gone.
            if (Destroyed)
                return;
            if (loadRes != null && loadRes.Result != null)
            {
                var go = Object.Instantiate(loadRes.Result, _view.GamePrefab.transform);
                go.transform.localScale = Vector3.one * 1.35f;
                go.transform.localPosition = new Vector3(63.4f, 0, 30.9f);
                go.transform.localEulerAngles = new Vector3(0, -45, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
            }
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dragon = this.FindObjectInGame<Animator>("亢金龙_NOani_0");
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
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the point indexed by the round before it is incremented, passed
            // through `OnSetPos` with the scene camera. `SetLink` kills the tween if the effect
            // object is destroyed.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    // The round is counted only after the flight ends, so point 0 lights on the
                    // first answer, point 1 on the second, and so on.
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f).SetLink(_sceneCamera.gameObject);
                        _dragon.transform.DOScale(2, 1.2f).SetLink(_dragon.gameObject).OnComplete(() =>
                        {
                            _dragon.SetTrigger("跳舞");
                            // The base handling is held back until the 1.2-second dragon scale
                            // tween completes, which is after the camera tweens of the same
                            // length.
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        // Other rounds wait one second after the point plays before handing over
                        // to the base handling.
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 1);
                    }
                });
        }
        
        
    }
}
