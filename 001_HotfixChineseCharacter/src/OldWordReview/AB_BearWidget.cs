/*
 * Runs one bear. It caches the model, animator, collider, shadow and effect objects, and
 * DoSpurtAnimation plays a timed DOTween sequence: it places the bear at a path's start, pauses
 * with a warning, dashes along the path, then deactivates the bear and invokes a callback. DoHit
 * cuts that run short with a hit reaction driven by a thrown prop. StopMove kills the running
 * tweens, sound and effects, and FirstMovePause holds or resumes the dash of a bear started with
 * isFirst. These methods share _moveTween and _spurtTween, so each one kills or pauses what the
 * others started.
 */
using App.Main;
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class AB_BearWidget : BaseWidget
    {        
        //小熊动画控制器
        Animator _animator;
        //小熊碰撞盒
        Collider _collider;
        //移动动画补间
        Tween _moveTween;
        //冲刺动画补间
        Tween _spurtTween;
        /// <summary>
        /// The bear model, the widget's first child, carrying the Animator and Collider. It is
        /// offset and rotated on its own, while the widget transform is what moves along the path.
        /// </summary>
        Transform _bearTf;
        //拖尾特效
        GameObject[] _trailEffects;
        //击打特效
        GameObject[] _hitEffects;
        //冲刺拖尾特效
        GameObject _spurtTrailEffects;
        //小熊转弯时警告特效
        GameObject _currentWarningEffect;
        //投影特效
        GameObject _shadow;
        
        protected AB_BearWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            _bearTf = transform.GetChild(0);
            _animator = _bearTf.GetComponent<Animator>();
            _collider = _bearTf.GetComponent<Collider>();
            _spurtTrailEffects = FindObject("小熊冲撞拖尾特效", _bearTf);
            _shadow = FindObject("投影", transform);
            _hitEffects = GetBearHitEffects(_bearTf);
            _trailEffects = GetBearTrailEffects(_bearTf);
        }

        /// <summary>
        /// 获取击打特效
        /// </summary>
        /// <returns></returns>
        GameObject[] GetBearHitEffects(Transform parent)
        {
            // The array keeps HitEffects' child order and is filled before any reparenting, so
            // DoHit's fixed indices 0 to 3 stay valid after two effects move onto bones;
            // HitEffects needs at least four children.
            Transform parentTf = FindObject("HitEffects", parent).transform;
            int lenth = parentTf.childCount;
            GameObject[] effects = new GameObject[lenth];
            GameObject redEffect = null;
            GameObject lightningEffect = null;

            for (int i = 0; i < lenth; i++)
            {
                GameObject effect = parentTf.GetChild(i).gameObject;
                effects[i] = effect;
                // The two named effects are reparented after the loop, not inside it, because
                // moving a child out while looping over GetChild(i) would shift the remaining
                // indices.
                if (effect.name.Equals("精灵喷火特效"))
                {
                    redEffect = effect;
                    continue;
                }
                if (effect.name.Equals("屁股被火烧特效"))
                {
                    lightningEffect = effect;
                    continue;
                }
            }

            if (redEffect != null)
            {
                Transform effectTf = redEffect.transform;
                effectTf.SetParent(FindObject("pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/zuipi_D", parent).transform);
                // Resetting local scale, position and rotation places the effect exactly on its
                // new parent bone.
                effectTf.localScale = Vector3.one;
                effectTf.localPosition = Vector3.zero;
                effectTf.localEulerAngles = Vector3.zero;
            }
            if (lightningEffect != null)
            {
                Transform effectTf = lightningEffect.transform;
                effectTf.SetParent(FindObject("pelvis", parent).transform);
                effectTf.localScale = Vector3.one;
                effectTf.localPosition = Vector3.zero;
                effectTf.localEulerAngles = Vector3.zero;
            }

            return effects;            
        }

        public void HideShadow()
        {
            // Shrinks the shadow to zero over 0.2 s; ShowShadow restores it by setting the scale
            // directly.
            _shadow.transform.DOScale(Vector3.zero, 0.2f).SetLink(_shadow);
        }

        public void ShowShadow()
        {            
            _shadow.transform.DOLocalMove(new Vector3(0, 0, -0.15f), 0.15f).SetLink(_shadow);
            // The scale jumps to 1.3 at once while the position tweens over 0.15 s, which also
            // undoes an earlier HideShadow.
            _shadow.transform.localScale = Vector3.one * 1.3f;
        }

        /// <summary>
        /// 获取移动拖尾特效
        /// </summary>
        /// <returns></returns>
        GameObject[] GetBearTrailEffects(Transform parent)
        {
            // Same pattern as GetBearHitEffects: the array order is fixed before one effect moves
            // to the model root. DoHit reads indices 0 to 2, so at least three children are
            // needed.
            Transform parentTf = FindObject("pelvis/TrailEffects", parent).transform;
            int lenth = parentTf.childCount;
            GameObject[] effects = new GameObject[lenth];
            GameObject spurtEffect = null;

            for (int i = 0; i < lenth; i++)
            {
                GameObject effect = parentTf.GetChild(i).gameObject;
                effects[i] = effect;
                if (effect.name.Equals("被打拖尾特效"))
                {
                    spurtEffect = effect;
                    continue;
                }
            }

            if (spurtEffect != null)
            {
                Transform effectTf = spurtEffect.transform;
                effectTf.SetParent(parent);
                effectTf.localScale = Vector3.one;
                effectTf.localPosition = Vector3.zero;
                effectTf.localEulerAngles = Vector3.zero;
            }

            return effects;
        }

        /// <summary>
        /// 冲刺
        /// </summary>
        /// <param name="isSendMessage">是否出现道具</param>
        /// <param name="isLeft">出场方向(左/右)</param>
        /// <param name="path">路径数组</param>
        /// <param name="warningEffect">转弯警告效果</param>
        /// <param name="callback">回调</param>
        /// <param name="isFirst">是否是游戏出现的第一只小熊</param>
        /// <param name="voiceKey">警告语音key</param>
        public void DoSpurtAnimation(bool isSendMessage, bool isLeft, Vector3[] path, GameObject warningEffect, Action callback, bool isFirst = false, string voiceKey = null)
        {
            _currentWarningEffect = warningEffect;
            // Works on a copy, so the Reverse and RemoveAt below never change the shared path
            // array owned by AB_BearMainWidget.
            List<Vector3> newPath = new List<Vector3>(path);
            if (!isLeft)
            {
                // With isLeft false the bear enters from the array's last point and runs toward
                // its first.
                newPath.Reverse();
            }

            //关闭受击特效
            for (int i = 0; i < _hitEffects.Length; i++)
            {
                // Clears effects left from an earlier hit, so a reused bear starts without them.
                EffectSwitch(_hitEffects[i], false);
            }

            //关闭拖尾特效
            for (int i = 0; i < _trailEffects.Length; i++)
            {
                EffectSwitch(_trailEffects[i], false);
            }

            //一二关速度减缓（单位：秒）
            float moveSpeed = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy").CompleteCount > 2 ? 3.15f : 4.2f;
            //冲刺延迟
            float spurtDelay = moveSpeed / 2;
            // Kills tweens still running from an earlier call, so calling this again restarts the
            // bear; it also disables the collider until the dash starts.
            StopMove();

            #region 动画

            // Timeline for a 4.2 s dash: placement at 0 s, pause at 0.5 s, JumpSpurt at 1.4 s,
            // dash start at 1.9 s, prop hide at 1.9 + 2.1 + 0.1 = 4.1 s, end at 1.9 + 4.2 = 6.1 s.
            // The two last intervals add up to moveSpeed, so the end step lands when DOPath
            // finishes.
            _spurtTween = DOTween.Sequence()
            //设置位置          
            .AppendCallback(() =>
            {
                //设置坐标
                transform.position = newPath[0];
                // newPath needs at least two points: the bear faces point 1 and tweens there in
                // 0.5 s before the dash.
                Vector3 lookAtPos = newPath[1];

                //小熊朝向
                _bearTf.LookAt(lookAtPos);
                gameObject.SetActive(true);
                ShowShadow();

                //出场奔跑动画
                _animator.SetTrigger("Spurt");

                //是否使用警告语音
                if (!voiceKey.IsNullOrEmpty())
                {
                    Voice.Play(voiceKey);
                }

                Vector3 scale = Vector3.one;
                // Offset and tilt go on the model, while the mirroring below goes on the widget
                // transform.
                _bearTf.localPosition = new Vector3(-0.2f, 0.2f, -0.15f);
                if (isLeft)
                {
                    _bearTf.localEulerAngles = new Vector3(-25, 180, 0);
                }
                else
                {
                    // With isLeft false the whole widget is mirrored by a negative x scale.
                    scale.x *= -1;
                    _bearTf.localEulerAngles = new Vector3(-25, -180, 0);
                }

                transform.localScale = scale;
                //出场移动动画
                transform.DOMove(lookAtPos, 0.5f).SetLink(gameObject);

            })
            .AppendInterval(0.5f)

            //发送道具出现消息以及防撞阻挡区域
            .AppendCallback(() =>
            {
                if (isSendMessage)
                {
                    // Only a bear given isSendMessage true posts the prop spawn notification, and
                    // the same bear later posts the hide notification.
                    AppCore.Facade.SendNotification("oldWordreviewavoidbearscmds_spawn_prop");
                }

                //转弯前减速停顿
                _animator.SetTrigger("WaitSpurt");

                // A normal bear shows its warning at the pause; a first bear shows it 0.9 s later
                // instead.
                if (!isFirst)
                {
                    WarningEffectSwitch(true);
                }
                _shadow.transform.DOLocalMove(new Vector3(-0.2f, 0, 0.15f), 0.15f).SetLink(_shadow);
            })

            //停顿延迟
            .AppendInterval(0.9f)
            .AppendCallback(() =>
            {
                if (isFirst)
                {
                    WarningEffectSwitch(true);
                }
            })

            .AppendCallback(() =>
            {
                //减速停顿动画
                _animator.SetTrigger("JumpSpurt");
            })
            .AppendInterval(0.5f)

            //开始冲刺
            .AppendCallback(() =>
            {
                // Dropping point 0 leaves point 1, where the entry tween has just put the bear, as
                // the start of DOPath.
                newPath.RemoveAt(0);

                // The collider is on only during the dash; StopMove turns it off.
                _collider.enabled = true;
                //冲刺
                _moveTween = transform.DOPath(newPath.ToArray(), moveSpeed, pathType: PathType.Linear, pathMode: PathMode.Full3D, gizmoColor: null).SetEase(Ease.Linear).SetLink(gameObject);

                if (isFirst)
                {
                    // A first bear stops here with both tweens paused, so the rest of the sequence
                    // waits until FirstMovePause(false) is called.
                    FirstMovePause(true);
                }
                else
                {
                    RunSoundSwitch(true);
                    _animator.SetTrigger("Spurt");
                    WarningEffectSwitch(false);
                    EffectManager.ShowHolders(_spurtTrailEffects.name, _spurtTrailEffects);
                }
            })

            .AppendInterval(spurtDelay + 0.1f)

            //冲撞区域关闭
            .AppendCallback(() =>
            {
                if (isSendMessage)
                {
                    AppCore.Facade.SendNotification("oldWordreviewavoidbearscmds_hide_prop");
                }
            })

            //冲刺停顿延迟
            .AppendInterval(spurtDelay - 0.1f)

            .AppendCallback(() =>
            {
                // Deactivation ends the run. The callback comes last, after the move tween is
                // killed, so a callback that respawns this bear starts from a stopped state.
                EffectManager.HideHolders(_spurtTrailEffects.name, _spurtTrailEffects);

                //结束奔跑动画
                gameObject.SetActive(false);
                RunSoundSwitch(false);
                _moveTween.Kill();
                callback?.Invoke();
            }).SetLink(gameObject);
            #endregion
        }

        /// <summary>
        /// 保持奔跑
        /// </summary>
        public void DoKeepRun()
        {
            // Retriggers the run animation but stops the run sound.
            _animator.SetTrigger("Spurt");
            RunSoundSwitch(false);
        }

        /// <summary>
        /// 打击动画
        /// </summary>
        /// <param name="prop">道具对象</param>
        /// <param name="type">道具类型</param>
        public void DoHit(GameObject prop, PropType type)
        {
            // Killing the spurt sequence cancels its remaining steps, including the prop hide
            // notification and the final callback.
            _spurtTween?.Kill();
            RunSoundSwitch(false);

            Vector3 endPos = transform.position;
            // The prop flies to 1 unit above where the bear is at the moment of the hit.
            endPos.y += 1;

            // The prop must have a child named 道具拖尾特效; its local transform is reset before each
            // throw.
            GameObject propTrailEffect = prop.transform.Find("道具拖尾特效").gameObject;
            Transform propTrailEffectTf = propTrailEffect.transform;
            propTrailEffect.SetActive(true);

            propTrailEffectTf.localPosition = Vector3.zero;
            propTrailEffectTf.localEulerAngles = Vector3.zero;
            propTrailEffectTf.localScale = Vector3.one;

            //曲线移动
            CurveMover.Move(prop, endPos);

            DOTween.Sequence()
            //提前2帧判定
            .AppendInterval(0.47f)
            .AppendCallback(() =>
            {
                //播放击打特效
                CurveMover curveMove = prop.GetComponent<CurveMover>();
                // Any CurveMover left on the prop is destroyed before the prop is hidden.
                if (curveMove != null)
                {
                    UnityEngine.Object.Destroy(curveMove);
                }

                // Each type picks fixed slots: 红辣椒 uses hit 3 and trail 0, 绿辣椒 uses hit 2 and
                // trail 0, 闪电 uses hit 0 and trail 1, and 锤子 or any other type uses hit 1 and
                // trail 2.
                switch (type)
                {
                    case PropType.红辣椒:
                        _animator.SetTrigger("RedPepper");
                        EffectSwitch(_hitEffects[3]);

                        EffectSwitch(_trailEffects[0]);
                        break;
                    case PropType.绿辣椒:
                        _animator.SetTrigger("GreenPepper");
                        EffectSwitch(_hitEffects[2]);

                        EffectSwitch(_trailEffects[0]);
                        break;
                    case PropType.闪电:
                        _animator.SetTrigger("Lightning");
                        EffectSwitch(_hitEffects[0]);

                        EffectSwitch(_trailEffects[1]);
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01085.ogg");
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01086.ogg");
                        break;
                    case PropType.锤子:
                        _animator.SetTrigger("Hammer");
                        EffectSwitch(_hitEffects[1]);

                        EffectSwitch(_trailEffects[2]);
                        break;
                    default:
                        _animator.SetTrigger("Hammer");
                        EffectSwitch(_hitEffects[1]);

                        EffectSwitch(_trailEffects[2]);
                        break;
                }

                // The trail is moved off the prop before the prop is deactivated, because
                // deactivating a parent also hides its children; this keeps the trail visible for
                // the next 0.5 s.
                propTrailEffectTf.SetParent(prop.transform.parent);
                prop.SetActive(false);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                // Puts the trail back under the prop and hides it, ready for the next throw of the
                // same prop.
                propTrailEffectTf.SetParent(prop.transform);
                propTrailEffect.SetActive(false);
            }).SetLink(prop).SetLink(propTrailEffect).SetLink(gameObject);
        }

        void EffectSwitch(GameObject obj, bool enable = true)
        {
            // A missing effect is skipped.
            if (obj == null)
            {
                return;
            }

            // Holders are always hidden first, so true shows them again from a hidden state and
            // false only hides them.
            EffectManager.HideHolders(obj.name, obj);
            if (enable)
            {
                EffectManager.ShowHolders(obj.name, obj);
            }
        }

        /// <summary>
        /// 小熊停止移动
        /// </summary>
        public void StopMove()
        {
            // Both tweens are killed, and the collider, dash trail, warning and run sound are
            // switched off, whatever stage the run had reached.
            _moveTween?.Kill();
            _spurtTween?.Kill();
            _collider.enabled = false;
            EffectManager.HideHolders(_spurtTrailEffects.name, _spurtTrailEffects);
            WarningEffectSwitch(false);
            RunSoundSwitch(false);
        }

        void WarningEffectSwitch(bool enable)
        {
            // _currentWarningEffect is null when the main widget had no effect registered for the
            // path.
            if (_currentWarningEffect == null)
            {
                return;
            }
            EffectManager.HideHolders(_currentWarningEffect.name, _currentWarningEffect);
            if (enable)
            {
                EffectManager.ShowHolders(_currentWarningEffect.name, _currentWarningEffect);
            }
        }

        void RunSoundSwitch(bool isPlay)
        {
            // Looks up the run sound on every call. If a playback exists it is resumed or stopped;
            // otherwise play starts a new one, and stop does nothing.
            IAudioPlaybackInfo runSE = Sound.GetInfo("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01075.ogg");

            if (isPlay)
            {
                if (runSE != null)
                {
                    runSE.Play();
                }
                else
                {
                    Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01075.ogg", true);
                }
            }
            else
            {
                if (runSE != null)
                {
                    runSE.Stop(false);
                }
            }
        }

        /// <summary>
        /// 出场第一只小熊特殊逻辑
        /// </summary>
        public void FirstMovePause(bool isPause)
        {
            // Pausing _spurtTween also holds every later step of the sequence, including the prop
            // hide notification and the final callback.
            if (isPause)
            {
                _moveTween?.Pause();
                _spurtTween?.Pause();
                RunSoundSwitch(false);
            }
            else
            {
                // Resuming repeats what the non-first branch does at dash start: hide the warning,
                // trigger Spurt, start the run sound and show the dash trail.
                _moveTween?.Play();
                _spurtTween?.Play();
                WarningEffectSwitch(false);

                _animator.SetTrigger("Spurt");
                RunSoundSwitch(true);
                EffectManager.ShowHolders(_spurtTrailEffects.name, _spurtTrailEffects);
            }
        }
    }
}
