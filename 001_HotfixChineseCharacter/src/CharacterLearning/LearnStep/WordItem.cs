/*
 * Drives a word tile that is scattered across the scene, dragged, and dropped onto a card. Init
 * must run first because it caches the text, collider and starting scale that every later method
 * uses. GetBigAndMoveToPoint records a target position and a random tilt, and MoveBack returns the
 * tile to those same values. OnMouseDown enlarges the tile while it is held. MoveToCard sends the
 * tile onto a card and turns off its collider.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class WordItem : BaseWidget
    {
        private TextMeshPro _word;

        private Vector3 _targetPos;

        private Vector3 _targetRot;

        private BoxCollider _collider;

        private float _bigSize;

        private float _oriSize;

        public bool IsUsed { get; set; }

        protected WordItem(Transform trans) : base(trans)
        {
        }

        public void Init(string word)
        {
            _bigSize = 1.25f;
            // The prefab's current x scale is kept as the resting size. Both OnMouseDown(false)
            // and ShowHitSize snap back to it.
            _oriSize = transform.localScale.x;
            _word = transform.GetComponent<TextMeshPro>();
            _collider = transform.GetComponent<BoxCollider>();
            _word.text = word;
            _word.outlineColor = Color.white;
            // fontMaterial gives this text its own material instance, so the dilate and outline
            // settings do not change other texts that share the font.
            var mat = _word.fontMaterial;
            mat.SetFloat("_FaceDilate", 0.25f);
            mat.SetFloat("_OutlineWidth", 0.3f);
            // The tile starts hidden and appears only when SetActive(true) is called.
            transform.gameObject.SetActive(false);
        }

        public void SetTmpOrderLayer(int layer)
        {
            _word.sortingOrder = layer;
        }
        
        public void SetPos(Vector3 pos)
        {
            // Shifts the tile 0.65 toward negative z. For example, a point at z 0 becomes z -0.65.
            pos.z -= 0.65f;
            transform.position = pos;
        }

        public void SetSize(float size)
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(250, 250);
            _word.fontSize = size;
        }

        public void GetBigAndMoveToPoint(Vector3 pos, float duration = 0.5f)
        {
            _targetPos = pos;
            // The integer Random.Range excludes its maximum, so the tilt is between -60 and 59
            // degrees about z.
            _targetRot = Vector3.forward * Random.Range(-60, 60);
            transform.localEulerAngles = Vector3.zero;
            // The scale is captured before the pop, so the tile shrinks back to it. The timing is
            // a 0.2s delay, a 0.15s grow to 1.25, a 0.05s wait, then the move, for 0.9s in total
            // with the default duration.
            var size = transform.localScale;
            transform.DOScale(_bigSize, 0.15f)
                .SetDelay(0.2f)
                .SetLink(gameObject)
                .OnComplete(() =>
                {
                    DOTween.Sequence()
                        .AppendInterval(0.05f)
                        .AppendCallback(() =>
                        {
                            transform.DOScale(size, duration).SetLink(gameObject);
                            transform.DOLocalRotate(_targetRot, duration, RotateMode.FastBeyond360).SetLink(gameObject);
                            transform.DOMove(pos, duration).SetLink(gameObject);
                            // The font size eases to 9. TweenFontSize skips the tween when the
                            // size is already 9.
                            TweenFontSize(9, duration);
                        })
                        .SetLink(gameObject);
                });
        }

        public void OnMouseDown(bool isDown)
        {
            if (isDown)
            {
                // While the tile is held, its collider is off, its scale is 1.6, it is upright,
                // and it sorts above order 0. Releasing restores only the scale.
                _collider.enabled = false;
                transform.localScale = Vector3.one * 1.6f;
                transform.localEulerAngles = Vector3.zero;
                SetTmpOrderLayer(1);
            }
            else
            {
                transform.localScale = Vector3.one * _oriSize;
            }
        }

        private void TweenFontSize(float oriSize, float duration)
        {
            if (_word.fontSize != oriSize)
            {
                _word.DOFontSize(oriSize, duration).SetLink(gameObject);
            }
        }

        public void MoveToCard(Vector3 pos)
        {
            pos.z -= 0.15f;
            transform.DOMove(pos, 0.5f)
                .OnComplete(() => { SetTmpOrderLayer(0); })
                .SetLink(gameObject);
            // The collider turns off at once, so the tile can't be picked up while it moves. The
            // sort order returns to 0 only when it lands.
            _collider.enabled = false;
        }

        public void ShowHitSize()
        {
            transform.localScale = Vector3.one * _oriSize;
            transform.DOScale(_bigSize, 0.15f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // This shrink ends at scale 1, not at _oriSize.
                    transform.DOScale(Vector3.one, 0.05f).SetEase(Ease.Linear).SetLink(gameObject);
                })
                .SetLink(gameObject);
        }

        public void MoveBack(float duration = 0.5f)
        {
            // The tile goes back to the values saved by the last GetBigAndMoveToPoint. If that
            // method never ran, both are zero vectors.
            transform.DOMove(_targetPos, duration).SetLink(gameObject);
            transform.DOLocalRotate(_targetRot, duration, RotateMode.FastBeyond360).SetLink(gameObject);
        }
        
        public void SetActive(bool active)
        {
            // This check also catches a destroyed GameObject, because Unity's null comparison
            // treats it as null.
            if (gameObject != null)
            {
                gameObject.SetActive(active);
            }
        }
    }
}
