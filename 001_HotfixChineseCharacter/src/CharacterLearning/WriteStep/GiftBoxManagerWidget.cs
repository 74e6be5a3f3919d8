/*
 * Drives a locked gift box. Init shows the requested number of lock objects and groups every lock
 * after the first into up to four sides. ShowGiftBox scales the box in, then records lock
 * positions. Each OpenALock call hides the next lock with a burst effect and turns the box a
 * quarter turn when a side runs out. HideChain, OpenBox and ShowEffects play the chain, lid and
 * gift effects. ResetGiftBox, which Init calls first, kills box tweens and restores lid, scale,
 * rotation and effects, while _sideLocks, _currentSide and _currentUnlockIndex form the cursor
 * that OpenALock advances.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class GiftBoxManagerWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 礼物盒
        /// </summary>
        public Transform GiftBox { get; private set; }

        /// <summary>
        /// 盖子
        /// </summary>
        public Transform Cover { get; private set; }

        /// <summary>
        /// 开的节点
        /// </summary>
        public Transform OpenPoint { get; private set; }

        /// <summary>
        /// 礼物点
        /// </summary>
        public Transform GiftPoint { get; private set; }

        /// <summary>
        /// 锁的父节点
        /// </summary>
        public Transform LockParent { get; private set; }

        /// <summary>
        /// 铁链节点
        /// </summary>
        public GameObject ChainObj { get; private set; }

        /// <summary>
        /// 锁头消失特效
        /// </summary>
        public GameObject LockDisappearEffect { get; private set; }

        /// <summary>
        /// 铁链消失特效
        /// </summary>
        public GameObject ChainDisappearEffect { get; private set; }

        /// <summary>
        /// 开礼物盒特效
        /// </summary>
        public GameObject OpenBoxEffect { get; private set; }

        /// <summary>
        /// 礼物打开特效(礼包上的特效)
        /// </summary>
        public GameObject ShowContainerEffect { get; private set; }

        /// <summary>
        /// Reference lock transforms at child indices 1, 5, 9, 13 and 17. These are the same
        /// objects Init places on the first side as _locks[1 + 4 * j], and LockParent needs at
        /// least 18 children for this lookup.
        /// </summary>
        public Transform[] locksTF;

        /// <summary>
        /// World positions of locksTF, captured only when ShowGiftBox's scale-up completes, so they
        /// match the full-size box; null until then.
        /// </summary>
        private Vector3[] _locksPos;
        
        /// <summary>
        /// Starting world rotation applied on reset; OpenBox reads its y back as 350, not -10,
        /// because eulerAngles reports 0 to 360.
        /// </summary>
        private Vector3 _oriRot= new Vector3( 0f,-10f,0);
        
        /// <summary>
        /// Every child of LockParent, cached on the first Init and reused after that; index 0 is
        /// the lock hidden first.
        /// </summary>
        private GameObject[] _locks;

        /// <summary>
        /// Locks 1 to count-1 grouped by side: side s (0-based) holds _locks[s + 1 + 4 * j], so
        /// consecutive locks go round the four sides in turn.
        /// </summary>
        private GameObject[][] _sideLocks;

        /// <summary>
        /// Set to -1 before the first unlock so that OpenALock takes lock 0 first; afterwards it is
        /// the side being emptied.
        /// </summary>
        private int _currentSide;
        /// <summary>
        /// Position within the current side of the next lock to hide.
        /// </summary>
        private int _currentUnlockIndex;
        protected GiftBoxManagerWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            locksTF        = new Transform[5];
            locksTF[0]     = LockParent.GetChild(1);
            locksTF[1]     = LockParent.GetChild(5);
            locksTF[2]     = LockParent.GetChild(9);
            locksTF[3]     = LockParent.GetChild(13);
            locksTF[4]     = LockParent.GetChild(17);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GiftBox                = BaseView.FindObject("汉字写-礼物盒", transform).transform;
            Cover                  = BaseView.FindObject("汉字写-礼物盒/汉字写-礼物盒-盖子", transform).transform;
            OpenPoint              = BaseView.FindObject("汉字写-礼物盒/OpenPoint", transform).transform;
            GiftPoint              = BaseView.FindObject("汉字写-礼物盒/礼物点", transform).transform;
            LockParent             = BaseView.FindObject("汉字写-礼物盒/锁们", transform).transform;
            ChainObj               = BaseView.FindObject("汉字写-礼物盒/新汉字-新字教学-汉字写-铁链", transform);
            LockDisappearEffect    = BaseView.FindObject("汉字写-礼物盒/锁头消失特效", transform);
            ChainDisappearEffect   = BaseView.FindObject("汉字写-礼物盒/铁链消失特效", transform);
            // ShowContainerEffect is not looked up here; ShowEffects supplies it.
            OpenBoxEffect          = BaseView.FindObject("礼物展示特效_打开", transform);
        }

        /// <summary>
        /// Resets the box and activates the first count locks. count must not exceed
        /// LockParent.childCount, since the grouping indexes _locks up to count-1. With count of 1
        /// or less, _sideLocks stays null and OpenALock only ever hides lock 0.
        /// </summary>
        public void Init(int count)
        {
            ResetGiftBox();
            if (_locks == null)
            {
                _locks = new GameObject[LockParent.childCount];
                for (var index = 0; index < _locks.Length; index++)
                {
                    _locks[index] = LockParent.GetChild(index).gameObject;
                    _locks[index].SetActive(index<count);
                }
            }
            else
            {
                for (var index = 0; index < _locks.Length; index++)
                {
                    _locks[index].SetActive(index<count);    
                }
            }
            // The side count is min(4, count-1): count 3 gives 2 sides, count 9 gives 4.
            if(count>1)
            {
                if ((count - 1) / 4>=1)
                {
                    _sideLocks     = new GameObject[4][];
                }
                else
                {
                    _sideLocks     = new GameObject[(count-1)%4][];
                }
                for (var i = 1; i <= _sideLocks.Length; i++)
                {
                    // Example with count 7: six locks follow lock 0, so each side gets 6/4 = 1,
                    // plus one more for sides 1 and 2 because 6%4 = 2. The sides are {1,5}, {2,6},
                    // {3}, {4}.
                    var lengthSide = (count - 1) / 4 + (((count-1)%4)<i?0:1);
                    var golist     = new GameObject[lengthSide];
                    for (var j = 0; j < golist.Length; j++)
                    {
                        golist[j] = _locks[i + 4 * j];
                    }

                    _sideLocks[i - 1] = golist;
                }

                // Resetting the cursor makes the next OpenALock start with lock 0 again.
                _currentSide = -1;
                _currentUnlockIndex = 0;
            }
            else
            {
                _sideLocks = null;
            }
            
            ChainObj.SetActive(true);
        }

        /// <summary>
        /// 重置礼物盒
        /// </summary>
        public void ResetGiftBox()
        {
            // Stops coroutines started on RefSObject before the box state is restored.
            RefSObject.RemoveAllCor();
            // Killing with complete=true finishes running tweens, the open sequence's lid moves
            // included, before the lid, scale and rotation are overwritten, so no tween writes over
            // the reset values.
            GiftBox.DOKill(true);
            Cover.localPosition    = Vector3.zero;
            Cover.localEulerAngles = Vector3.zero;
            // Zero scale lets ShowGiftBox grow the box from nothing; the object stays inactive
            // until then.
            GiftBox.localScale     = Vector3.zero;
            GiftBox.eulerAngles    = _oriRot;
            gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders("铁链消失特效", ChainDisappearEffect);
            App.Main.EffectManager.HideHolders("锁头消失特效", LockDisappearEffect);
            App.Main.EffectManager.HideHolders("礼物展示特效_打开", OpenBoxEffect);
            App.Main.EffectManager.HideHolders("礼物展示特效", ShowContainerEffect);
        }

        /// <summary>
        /// 展示礼物盒
        /// </summary>
        public void ShowGiftBox()
        {
            gameObject.SetActive(true);
            // Lock positions are read only once the OutBack scale-up finishes, because the
            // children's world positions keep moving while the box scales.
            GiftBox.DOScale(1f, 0.5f).SetEase(Ease.OutBack).SetLink(GiftBox.gameObject).OnComplete(() =>
            {
                var lenth = locksTF.Length;
                _locksPos = new Vector3[lenth];
                for (var i = 0; i < lenth; i++)
                {
                    _locksPos[i] = locksTF[i].position;
                }
            });
        }

        /// <summary>
        /// 打开一个锁头
        /// </summary>
        public void OpenALock()
        {
            // Hides the previous burst so the effect restarts at the new lock.
            App.Main.EffectManager.HideHolders("锁头消失特效", LockDisappearEffect);
            if(_sideLocks==null)
            {
                _locks[0].SetActive(false);
                // The effect is parented to the lock to apply an offset in that lock's local
                // space, then moved back under GiftBox. SetParent keeps the world pose, so the
                // effect stays at the lock while no longer sitting under the now inactive lock
                // object.
                LockDisappearEffect.transform.SetParent(_locks[0].transform);
                LockDisappearEffect.transform.localPosition = new Vector3(0.046f,-0.24f,-0.12f);
                LockDisappearEffect.transform.localEulerAngles= new Vector3(90f,0f,0f);
                LockDisappearEffect.transform.SetParent(GiftBox.transform);
            }
            else
            {
                if (_currentSide < 0)
                {
                    _locks[0].SetActive(false);
                    LockDisappearEffect.transform.SetParent(_locks[0].transform);
                    LockDisappearEffect.transform.localPosition = new Vector3(0.046f,-0.24f,-0.12f);
                    LockDisappearEffect.transform.localEulerAngles= new Vector3(90f,0f,0f);
                    LockDisappearEffect.transform.SetParent(GiftBox.transform);
                    _currentSide = 0;
                }
                else
                { 
                    // Side locks take a different local offset and no tilt compared with lock 0.
                    _sideLocks[_currentSide][_currentUnlockIndex].SetActive(false);
                    LockDisappearEffect.transform.position = _sideLocks[_currentSide][_currentUnlockIndex].transform.position;
                    LockDisappearEffect.transform.SetParent(_sideLocks[_currentSide][_currentUnlockIndex].transform);
                    LockDisappearEffect.transform.localPosition = new Vector3(0f,-0.255f,-0.17f);
                    LockDisappearEffect.transform.localEulerAngles= new Vector3(0f,0f,0);
                    LockDisappearEffect.transform.SetParent(GiftBox.transform);
                    _currentUnlockIndex++;
                    // After the last lock of a side, the cursor moves to the next side and the box
                    // turns 0.3 s later. On the last side the cursor is left at its end.
                    if (_currentUnlockIndex >= _sideLocks[_currentSide].Length && _currentSide < _sideLocks.Length - 1)
                    {
                        _currentSide++;
                        _currentUnlockIndex = 0;
                        RefSObject.Invoke(0.3f, () => { Turn(); });
                    }
                }
            }
            App.Main.EffectManager.ShowHolders("锁头消失特效", LockDisappearEffect);
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty062.ogg");
        }

        /// <summary>
        /// Returns a world position in opening order: 0 gives lock 0's current position. Higher
        /// values need Init with count above 1 and a completed ShowGiftBox, and they read _locksPos
        /// at the offset left after subtracting the lengths of earlier sides. An index past all
        /// sides falls back to lock 0.
        /// </summary>
        public Vector3 GetLockPos(int index)
        {
            if (index == 0)
            {
                return _locks[0].transform.position;
            }
            index = index - 1;
            for (var i = 0; i < _sideLocks.Length; i++)
            {
                if (index < _sideLocks[i].Length)
                {
                    return _locksPos[index];
                }
                index -= _sideLocks[i].Length;
            }
            return _locks[0].transform.position;
        }
        

        /// <summary>
        /// 转动
        /// </summary>
        public void Turn()
        {
            // Adds 90 degrees about the up axis blendably, so a turn started while another runs
            // stacks with it instead of replacing it.
            GiftBox.DOBlendableLocalRotateBy(Vector3.up * 90f, 0.4f, RotateMode.FastBeyond360).SetEase(Ease.InQuad).SetLink(GiftBox.gameObject);
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty064.ogg");
        }

        /// <summary>
        /// 开箱子
        /// </summary>
        public void OpenBox()
        {
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzyi00413.ogg");
            //计算开的方向
            int angle = (int)GiftBox.eulerAngles.y / 90;
            Vector3 dir;
            // The y angle is truncated to an int and divided by 90 to pick a quadrant. The reset y
            // of 350 gives 3, one Turn later 80 gives 0, and then 170 gives 1. Each quadrant tilts
            // the lid 75 degrees about a different local axis.
            switch (angle)
            {
                case 0:
                    dir = new Vector3(0,0,75);
                    break;
                case 1:
                    dir = new Vector3(-75,0,0);
                    break;
                case 2:
                    dir = new Vector3(0,0,-75);
                    break;
                case 3:
                    dir = new Vector3(75,0,0);
                    break;
                default:
                    dir = new Vector3(75,0,0);
                    break;
            }
            // Squashes and shakes the box for 0.8 s, then stretches and settles over 0.3 s. From
            // 0.8 s the lid also slides by OpenPoint's offset, scaled by the box's current x
            // scale, and tilts by dir.
            DOTween.Sequence().SetLink(gameObject).
                Append(GiftBox.DOShakePosition(0.8f,Vector3.up*0.05f,10).SetEase(Ease.InQuad).SetLink(gameObject)).
                Insert(0,GiftBox.DOShakeRotation(0.8f,5,10).SetEase(Ease.InQuad).SetLink(gameObject)).
                Insert(0,GiftBox.DOScale(new Vector3(1.15f, 0.65f, 1.15f), 0.8f).SetEase(Ease.Linear).SetLink(gameObject)).
                Append(GiftBox.DOScale(new Vector3(0.85f, 1.25f, 0.85f), 0.15f).SetEase(Ease.OutBack).SetLink(gameObject)).
                Append(GiftBox.DOScale(new Vector3(1f, 1f, 1f), 0.15f).SetEase(Ease.Linear).SetLink(gameObject)).
                Insert(0.8f, Cover.DOBlendableMoveBy(OpenPoint.localPosition * GiftBox.localScale.x, 0.2f).SetEase(Ease.InQuad).SetLink(gameObject)).
                Insert(0.8f, Cover.DORotate(dir, 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.InQuad).SetLink(gameObject)).SetTarget(GiftBox);
        }

        public void HideChain()
        {
            ChainObj.SetActive(false);
            App.Main.EffectManager.ShowHolders("铁链消失特效", ChainDisappearEffect);
            Audio.Sound.Play("writestep_playgiftmodify.seg/audio/sound/sfxcgxzty065.ogg");
        }

        /// <summary>
        /// Stores showParent so ResetGiftBox and HideShowContainerEffect can hide it later; a null
        /// or destroyed showParent skips only the container effect.
        /// </summary>
        public void ShowEffects(GameObject showParent)
        {
            ShowContainerEffect = showParent;
            App.Main.EffectManager.ShowHolders("礼物展示特效_打开", OpenBoxEffect);
            if (ShowContainerEffect)
                App.Main.EffectManager.ShowHolders("礼物展示特效", ShowContainerEffect);
        }
        /// <summary>
        /// Shrinks the box to zero without deactivating it; ResetGiftBox handles deactivation.
        /// </summary>
        public void Hide()
        {
            GiftBox.DOScale(Vector3.zero, 0.3f).SetLink(GiftBox.gameObject);
        }

        public void HideShowContainerEffect()
        {
            App.Main.EffectManager.HideHolders("礼物展示特效", ShowContainerEffect);
        }
    }
}
