/*
 * Runs a tilted, enlarged magic-circle level. Each right answer hides the item, flies a single
 * cached item effect to the circle point for the current round, lights it and advances
 * _currentRoundCount. After the last point, the circle's finish effect plays, the bird's animator
 * is triggered and the bird shrinks. Then the camera move starts and base handling runs at once.
 * The circle prefab path and the item effect path both come from _magicType.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;

    public class HsWeiQing0102Block : HsGameBaseBlock
    {
        private MagicCircleWidget _magicCircle;
        private MagicCircleType _magicType;
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        public const string NAME = nameof(HsWeiQing0102Block);
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _bird;
        private Animator _birdAnim;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }
        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var magicCircleRes = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token, ReleasePolicy.Unload);
            // Skipping when the block was destroyed during the load keeps the prefab out of a view
            // that no longer exists.
            if (Destroyed)
                return;
            if (magicCircleRes != null && magicCircleRes.Result != null)
            {
                var magicCirclePrefab = UnityEngine.Object.Instantiate(magicCircleRes.Result, _view.GamePrefab.transform);
                // Scaled 1.35 and tilted 25 degrees about X, relative to the game prefab.
                magicCirclePrefab.transform.localScale = 1.35f* Vector3.one;
                magicCirclePrefab.transform.localPosition = new Vector3(8.63f, 0f, 10.47f);
                magicCirclePrefab.transform.localEulerAngles = new Vector3(25f, 0, 0);
                _magicCircle = this.AddWidget<MagicCircleWidget>(magicCirclePrefab.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Cached after base.InitGameData; it is the same transform that PlayRightSound reaches
            // through _itemEffectTrans[0].
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bird = FindObjectInGame<Transform>("毕月乌_NOani_0 (1)");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOint");
            _birdAnim = _bird.GetComponent<Animator>();
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            // The target is recomputed each round from the point at the current index. That index
            // only advances in the tween's OnComplete.
            _moveEnd = OnSetPos(_magicCircle.Points[_currentRoundCount].transform.position, _sceneCamera);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _magicCircle.PlayFinishEffect();
                    _birdAnim.SetTrigger("跳舞");
                    // DOScale here is absolute, so the bird ends at 0.5 on every axis after 1.2 s.
                    _bird.DOScale(0.5f, 1.2f).SetLink(_bird.gameObject).OnComplete(()=>
                    {
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
                        // Base handling is not delayed by the 1.2 s camera tween started just
                        // before it.
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    // Non-final rounds wait 1 s after the point lights before base handling runs.
                    AddTimeOut(() => { base.OnAnswerRight(item); }, 1f);
                }
            });
        }
    }
}
