/*
 * Runs one round-based answer game that uses a magic circle. Load adds the circle prefab under the
 * game prefab, and FindGameObject caches the camera, wood and camera target. Each right answer
 * flies the single item effect to the circle point for the current round, then lights that point
 * and advances `_currentRoundCount`. The final round plays the circle's finish effect, grows and
 * shakes the wood, and moves the camera before handing over to the base handler.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0304Block : HsGameBaseBlock
    {
        /// <summary>
        /// One value selects the item effect path, the circle prefab path and the fly sound, so all
        /// three stay matched.
        /// </summary>
        private  MagicCircleType _magicType = MagicCircleType.木魔法阵;

        #region 游戏模块（每个游戏不同）

        public const string NAME = "HsSiMaGuang0304Block";

        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _wood;
        private AnimationCurve _shakeCurve;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Exactly one effect instance is requested, and both OnAnswerRight and PlayRightSound
            // use index 0.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            if (AppCore.ComplexData != null)
            {
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            }
            else
            {
                // The fallback curve evaluates to 0 over the whole 0..1 range, so the eased
                // 10-degree shake never leaves its start angle.
                _shakeCurve = AnimationCurve.Constant(0, 1, 0);
            }
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var res =  await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType),Token);
            // `_magicCircle` is assigned only when the prefab loads and the block still exists,
            // and OnAnswerRight reads it with no check.
            if (!Destroyed && res != null && res.Result != null)
            {
                var obj = Object.Instantiate(res.Result, _view.GamePrefab.transform);
                obj.transform.localScale = 1.35f * Vector3.one;
                obj.transform.localPosition = new Vector3(0.0f, 0.0f, 5.54f);
                obj.transform.localEulerAngles = Vector3.zero;

                _magicCircle = AddWidget<MagicCircleWidget>(obj.transform);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // This hides the same effect instance that OnAnswerRight shows.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }
        

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //封装方法在基类
            //正确动效
            PlayMagicCircleItemEffectSound(_magicType);

            //播放魔法动效
            _itemEffectTrans[0].position = item.transform.position;
            //飞到起点
            _itemEffectTrans[0].gameObject.SetActive(true);
            // `_currentRoundCount` is read before it is incremented, so it indexes the point for
            // this round; Points needs at least RoundCount entries.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                // With RoundCount 3, answers light points 0, 1 and 2, and only the third raises
                // the count to 3 and takes the finish branch.
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    // The wood scales to 3 over 1 s, then rotates 10 degrees on X relative to its
                    // current angle over 1 s, shaped by `_shakeCurve`.
                    DOTween.Sequence().Append(_wood.DOScale(3,1)).Append(_wood.DOLocalRotate(new Vector3(10,0,0), 1).SetRelative(true).SetEase(_shakeCurve)).SetLink(_wood.gameObject);
                    // The 1 s delay starts the camera move when the wood scaling ends, and the
                    // base handler runs only once the camera arrives, about 2 s after the point
                    // lights.
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject).SetDelay(1)
                        .OnComplete(()=>base.OnAnswerRight(item));
                }
                else
                {
                    // Earlier rounds wait a fixed 1 s after the point lights before the base
                    // handler runs.
                    AddTimeOut(()=>base.OnAnswerRight(item),1);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // These lookups must run before any answer, because OnAnswerRight uses all three
            // transforms without null checks.
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _wood = FindObjectInGame<Transform>("新汉字-盘古斧柄");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
        }

        #endregion
    }
}
