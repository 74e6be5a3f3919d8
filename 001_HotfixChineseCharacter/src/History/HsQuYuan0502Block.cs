/*
 * Runs one magic-circle round of the character game, in which each correct answer flies a single
 * item effect from the picked item to the next point of a circle prefab. InitData and Load both
 * read _magicType, so the item effect and the circle prefab come from the same type. Load places
 * the circle inside the game prefab, and FindGameObject resolves the camera, its end point and the
 * car. OnAnswerRight lights the points in round order. On the last round it plays the circle's
 * finish effect, moves the camera, shrinks the car and triggers its animation before the base
 * handling runs.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsQuYuan0502Block";

        MagicCircleWidget _magicCircle;
        HsGameBaseBlock.MagicCircleType _magicType;
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        Transform _car;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // A cancelled base load does not throw here, so the Destroyed check below is what
            // stops work on a torn-down block.
            await base.Load().SuppressCancellationThrow();
            var prefab = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);

            // If the block was destroyed during the awaits, or the prefab did not load, the block
            // keeps no circle.
            if (Destroyed || prefab == null || prefab.Result == null)
                return;

            // The circle is parented to the game prefab, so the local placement below is relative
            // to that prefab.
            var go = UnityEngine.Object.Instantiate(prefab.Result, _view.GamePrefab.transform);
            go.transform.localScale = Vector3.one * 1.35f;
            go.transform.localPosition = new Vector3(-1.9f, 2.87f, 19.9f);
            go.transform.localEulerAngles = new Vector3(25, 90, 0);

            _magicCircle = AddWidget<MagicCircleWidget>(go.transform);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The single item effect is hidden before the right sound plays, so it does not stay
            // parked on the last circle point.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);

            // The effect starts from the picked item's world position.
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);

            // The target is the circle point indexed by the current round, so the first correct
            // answer flies to Points[0]. The tween is linked to the effect object, so it dies with
            // that object.
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                // The point is lit before the counter is raised, so the index matches the point
                // the effect flew to.
                _magicCircle.PlayPoint(_currentRoundCount);

                // For example, with RoundCount 3 the third answer lights Points[2] and raises the
                // count to 3, which starts the finale.
                _currentRoundCount++;
                //花掉太多次数 用大招
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);

                    _car.DOScale(0.6f, 1).SetLink(_car.gameObject).OnComplete(() =>
                    {
                        _car.GetComponent<Animator>().SetTrigger("跳舞");
                    });
                    // The three-second delay lets the one-second camera and car tweens finish
                    // before the base handling runs. The return skips the shorter delay below.
                    AddTimeOut(() => base.OnAnswerRight(item), 3);
                    return;
                }
                AddTimeOut(() => base.OnAnswerRight(item), 1);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CmaeraPos");

            // The car transform is looked up by its exact scene object name.
            _car = FindObjectInGame<Transform>($"毕月乌_NOani_0 (1)");
        }
    }
}
