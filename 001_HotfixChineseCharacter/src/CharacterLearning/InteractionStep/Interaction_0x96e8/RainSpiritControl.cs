/*
 * Switches a character model into its rain cloud and back, with spin animations, a sound and an
 * effect at each change. Init must run before either change, because it records the cloud's start
 * position and creates the owner object for the delayed effect timer. ChangeToCloud spins the
 * model, shows the effect 0.3 s in, then shows the cloud, hides the model and calls the caller's
 * callback. ChangeToSpirit moves the cloud back to the recorded position, then swaps back to the
 * spinning model. OnDispose cancels any pending delayed effect.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class RainSpiritControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Not found by InitFinder, so it has to be assigned before Init reads CloudTrans.
        /// </summary>
        public RainCloudControl rainCloud;
        public Animator Anim { get; private set; }

        private Vector3 _oriRainCloudLocalPos; //雨水一开始的本地坐标
        public Transform RainSpiritTrans { get; private set; }
        public EffectHolder ChangeToCloudEffectObj { get; private set; }
        /// <summary>
        /// InitFinder assigns both effect properties the same EffectHolder, so they are one object
        /// under two names.
        /// </summary>
        public EffectHolder ChangeToCloudEffectObj2 { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }

        private ISObject _refObj;
        /// <summary>
        /// Kept so OnDispose can cancel the delayed effect if disposal comes before it fires.
        /// </summary>
        private ITimeHandler _timeHander;
        /// <summary>
        /// Duration in seconds of each full spin, used by both ChangeToCloud and ChangeToSpirit.
        /// </summary>
        public float changeDuration = 0.7f;

        #region 初始化

        protected RainSpiritControl(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            _oriRainCloudLocalPos = rainCloud.CloudTrans.localPosition;
            _refObj = new SObjectInternal();
        }
        #endregion

        #region 变成云
        /// <summary>
        /// 变成云
        /// </summary>
        public void ChangeToCloud(System.Action callback)
        {
            //旋转动画
            Anim.transform.DOBlendableLocalRotateBy(Vector3.up * -360, changeDuration, RotateMode.FastBeyond360)
                .SetEase(Ease.InBack).SetLink(gameObject)
                .OnComplete(() =>
                {
                    // Runs only after the full -360 degree Y spin, eased InBack, completes; until
                    // then the model stays visible and the cloud hidden.
                    rainCloud.Show();
                    Anim.gameObject.SetActive(false); //隐藏整个动画太快，隐藏小朋友和部分模型太麻烦
                    // The callback may be null and is invoked only after the swap.
                    callback?.Invoke();
                });
            // Fires 0.3 s into the default 0.7 s spin, so the effect and sound start mid-turn.
            _timeHander = ChineseCharacterUtility.Invoke(_refObj, ShowChangeToCloudEffect, 0.3f);
        }
        /// <summary>
        /// 变成云，出现特效
        /// </summary>
        public void ShowChangeToCloudEffect()
        {
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
            ChangeToCloudEffectObj.Show();
            ChineseCharacterUtility.ChangeLayer(ChangeToCloudEffectObj.transform,12);//特效
        }
        #endregion

        #region 变成精灵
        /// <summary>
        /// 变成精灵
        /// </summary>
        public void ChangeToSpirit()
        {
            //从天上降落回原处
            rainCloud.CloudTrans.DOLocalMove(_oriRainCloudLocalPos, 0.5f, false).SetLink(gameObject).OnComplete(
                () =>
                {
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty029.ogg");
                    // Hides then shows the shared holder, the same object ShowChangeToCloudEffect
                    // shows.
                    ChangeToCloudEffectObj2.Hide();
                    ChangeToCloudEffectObj2.Show();
                    rainCloud.Hide();
                    Anim.gameObject.SetActive(true); //隐藏整个动画太快，隐藏小朋友和部分模型太麻烦
                    // This spin sets no ease, unlike the InBack spin in ChangeToCloud.
                    Anim.transform.DOBlendableLocalRotateBy(Vector3.up * -360, changeDuration, RotateMode.FastBeyond360)
                        .SetLink(gameObject);
                });
        }
        #endregion
        #region 隐藏
        public void Hide()
        {
            // Deactivates only the Animator's object, leaving the widget root active.
            Anim.gameObject.SetActive(false);
        }
        #endregion  
        
        #region 动画
        /// <summary>
        /// Sets the Animator trigger "Idle".
        /// </summary>
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }
        /// <summary>
        /// Sets the Animator trigger "Talk".
        /// </summary>
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }
        #endregion

        #region 释放
        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops ShowChangeToCloudEffect from running after disposal when ChangeToCloud was
            // called less than 0.3 s earlier.
            ChineseCharacterUtility.CancelInvoke(_timeHander);
        }
        #endregion
        #region 帮定控件

        protected override void InitFinder()
        {
            base.InitFinder();
            // Found by child name under this transform; the Animator's object is what both changes
            // hide, show and spin.
            Anim = BaseView.FindObject("雨水_NOani_0", transform).GetComponent<Animator>();
            RainSpiritTrans = transform;
            ChangeToCloudEffectObj = ChangeToCloudEffectObj2 =
                BaseView.FindObject("消失特效", transform).GetComponent<EffectHolder>();
        }
        #endregion
    }
}
