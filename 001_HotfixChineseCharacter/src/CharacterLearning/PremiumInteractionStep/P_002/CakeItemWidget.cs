/*
 * Drives one cake or strawberry piece in the stacking game. InitData places it and makes its hint
 * marker translucent, and Show drops it into view. StartMove then sweeps it sideways while a
 * downward raycast decides whether the hint is visible. FallDown and PlaceFeedback land it with
 * sounds and a squash bounce. Pieces whose name contains 草莓 are strawberries: their hint slides
 * along a half circle, and FindValidPositionOnSemiCircle can push them to a free angle away from
 * earlier strawberries. InitData must run before the hint, movement and fall methods, because they
 * use the hint, renderers and positions it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Hotfix.Audio;
using Babybus.Evo.InformationSave;
using App.Main.Effects;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class CakeItemWidget : BaseWidget
    {
        /// <summary>
        /// One leg of the sweep: the StartMove yoyo goes moveDistance units right over moveDuration
        /// seconds, then returns over the same time.
        /// </summary>
        public float moveDuration = 2.4f;
        public float moveDistance = 1.3f;
        private Vector3 _showPos;
        private Vector3 _hidePos;
        private Tween _moveTween;
        private GameObject _hint;
        private GameObject _otherHint;
        private float _duration = 0.1f;
        /// <summary>
        /// Per-axis multipliers for the two squash steps in PlaceFeedback, applied to the scale the
        /// piece has when the bounce starts.
        /// </summary>
        private Vector3 _scaleRate = new Vector3(1.15f, 0.9f, 0.9f);
        private Vector3 _scaleRate2 = new Vector3(1.08f, 1, 0.95f);
        public bool isCake = true;
        /// <summary>
        /// Landing target for the fall. InitData sets it from the 下 marker, and for strawberries
        /// CircleMove then overwrites it with the hint's position on the arc.
        /// </summary>
        public Vector3 rightPos;
        /// <summary>
        /// Arc center and radius are set only for strawberries and stay zero for cakes.
        /// </summary>
        private Vector3 _circleCenter;
        private float _circleRadius;
        private EffectPlayer _effectPlayer;
        private string _effectName;
        /// <summary>
        /// Property blocks let the hint's color change per renderer without editing the shared
        /// material. The second pair exists only when an otherHint was passed.
        /// </summary>
        private MaterialPropertyBlock _matBlock;
        private MeshRenderer _meshRenderer;
        private MaterialPropertyBlock _matBlock2;
        private MeshRenderer _meshRenderer2;
        /// <summary>
        /// These handles are kept so StopHintAnimation can kill the pulses.
        /// </summary>
        private Tween _hintTween;          // 提示动画的Tween
        private Tween _hintTween2;
        public TransformInfo transInfo;
        public GameObject line;

        protected CakeItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            transInfo = transform.GetComponent<TransformInfo>();
            // Arrow child, shown by Show and hidden by FallDown.
            line = BaseView.FindObject("箭头", transform).gameObject;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts the piece 5 units above where it sits in the scene.
            transform.Translate(Vector3.up * 5f);
        }

        public void InitData(float startX, GameObject hint, EffectPlayer effect, GameObject otherHint = null)
        {
            _hint = hint;
            _otherHint = otherHint;
            _effectPlayer = effect;
            // The show position takes y and z from the 上 marker and x from startX, so each piece
            // can enter at its own x.
            this.rightPos = this.transInfo.GetTransformInformation("下").position;
            var upPos = this.transInfo.GetTransformInformation("上").position;
            _showPos = new Vector3(startX, upPos.y, upPos.z);
            // Keeps the current height, so _hidePos is the raised start point that Disapear snaps
            // back to.
            transform.position = new Vector3(_showPos.x, transform.position.y, _showPos.z);
            _hidePos = transform.position;

            _effectName = "叠蛋糕特效_" + transform.name;

            // Strawberry branch: it switches the effect name, defines the arc used by CircleMove
            // and FindValidPositionOnSemiCircle, and moves the arrow and both hints to layer 12.
            if (transform.name.Contains("草莓"))
            {
                _effectName = "叠草莓特效_" + transform.name;
                _circleRadius = 0.4f;
                _circleCenter = transform.parent.position - new Vector3(0, 0.7f, 0);
                isCake = false;
                transform.Find("箭头").ChangeLayer(12);
                _hint.transform.ChangeLayer(12);
                _otherHint?.transform.ChangeLayer(12);
            }
            
            // _hint is dereferenced with no null check. Its starting alpha is the same value
            // HintAnim pulses from and StopHintAnimation restores.
            MeshRenderer meshRenderer = _hint.GetComponent<MeshRenderer>();
            MaterialPropertyBlock matBlock = new MaterialPropertyBlock();
            meshRenderer.GetPropertyBlock(matBlock);
            matBlock.SetColor("_Color", new Color(1, 1, 1, 0.39215686f));
            meshRenderer.SetPropertyBlock(matBlock);
            _matBlock = matBlock;
            _meshRenderer = meshRenderer;
            
            if(_otherHint != null)
            {
                MeshRenderer meshRenderer2 = otherHint.GetComponent<MeshRenderer>();
                MaterialPropertyBlock matBlock2 = new MaterialPropertyBlock();
                meshRenderer2.GetPropertyBlock(matBlock2);
                matBlock2.SetColor("_Color", new Color(1, 1, 1, 0.39215686f));
                meshRenderer2.SetPropertyBlock(matBlock2);
                _matBlock2 = matBlock2;
                _meshRenderer2 = meshRenderer2;
            }
        }

        public void Show()
        {
            line.SetActive(true);
            // Killing earlier tweens first stops a previous show or fall move from fighting the
            // new one.
            transform.DOKill();
            Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04001.ogg", Token, false);
            transform.DOMove(_showPos, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject);
            gameObject.SetActive(true);
        }

        public void Disapear()
        {
            // Snaps instantly. It neither deactivates the object nor kills running tweens.
            transform.position = _hidePos;
        }

        public void StartMove()
        {
            // The move is relative and blendable, so the piece oscillates between its current x
            // and x + moveDistance. Loops set to -1 with Yoyo repeat forever.
            _moveTween = transform.DOBlendableMoveBy(Vector3.right * moveDistance, moveDuration)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo)
                .OnUpdate(() =>
                {
                    // The hint is shown only while a collider named Cake is below (result 3).
                    // SetActive is called only when that changes.
                    var r = CheckRayCast() == 3;
                    if (_hint.activeSelf != r)
                    {
                        _hint.SetActive(r);
                        _otherHint?.SetActive(r);
                    }

                    // A strawberry over the cake drags its hint along the arc every frame.
                    if (!isCake & r)
                    {
                        CircleMove();
                    }
                })
                .SetLink(gameObject);
        }
        
        public void HintAnim()
        {
            Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04002.ogg", Token, false);
            if (_hint != null)
            {
                // Pulses the hint's alpha from its starting value to 0 over 1 s and back, forever,
                // reusing the block set up in InitData.
                _hintTween = DOVirtual.Float(0.39215686f, 0f, 1f, alpha =>
                    {
                        _matBlock.SetColor("_Color", new Color(1, 1, 1, alpha));
                        _meshRenderer.SetPropertyBlock(_matBlock);
                    })
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetLink(_hint.gameObject);
            }

            if (_otherHint != null)
            {
                _hintTween2 = DOVirtual.Float(0.39215686f, 0f, 1f, alpha =>
                    {
                        _matBlock2.SetColor("_Color", new Color(1, 1, 1, alpha));
                        _meshRenderer2.SetPropertyBlock(_matBlock2);
                    })
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetLink(_otherHint.gameObject);
            }
        }

        /// <summary>
        /// 停止提示动画，避免与掉落动画冲突
        /// </summary>
        public void StopHintAnimation()
        {
            // Both pulses are killed and cleared before the alpha is reset. Otherwise a pulse
            // callback could overwrite the restored color.
            if (_hintTween != null)
            {
                _hintTween.Kill();
                _hintTween = null;
            }

            if (_hintTween2 != null)
            {
                _hintTween2.Kill();
                _hintTween2 = null;
            }

            // 恢复原始透明度
            _matBlock.SetColor("_Color", new Color(1, 1, 1, 0.39215686f));
            _meshRenderer.SetPropertyBlock(_matBlock);

            // Null-conditional because the second block and renderer exist only when InitData had
            // an otherHint.
            _matBlock2?.SetColor("_Color", new Color(1, 1, 1, 0.39215686f));
            _meshRenderer2?.SetPropertyBlock(_matBlock2);
        }
        
        private void CircleMove()
        {
            // The x offset from the arc center, divided by the radius and clamped, gives an angle
            // from 0 to 180°. Its sine is never negative, so the hint always lands on the -z side
            // of the center. Example with radius 0.4 and offset 0.2: the angle is 60°, newX is 0.2
            // and newZ is about 0.346. Offsets beyond ±0.4 clamp to the arc ends.
            float angleRad = Mathf.Acos(Mathf.Clamp(
                (transform.position.x - _circleCenter.x) / _circleRadius, -1f, 1f));
            float newX = _circleRadius * Mathf.Cos(angleRad);
            float newZ = _circleRadius * Mathf.Sin(angleRad);
            _hint.transform.position = new Vector3(_circleCenter.x + newX, _hint.transform.position.y, _circleCenter.z - newZ);
            // rightPos follows the hint, so a later FallDown can aim at it.
            rightPos = _hint.transform.position;
        }
        
        /// <summary>
        /// 在半圆弧上找到一个有效的草莓位置
        /// </summary>
        /// <param name="placedStrawberryXPositions">已经放置的草莓X坐标</param>
        /// <param name="targetX">目标  X 坐标（优先使用）</param>
        /// <returns>有效的草莓位置</returns>
        public Vector3 FindValidPositionOnSemiCircle(List<float> placedStrawberryXPositions, float targetX)
        {
            // 检查目标X对应的角度是否已经被占用
            float requestedAngle = Mathf.Asin(Mathf.Clamp(targetX / _circleRadius, -1f, 1f)) * Mathf.Rad2Deg;
            // A slot counts as taken when a recorded x lies within 0.1 of targetX. A free target
            // returns rightPos without adding to the list.
            if (placedStrawberryXPositions.Any(x => Mathf.Abs(x - targetX) < 0.1f))
            {
                // 已占用，查找最近的可用位置
                float newAngle = FindNearestAvailableAngle(requestedAngle, placedStrawberryXPositions);
                // Example with radius 0.4, targetX 0.2 and 0.25 already placed: the base angle is
                // 30°. At 25° (x≈0.169) and 35° (x≈0.229) the slot is still within 0.1, so both
                // are taken. At 20° x≈0.137, 0.113 away, so that slot is free and targetX becomes
                // 0.137.
                targetX = _circleRadius * Mathf.Sin(newAngle * Mathf.Deg2Rad);
            }
            else
            {
                // 目标位置可用，直接使用右箭头位置
                return rightPos;
            }


            // Same mapping as CircleMove, with targetX treated as an offset from the arc center
            // and the height taken from the hint.
            float angleRad = Mathf.Acos(Mathf.Clamp(
                targetX / _circleRadius, -1f, 1f));
            float newX = _circleRadius * Mathf.Cos(angleRad);
            float newZ = _circleRadius * Mathf.Sin(angleRad);
            var validPosition = new Vector3(_circleCenter.x + newX, _hint.transform.position.y,
                _circleCenter.z - newZ);

            // Appends to the caller's list, so later calls avoid this x.
            placedStrawberryXPositions.Add(targetX);

            return validPosition;
        }

        /// <summary>
        /// 查找最近的可用角度
        /// </summary>
        /// <param name="baseAngle">基础角度</param>
        /// <param name="placedStrawberryXPositions">已放置的草莓X坐标</param>
        /// <returns>最近的可用角度</returns>
        private float FindNearestAvailableAngle(float baseAngle, List<float> placedStrawberryXPositions)
        {
            // Searches in 5° steps for up to 15 steps, which reaches at most 75° from the base
            // angle.
            float angleStep = 5f; // 角度间隔（度）
            int maxSearchSteps = 15; // 最大搜索步数（防止无限循环）

            // When baseAngle is exactly 0, neither flag is set: the loop tries nothing and the
            // warning fallback runs.
            bool baseAngleIsNegative = baseAngle < 0;
            bool baseAngleIsPositive = baseAngle > 0;

            for (int step = 1; step <= maxSearchSteps; step++)
            {
                // 第一步：先向0度方向查找
                if (baseAngleIsNegative)
                {
                    // Each step tries toward 0° first; a negative base can cross to the positive
                    // side.
                    float innerAngle = baseAngle + step * angleStep;
                    if (innerAngle <= 90 && !IsAngleOccupied(innerAngle, placedStrawberryXPositions))
                        return innerAngle;
                }

                if (baseAngleIsPositive)
                {
                    float innerAngle = baseAngle - step * angleStep;
                    if (innerAngle >= -90 && !IsAngleOccupied(innerAngle, placedStrawberryXPositions))
                        return innerAngle;
                }

                // 第二步：再向远离0度的方向查找
                if (baseAngleIsNegative)
                {
                    // Then it tries away from 0°, stopping past -90° (or past +90° for a positive
                    // base).
                    float outerAngle = baseAngle - step * angleStep;
                    if (outerAngle >= -90 && !IsAngleOccupied(outerAngle, placedStrawberryXPositions))
                        return outerAngle;
                }

                if (baseAngleIsPositive)
                {
                    float outerAngle = baseAngle + step * angleStep;
                    if (outerAngle <= 90 && !IsAngleOccupied(outerAngle, placedStrawberryXPositions))
                        return outerAngle;
                }
            }

            // 都被占用时返回原始角度
            Log.Warning("No available position found!  当前基础角度=== " + baseAngle);
            // If nothing is free, it returns the base angle, so the caller reuses an occupied x.
            return baseAngle;
        }

        /// <summary> 检查指定角度是否被占用 /// </summary>
        /// <param name="angle">角度</param> <param name="placedStrawberryXPositions">已占用的草莓X坐标列表</param>
        private bool IsAngleOccupied(float angle, List<float> placedStrawberryXPositions)
        {
            // Converts the angle back to x with the same sine mapping and 0.1 tolerance as
            // FindValidPositionOnSemiCircle.
            float testX = _circleRadius * Mathf.Sin(angle * Mathf.Deg2Rad);
            return placedStrawberryXPositions.Any(placedX => Mathf.Abs(placedX - testX) < 0.1f);
        }

        public void PauseMove()
        {
            // Needs StartMove to have run; until then _moveTween is null.
            _moveTween.Pause();
        }

        public void UnpauseMove()
        {
            _moveTween.Play();
        }

        public int CheckRayCast()
        {
            var result = 0;
            // Casts 10 units straight down from the piece and collects every hit.
            var hits = Physics.RaycastAll(new Ray(transform.position, -Vector3.up), 10);
            for (int i = 0; i < hits.Length; i++)
            {
                // A Cake hit returns 3 immediately. Otherwise left gives 1 and right gives 2, a
                // later hit in the array overwrites an earlier one, and no match leaves 0. The
                // name checks are case-sensitive.
                if (hits[i].collider.name.Contains("Cake"))
                {
                    result = 3;
                    break;
                }

                if (hits[i].collider.name.Contains("left"))
                {
                    result = 1;
                }
                else if (hits[i].collider.name.Contains("right"))
                {
                    result = 2;
                }
            }

            return result;
        }

        public void FallDown(Vector3 targetPos, float duration, bool isSuccess, Action callback = null)
        {
            // The hint pulse is stopped and the hint and arrow hidden before the piece starts
            // falling.
            StopHintAnimation();
            _hint.SetActive(false);
            line.SetActive(false);
            if (isSuccess)
            {
                Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04003.ogg", Token, false);
            }
            else
            {
                // A wrong drop plays through Sound.Play, which is not tied to Token.
                Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01003.ogg", false); // 放错了特殊处理
            }

            // This also removes the StartMove sweep, since that tween targets the transform, so
            // the sweep cannot fight the fall.
            transform.DOKill();
            transform.DOMove(targetPos, duration).SetEase(Ease.Linear).OnComplete(() =>
            {
                // The landing sound plays only on success, but the callback runs in both cases.
                if (isSuccess)
                {
                    var path = "p_002_game.seg/audio/sound/sfxhzjq04004.ogg";
                    if (!isCake) // 草莓落定音效和蛋糕不一样
                    {
                        path = "p_002_game.seg/audio/sound/sfxhzjq04005.ogg";
                    }
                    Sound.PlayAsync(path, Token, false);
                }
                callback?.Invoke();
            }).SetLink(gameObject);
        }

        public void PlaceFeedback()
        {
            _effectPlayer?.Play(_effectName);
            // DOKill(true) completes running tweens first, so the piece finishes at its fall
            // target before the bounce reads its scale.
            transform.DOKill(true);
            var originScale = transform.localScale;
            // Four linear steps of 0.1, 0.1, 0.12 and 0.12 s (0.44 s in all). For scale 1: (1.15,
            // 0.9, 0.9), then 1, then (1.08, 1, 0.95), then 1. SetTarget lets a later DOKill on
            // the transform stop the sequence.
            DOTween.Sequence().Append(
                transform.DOScale(new Vector3(_scaleRate.x * originScale.x,
                    _scaleRate.y * originScale.y,
                    _scaleRate.z * originScale.z), _duration).SetEase(Ease.Linear))
                .Append(transform.DOScale(originScale, _duration).SetEase(Ease.Linear))
                .Append(transform.DOScale(new Vector3(_scaleRate2.x * originScale.x,
                    _scaleRate2.y * originScale.y,
                    _scaleRate2.z * originScale.z), _duration + 0.02f).SetEase(Ease.Linear))
                .Append(transform.DOScale(originScale, _duration + 0.02f).SetEase(Ease.Linear))
                .SetTarget(transform)
                .SetLink(gameObject);
        }
    }
}
