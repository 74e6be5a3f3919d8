/*
 * Runs a round-based game around a magic circle of one fixed type. After base loading, the circle
 * prefab is loaded, posed under the game prefab and wrapped in a widget. Each correct answer flies
 * the single item effect from the item to the circle point for the current round, lights that
 * point and advances _currentRoundCount. After the last round it also plays the circle's finish
 * effect, moves the scene camera to a marker and scales a scene object up. Control passes to the
 * base only when that scaling ends.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0502Block : HsGameBaseBlock
    {
        private MagicCircleType _magicType = MagicCircleType.木魔法阵;
        private MagicCircleWidget _magicCircle;
        public const string NAME = nameof(HsZhengHe0502Block);
        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.Transform _cameraEndPoint;
        private UnityEngine.Transform _car;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only entry 0 of the effect transforms is used below.
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // Base loading runs first, and a cancellation there does not throw, so the Destroyed
            // check below decides whether to continue.
            await base.Load().SuppressCancellationThrow();
            var res = await Res.LoadAsync<UnityEngine.GameObject>(GetMagicCirclePath(_magicType), Token);
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var magicCircleObj = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                    // A fixed local scale, offset and 180-degree turn about y pose the circle
                    // relative to the game prefab.
                    magicCircleObj.transform.localScale = UnityEngine.Vector3.one * 1.215f;
                    magicCircleObj.transform.localPosition = new UnityEngine.Vector3(-1.107f, 0, -0.495f);
                    magicCircleObj.transform.localEulerAngles = new UnityEngine.Vector3(0, -180, 0);
                    _magicCircle = AddWidget<MagicCircleWidget>(magicCircleObj.transform);
                }
            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            //关闭之前粒子
            _itemEffectTrans[0].gameObject.SetActive(false);
            //播放愉快常态音效
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //开始执行正确答案额外表演
            item.SpecialHide();
            //播放粒子
            PlayMagicCircleItemEffectSound(_magicType);
            // The effect is moved to the item before it is shown, so its flight starts from there.
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0]
                .DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    // PlayPoint receives the index before it is incremented. With RoundCount 3,
                    // the first two completions go straight to the base, and the third makes the
                    // count 3 and runs the finale.
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount += 1;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        // The camera move and the scaling both take 1.2 s, but only the scaling's
                        // completion continues the flow.
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        _car.DOScale(1, 1.2f).SetLink(_car.gameObject).OnComplete(delegate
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
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<UnityEngine.Transform>("CmaeraPos");
            _car = FindObjectInGame<UnityEngine.Transform>("新汉字-郑和关卡-藤条");
        }
    }
}
