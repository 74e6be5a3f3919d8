/*
 * Runs the sowing animation for each correct answer in a field of plots. The answered item's seed
 * effect flies to the character's hand, the character sows, and the seed in the current plot
 * grows; then the character walks to the next plot. _index counts plots down from 11, and _lands
 * and _endPointLists are read at that same index, so both must be ordered by plot. After the last
 * plot the character turns toward the camera and the camera moves to its end point. In both
 * branches base.OnAnswerRight runs only after the whole chain of tweens has finished.
 */
namespace Hotfix.ChineseCharacter.History {
    using System.Collections.Generic;
    
    using UnityEngine;
    using DG.Tweening;
    using static XPI.Res;
    using App.Main;
    using static Hotfix.Audio;
    
    public class HsTaoYuanMing0103Block : HsGameBaseBlock {
        
        public const string NAME = "HsTaoYuanMing0103Block";
        
        private Vector3 _screenHandPos;

        /// <summary>
        /// Starts at the highest plot index and drops by one per sown seed, so _lands needs at
        /// least 12 children; the 12th answer takes it to -1, which selects the finishing branch.
        /// </summary>
        private int _index = 11;

        private Transform _endPointAll;

        private List<Transform> _endPointLists = new List<Transform>();

        private Camera _sceneCamera;

        private Animator _duoBaoAnim;

        private Transform _handPoint;

        private Transform _cameraEndPoint;
        
        private Transform[] _lands;

        /// <summary>
        /// 子类在此方法中初始化一些子类专用数据.
        /// </summary>
        protected override void InitData() {
            base.InitData();
            this._itemEffectPath = "hscharactertaoyuanming.seg/effect/魔法种子特效/魔法种子特效.prefab";
            // Only one effect instance is requested, and OnAnswerRight reuses slot 0 for every
            // answer.
            this._itemEffectNum = 1;
        }

        protected override void FindGameObject() {
            base.FindGameObject();
            this._endPointAll = this.FindObjectInGame<Transform>("移动位置信息 (1)");
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._cameraEndPoint = this.FindObjectInGame<Transform>("CEP (2)");
            this._duoBaoAnim = this.FindObjectInGame<Animator>("多宝");
            this._handPoint = this.FindObjectInGame<Transform>("多宝/播种特效");
            Transform landRoot = this.FindObjectInGame<Transform>("新汉字-土地");

            this._lands = new Transform[landRoot.childCount];
            for (int i = 0; i < _lands.Length; i++) {
                _lands[i] = landRoot.GetChild(i);
            }
            // Iterating a Transform yields its direct children in hierarchy order, so entry i must
            // be the standing point beside plot i.
            foreach (var item in this._endPointAll) {
                this._endPointLists.Add((Transform)item);
            }
        }

        protected override void PlayRightSound() {
            base.PlayRightSound();
            this.PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item) {
            item.SpecialHide();
            this.PlayItemEffectFlySound();
            _screenHandPos = OnSetPos(_handPoint.position, _sceneCamera);
            App.Main.EffectManager.HideHolders( _handPoint.name,_handPoint.gameObject);
            App.Main.EffectManager.PlayHolders(_handPoint.name,_handPoint.gameObject);
            // Deactivating before repositioning and then reactivating makes the effect reappear at
            // the answered item instead of where the previous flight ended.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // Times inside count from the end of the flight: the sow trigger at 0.7 s, the second
            // sound at 3 s, and seed scaling from 3 s to 3.5 s.
            _itemEffectTrans[0].DOMove(_screenHandPos, 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() => {
                Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0103001.ogg", Token);
                AddTimeOut(() => _duoBaoAnim.SetTrigger("播种"), 0.7f);
                AddTimeOut(() => Sound.PlayAsync("hscharactertaoyuanming.seg/audio/sound/tym0103002.ogg",Token), 3f);
                var seed = _lands[_index].Find("种子");

                seed.DOScale(3f, 0.5f).SetDelay(3f).SetLink(seed.gameObject).OnComplete(() => {
                    // Example: after the first answer _index goes from 11 to 10, and the character
                    // walks to end point 10 beside the next plot to sow.
                    _index--;
                    if (_index>=0) {
                        _duoBaoAnim.SetTrigger("Walk");
                        _duoBaoAnim.transform.DOLookAt(_endPointLists[_index].position, 0.3f);
                        _duoBaoAnim.transform.DORotate(_endPointLists[_index].eulerAngles, 0.3f).
                            SetLink(_duoBaoAnim.gameObject).SetDelay(0.9f); //播种特效的位置过偏
                        _duoBaoAnim.transform.DOMove(_endPointLists[_index].position, 1f).SetLink(_duoBaoAnim.gameObject).OnComplete(() => {
                            base.OnAnswerRight(item);
                            _duoBaoAnim.SetTrigger("Idle");
                        });
                        return;
                    }
                    // _index is now -1, so this runs only after every plot from 11 down to 0 has
                    // been sown.
                    _duoBaoAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_sceneCamera.gameObject);
                    _duoBaoAnim.SetTrigger("Happy");
                    PlayDuoBaoHappySound();
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                        .OnComplete(() => {
                            base.OnAnswerRight(item);
                        });
                });
            });
        }
    }
}
