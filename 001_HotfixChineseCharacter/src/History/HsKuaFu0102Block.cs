/*
 * Answer block built around a water magic circle, which is instantiated under the game prefab
 * after base loading. Each correct answer hides the item and fires two trail effects from it at
 * consecutive circle points. Each trail lights its point on arrival. When the second trail lands,
 * the round counter advances. On the final round, the finish effect and water effect play and the
 * camera glides to "CameraEnd". Base answer handling then runs after a 2 s wait, and at once on
 * other rounds.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 字夸父551022题型
    /// </summary>
    public class HsKuaFu0102Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        public const string NAME = "HsKuaFu0102Block";
        /// <summary>
        /// Next circle point; grows by two per answer, so answer n (0-based) uses points 2n and
        /// 2n+1, e.g. the third answer uses points 4 and 5.
        /// </summary>
        private int _currentIndex;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _waterEffect;
        private MagicCircleType _magicType = MagicCircleType.水魔法阵;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
        }

        protected override async UniTask Load()
        {
            // Base loads first; if the circle prefab fails to load, _magicCircle stays null.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed) return;


            if (res != null && res.Result != null)
            {
                var go = UnityEngine.Object.Instantiate(res.Result, _view.GamePrefab.transform);
                go.transform.localScale = 1.35f * Vector3.one;
                go.transform.localPosition = new Vector3(0, 0, 0.77f);
                go.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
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
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;
                // Every trail gets the callback, but SetMove invokes it only for the last one, so
                // base handling runs once per answer.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
                {
                    base.OnAnswerRight(item);
                });
                // The index is passed by value before this increment, so each trail keeps its own
                // point.
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            // Turning the object off and on re-runs its enable logic, so a reused trail restarts
            // from the item's position.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1.0f).SetLink(effect.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    // Checked only on the last trail, so the finish sequence fires once, when the
                    // final round's second point lights.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _waterEffect.SetActive(true);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 2.0f).SetLink(_sceneCamera.gameObject);
                        // Delays the callback to match the 2 s camera move.
                        AddTimeOut(() =>
                        {
                            action?.Invoke();
                        }, 2.0f);
                        return;

                    }
                    action?.Invoke();
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _waterEffect = FindObjectInGame("冒水特效");
        }
    }
}
