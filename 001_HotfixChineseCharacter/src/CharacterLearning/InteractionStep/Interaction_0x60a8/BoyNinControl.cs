/*
 * Moves a character across a grid of CellItem cells. The character walks to a target cell with a
 * linear tween and turns to face the direction of travel. If the target holds a showing floor
 * item, the item is first flown into a box the character carries, with the lid opening and closing
 * around it. PlayPath starts the walk and pickup as one coroutine, SetToPath jumps straight to a
 * cell after stopping any walk, and isGettingGift blocks both while a pickup plays. boyCell tracks
 * the occupied cell, and items collected into getGiftList stay there until Show or RestBoy
 * recycles them.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8 {
    public class BoyNinControl : BaseWidgetWithSObject {
        public Transform Boy { get; private set; }
        public Animator Anim { get; private set; }
        public Animator BoxAnim { get; private set; }
        public Transform AnimTrans { get; private set; }
        public Transform Shadow { get; private set; }

        public Transform Box { get; private set; }
        public GameObject BoxModel { get; private set; }
        public Transform Cover { get; private set; }
        public Transform OpenPoint { get; private set; }
        public Transform GiftPoint { get; private set; }
        public GameObject GetEffect { get; private set; }
        public GameObject GiftFlyEffect { get; private set; }

        /// <summary>
        /// Walking speed in world units per second; PlayPathCor divides distance by it, so a
        /// 2.8-unit step takes 2.8 / 1.4 = 2 seconds.
        /// </summary>
        public float speed = 1.4f;
        /// <summary>
        /// The occupied cell. SetToPath and PlayPathCor update cell Types only while it is
        /// non-null, and PlayPathCor also passes it to LookAtPath as the start cell.
        /// </summary>
        public CellItem boyCell;
        public List<ItemOnFloor> getGiftList = new List<ItemOnFloor>();
        public bool isWalking;
        public bool isGettingGift;
        /// <summary>
        /// Handle of the running PlayPathCor, so PlayPath and SetToPath can stop a walk in progress
        /// before starting anything new.
        /// </summary>
        private ILRSCoroutine.CoroutineID _walkCor;
        private Tween _moveTween;
        /// <summary>
        /// Box x scale captured in Initialize. Open and Close squash relative to it and settle on
        /// Vector3.one times it, so a box of scale 2 goes to (2.3, 1.7, 2.3) and back to (2, 2, 2).
        /// </summary>
        private float _oriScale;
        /// <summary>
        /// Facing code: 0 is local Y 0°, 1 is 180°, 2 is 90° and 3 is 270°. LookAtPath compares
        /// against it to skip a turn the character has already made.
        /// </summary>
        private int _dir;
        protected BoyNinControl(Transform transform) : base(transform) {
        }

        protected override void Initialize() {
            base.Initialize();
            _oriScale = Box.localScale.x;
            // The shadow is taken by hierarchy position as the root's second child; Show checks it
            // for null before scaling it.
            Shadow = Boy.GetChild(1);
        }

        protected override void InitFinder() {
            base.InitFinder();
            Boy = transform;
            // Anim and AnimTrans come from the same child object, looked up twice.
            Anim = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0", transform).GetComponent<Animator>();
            AnimTrans = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0", transform).transform;
            Box = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0", transform).transform;
            BoxAnim = Box.GetComponent<Animator>();
            BoxModel = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0/25课-礼物盒_1/25课-礼物盒_2/25课-礼物盒_3/25课-礼物盒_5/25课-礼物盒_11/盒子", transform);
            Cover = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0/25课-礼物盒_1/25课-礼物盒_2/25课-礼物盒_3/25课-礼物盒_5/25课-礼物盒_11/盒子/新字教学-第24课场景-汉字外-盒盖子", transform).transform;
            OpenPoint = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0/25课-礼物盒_1/25课-礼物盒_2/25课-礼物盒_3/25课-礼物盒_5/25课-礼物盒_11/盒子/盖子打开点", transform).transform;
            GiftPoint = BaseView.FindObject("汉字新字教学@新男孩_礼物盒_NOani_0/25课-礼物盒_1/25课-礼物盒_2/25课-礼物盒_3/25课-礼物盒_5/25课-礼物盒_11/盒子/新字教学-第24课场景-汉字外-盒子/礼物点", transform).transform;
            GetEffect = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0/得到道具反馈", transform);
        }

        /// <summary>
        /// The trail effect lives outside this widget's hierarchy. Show and PlayPathCor both use
        /// GiftFlyEffect, so this must run before either.
        /// </summary>
        public void FindOutside(Transform outParent) {
            GiftFlyEffect = BaseView.FindObject("GivingGifts/道具拖尾", outParent);
        }

        /// <summary>
        /// With isScale, the character shrinks to zero over 0.3 s and is deactivated when the tween
        /// completes; Show later restores the scale to one.
        /// </summary>
        public void Hide(bool isScale = false) {
            if (isScale) {
                gameObject.transform.DOScale(0, 0.3f).SetLink(gameObject).OnComplete(() => {
                    gameObject.SetActive(false);
                });
            } else {
                gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Resets the character for reuse: hides both effects, faces direction 0, pops the
        /// character and shadow in from zero scale over 0.3 s (From() tweens from 0 back to the
        /// current scale), recycles collected items and clears both flags.
        /// </summary>
        public void Show() {
            GetEffect.SetActive(false);
            GiftFlyEffect.SetActive(false);
            gameObject.transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            AnimTrans.localEulerAngles = Vector3.zero;
            _dir = 0;
            Box.gameObject.SetActive(true);
            Boy.DOScale(0, 0.3f).From().SetLink(gameObject);
            if (Shadow) Shadow.DOScale(0, 0.3f).From().SetLink(gameObject);
            for (int i = 0, c = getGiftList.Count; i < c; i++) {
                getGiftList[i].Recycle();
            }
            getGiftList.Clear();
            isGettingGift = false;
            isWalking = false;
        }

        /// <summary>
        /// Hides the box model, plays the ShowBox trigger and re-enables the model after 0.3 s
        /// through a timer tied to RefSObject. It also recycles collected items, but unlike Show it
        /// leaves facing and flags as they are.
        /// </summary>
        public void RestBoy() {
            BoxModel.SetActive(false);
            Box.gameObject.SetActive(true);
            PlayShowBox();
            ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () => { BoxModel.SetActive(true); });
            for (int i = 0, c = getGiftList.Count; i < c; i++) {
                getGiftList[i].Recycle();
            }
            getGiftList.Clear();
        }
        /// <summary>
        /// 设置位置跟角度
        /// </summary>
        public void SetPos(Vector3 pos, Vector3 angle) {
            Boy.position = pos;
            Boy.eulerAngles = angle;
            Box.eulerAngles = angle;
        }
        /// <summary>
        /// 直接设置到目标点
        /// </summary>
        public void SetToPath(CellItem targetCell, CellItem previousCell) {
            // Calls are dropped during a pickup so the flight and lid animations are not cut
            // short.
            if (isGettingGift) return;
            if (_walkCor != null) ChineseCharacterUtility.RemoveCor(_walkCor);
            // Kills tweens on the root, which includes the walk tween created by DOMove.
            Boy.DOKill();
            if (previousCell == null) {
                // With no previous cell the character snaps to direction 3 (270°).
                SetLookAt(3);
            } else {
                LookAtPath(previousCell, targetCell);
            }
            Boy.position = targetCell.Cell.position;
            if (boyCell != null) {
                boyCell.Type = -1;
                boyCell = targetCell;
                boyCell.Type = 0;
            }
            PlayIdle();
            isGettingGift = false;
            isWalking = false;
        }

        /// <summary>
        /// A Type 1 target causes no movement and the callback fires at once. While a pickup runs,
        /// the call is dropped and the callback never fires.
        /// </summary>
        public void PlayPath(CellItem targetCell, Action callback) {
            if (isGettingGift) return;
            if (_walkCor != null) ChineseCharacterUtility.RemoveCor(_walkCor);
            if (_moveTween != null) _moveTween.Kill();
            if (targetCell.Type == 1) {
                if (callback != null) callback();
            } else {
                _walkCor = ChineseCharacterUtility.StartCor(RefSObject,PlayPathCor(targetCell, callback));
            }
        }

        private System.Collections.IEnumerator PlayPathCor(CellItem targetCell, Action callback) {
            var dur = 0f;
            // A pickup happens only for Types 2 to 5 with a showing item. The cell is cleared
            // (Type -1, item null) before any animation, so a second call cannot pick up the same
            // item.
            if (targetCell.Type >= 2 && targetCell.Type <= 5 && targetCell.item.isShowing) {
                isGettingGift = true;
                var g = targetCell.item.Item;
                var giftP = g.position;
                getGiftList.Add(targetCell.item);
                targetCell.Type = -1;
                targetCell.item = null;
                PlayIdle();
                // LookAtPath returns true when it starts a 0.1 s turn; the 0.15 s wait lets the
                // turn finish before the lid opens.
                if (LookAtPath(boyCell, targetCell, 0.1f)) yield return Coro.Wait(0.15f);
                Open();
                // Reparenting keeps the gift's world position, so the path below starts where the
                // gift sat.
                g.SetParent(GiftPoint);
                GiftFlyEffect.SetActive(false);
                // The trail is moved onto the gift at its origin and switched off then on, so it
                // restarts.
                GiftFlyEffect.transform.SetParent(g);
                GiftFlyEffect.transform.localPosition = Vector3.zero;
                GiftFlyEffect.SetActive(true);
                g.GetChild(1).gameObject.SetActive(false);
                var path = new Vector3[] { giftP, Vector3.zero, GiftPoint.position };
                // The control point is the midpoint raised 1 unit along Boy.up. For example, from
                // (0,0,0) to (2,0,0) with up (0,1,0) it is (1,1,0), which makes the CatmullRom
                // path arc upward.
                path[1] = path[0] + (path[2] - path[0]) * 0.5f + Boy.up * 1f;

                g.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D).SetLink(gameObject).SetEase(Ease.Linear);
                g.DOLocalRotate(Vector3.zero, 0.5f).SetLink(gameObject).SetEase(Ease.Linear);
                g.DOScale(0.8f, 0.65f).SetLink(gameObject).SetEase(Ease.Linear);
                Audio.Sound.Play("z_0x60a8.seg/audio/sound/sfxcgxznin08702.ogg", false);
                // This wait matches the 0.5 s path. Then the feedback effect is toggled to restart
                // it, and the gift snaps to GiftPoint's origin over 0.1 s.
                yield return Coro.Wait(0.5f);
                GetEffect.SetActive(false);
                GetEffect.SetActive(true);
                g.DOLocalMove(Vector3.zero, 0.1f).SetLink(gameObject);
                Close();
                // Close runs to 0.55 s, so this 0.6 s wait covers the whole lid and squash
                // sequence before the lock is released.
                yield return Coro.Wait(0.6f);
                isGettingGift = false;
            }
            // After a pickup the character still walks onto the cell, with duration equal to
            // distance divided by speed.
            dur = Vector3.Magnitude(targetCell.Cell.position - Boy.position) / speed;
            _moveTween = Boy.DOMove(targetCell.Cell.position, dur, false).SetLink(gameObject).SetEase(Ease.Linear);
            LookAtPath(boyCell, targetCell, 0.1f);
            PlayWalk();
            // The coroutine ends without calling PlayIdle, so isWalking stays true until the
            // caller idles the character.
            yield return Coro.Wait(dur);
            if (boyCell != null) {
                boyCell.Type = -1;
                boyCell = targetCell;
                boyCell.Type = 0;
            }
            callback();
        }

        /// <summary>
        /// A change in y takes priority over a change in x: y up gives 270°, y down 90°, x up 0°
        /// and x down 180°. For example, (2,3) to (2,4) gives direction 3. It returns false only
        /// when already facing that way, and a target on the same cell returns true without
        /// turning. A d of 0 snaps through SetLookAt; otherwise both transforms rotate over d
        /// seconds.
        /// </summary>
        public bool LookAtPath(CellItem startCell, CellItem targetCell, float d = 0f) {
            if (targetCell.y > startCell.y) {
                if (_dir == 3) return false;
                _dir = 3;
                if (d == 0) SetLookAt(_dir);
                else {
                    // Killing Box tweens also stops any Open or Close sequence, because those are
                    // targeted at Box with SetTarget.
                    AnimTrans.DOKill();
                    Box.DOKill();
                    AnimTrans.DOLocalRotate(new Vector3(0, 270, 0), d).SetLink(gameObject);
                    Box.DOLocalRotate(new Vector3(0, 270, 0), d).SetLink(gameObject);
                }
            } else if (targetCell.y < startCell.y) {
                if (_dir == 2) return false;
                _dir = 2;
                if (d == 0) SetLookAt(_dir);
                else {
                    AnimTrans.DOKill();
                    Box.DOKill();
                    AnimTrans.DOLocalRotate(new Vector3(0, 90, 0), d).SetLink(gameObject);
                    Box.DOLocalRotate(new Vector3(0, 90, 0), d).SetLink(gameObject);
                }
            } else if (targetCell.x > startCell.x) {
                if (_dir == 0) return false;
                _dir = 0;
                if (d == 0) SetLookAt(_dir);
                else {
                    AnimTrans.DOKill();
                    Box.DOKill();
                    AnimTrans.DOLocalRotate(new Vector3(0, 0, 0), d).SetLink(gameObject);
                    Box.DOLocalRotate(new Vector3(0, 0, 0), d).SetLink(gameObject);
                }
            } else if (targetCell.x < startCell.x) {
                if (_dir == 1) return false;
                _dir = 1;
                if (d == 0) SetLookAt(_dir);
                else {
                    AnimTrans.DOKill();
                    Box.DOKill();
                    AnimTrans.DOLocalRotate(new Vector3(0, 180, 0), d).SetLink(gameObject);
                    Box.DOLocalRotate(new Vector3(0, 180, 0), d).SetLink(gameObject);
                }
            }
            return true;
        }

        /// <summary>
        /// Snaps the body and box to a facing at once. Values other than 0 to 3 only kill tweens
        /// and leave _dir unchanged.
        /// </summary>
        public void SetLookAt(int dir) {
            AnimTrans.DOKill();
            Box.DOKill();
            switch (dir) {
                case 3:
                    AnimTrans.localEulerAngles = Box.localEulerAngles = new Vector3(0, 270, 0);
                    _dir = 3;
                    break;
                case 2:
                    AnimTrans.localEulerAngles = Box.localEulerAngles = new Vector3(0, 90, 0);
                    _dir = 2;
                    break;
                case 0:
                    AnimTrans.localEulerAngles = Box.localEulerAngles = new Vector3(0, 0, 0);
                    _dir = 0;
                    break;
                case 1:
                    AnimTrans.localEulerAngles = Box.localEulerAngles = new Vector3(0, 180, 0);
                    _dir = 1;
                    break;
            }
        }
        /// <summary>
        /// The box squashes for 0.1 s and rebounds over 0.15 s. From 0.1 s the lid moves and
        /// rotates to OpenPoint over 0.3 s with a strong overshoot, so the sequence ends at 0.4 s.
        /// </summary>
        public void Open() {
            // Completing Box tweens first, including an earlier Open or Close sequence, means
            // scale and lid start from finished states.
            Box.DOKill(true);
            var d = DOTween.Sequence().SetLink(gameObject)
                .Append(Box.DOScale(new Vector3(1.15f, 0.85f, 1.15f) * _oriScale, 0.1f).SetEase(Ease.OutQuad).SetLink(gameObject))
                .Append(Box.DOScale(Vector3.one * _oriScale, 0.15f).SetEase(Ease.OutBack).SetLink(gameObject))
                .Insert(0.1f, Cover.DOMove(OpenPoint.position, 0.3f, false).SetEase(Ease.OutBack, 2.2f).SetLink(gameObject))

                .Insert(0.1f, Cover.DORotate(OpenPoint.eulerAngles, 0.3f).SetLink(gameObject))
                .SetTarget(Box);
        }
        /// <summary>
        /// The lid returns to its local origin and rotation over 0.3 s, then the box squashes at
        /// 0.3 s and rebounds from 0.4 s to 0.55 s.
        /// </summary>
        public void Close() {
            Box.DOKill(true);
            var d = DOTween.Sequence().SetLink(gameObject)
                .Append(Cover.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.InSine).SetLink(gameObject))
                .Insert(0f, Cover.DOLocalMove(Vector3.zero, 0.3f, false).SetEase(Ease.InBack).SetLink(gameObject))
                .Insert(0.3f, Box.DOScale(new Vector3(1.15f, 0.85f, 1.15f) * _oriScale, 0.1f).SetEase(Ease.OutQuad).SetLink(gameObject))
                .Insert(0.4f, Box.DOScale(Vector3.one * _oriScale, 0.15f).SetEase(Ease.OutBack).SetLink(gameObject))
                .SetTarget(Box);
        }
        /// <summary>
        /// 隐藏盒子
        /// </summary>
        public void HideBox() {
            Box.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both animators get the same parameters so the box animation stays in step with the body.
        /// </summary>
        public void PlayIdle() {
            Anim.SetBool("IsGiving", false);
            BoxAnim.SetBool("IsGiving", false);
            Anim.SetTrigger("Idle");
            Anim.SetBool("IsIdle", true);
            BoxAnim.SetTrigger("Idle");
            BoxAnim.SetBool("IsIdle", true);
            isWalking = false;
        }
        public void PlayTalk() {
            Anim.SetTrigger("Talk");
            BoxAnim.SetTrigger("Talk");
        }
        /// <summary>
        /// Sets isWalking; PlayIdle, SetToPath and Show clear it.
        /// </summary>
        public void PlayWalk() {
            Anim.SetTrigger("Walk");
            Anim.SetBool("IsIdle", false);
            BoxAnim.SetTrigger("Walk");
            BoxAnim.SetBool("IsIdle", false);
            isWalking = true;
        }
        public void PlayGive() {
            Anim.SetTrigger("Give");
            Anim.SetBool("IsGiving", true);
            BoxAnim.SetTrigger("Give");
            BoxAnim.SetBool("IsGiving", true);
        }
        public void PlayShowBox() {
            Anim.SetTrigger("ShowBox");
            BoxAnim.SetTrigger("ShowBox");
        }
    }
}
