/*
 * Drives a locked gift box during character writing. Init shows the first count lock children and
 * spreads every lock after the first round-robin over up to four box faces. ShowGiftBox scales the
 * box in and records lock positions. OpenALock removes one lock per call and turns the box a
 * quarter when a face empties, and OpenBox hides the chain and plays the opening tween.
 * ResetGiftBox, run at the start of each Init, restores cover, scale, rotation and effects. The
 * face layout in _sideLocks and the cursor in _currentSide and _currentUnlockIndex are shared by
 * Init, OpenALock and GetLockPos.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    // 写字教学
    public class GiftBoxManagerForWrite : BaseWidgetWithSObject
    {
        public Transform GiftBox { get; private set; }
        public Transform Cover { get; private set; }
        public Transform OpenPoint { get; private set; }
        public Transform GiftPoint { get; private set; }
        public Transform LockParent { get; private set; }
        public GameObject ChainObj { get; private set; }
        public GameObject LockDisappearEffect { get; private set; }
        public GameObject ChainDisappearEffect { get; private set; }
        public GameObject OpenBoxEffect { get; private set; }
        public GameObject ShowContainerEffect { get; private set; }

        /// <summary>
        /// Filled in Initialize with lock children 1, 5, 9, 13 and 17, which are the successive
        /// locks of the first face in Init's layout; their positions feed _locksPos.
        /// </summary>
        public Transform[] locksTF;

        /// <summary>
        /// World rotation restored on every reset; PlayOpenBox later reads the face from this y
        /// angle plus the quarter turns.
        /// </summary>
        private Vector3 _oriRot = new Vector3(0, -10, 0);

        /// <summary>
        /// Every child of LockParent, cached on the first Init and reused afterwards; index 0 is
        /// the lock opened first and belongs to no face.
        /// </summary>
        GameObject[] _locks;

        /// <summary>
        /// Per-face lock lists, null when at most one lock is used; face k holds _locks[k+1],
        /// _locks[k+5], _locks[k+9] and so on.
        /// </summary>
        GameObject[][] _sideLocks;

        /// <summary>
        /// World positions of locksTF, captured when the scale-in tween completes and read by
        /// GetLockPos.
        /// </summary>
        Vector3[] _locksPos;

        /// <summary>
        /// Face being unlocked; -1 until OpenALock has removed lock 0.
        /// </summary>
        int _currentSide;
        
        /// <summary>
        /// Next lock to open within the current face.
        /// </summary>
        int _currentUnlockIndex;
        
        protected GiftBoxManagerForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GiftBox = BaseView.FindObject("汉字写-礼物盒", transform).transform;
            Cover = BaseView.FindObject("汉字写-礼物盒/汉字写-礼物盒-盖子", transform).transform;
            OpenPoint = BaseView.FindObject("汉字写-礼物盒/OpenPoint", transform).transform;
            GiftPoint = BaseView.FindObject("汉字写-礼物盒/礼物点", transform).transform;
            LockParent = BaseView.FindObject("汉字写-礼物盒/锁们", transform).transform;
            ChainObj = BaseView.FindObject("汉字写-礼物盒/新汉字-新字教学-汉字写-铁链", transform);
            LockDisappearEffect = BaseView.FindObject("汉字写-礼物盒/锁头消失特效", transform);
            ChainDisappearEffect = BaseView.FindObject("汉字写-礼物盒/铁链消失特效", transform);
            OpenBoxEffect = BaseView.FindObject("礼物展示特效_打开", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Requires LockParent to have at least 18 children, otherwise GetChild throws.
            this.locksTF = new Transform[5];
            this.locksTF[0] = LockParent.GetChild(1);
            this.locksTF[1] = LockParent.GetChild(5);
            this.locksTF[2] = LockParent.GetChild(9);
            this.locksTF[3] = LockParent.GetChild(13);
            this.locksTF[4] = LockParent.GetChild(17);
        }

        /// <summary>
        /// Expects count not above LockParent.childCount, since the face layout reads _locks by
        /// position.
        /// </summary>
        public void Init(int count)
        {
            ResetGiftBox();

            //隐藏锁头
            if (_locks == null)
            {
                _locks = new GameObject[LockParent.childCount];

                for (int i = 0; i < _locks.Length; i++)
                {
                    _locks[i] = LockParent.GetChild(i).gameObject;
                    _locks[i].SetActive(i < count);
                }
            }
            else
            {
                for (int i = 0; i < _locks.Length; i++)
                {
                    _locks[i].SetActive(i < count);
                }
            }

            //分面
            if (count > 1)
            {
                // A count of 5 or more fills all four faces; below that only count - 1 faces get
                // one lock each, so count 3 makes two faces.
                if ((count - 1) / 4 >= 1)
                {
                    _sideLocks = new GameObject[4][];
                }
                else
                {
                    _sideLocks = new GameObject[(count - 1) % 4][];
                }

                for (int j = 1; j <= _sideLocks.Length; j++)
                {
                    int length = (count - 1) / 4;
                    // Each face gets the whole-round share plus one if it falls within the
                    // remainder. With count 7: 6/4 = 1 and 6%4 = 2, so faces 1 and 2 get
                    // _locks[1],[5] and _locks[2],[6], and faces 3 and 4 get _locks[3] and
                    // _locks[4].
                    length += (count - 1) % 4 < j ? 0 : 1;
                    GameObject[] sideLock = new GameObject[length];

                    for (int i = 0; i < sideLock.Length; i++)
                    {
                        sideLock[i] = _locks[j + 4 * i];
                    }

                    _sideLocks[j - 1] = sideLock;
                }

                // The cursor restarts before lock 0; the single-lock path never reads it.
                _currentSide = -1;
                _currentUnlockIndex = 0;
            }
            else
            {
                _sideLocks = null;
            }

            //显示铁链
            ChainObj.SetActive(true);
        }

        public void ResetGiftBox()
        {
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            // DOKill(true) jumps running tweens, the open sequence's cover moves included, to their
            // end before the cover, scale and rotation are set directly, so nothing overwrites those
            // values later.
            GiftBox.DOKill(true);
            Cover.localPosition = Vector3.zero;
            Cover.localEulerAngles = Vector3.zero;
            // Zero scale lets ShowGiftBox grow the box from nothing, and the object stays inactive
            // until then.
            GiftBox.localScale = Vector3.zero;
            GiftBox.eulerAngles = _oriRot;
            gameObject.SetActive(false);

            App.Main.EffectManager.HideHolders("铁链消失特效", ChainDisappearEffect);
            App.Main.EffectManager.HideHolders("锁头消失特效", LockDisappearEffect);
            App.Main.EffectManager.HideHolders("礼物展示特效_打开", OpenBoxEffect);
            App.Main.EffectManager.HideHolders("礼物展示特效", ShowContainerEffect);
        }

        public void ShowGiftBox()
        {
            gameObject.SetActive(true);
            // Positions are captured only on completion, at full scale, so GetLockPos called
            // before the tween ends reads the previous array or null.
            GiftBox.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(GiftBox.gameObject).OnComplete(() =>
            {
                int locksCount = locksTF.Length;
                _locksPos = new Vector3[locksCount];
                for (int i = 0; i < locksCount; i++)
                {
                    _locksPos[i] = locksTF[i].position;
                }
            });
        }

        public void OpenALock()
        {
            // Hidden first so the show at the end restarts the effect at the new lock.
            App.Main.EffectManager.HideHolders("锁头消失特效", LockDisappearEffect);
            if (_sideLocks == null)
            {
                _locks[0].SetActive(false);
                // Parenting to the lock lets the offset be given in the lock's local space; moving
                // it back under GiftBox keeps that world pose while keeping it out of the lock
                // being deactivated.
                LockDisappearEffect.transform.SetParent(_locks[0].transform);
                LockDisappearEffect.transform.localPosition = new Vector3(0.046f, -0.24f, -0.12f);
                LockDisappearEffect.transform.localEulerAngles = new Vector3(90, 0, 0);
                LockDisappearEffect.transform.SetParent(GiftBox.transform);
            }
            else if (_currentSide < 0)
            {
                _locks[0].SetActive(false);
                LockDisappearEffect.transform.SetParent(_locks[0].transform);
                LockDisappearEffect.transform.localPosition = new Vector3(0.046f, -0.24f, -0.12f);
                LockDisappearEffect.transform.localEulerAngles = new Vector3(90, 0, 0);
                LockDisappearEffect.transform.SetParent(GiftBox.transform);

                // Moves the cursor onto the first face without opening any face lock.
                _currentSide = 0;
            }
            else
            {
                _sideLocks[_currentSide][_currentUnlockIndex].SetActive(false);
                LockDisappearEffect.transform.position = _sideLocks[_currentSide][_currentUnlockIndex].transform.position;
                LockDisappearEffect.transform.SetParent(_sideLocks[_currentSide][_currentUnlockIndex].transform);
                LockDisappearEffect.transform.localPosition = new Vector3(0, -0.255f, -0.17f);
                LockDisappearEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
                LockDisappearEffect.transform.SetParent(GiftBox.transform);

                _currentUnlockIndex += 1;
                // With count 7, the 3rd, 5th and 6th calls each empty a face and schedule a turn,
                // while the 7th empties the last face without one.
                if (_currentUnlockIndex >= _sideLocks[_currentSide].Length && _currentSide < _sideLocks.Length - 1)
                {
                    _currentSide += 1;
                    _currentUnlockIndex = 0;
                   
                    ChineseCharacterUtility.Invoke(RefSObject, 0.3f,
                        () =>
                        {
                            Turn();
                        });
                }
            }
            App.Main.EffectManager.ShowHolders("锁头消失特效", LockDisappearEffect);
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty062.ogg", false);
        }

        /// <summary>
        /// Call 0 returns lock 0's live position; other numbers are walked through the face lengths
        /// and answered with the captured first-face position at the same depth. With count 7,
        /// index 4 becomes 3, passes face 0 (length 2) down to 1, and returns _locksPos[1]. Needs
        /// _sideLocks when index is above 0, and numbers past every face fall back to lock 0.
        /// </summary>
        public Vector3 GetLockPos(int index)
        {
            if (index == 0)
            {
                return _locks[0].transform.position;
            }

            index -= 1;

            for (int i = 0; i < _sideLocks.Length; i++)
            {
                if (index < _sideLocks[i].Length)
                {
                    return _locksPos[index];
                }

                index -= _sideLocks[i].Length;
            }
            
            return _locks[0].transform.position;
        }

        public void Turn()
        {
            // Blendable and additive, so each call adds 90° about local Y on top of any rotation
            // still running.
            GiftBox.DOBlendableLocalRotateBy(Vector3.up * 90, 0.4f, RotateMode.FastBeyond360).SetEase(Ease.InQuad).SetLink(GiftBox.gameObject);
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty064.ogg", false);
        }

        public void OpenBox(System.Action openCallback)
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayOpenBox(openCallback));
        }

        IEnumerator PlayOpenBox(System.Action openCallback)
        {
            yield return Coro.Wait(0.5f);
            ChainObj.SetActive(false);
            App.Main.EffectManager.ShowHolders("铁链消失特效", ChainDisappearEffect);
            Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty065.ogg", false);
            yield return Coro.Wait(0.5f);

            // The start angle of -10° reads as 350°, giving 3; one turn gives 80° and 0, two give
            // 170° and 1, three give 260° and 2. Each face gets its own cover tilt.
            var side = (int)GiftBox.eulerAngles.y / 90;
            Vector3 rotateVec;
            switch (side)
            {
                case 0:
                    rotateVec = new Vector3(0, 0, 75);
                    break;
                case 1:
                    rotateVec = new Vector3(-75, 0, 0);
                    break;
                case 2:
                    rotateVec = new Vector3(0, 0, -75);
                    break;
                case 3:
                    rotateVec = new Vector3(75, 0, 0);
                    break;
                default:
                    rotateVec = new Vector3(75, 0, 0);
                    break;
            }

            // The box shakes and squashes for 0.8 s, stretches for 0.15 s and settles to 1 in 0.15
            // s, 1.1 s in all; the cover slides and tilts from 0.8 s to 1.0 s, with the slide
            // scaled by GiftBox's x scale when built. SetTarget(GiftBox) lets GiftBox.DOKill in
            // ResetGiftBox reach this sequence.
            DOTween.Sequence()
                .SetLink(gameObject)
                .Append(GiftBox.DOShakePosition(0.8f, Vector3.up * 0.05f, 10, 90, false, true)
                    .SetEase(Ease.InQuad)
                    .SetLink(gameObject))
                .Insert(0, GiftBox.DOShakeRotation(0.8f, 5, 10, 90, true)
                    .SetEase(Ease.InQuad)
                    .SetLink(gameObject))
                .Insert(0, GiftBox.DOScale(new Vector3(1.15f, 0.65f, 1.15f), 0.8f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .Append(GiftBox.DOScale(new Vector3(0.85f, 1.25f, 0.85f), 0.15f)
                    .SetEase(Ease.OutBack)
                    .SetLink(gameObject))
                .Append(GiftBox.DOScale(1f, 0.15f)
                    .SetEase(Ease.Linear)
                    .SetLink(gameObject))
                .Insert(0.8f, Cover.DOBlendableMoveBy(OpenPoint.localPosition * GiftBox.localScale.x, 0.2f)
                    .SetEase(Ease.InQuad)
                    .SetLink(gameObject))
                .Insert(0.8f, Cover.DORotate(rotateVec, 0.2f, RotateMode.LocalAxisAdd)
                    .SetEase(Ease.InQuad)
                    .SetLink(gameObject))
                .SetTarget(GiftBox);
            // The callback fires 0.6 s into the sequence, before the cover starts to move;
            // openCallback must not be null.
            yield return Coro.Wait(0.6f);
            openCallback();
        }

        public void ShowEffects(GameObject showParent)
        {
            // Kept so HideShowContainerEffect and ResetGiftBox can hide it later; a null or
            // destroyed object skips its effect.
            ShowContainerEffect = showParent;
            App.Main.EffectManager.ShowHolders("礼物展示特效_打开", OpenBoxEffect);
            if (ShowContainerEffect)
            {
                App.Main.EffectManager.ShowHolders("礼物展示特效", ShowContainerEffect);    
            }
        }
        
        public void Hide()
        {
            // Only shrinks the box; the object stays active until ResetGiftBox.
            GiftBox.DOScale(0f, 0.3f)
                .SetLink(GiftBox.gameObject);
        }

        public void HideShowContainerEffect()
        {
            App.Main.EffectManager.HideHolders("礼物展示特效", ShowContainerEffect);
        }
    }
}
