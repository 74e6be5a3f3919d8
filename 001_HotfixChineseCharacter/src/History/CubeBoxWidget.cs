/*
 * Controls the cube box. FixCard fills slots found under a fixed path one at a time, playing the
 * install effect at each slot. OpenBox plays the opening animation, sound and effect. ShowSixCards
 * can first reorder the slots so that the first six indices address a chosen subset.
 */
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class CubeBoxWidget : BaseWidget
    {
        #region Field

        private ITimeHandler _iTimer;
        public GameObject fixEffect;
        public Transform[] cardSlots;
        private Animator _boxAnim;
        private GameObject _endShowEffect;

        #endregion

        #region Unity

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_iTimer != null)
            {
                SGlobal.CurrentScene.Time.Remove(_iTimer);
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 显示6卡
        /// </summary>
        public void ShowSixCards()
        {
            // Slots whose index is neither a multiple of 4 nor one before a multiple of 4 go
            // first. The rest go from index 6 and are shown. With 12 slots, 1, 2, 5, 6, 9, 10
            // become 0–5, and 0, 3, 4, 7, 8, 11 become 6–11.
            Transform[] sixCardSlots = new Transform[cardSlots.Length];
            int tempIndex = 0;
            for (int i = 0; i < cardSlots.Length; i++)
            {
                if (i % 4 != 0 && (i + 1) % 4 != 0)
                {
                    sixCardSlots[tempIndex] = cardSlots[i];
                    tempIndex++;
                }
            }
            tempIndex = 6;
            for (int i = 0; i < cardSlots.Length; i++)
            {
                if (i % 4 == 0 || (i + 1) % 4 == 0)
                {
                    sixCardSlots[tempIndex] = cardSlots[i];
                    sixCardSlots[tempIndex].gameObject.SetActive(true);
                    tempIndex++;
                }
            }
            for (int i = 0; i < cardSlots.Length; i++)
            {
                cardSlots[i] = sixCardSlots[i];
            }
        }

        /// <summary>
        /// 播放词卡飞入音效
        /// </summary>
        public void PlayCardFlySound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty02001.ogg", Token, false);
        }

        /// <summary>
        /// 卡槽安装
        /// </summary>
        public void FixCard(int index, string word, System.Action callback)
        {
            // An out-of-range index invokes the callback immediately and does nothing else.
            if (index > cardSlots.Length - 1)
            {
                callback?.Invoke();
                return;
            }
            // The effect is hidden, moved to the slot and replayed here, so no separate
            // positioning call is needed.
            EffectManager.HideHolders(fixEffect.name, fixEffect);
            fixEffect.transform.position = cardSlots[index].position;
            fixEffect.transform.eulerAngles = cardSlots[index].transform.eulerAngles;
            EffectManager.PlayHolders(fixEffect.name, fixEffect);
            cardSlots[index].GetChild(0).GetChild(0).GetComponent<TMPro.TMP_Text>().text = word;
            // Only the latest timeout is kept for OnDispose to remove. The slot appears and the
            // callback runs 0.3 s after the effect starts.
            _iTimer = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                cardSlots[index].gameObject.SetActive(true);
                callback?.Invoke();
            }, 0.3f);
        }

        /// <summary>
        /// 宝箱打开
        /// </summary>
        public void OpenBox()
        {
            _boxAnim.SetTrigger("打开");
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty02002.ogg", Token, false);
            _endShowEffect.SetActive(true);
        }

        /// <summary>
        /// 播放展示音效
        /// </summary>
        public void PlayShowSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty02004.ogg", Token, false);
        }
        #endregion

        protected CubeBoxWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths must match the prefab; slot indices follow sibling order under the slot
            // parent.
            _boxAnim = transform.Find("盒子").GetComponent<Animator>();
            fixEffect = transform.Find("盒子/hanzi_baoxiang2_00/hanzi_baoxiang2_01/方形安装特效").gameObject;
            _endShowEffect = transform.Find("正方形宝箱打开特效").gameObject;
            var cardSlotparent = transform.Find("盒子/hanzi_baoxiang2_00/hanzi_baoxiang2_01/卡槽");
            cardSlots = new Transform[cardSlotparent.childCount];
            for (int i = 0; i < cardSlotparent.childCount; i++)
            {
                cardSlots[i] = cardSlotparent.GetChild(i);
            }
        }
    }
}
