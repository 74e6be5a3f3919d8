/*
 * Runs a stroke round on a loaded magic circle: each correct answer flies item effects from the
 * clicked item to consecutive circle points, and each point plays as its effect lands. Only the
 * last effect of an answer counts the round and hands control back to the base OnAnswerRight, so
 * the base handler runs once per answer. After the final round it plays the circle's finish
 * effect, moves the camera to CameraEnd and enlarges the end model. It then triggers the model's
 * Show animation and waits two seconds before continuing.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0505Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// Index into the circle's points, advanced once per flown effect across all rounds; with
        /// two effects per answer, the third answer uses points 4 and 5.
        /// </summary>
        private int               _currentIndex;
        private HsGameBaseBlock.MagicCircleType _magicType = HsGameBaseBlock.MagicCircleType.火魔法阵;
        public const string NAME = "HsKuaFu0505Block";

        private Camera _sceneCamera;
        private Transform _endModel;
        private Transform _cameraEnd;
        
        protected override void InitData()
        {
            base.InitData();
            // The magic circle type picks both this effect path and the circle prefab loaded in
            // Load.
            _itemEffectPath    = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum     = 2;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var handle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Stops if the block was destroyed while the circle prefab was loading.
            if (Destroyed)
                return;

            if (handle != null && handle.Result != null)
            {
                var magicCircle = Object.Instantiate(handle.Result, _view.GamePrefab.transform);
                magicCircle.transform.localScale = 1.35f * Vector3.one;
                magicCircle.transform.localPosition = new Vector3(0, 0, -0.14f);
                magicCircle.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(magicCircle.transform);
            }
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _endModel    = FindObjectInGame<Transform>("小暑_NOani_0");
            _cameraEnd   = FindObjectInGame<Transform>("CameraEnd");
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //点击一笔时需显示粒子
            for (int i = 0; i < _itemEffectNum; i++)
            {
                _itemEffectTrans[i].position = item.transform.position;

                // Only the last effect gets isLast, and the index is passed by value before it
                // advances, so each effect keeps its own point.
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () => { base.OnAnswerRight(item); });
                _currentIndex++;
            }
        }
        private void SetMove(Transform effect, int index, bool isLast, System.Action action)
        {
            PlayMagicCircleItemEffectSound(_magicType);

            // Turning the effect off and on again restarts it at the clicked item's position.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1).SetLink(effect.gameObject).OnComplete (() =>
            {
                _magicCircle.PlayPoint(index);
                if (isLast)
                {
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();

                        _sceneCamera.transform.DOMove(_cameraEnd.position, 1.5f).SetLink(_sceneCamera.gameObject);
                        _endModel.DOScale(2.5f, 1.5f).SetLink(_endModel.gameObject).OnComplete(() =>
                        {
                            _endModel.GetComponent<Animator>().SetTrigger("Show");
                            AddTimeOut(() => { action?.Invoke(); },2);
                        });
                        // Returning here keeps the final round's continuation waiting for the end
                        // model's tween and two-second delay instead of running at once.
                        return;
                    }
                    action?.Invoke();
                }
            });
        }
    }
}
