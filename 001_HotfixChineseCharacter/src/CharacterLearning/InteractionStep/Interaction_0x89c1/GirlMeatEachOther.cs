/*
 * Moves the board character between cells. She appears with a scale-in, faces one of four
 * directions, and either jumps to a cell or walks there at constant speed before a callback. cell
 * tracks where she stands; on arrival the old cell's Type becomes -1 and the new one's becomes 0,
 * but only if cell was already set. _dir caches the facing so LookAtPath skips a turn she has
 * already made, and isWalking stops the walk trigger from firing twice.
 */
using static Hotfix.AppCore;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public partial class GirlMeatEachOther : BaseWidgetWithSObject
    {
        public Transform Girl { get; private set; }
        public Animator Anim { get; private set; }
        public Transform AnimTrans { get; private set; }
        public Transform Shadow { get; private set; }
        public CellItem cell;
        public CarpetItem carpet;
        public bool isWalking = false;
        public GameObject fallEffect;
        /// <summary>
        /// Speed in world units per second; PlayPathCor divides the distance by it, so 2.8 units
        /// takes 2 seconds.
        /// </summary>
        public float speed = 1.4f;

        private CoroutineID _walkCor;
        private Tween _moveTween;

        /// <summary>
        /// Last facing code: 0 is local yaw 0, 1 is 180, 2 is 90 and 3 is 270 degrees. It starts at
        /// 0 and Show resets it to 0.
        /// </summary>
        private int _dir = 0;

        // 脚本初始化加载完成后执行一次，只执行一次
        protected override void Initialize()
        {
            base.Initialize();
            Shadow = Girl.GetChild(1);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            fallEffect.SetActive(false);
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
            // 归位
            AnimTrans.localEulerAngles = Vector3.zero;
            // _dir is reset together with the rotation so the next LookAtPath compares against the
            // real facing.
            _dir = 0;

            // From() grows the scale from 0 to its current value over 0.3 s, and the shadow, when
            // present, does the same.
            Girl.DOScale(0f, 0.3f).From().SetLink(gameObject);
            if (Shadow) Shadow.DOScale(0f, 0.3f).From().SetLink(gameObject);
            isWalking = false;
        }
        
        public void RestBoy()
        {
            PlayIdle();
        }

        public void SetPos(Vector3 pos, Vector3 angle)
        {
            Girl.position = pos;
            Girl.eulerAngles = angle;
        }

        /// <summary>
        /// 不播路径
        /// </summary>
        /// <param name="targetCell"></param>
        public void SetToPath(CellItem targetCell, CellItem previousCell)
        {
            // Stops any walk and all of Girl's tweens first, so a half-finished walk cannot keep
            // moving her after the snap.
            if (_walkCor != null) ChineseCharacterUtility.RemoveCor(_walkCor);
            Girl.DOKill();
            // With no previous cell there is no step to derive a direction from, so she faces 3
            // (yaw 270).
            if (previousCell == null)
            {
                SetLookAt(3);
            }
            else
            {
                LookAtPath(previousCell, targetCell);
            }
            Girl.position = targetCell.Cell.position;
            
            // Cell Types change only when cell is already set; if cell is null she moves, but cell
            // stays null.
            if (cell != null)
            {
                cell.Type = -1;
                cell = targetCell;
                cell.Type = 0;
            }

            PlayIdle();
            isWalking = false;
        }
        
        /// <summary>
        /// Starts a walk to targetCell and calls callback when she arrives. A target whose Type is
        /// 1 is not entered, and callback runs at once.
        /// </summary>
        public void PlayPath(CellItem targetCell, Action callback)
        {
            if (_walkCor != null) ChineseCharacterUtility.RemoveCor(_walkCor);
            if (_moveTween != null) _moveTween.Kill();
            if (targetCell.Type == 1)
            {
                callback?.Invoke();
                return;
            }

            _walkCor = ChineseCharacterUtility.StartCor(RefSObject, PlayPathCor(targetCell, callback));
        }

        IEnumerator PlayPathCor(CellItem targetCell, Action callback)
        {
            // The duration is distance divided by speed, which keeps the pace the same whatever
            // the spacing between cells.
            float t = Vector3.Magnitude(targetCell.Cell.position - Girl.position) / speed;
            _moveTween = Girl.DOMove(targetCell.Cell.position, t).SetEase(Ease.Linear).SetLink(gameObject);
            // Turns over 0.1 s toward the direction of the step from the current cell to the
            // target.
            LookAtPath(cell, targetCell, 0.1f);
            PlayWalk();
            // Waits exactly the tween's duration before it updates the cells and calls back.
            yield return Coro.Wait(t);
            if (cell != null)
            {
                cell.Type = -1;
                cell = targetCell;
                cell.Type = 0;
            }
            callback();
        }
        
        /// <summary>
        /// Chooses a facing from the grid step, checking y before x: a larger y gives 3, a smaller
        /// y gives 2, a larger x gives 0 and a smaller x gives 1. For example, from (2,1) to (3,4)
        /// the y check wins and she faces 3. Returns false when that facing is already current.
        /// With d equal to 0 she snaps; otherwise she rotates over d seconds. If both cells share
        /// coordinates, nothing turns and the result is true.
        /// </summary>
        public bool LookAtPath(CellItem startCell, CellItem targetCell, float d = 0f)
        {
            if (targetCell.y > startCell.y) // 上
            {
                if (_dir == 3) return false;
                _dir = 3;
                if (d == 0f) SetLookAt(_dir);
                else { AnimTrans.DOKill(); AnimTrans.DOLocalRotate(new Vector3(0f, 270f, 0f), d).SetLink(gameObject); }
            }
            else if (targetCell.y < startCell.y)
            {
                if (_dir == 2) return false;
                _dir = 2;
                if (d == 0f) SetLookAt(_dir);
                else { AnimTrans.DOKill(); AnimTrans.DOLocalRotate(new Vector3(0f, 90f, 0f), d).SetLink(gameObject); }
            }
            else if (targetCell.x > startCell.x)
            {
                if (_dir == 0) return false;
                _dir = 0;
                if (d == 0f) SetLookAt(_dir);
                else { AnimTrans.DOKill(); AnimTrans.DOLocalRotate(new Vector3(0f, 0f, 0f), d).SetLink(gameObject); }
            }
            else if (targetCell.x < startCell.x)
            {
                if (_dir == 1) return false;
                _dir = 1;
                if (d == 0f) SetLookAt(_dir);
                else { AnimTrans.DOKill(); AnimTrans.DOLocalRotate(new Vector3(0f, 180f, 0f), d).SetLink(gameObject); }
            }

            return true;
        }

        /// <summary>
        /// Snaps to one of the four facings and records it. A code outside 0 to 3 only stops the
        /// running rotation tweens.
        /// </summary>
        public void SetLookAt(int dir)
        {
            AnimTrans.DOKill();
            if (dir == 3)
            {
                AnimTrans.localEulerAngles = new Vector3(0f, 270f, 0f);
                _dir = 3;
            }
            else if (dir == 2)
            {
                AnimTrans.localEulerAngles = new Vector3(0f, 90f, 0f);
                _dir = 2;
            }
            else if (dir == 0)
            {
                AnimTrans.localEulerAngles = new Vector3(0f, 0f, 0f);
                _dir = 0;
            }
            else if (dir == 1)
            {
                AnimTrans.localEulerAngles = new Vector3(0f, 180f, 0f);
                _dir = 1;
            }
        }

        /// <summary>
        /// Uses the same mapping as SetLookAt(int) but rotates over d seconds. _dir is updated at
        /// once, before the turn finishes.
        /// </summary>
        public void SetLookAt(int dir, float d)
        {
            AnimTrans.DOKill();
            if (dir == 3)
            {
                AnimTrans.DOLocalRotate(new Vector3(0f, 270f, 0f), d).SetLink(gameObject);
                _dir = 3;
            }
            else if (dir == 2)
            {
                AnimTrans.DOLocalRotate(new Vector3(0f, 90f, 0f), d).SetLink(gameObject);
                _dir = 2;
            }
            else if (dir == 0)
            {
                AnimTrans.DOLocalRotate(new Vector3(0f, 0f, 0f), d).SetLink(gameObject);
                _dir = 0;
            }
            else if (dir == 1)
            {
                AnimTrans.DOLocalRotate(new Vector3(0f, 180f, 0f), d).SetLink(gameObject);
                _dir = 1;
            }
        }
        
        /// <summary>
        /// Clears both the walk flag and the IsWalk bool, so the next PlayWalk fires its trigger
        /// again.
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetBool("IsWalk", false);
            Anim.SetTrigger("Idle");
            isWalking = false;
        }
        
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayWalk()
        {
            if (!isWalking)
            {
                Anim.SetBool("IsWalk", true);
                Anim.SetTrigger("Walk");
                isWalking = true;
            }
        }

        public void PlayShow()
        {
            Anim.SetTrigger("Show");
            isWalking = false;
            fallEffect.SetActive(false);
            // The effect is switched off, moved to the model and switched on again, so it restarts
            // where she stands.
            fallEffect.transform.position = AnimTrans.position;
            fallEffect.SetActive(true);
            // Schedules two sounds on RefSObject, at 0.5 s and 3.3 s after the show trigger.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                Sound.Play("z_0x89c1.seg/audio/sound/sfxcgxzjian16702.ogg");
            });
            ChineseCharacterUtility.Invoke(RefSObject, 3.3f, () =>
            {
                Sound.Play("z_0x89c1.seg/audio/sound/sfxcgxzjian16701.ogg");
            });
        }

        public void PlayHappy()
        {
            Anim.SetTrigger("Happy");
            Sound.Play("z_0x89c1.seg/audio/sound/sfxcgxzjian16703.ogg");
        }

        protected GirlMeatEachOther(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Girl = transform;
            AnimTrans = Girl.GetChild(0);
            Anim = AnimTrans.GetComponent<Animator>();
            Shadow = BaseView.FindObject("TrainingShadow", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
