/*
 * Runs a round game where each right answer flies an effect from the chosen item to the next point
 * of a magic circle and lights that point. The last point also plays the circle's finish effect,
 * scales up the ice and moves the camera. Load creates the circle and its widget, and
 * OnAnswerRight uses _currentRoundCount both as the point index and to detect the last round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuXiaKe0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsXuXiaKe0304Block";

        /// <summary>
        /// The circle type picks the item effect path, the circle prefab path and the effect sound,
        /// so changing it changes all three together.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.水魔法阵;
        private Camera _sceneCamera;

        private Transform _cameraEndPoint;
        private Transform _ice;
        private MagicCircleWidget _magicCircle;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");
            _ice = FindObjectInGame<Transform>("新汉字-徐霞客关卡-冰块");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override void InitItems(List<string> words)
        {
            // The fly effect stays hidden until the first right answer shows it at the item.
            _itemEffectTrans[0].gameObject.SetActive(false);
            base.InitItems(words);
        }

        protected override async UniTask Load()
        {
            UniTask task = base.Load();
            await task.SuppressCancellationThrow();

            IRes<GameObject> magicCircleRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);

            // The circle is made only if the block still exists and the load returned an asset;
            // otherwise _magicCircle stays unset.
            if (!Destroyed)
            {
                if (magicCircleRes != null && magicCircleRes.Result != null)
                {
                    // The circle is placed under the game prefab with a fixed scale of 1.35, a
                    // fixed position and a 105 degree turn about y.
                    GameObject magic = GameObject.Instantiate(magicCircleRes.Result, _view.GamePrefab.transform);
                    magic.transform.localScale = Vector3.one * 1.35f;
                    magic.transform.localPosition = new Vector3(-8.27f, 0, 4.93f);
                    magic.transform.localEulerAngles = new Vector3(0, 105f, 0);

                    _magicCircle = AddWidget<MagicCircleWidget>(magic.transform);
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);


            // The point index is read before the count rises, so the first right answer targets
            // Points[0] and the circle needs at least RoundCount points.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;

                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        _magicCircle.PlayFinishEffect();
                        _ice.DOScale(1.255951f, 1).SetLink(_ice.gameObject);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject);
                    }, 0.5f);

                    // On the last round the base call waits 1.5 s, which is 0.5 s after the finish
                    // tweens end; other rounds wait 0.5 s.
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 1.5f);
                }
                else
                {
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                }

            }).SetLink(_itemEffectTrans[0].gameObject);
        }
    }
}
