/*
 * Runs one pooled hole item that holds a mole and either one of four small mushrooms or a big
 * mushroom. InitHole resets the item for reuse: it picks the mushroom, hides every part and
 * shrinks the item to zero. A per-frame update watches the item's world x position. Crossing 3.5
 * pops the hole in and may reveal the mole. Crossing -2.85 shrinks the item and destroys it.
 * MushRoomFlyToTaiElf later moves the chosen small mushroom onto an elf widget.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x592a
{
    public class TaiHoldItem_Widget : ItemInPoolBaseWidget
    {
        /// <summary>
        /// Set by ChooseType, either to the small-mushroom index cast to the enum or to Big.
        /// </summary>
        public TaiMushRoomType mushRoomType;

        [Header("蘑菇")]
        public Transform[] _mushRooms;//不包括大蘑菇

        [Header("大蘑菇")]
        [Header("鼹鼠")]
        [Header("被踩位置")]
        Transform _parent;
        Transform _appearMushRoom; //当前出现的蘑菇【大蘑菇也算】
        Animator _moleAnim;
        Collider _moleCollider;


        /// <summary>
        /// The two flags below make the hide and the show in Update each fire once per InitHole,
        /// which clears them.
        /// </summary>
        bool _isHide = false;
        bool _isShowHole = false;
        /// <summary>
        /// Marks the first hole. Its mole is not clickable, and its small mushroom is not shown
        /// when the mole appears.
        /// </summary>
        bool _isFirst = false;
        bool _isSecond = false;
        ITimeHandler _updateHandle;

        protected override void Initialize()
        {
            base.Initialize();

            // Expects MushRoomParent to have at most four children. A fifth child would throw
            // IndexOutOfRangeException. With fewer children, the empty slots stay null and
            // HideAllMushRoom would fail on them.
            _mushRooms = new Transform[4];
            for (int i = 0; i < MushRoomParent.childCount; i++)
            {
                _mushRooms[i] = MushRoomParent.GetChild(i);
            }

            // Reads MoleTF and MushRoomParent, which InitFinder assigns, so those properties must
            // be found before this runs.
            _moleAnim = MoleTF.GetChild(0).GetComponent<Animator>();
            _moleCollider = MoleTF.transform.GetComponent<Collider>();

            _parent = _mushRooms[0].parent;

            // Update is registered here and cancelled in OnDispose, so the handle must outlive the
            // item only until disposal.
            _updateHandle = ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }
        protected override void OnDispose()
        {
            base.OnDispose();

            ChineseCharacterUtility.CancelUpdate(_updateHandle);
        }

        public void InitHole(bool isBigType, bool isFrist, bool isSecond, int index)
        {
            _isFirst = isFrist;
            _isSecond = isSecond;
            _isShowHole = false;
            _isHide = false;
            // Re-enabled on every reuse, because a first-hole setup disables it below.
            _moleCollider.enabled = true;


            ChooseType(isBigType, index);
            HideAllMushRoom();
            BigMushRoom.gameObject.SetActive(false);
            MoleTF.gameObject.SetActive(false);
            // Starting at zero scale lets ShowHole grow the item to full size as it pops in.
            transform.localScale = Vector3.zero;



            if (_isFirst)
            {
                // This is the same collider as _moleCollider. It is disabled after being enabled
                // above, so the first hole's mole cannot be hit.
                MoleTF.GetComponent<Collider>().enabled = false;
            }
        }
        public void ShowHole()
        {

            // The mushroom and mole reveals wait for the 0.2-second scale-up to complete.
            transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                if (mushRoomType == TaiMushRoomType.Big)
                {
                    ShowBigMushRoom();
                }
                if (_isFirst)
                {
                    IsShowMole(true, _isFirst);
                }
                if (_isSecond)
                {
                    IsShowMole(true);
                }
            });
        }
        public void IsShowMole(bool isShow, bool isFirst = false)
        {
            if (!MoleTF.gameObject.activeSelf)
            {
                MoleTF.gameObject.SetActive(true);
                // Only the first activation of the mole also shows the chosen small mushroom. Big
                // mushrooms and the first hole skip this, so the first hole keeps its mushroom
                // hidden.
                if (mushRoomType != TaiMushRoomType.Big && !isFirst)
                {
                    _appearMushRoom.gameObject.SetActive(true);
                }

            }
            if (isShow)
            {
                _moleAnim.SetTrigger("Appear");
                Sound.Play("z_0x592a.seg/audio/sound/sfxcgxztai09501.ogg");
            }
            else
            {
                _moleAnim.SetTrigger("DisAppear");
            }
        }

        private void HideAllMushRoom()
        {
            for (int i = 0; i < _mushRooms.Length; i++)
            {
                _mushRooms[i].gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// 选择类型:随机一项蘑菇  ||  大蘑菇
        /// </summary>
        /// <param name="isBigType"></param>
        void ChooseType(bool isBigType, int index)
        {
            // The first hole always uses mushroom 0, whatever index is passed.
            if (_isFirst)
                index = 0;
            _appearMushRoom = _mushRooms[index];
            // Relies on TaiMushRoomType values 0 to 3 matching the mushroom indices. For example,
            // index 2 selects _mushRooms[2] and type 2.
            mushRoomType = (TaiMushRoomType)index;

            // The big type overrides the index choice after it is made, so the index is still read
            // and must be in range.
            if (isBigType)
            {
                _appearMushRoom = BigMushRoom;
                mushRoomType = TaiMushRoomType.Big;
            }
        }

        public void ShowBigMushRoom()
        {
            BigMushRoom.gameObject.SetActive(true);
            // The big mushroom starts below at y -0.57 and rises 0.91 to y 0.34 over 0.2 seconds
            // while it scales to one.
            BigMushRoom.localPosition = new Vector3(0, -0.57f, 0);

            BigMushRoom.DOLocalMoveY(0.34f, 0.2f).SetLink(BigMushRoom.gameObject);
            BigMushRoom.DOScale(Vector3.one, 0.2f).SetLink(BigMushRoom.gameObject);
        }

        /// <summary>
        /// 蘑菇伸出
        /// </summary>
        public void MushRoomFlyToTaiElf(TaiBigElf_Widget taiElf)
        {
            if (mushRoomType != TaiMushRoomType.Big)//大蘑菇只需要掉下来就可以了！所以不用动画
            {
                // The local offset is set before reparenting. SetParent keeps the world position
                // by default, so the tween starts from there and moves to the elf's mount point.
                _appearMushRoom.localPosition = new Vector3(0, 0.45f, 0);
                // After reparenting, the mushroom is no longer a child of this item, so the later
                // Destroy of this item does not remove it.
                _appearMushRoom.SetParent(taiElf.MushRoomPos);

               
                Sequence Seq = DOTween.Sequence();

                // The sequence lasts 0.23 seconds: a 0.08 move, a 0.01 pause, then scales to 2.2
                // (0.08), 1.3 (0.02) and 1 (0.04), giving a pop on arrival.
                Seq.Append(_appearMushRoom.DOLocalMove(Vector3.zero, 0.08f))
                .AppendInterval(0.01f)
                .Append(_appearMushRoom.DOScale(Vector3.one * 2.2f, 0.08f).SetEase(Ease.Linear))
                .Append(_appearMushRoom.DOScale(Vector3.one * 1.3f, 0.02f).SetEase(Ease.Linear))
                .Append(_appearMushRoom.DOScale(Vector3.one, 0.04f).SetEase(Ease.Linear)).SetLink(_appearMushRoom.gameObject);
            }
        }

        void Update(float t)
        {
            // For an item moving left from x 5, the hole appears at 3.5 and the shrink starts at
            // -2.85. The destroy is scheduled one second after the 0.2-second shrink completes.
            if (transform.position.x <= -2.85f && !_isHide)
            {
                _isHide = true;

                transform.DOScale(Vector3.zero, 0.2f).SetLink(gameObject).OnComplete(() =>
                {
                    UnityEngine.Object.Destroy(transform.gameObject, 1f);
                });
            }

            if (transform.position.x <= 3.5f && !_isShowHole)
            {
                _isShowHole = true;
                ShowHole();

            }
        }

        public Transform BigMushRoom { get; private set; }

        public Transform MoleTF { get; private set; }

        public Transform MushRoomParent { get; private set; }

        public Transform StepOnPosTF { get; private set; }


        protected TaiHoldItem_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Assigns the four parts by name or path under this item's transform. Initialize and the
        /// show methods depend on them being found.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            this.MushRoomParent = BaseView.FindObject("鼹鼠Parent/汉字新字教学@鼹鼠_汉字太_NOani_0/yanshu_01/yanshu_02/yanshu_03/yanshu_04/yanshu_05/yanshu_06/yanshu_07/yanshu_08/yanshu_09/蘑菇", this.transform).transform;
            this.BigMushRoom = BaseView.FindObject("大蘑菇", this.transform).transform;
            this.MoleTF = BaseView.FindObject("鼹鼠Parent", this.transform).transform;
            this.StepOnPosTF = BaseView.FindObject("StepPos", this.transform).transform;

        }
        #region 公开方法
        public void FindOutside(Transform outParent)
        {

        }
        #endregion
    }
}
