/*
 * Loads a magic circle for `_magicType` under the game prefab and drives it from right answers.
 * Each right answer flies one item effect from the answered item to the circle point for the
 * current round, lights that point and advances `_currentRoundCount`. On the last round it plays
 * the circle's finish effect, turns on the fire effect and moves the scene camera to
 * `_cameraEndPoint`. `base.OnAnswerRight` runs only once these tweens finish, so the base game
 * moves on after the visuals.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsTaoYuanMing0402Block";

        private MagicCircleType _magicType = MagicCircleType.火魔法阵;
        private MagicCircleWidget _magicCircle;

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _fireEffect;


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("cep");
            _fireEffect = FindObjectInGame("新汉字-张衡关卡-火把/火焰特效");

        }



        protected override void InitData()
        {
            base.InitData();
            // The effect prefab path comes from the magic type, and with `_itemEffectNum` at 1
            // only `_itemEffectTrans[0]` is used below.
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            // A cancelled base load does not throw here, so the code goes on to request the circle
            // prefab.
            await base.Load().SuppressCancellationThrow();
            var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            // Skips instantiation if the block was destroyed during the awaits; a failed load also
            // leaves `_magicCircle` unset.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    var magicCircle = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
                    magicCircle.transform.localScale = 1.35f*Vector3.one;
                    magicCircle.transform.localPosition = new Vector3(-0.53f, 0, -1.91f);
                    magicCircle.transform.localEulerAngles = Vector3.zero;
                    _magicCircle = AddWidget<MagicCircleWidget>(magicCircle.transform);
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
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            // Turning the effect off and then on again fires `OnEnable` on its components anew for
            // each answer.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            // `SetLink` kills the tween when the effect object is destroyed, so `OnComplete`
            // cannot fire on a torn-down block.
            _itemEffectTrans[0].
                DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera), 1).
                SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    // The point is lit before the counter moves: round 0 lights point 0, and the
                    // counter then becomes 1.
                    _magicCircle.PlayPoint(_currentRoundCount);
                    _currentRoundCount++;
                    // With `RoundCount` 3, the third right answer takes the counter from 2 to 3
                    // and enters this branch.
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _fireEffect.SetActive(true);
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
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

        

        
    }
}
