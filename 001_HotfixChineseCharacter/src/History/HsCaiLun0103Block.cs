/*
 * Loads a magic-circle prefab after the base load, places it under the game prefab and wraps it as
 * a widget whose points light up one per round. Each correct pick flies the single effect object
 * to the current round's circle point, lights that point and advances _currentRoundCount. After
 * the last round, a 0.5 s pause comes first, then the circle's finish effect, the character's
 * effect and animation trigger, and a camera move. Only after all of that does the base class
 * finish the answer.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 蔡伦看似简单
    /// </summary>
    public class HsCaiLun0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaiLun0103Block";
        
        /// <summary>
        /// Drives the item effect path, the circle prefab path and the effect sound, so changing it
        /// keeps all three in step.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;
        
        private MagicCircleWidget _magicCircle;

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private Animator _characterAnima;

        private GameObject _duobaoEffect;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }


        protected override async UniTask Load()
        {
            // Cancellation of the base load is suppressed rather than thrown, so execution reaches
            // the Destroyed check below instead of leaving through an exception.
            await base.Load().SuppressCancellationThrow();
            var magicCircle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // A block torn down while the prefab was loading must not instantiate into its view.
            if (Destroyed) return;
            if (magicCircle != null && magicCircle.Result != null)
            {
                var temp = GameObject.Instantiate(magicCircle.Result, _view.GamePrefab.transform);
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = new Vector3(0, 0, -23.54f);
                temp.transform.localEulerAngles = new Vector3(0, 180, 0);
                _magicCircle = AddWidget<MagicCircleWidget>(temp.transform);
            }
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _characterAnima = FindObjectInGame<Animator>("多宝_NOani_0");
            _duobaoEffect = FindObjectInGame("多宝_NOani_0/强壮特效");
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
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                // The point lit belongs to the round just answered, since the index is read before
                // the increment; with three rounds, points 0, 1 and 2 light in turn.
                _magicCircle.PlayPoint(_currentRoundCount);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        _magicCircle.PlayFinishEffect();
                        _duobaoEffect.SetActive(true);
                        _characterAnima.SetTrigger("展示强壮");
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }, 0.5f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }

            });
        }
    }
}
