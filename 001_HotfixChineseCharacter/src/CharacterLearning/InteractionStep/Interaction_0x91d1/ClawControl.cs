/*
 * A claw-machine widget that reaches toward a point, catches one of a supplied list of items and
 * pulls back. ReachOut aims the rope and stretches its z scale toward the long end of
 * ropeLengthRange, copying the rope tip position onto the detached claw every frame. A trigger
 * contact during the reach is matched against the item list and reported through the InitClaw
 * callback. ClampItem closes the arms and parents the item to the clamp point. PullBack shortens
 * the rope, reattaches the claw and hands over the caught item, or null. InitClaw must run first,
 * since the reach and audio methods use the offset, scale, list and sound dictionary it sets.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x91d1
{
    public class ClawControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 硬件
        /// </summary>
        public Transform Rope { get; private set; }

        public Transform ClawOriParent { get; private set; }

        public Transform ClawOutParent { get; private set; }

        public Transform Claw { get; private set; }

        public Transform LeftArm { get; private set; }

        public Transform RightArm { get; private set; }

        public Transform ClampPoint { get; private set; }

        public Transform GuidePoint { get; private set; }

        public BoxCollider Collider { get; private set; }

        /// <summary>
        /// 手臂转动的角度
        /// </summary>
        public float rotateAngle = 60f;

        public Vector2 rotateDuration = new Vector2(2f, 1f);

        /// <summary>
        /// x is the retracted rope z scale and y the fully stretched one; PullBack divides by y
        /// minus x, so the two must differ.
        /// </summary>
        public Vector2 ropeLengthRange = new Vector2(1f, 6f);

        /// <summary>
        /// Seconds for the stretch from the current length to full length.
        /// </summary>
        public float reachDuration = 1f;

        /// <summary>
        /// Seconds for a pull back from full length; shorter ropes get a proportionally shorter
        /// time.
        /// </summary>
        public float pullBackDuration = 0.8f;
        /// <summary>
        /// True from ReachOut until a matched contact or PullBack; contacts outside that window are
        /// ignored.
        /// </summary>
        public bool isTryToReach;
        public bool isNeedGuide = true;
        public float targetAngle = 11f;


        /// <summary>
        /// Cleared at each ReachOut, set by a matched contact and passed to the PullBack callback.
        /// </summary>
        private GetMaterialItemBase _getItem;

        /// <summary>
        /// The claw's local position under ClawOriParent, captured in InitClaw; used to follow the
        /// rope tip while detached and to restore the claw afterwards.
        /// </summary>
        private Vector3 _clawOffset;
        private Vector3 _clawScale;
        private Action<GetMaterialItemBase> _getCallback;
        private List<GetMaterialItemBase> _itemList;
        /// <summary>
        /// Stops repeated show notifications until HideGuide runs.
        /// </summary>
        private bool _isShowGuide;
        private Dictionary<string, IAudioPlaybackInfo> _loopAudioInfoDict;

        protected ClawControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            Rope = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)", transform).transform;
            ClawOriParent = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)/新汉字-新字教学-第10课场景-汉字上下-绳子直线/点", transform).transform;
            ClawOutParent = transform;
            Claw = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)/新汉字-新字教学-第10课场景-汉字上下-绳子直线/点/汉字新字教学@机器勾子_汉字-金_NOani_0", transform).transform;
            LeftArm = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)/新汉字-新字教学-第10课场景-汉字上下-绳子直线/点/汉字新字教学@机器勾子_汉字-金_NOani_0/Point001/Point002/左", transform).transform;
            RightArm = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)/新汉字-新字教学-第10课场景-汉字上下-绳子直线/点/汉字新字教学@机器勾子_汉字-金_NOani_0/Point001/Point002/右", transform).transform;
            ClampPoint = BaseView.FindObject("汉字金-机器_1/汉字金-机器_2/汉字金-机器_3/绳子拉伸部分 (1)/新汉字-新字教学-第10课场景-汉字上下-绳子直线/点/汉字新字教学@机器勾子_汉字-金_NOani_0/Point001/Point002", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            GuidePoint = BaseView.FindObject("BunningForGold/材料/金子 (5)", outParent).transform;
        }

        public void InitClaw(Action<GetMaterialItemBase> getCallback, List<GetMaterialItemBase> itemList)
        {
            _getCallback = getCallback;
            _clawOffset = Claw.localPosition;
            _clawScale = Claw.localScale;
            _itemList = itemList;
            _loopAudioInfoDict = new Dictionary<string, IAudioPlaybackInfo>();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void StartMove()
        {
        }

        public void StopMove()
        {
        }

        public void ReachOut(Vector3 p, Action callback)
        {
            // Points the rope's forward axis at p, so scaling z lengthens the rope toward the
            // target.
            Rope.LookAt(p, Rope.up);
            _getItem = null;
            isTryToReach = true;
            PlayLoopAudioEffect("z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg", false);

            // Moving the claw out of the stretched rope hierarchy and forcing unit scale keeps the
            // rope's non-uniform scale from distorting it.
            Claw.SetParent(ClawOutParent);
            Claw.localScale = Vector3.one;
            //绳子拉伸
            Rope.DOScale(new Vector3(1f, 0.5f, ropeLengthRange.y), reachDuration)
                .SetEase(Ease.Linear)
                .SetLink(Rope.gameObject)
                .OnUpdate(() =>
                {
                    Claw.position = ClawOriParent.TransformPoint(_clawOffset);
                })
                .OnComplete(() =>
                {
                    // Skips the callback if the widget was destroyed while the tween ran.
                    if (null != gameObject)
                    {
                        callback();
                    }
                });
        }

        /// <summary>
        /// Linear search by object reference; returns null when the contact belongs to none of the
        /// items.
        /// </summary>
        private GetMaterialItemBase MatchItem(GameObject itemObj)
        {
            var number = _itemList.Count;
            for (var i = 0; i < number; i++)
            {
                var item = _itemList[i];
                if (item.gameObject == itemObj)
                {
                    return item;
                }
            }

            return null;
        }

        public void PullBack(Action<GetMaterialItemBase> callback, float duration = 0)
        {
            PlayLoopAudioEffect("z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg");
            isTryToReach = false;
            // Kills any unfinished reach tween so two scale tweens do not compete; its completion
            // callback is then skipped.
            Rope.DOKill();

            float pullDuration = 0;
            if (duration <= 0)
            {
                // Scales time by how stretched the rope is, e.g. range (1,6) with z at 3.5 gives
                // 0.5 × 0.8 = 0.4 seconds.
                var percent = (Rope.localScale.z - ropeLengthRange.x) / (ropeLengthRange.y - ropeLengthRange.x);
                pullDuration = percent * pullBackDuration;
            }
            else
            {
                pullDuration = duration;
            }
            
            Rope.DOScale(new Vector3(1f, 0.5f, ropeLengthRange.x), pullDuration)
                .SetEase(Ease.Linear)
                .SetLink(Rope.gameObject)
                .OnUpdate(() =>
                {
                    Claw.position = ClawOriParent.TransformPoint(_clawOffset);
                })
                .OnComplete(() =>
                {
                    if (null != gameObject)
                    {
                        // Restores the claw under the rope with its original local pose before
                        // reporting the caught item.
                        Claw.SetParent(ClawOriParent);
                        Claw.localPosition = _clawOffset;
                        Claw.localScale = _clawScale;
                        callback(_getItem);
                        StopLoopAudioEffect("z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg");
                    }
                });
        }

        public void ClampItem(GetMaterialItemBase item)
        {
            // Halts the rope where the item was touched. Each arm then turns by half of clampAngle
            // in opposite directions, so 40 gives +20 and -20 about z.
            Rope.DOKill();
            LeftArm.DOLocalRotate(new Vector3(0f, 0f, item.clampAngle * 0.5f), 0.35f, RotateMode.Fast)
                .SetEase(Ease.OutBack, 12f)
                .SetLink(LeftArm.gameObject);
            RightArm.DOLocalRotate(new Vector3(0f, 0f, -item.clampAngle * 0.5f), 0.35f, RotateMode.Fast)
                .SetEase(Ease.OutBack, 12f)
                .SetLink(RightArm.gameObject)
                .OnComplete(() =>
                {
                    if (null != gameObject && gameObject.activeSelf)
                    {
                        // The item is reparented only after the right arm finishes, and only while
                        // the widget is still active.
                        item.Item.SetParent(ClampPoint);
                        item.Item.localPosition = item.clampOffset;
                    }
                });
            Audio.Sound.Play("z_0x91d1.seg/audio/sound/sfxcgxzjin04302.ogg", false);
            StopLoopAudioEffect("z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg");
        }

        /// <summary>
        /// Only opens the arms; an item already parented to ClampPoint stays there.
        /// </summary>
        public void ResetClaw()
        {
            LeftArm.localEulerAngles = Vector3.zero;
            RightArm.localEulerAngles = Vector3.zero;
        }

        public void LevelUp()
        {
        }
        public void PlaySlow()
        {
        }

        private void OnTriggerEnter(object other)
        {
            if (isTryToReach)
            {
                // Once a listed item matches, isTryToReach is cleared, so the callback fires at
                // most once per reach.
                var go = (other as Collider).gameObject;
                _getItem = MatchItem(go);
                if (null != _getItem)
                {
                    isTryToReach = false;
                    _getCallback(_getItem);
                }
            }
        }

        public void ShowGuide(Vector3 p)
        {
            if (!_isShowGuide)
            {
                // The point is sent as a single-element object array.
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", new object[]{p});
                _isShowGuide = true;
            }
        }

        public void HideGuide()
        {
            _isShowGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops the rope sound only if the widget's object still exists.
            if (null == gameObject)
            {
                return;
            }
            StopLoopAudioEffect("z_0x91d1.seg/audio/sound/sfxcgxzjin04301.ogg");
        }


        public void PlayLoopAudioEffect(string key, bool isLoop = true)
        {
            // Stopping first releases any earlier handle for the key and keeps the dictionary Add
            // from throwing on a duplicate key.
            StopLoopAudioEffect(key);
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, isLoop));
        }

        public void StopLoopAudioEffect(string key)
        {
            // Covers calls made before InitClaw created the dictionary, such as a dispose.
            if (null == _loopAudioInfoDict)
            {
                return;
            }

            if (!_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }

            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
        }
    }
}
