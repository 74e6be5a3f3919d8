/*
 * Controls a circular box whose card slots are filled one by one and which then opens to show an
 * object. InitFinder finds the animator, effects and slots by fixed child paths. Callers then
 * place the install effect with SetFixEffectPos, fill slots with FixCard, call OpenBox and move
 * the object with ShowThing. Sounds play with this widget's Token.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class CircleBoxWidget : BaseWidget
    {
        #region Field

        /// <summary>
        /// Holds only the most recent FixCard timeout, which OnDispose removes from the scene
        /// timer.
        /// </summary>
        private ITimeHandler _iTimer;
        public GameObject fixEffect;
        public Transform[] cardSlots;
        private Animator _boxAnim;
        private GameObject _endShowEffect;
        private GameObject _centerLightEffect;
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
            // Reorders cardSlots in place. Even-index slots move to the front, and odd-index slots
            // go from index 6 onward and are shown. With 12 slots, slots 0, 2 … 10 become 0–5 and
            // slots 1, 3 … 11 become 6–11.
            Transform[] sixCardSlots = new Transform[cardSlots.Length];
            int tempIndex = 0;
            for (int i = 0; i < cardSlots.Length; i++)
            {
                if (i % 2 == 0)
                {
                    sixCardSlots[tempIndex] = cardSlots[i];
                    tempIndex++;
                }
            }
            tempIndex = 6;
            for (int i = 0; i < cardSlots.Length; i++)
            {
                if (i % 2 == 1)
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
        /// 替换宝箱材质
        /// </summary>
        public void ChangeMaterial(Material material)
        {
            _boxAnim.transform.Find("hanzi_baoxiang1").GetComponent<SkinnedMeshRenderer>().material = material;
        }

        /// <summary>
        /// 设置特效核心位置
        /// </summary>
        /// <param name="index"></param>
        public void SetFixEffectPos(int index)
        {
            // Indexes past the last slot are ignored.
            if (index > cardSlots.Length - 1)
            {
                return;
            }
            EffectManager.HideHolders(fixEffect.name, fixEffect);
            // The effect sits 0.01 units above the slot and turns to the slot's local y angle
            // minus 90°. For example, a slot at 60° gives -30°.
            fixEffect.transform.position = cardSlots[index].position + new Vector3(0, 0.01f, 0);
            fixEffect.transform.localEulerAngles = Vector3.up * (-90 + cardSlots[index].localEulerAngles.y);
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
            // An out-of-range index still invokes the callback at once, so a chain of calls keeps
            // going.
            if (index > cardSlots.Length - 1)
            {
                callback?.Invoke();
                return;
            }
            // The text is on the slot's first grandchild. The effect is only rotated here; its
            // position comes from SetFixEffectPos.
            cardSlots[index].GetChild(0).GetChild(0).GetComponent<TMPro.TMP_Text>().text = word;
            fixEffect.transform.eulerAngles = cardSlots[index].transform.eulerAngles;
            EffectManager.PlayHolders(fixEffect.name, fixEffect);
            // After 0.3 s on the scene timer, the slot is shown and the callback runs.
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
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty02003.ogg", Token, false);
            EffectManager.HideHolders(_centerLightEffect.name, _centerLightEffect);
            _endShowEffect.SetActive(true);
        }

        /// <summary>
        /// 播放展示音效
        /// </summary>
        public void PlayShowSound()
        {
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty02004.ogg", Token, false);
        }

        public void ShowThing(Transform showThing, Transform showThingPos, System.Action callback)
        {
            PlayShowSound();
            // Matches the target's world position and world scale over 1.5 s. Only the scale tween
            // carries the callback, and both tweens end together.
            showThing.DOMove(showThingPos.position, 1.5f).SetLink(showThing.gameObject);
            showThing.DOScale(showThingPos.lossyScale, 1.5f).SetLink(showThing.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        public void ShowThing(Transform showThing, float scale, float y, System.Action callback)
        {
            PlayShowSound();
            // Moves local y and scales uniformly over 1.5 s, calling back when the scale tween
            // completes.
            showThing.DOLocalMoveY(y, 1.5f).SetLink(showThing.gameObject);
            showThing.DOScale(scale, 1.5f).SetLink(showThing.gameObject).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }

        #endregion

        protected CircleBoxWidget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The prefab must contain these exact child paths.
            _boxAnim = transform.Find("盒子").GetComponent<Animator>();
            fixEffect = transform.Find("盒子/hanzi_baoxiang1_00/hanzi_baoxiang1_01/hanzi_baoxiang1_02/圆形安装特效").gameObject;
            _centerLightEffect = transform.Find("小宝箱特效").gameObject;
            _endShowEffect = transform.Find("圆形宝箱打开特效").gameObject;
            var cardSlotparent = transform.Find("盒子/hanzi_baoxiang1_00/hanzi_baoxiang1_01/hanzi_baoxiang1_02/卡槽");
            // Slots are taken in sibling order, which sets the indices FixCard and SetFixEffectPos
            // use until ShowSixCards reorders them.
            cardSlots = new Transform[cardSlotparent.childCount];
            for (int i = 0; i < cardSlotparent.childCount; i++)
            {
                cardSlots[i] = cardSlotparent.GetChild(i);
            }
        }
    }
}
