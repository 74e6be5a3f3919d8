/*
 * Drives one hamburger-top piece. It starts hidden five units above where it was placed, drops
 * into view on Show, and sweeps side to side while casting a ray downward each frame. Each frame
 * it reports through the hit callback whether it is over a collider named "hamburg". Fall then
 * drops it to a height, optionally squashing it and arcing it onto a target point. Initialize must
 * run before Show or ResetItem, and StartMove before PauseMove or UnpauseMove.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e09
{
    public class HamburgTopItemWidget : BaseWidget
    {
        public Transform top;

        public int type;
        public Transform rayPoint;
        public GameObject line;
        public float moveDuration = 0;
        public float moveDistance = 2.5f;

        private Vector3 _hidePos;
        private Vector3 _showPos;
        protected HamburgTopItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both the moving part and the ray origin are this widget's own transform, so the ray
            // always starts from the piece's current position.
            top = transform;
            rayPoint = transform;
            // The first child is the guide line, shown while aiming and hidden once the piece
            // falls.
            line = transform.GetChild(0).gameObject;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The placed position becomes the visible target, then the piece is lifted five world
            // units; for example, placed at y=1 it starts hidden at y=6.
            _showPos = top.position;
            top.Translate(Vector3.up * 5, Space.World);
            _hidePos = top.position;
        }

        private Tween _moveTween;

        private Action<bool> _checkHitCallback;

        public void SetCheckHitCallback(Action<bool> checkHitCallback)
        {
            _checkHitCallback = checkHitCallback;
        }
        
        public void Show()
        {
            line.SetActive(true);
            // Killing running tweens on the piece first keeps an earlier drop or fall from
            // fighting this one.
            top.DOKill();
            top.localEulerAngles= new Vector3(0,180,0);
            top.DOMove(_showPos, 0.3f).SetEase(Ease.OutBack).SetLink(top.gameObject);
            gameObject.SetActive(true);
        }

        public void Disapear()
        {
            top.position = _hidePos;
        }

        public void ResetItem()
        {
            top.position=_hidePos;
            top.localEulerAngles = new Vector3(0, 180, 0);
        }

        public void StartMove()
        {
            // A relative, endlessly yoyoing move goes moveDistance to the right and back, with
            // moveDuration per leg; the callback fires on every tween update.
            _moveTween = top.DOBlendableMoveBy(Vector3.right * moveDistance, moveDuration).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo)
                .OnUpdate(() =>
                {
                    var hitType=CheckRayCast();
                    // Only a hamburger hit counts as true; a hit on the left or right side or no
                    // hit at all reports false.
                    if (hitType == 3)
                    {
                        _checkHitCallback?.Invoke(true);
                    }
                    else
                    {
                        _checkHitCallback?.Invoke(false);
                    }
                })
                .SetLink(top.gameObject);
        }

        public void PauseMove()
        {
            // StartMove must have created the tween before this or UnpauseMove is called.
            _moveTween.Pause();
        }

        public void UnpauseMove()
        {
            _moveTween.Play();
        }
        
        /// <summary>
        /// 0未射中 1射中左 2 射中右 3射中汉堡
        /// </summary>
        /// <returns></returns>
        public int CheckRayCast()
        {
            var result = 0;
            // The ray points straight down and reaches at most 10 units.
            var hits = Physics.RaycastAll(new Ray(rayPoint.position, -Vector3.up), 10);
            for (int i = 0; i < hits.Length; ++i)
            {
                // A hamburger hit ends the scan, so it wins over any side hit; a side hit keeps
                // scanning, so a later side hit overwrites an earlier one: hits left then right
                // give 2, and right then hamburg give 3.
                if (hits[i].collider.name.Contains("hamburg"))
                {
                    result = 3;
                    break;
                }

                if (hits[i].collider.name.Contains("left"))
                {
                    result = 1;
                    continue;
                }

                if (hits[i].collider.name.Contains("right"))
                {
                    result = 2;
                    continue;
                }
            }

            return result;
        }

        public void Fall(float y, float duration, Action callback)
        {
            line.SetActive(false);
            top.DOKill();
            // The piece drops linearly to world height y, then the callback runs.
            top.DOMoveY(y, duration).SetEase(Ease.Linear).OnComplete(() => { callback?.Invoke(); })
                .SetLink(top.gameObject);
        }

        public void Fall(float y,Transform point, float duration1, float duration2, Action callback)
        {
            line.SetActive(false);
            top.DOKill();
            top.DOMoveY(y, duration1).SetEase(Ease.Linear).OnComplete(() =>
            {
                // After landing, the piece squashes to 0.7 height over 0.08 s and then springs
                // back over 0.1 s.
                top.DOScale(new Vector3(1, 0.7f, 1), 0.08f).SetLink(gameObject);
                top.DOScale(new Vector3(1, 1, 1), 0.1f).SetDelay(0.08f).SetLink(gameObject);
                // The arc's middle point is halfway to the target and raised 0.6; from (0,0,0) to
                // (2,0,0) it passes (1,0.6,0).
                Vector3[] paths =
                    new Vector3[] { top.position, 0.5f * (point.position - top.position) + Vector3.up * 0.6f +top.position, point.position };
                top.DOPath((paths), duration2, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear)
                    .OnComplete(() => { callback?.Invoke(); })
                    .SetLink(top.gameObject);
                // The rotation runs alongside the path, so the piece arrives matching the target's
                // angles.
                top.DORotate(point.eulerAngles, duration2).SetLink(top.gameObject);
            }).SetLink(top.gameObject);;
           
        }

        public void ResetMat()
        {
            var r = gameObject.GetComponent<Renderer>();
            var m = r.material;
            // 3000 is the start of Unity's transparent render queue.
            m.renderQueue = 3000;
            r.material = m;
        }
    }
} 
