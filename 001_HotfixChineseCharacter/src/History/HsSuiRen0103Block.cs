/*
 * Runs a fire magic-circle round. The circle prefab is loaded and placed in `Load`. Each right
 * answer sends two effects from the tapped item to the circle's next two points, lighting each
 * point as its effect arrives. `_currentIndex` runs across rounds, so round r uses points 2r and
 * 2r+1, and `Points` needs at least 2 × `RoundCount` entries. On the last round the finish and
 * fire effects play before the base answer handling runs.
 */
using Babybus.Evo.ScriptEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0103Block : HsGameBaseBlock
    {

        #region 生成

        public const string NAME = "HsSuiRen0103Block";
        private Camera _sceneCamera;
        private GameObject _fireEffect;
        /// <summary>
        /// One type selects both the effect path and the circle prefab, so the two always match.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// Next circle point to fill; it is never reset inside this class.
        /// </summary>
        private int _currentIndex;

        #endregion

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Two effects per answer, matching two circle points per round.
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            // Cancellation of the base load is suppressed rather than thrown, so the circle load
            // is still attempted.
            await base.Load().SuppressCancellationThrow();
            var magicCircle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // If the block was destroyed during the await or the load gave no result, nothing is
            // instantiated and `_magicCircle` stays unset.
            if (!Destroyed && magicCircle != null && magicCircle.Result != null)
            {
                // The circle is placed under the game prefab at local z 4.8, scaled by 1.35, with
                // zero rotation.
                var tempMagicCircle = Object.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
                tempMagicCircle.transform.localScale = Vector3.one * 1.35f;
                tempMagicCircle.transform.localPosition = new Vector3(0, 0, 4.8f);
                tempMagicCircle.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(tempMagicCircle.transform);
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
            for (var i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // The index is passed by value, so each effect keeps its own point. Only the last
                // effect (i == 1) advances the round and calls base. Example: round 0 uses points
                // 0 and 1, and round 1 uses points 2 and 3.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () => base.OnAnswerRight(item));
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, System.Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            // Turning the object off and on again runs its enable handling anew, even if it is
            // still active from an earlier round.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            // Each effect flies for 1 s to the `OnSetPos` result for its point under
            // `_sceneCamera`.
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete(delegate
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    // On the final round the finish and fire effects start at 0.5 s and base runs
                    // at 2.5 s; on other rounds base runs after 0.5 s.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            _magicCircle.PlayFinishEffect();
                            _fireEffect.SetActive(true);
                        }, 0.5f);
                        AddTimeOut(() =>
                        {
                            action?.Invoke();
                        }, 2.5f);
                    }
                    else
                    {
                        AddTimeOut(delegate
                        {
                            action?.Invoke();
                        }, 0.5f);
                    }
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _fireEffect = FindObjectInGame("火焰特效_燧人");
        }
    }
}
