/*
 * One slot of the segmented progress bar. Init caches its image and the right and error sprites.
 * Each answer is then marked by swapping sprites, by showing an effect, or by flying a trail
 * effect in from a world position before lighting up. The three effect objects are children found
 * in InitFinder.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class ProgressBarItemWidget : BaseWidget {
        public const string AB = "unittestingcommon.seg/prefab/progressbaritem.prefab";
        private Sprite _normalSprite;
        private Sprite _rightSprite;
        private Sprite _errortSprite;
        private Image _image;
        private RectTransform _targetRectTrans;

        public GameObject RightEffect { get; protected set; }

        public GameObject MagicPotionTrailEffect { get; protected set; }

        public GameObject MagicPotionRightEffect { get; protected set; }

        protected ProgressBarItemWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// Must run before any other call. The image's sprite at this moment is kept as the normal
        /// one.
        /// </summary>
        public void Init(Sprite rightSprite, Sprite errorSprite) {
            _targetRectTrans = transform.GetComponent<RectTransform>();
            _image = transform.GetComponent<Image>();
            _normalSprite = _image.sprite;
            _rightSprite = rightSprite;
            _errortSprite = errorSprite;
        }

        public Vector3 GetItemWorldPos() {
            Vector3 itemPos = _targetRectTrans.position;
            itemPos.z = 0;
            return itemPos;
        }

        public void UpdateAnswer(bool isSuccess, bool isUseEffect) {
            // A correct answer with isUseEffect shows only the right effect and leaves the sprite
            // unchanged. A wrong answer always gets the error sprite, whatever isUseEffect says.
            if (isSuccess) {
                if (isUseEffect) {
                    // 正确
                    EffectManager.ShowHolders(RightEffect.name, RightEffect);
                }
                else {
                    _image.sprite = _rightSprite;
                }
            }
            else {
                _image.sprite = _errortSprite;
            }
        }

        public void EffectTrailUpdateAnswer(Vector3 targetPos, bool isSuccess) {
            if (isSuccess) {
                Sound.Play("unittestingcommon.seg/audio/sound/sfxcgcs047.ogg", false);
                Transform effectTransform = MagicPotionTrailEffect.transform;
                // The trail keeps its own depth, so only x and y come from targetPos. It is placed
                // there and tweened back to where it started, so each call flies toward the same
                // home position.
                targetPos.z = effectTransform.position.z;
                Vector3 targetTransform = effectTransform.position;
                effectTransform.position = targetPos;
                // The feedback effect and the right sprite appear only when the 0.65 s flight
                // ends.
                effectTransform.DOMove(targetTransform, 0.65f).SetEase(Ease.Linear).SetLink(effectTransform.gameObject).OnComplete(() => {
                    EffectManager.ShowHolders(MagicPotionRightEffect.name, MagicPotionRightEffect);
                    _image.sprite = _rightSprite;
                });
                EffectManager.ShowHolders(MagicPotionTrailEffect.name, MagicPotionTrailEffect);
            }
            else {
                _image.sprite = _errortSprite;
            }
        }
        
        protected override void InitFinder() {
            base.InitFinder();
            RightEffect = BaseView.FindObject("通用打钩点亮效果", transform);
            MagicPotionTrailEffect = BaseView.FindObject("拖尾点亮打钩", transform);
            MagicPotionRightEffect = BaseView.FindObject("拖尾点亮打钩反馈", transform);
        }
    }
}
