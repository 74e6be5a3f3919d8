/*
 * A draggable fruit of one NiFruitType that the player drags onto an elf. On release the game
 * manager decides whether the fruit was placed, automatically on TV and otherwise from the pointer
 * position. If it was not placed, the fruit springs back to its local origin and the fruit tip is
 * rescheduled. FlyToElfMouse arcs an accepted fruit to the elf's EatPos while shrinking it. A
 * DragShakeTipHint_Widget built in Initialize gives the shake hint.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60 {
    public class NiYouFruitItem : BaseWidgetWithSObject {

        public NiGameManagerWidget _niGameManager;
        public NiFruitType niFruitType;
        
        public bool isPut = false;


        /// <summary>
        /// Must run before any press, because OnDownEvent calls into _niGameManager.
        /// </summary>
        public NiYouFruitItem SetNiGameManger(NiGameManagerWidget niGameManagerWidget, NiFruitType fruitType) {
            _niGameManager = niGameManagerWidget;
            niFruitType = fruitType;
            return this;
        }
        
        /// <summary>
        /// The hint stretches to 1.25 by 0.9 and shakes twice with rotation 15, plays once at
        /// setup, and moves the first child rather than the root.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            _hintControl = AddWidget<DragShakeTipHint_Widget>(transform);
            _hintControl.duangScaleVec = new Vector3(1.25f, 0.9f, 1f);
            _hintControl.duangTime = 0.15f;
            _hintControl.hintRotate = 15;
            _hintControl.hintTime = 0.06f;
            _hintControl.shakeNum = 2;
            _hintControl.isPlayAudio = true;
            _hintControl.HintTrans = transform.GetChild(0);
            _hintControl.HintOnce();
        }

        /// <summary>
        /// Until this runs _originScale is Vector3.zero, so a press would shrink the fruit to
        /// nothing instead of enlarging it 1.1 times.
        /// </summary>
        public void SetInitFruit() {
            _originScale = transform.localScale;
        }

        public void InitDrag(Camera cam) {
            AddWidget<DragEvent3DWidget>(transform).SetDrag(cam,
                (dr) => {
                    OnDownEvent(dr.PointerEventData);
                }, (dr) => {
                    OnDragEvent(dr.PointerEventData);
                }, (dr) => {
                   OnUpEvent(dr.PointerEventData);
                });
        }
        private Vector3 _originScale;
        private bool _isSelect;
        private DragShakeTipHint_Widget _hintControl;

        public void OnDownEvent(PointerEventData eventData) {
            if (_niGameManager.IsFruitCanDrag()) {
                _isSelect = true;
                _niGameManager.CurDragFruitItem = this;
                _niGameManager.CancelFruitTip();
                gameObject.SetLayer(13, true);
                ShadowObj.SetActive(false);
                transform.DOKill();
                transform.DOScale(_originScale * 1.1f, 0.2f).SetLink(gameObject);
            }
        }

        private void OnDragEvent(PointerEventData eventData) {
        }

        /// <summary>
        /// When placement succeeds, CurDragFruitItem stays set and the fruit keeps its drag layer
        /// for the manager's next step.
        /// </summary>
        public void OnUpEvent(PointerEventData eventData) {
            if (_isSelect) {
                //不被选中了
                _isSelect = false;
                
                if (ChineseCharacterUtility.IsTV()) {
                    isPut = _niGameManager.IsAutoEatTV(this);
                }
                else {
                    isPut = _niGameManager.IsRayClickElfEatPos(eventData.position, this);
                }

                if (!isPut) {
                    _niGameManager.CurDragFruitItem = null;
                    ShadowObj.SetActive(true);
                    transform.DOKill();
                    // The fruit springs back to local zero, so its rest spot is its parent's
                    // origin; layer 0 and the fruit tip come back only after the scale tween ends.
                    transform.DOLocalMove(Vector3.zero, 0.2f).SetLink(gameObject);
                    transform.DOScale(_originScale, 0.2f).SetLink(gameObject).OnComplete(() => {
                        _niGameManager.InvokeFruitTip(5);
                        gameObject.SetLayer(0, true);
                    });
                }
            }
        }

        public GameObject ShadowObj { get; private set; }


        public void FlyToElfMouse(NiYouElfItem youElfItem, TweenCallback callback) {
            //对点
            Vector3 endPos = youElfItem.EatPos.transform.position;


            transform.DOKill();
            
            //贝塞尔曲线
            DoPathToTargetPos(transform, endPos, 0.3f, 0.5f, 0.3f,
                null, pathType: PathType.CatmullRom);
            // The path and the shrink both last 0.3, so the fruit vanishes as it reaches EatPos;
            // callback hangs on the shrink because the path gets no completion handler.
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                callback?.Invoke();
            });
        }

        public Tween DoPathToTargetPos(Transform tf, Vector3 endPos, float rate = 0.5f, float upHeight = 1.5f, float time = 0.5f, TweenCallback complete = null,
            Ease ease = Ease.Linear,
            PathType pathType = PathType.CatmullRom) {
            Vector3[] posArray = new Vector3[3];
            posArray[0] = tf.position;
            posArray[2] = endPos;
            // The middle point sits at rate of the way from start to end, raised by upHeight: with
            // rate 0.3 and upHeight 0.5, start (0,0,0) and end (10,0,0) give (3,0.5,0).
            posArray[1] = (posArray[2] - posArray[0]) * rate + posArray[0] + Vector3.up * upHeight;
            return tf.DOPath(posArray, time, pathType).SetEase(ease).OnComplete(() => {
                complete?.Invoke();
            });
        }

        public void HintOnce() {
            // The null-conditional calls make these do nothing before Initialize has created the
            // hint widget.
            _hintControl?.HintOnce();
        }

        public void StopHint() {
            _hintControl?.StopHint();
        }

        public void FindOutside(Transform outParent) {
        }

        protected NiYouFruitItem(Transform transform) : base(transform) {
        }

        #region ViewFinder

        protected override void InitFinder() {
            base.InitFinder();
            ShadowObj = BaseView.FindObject("影子", transform);
        }

        #endregion
    }
}
