/*
 * Runs a magic-circle puzzle round with two item effects per answer. Load instantiates the circle
 * prefab under the game prefab at scale 1.35. Each right answer sends both effects from the
 * answered item to the next unused circle points. _currentIndex keeps counting across rounds.
 * _currentRoundCount rises only when the last effect of an answer lands. After the final round the
 * fire effect, the circle's finish effect and a camera move play before the base answer handling
 * runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History {
    public class HsDaYu0402Block : HsGameBaseBlock {
        private MagicCircleWidget _magicCircle;
        /// <summary>
        /// Next circle point to fill. It is never reset, so round 0 uses points 0 and 1 and round 1
        /// uses points 2 and 3. Points therefore needs at least _itemEffectNum entries per round.
        /// </summary>
        private int _currentIndex;
        public new const string NAME = "HsDaYu0402Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _fireEffect;
        private MagicCircleType _magicType = MagicCircleType.火魔法阵;

        protected override void InitData() {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            _itemEffectNum = 2;
                
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _fireEffect = FindObjectInGame("火焰特效_燧人");
        }
        protected override async UniTask Load() {
            await base.Load();
            XPI.Res.IRes<GameObject> handle = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
            if (Destroyed)
                return;
            if (handle != null && handle.Result != null) {
                GameObject temp = UnityEngine.Object.Instantiate(handle.Result, _view.GamePrefab.transform);
                temp.transform.localScale = Vector3.one * 1.35f;
                temp.transform.localPosition = new Vector3(0, 0, -5.51f);
                temp.transform.localEulerAngles = Vector3.zero;
                _magicCircle = AddWidget<MagicCircleWidget>(temp.transform);
            }
        }
        protected override void PlayRightSound() {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item) {
            item.SpecialHide();
            // Each pass reads _currentIndex before raising it. Only the pass where i equals
            // _itemEffectNum - 1 gets isLast, so base.OnAnswerRight runs once per answer.
            for (int i = 0; i < _itemEffectNum; i++) {
                _itemEffectTrans[i].position = item.transform.position;
                SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, ()=>
                {
                    base.OnAnswerRight(item);
                });
                _currentIndex++;
            }
        }

        private void SetMove(Transform effect, int index, bool isLast, Action action) {
            PlayMagicCircleItemEffectSound(_magicType);
            // Switching the object off and on again restarts anything that begins on enable, so a
            // reused effect plays from the start.
            effect.gameObject.SetActive(false);
            effect.gameObject.SetActive(true);
            effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1f).SetLink(effect.gameObject).OnComplete(()=> {
                _magicCircle.PlayPoint(index);
                if (isLast) {
                    _currentRoundCount++;
                    // On the last round the finish sequence starts 0.5 s after landing and the 1.5
                    // s camera move ends at about 2 s. The callback waits until 3.5 s, while other
                    // rounds wait only 0.5 s.
                    if (_currentRoundCount == RoundCount) {
                        
                        AddTimeOut(()=> {
                            _fireEffect.SetActive(true);
                            _magicCircle.PlayFinishEffect();
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.5f).SetLink(_sceneCamera.gameObject);
                        }, 0.5f);
                        AddTimeOut(() => {
                            action?.Invoke();
                        }, 3.5f);
                        
                    } else {
                        AddTimeOut(()=> {
                            action?.Invoke();
                        }, 0.5f);
                    }
                }
            });
        }
    }
}
