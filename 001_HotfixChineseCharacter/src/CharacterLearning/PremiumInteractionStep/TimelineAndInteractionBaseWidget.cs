using System;
using static Hotfix.AppCore;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
#if UNITY_EDITOR
    [GenCode(false)]
#endif
    public class TimelineAndInteractionBaseWidget : BaseWidget
    {
        #region Component

        public GameObject PageItems { get; private set; }
        
        public ISObject RefSObject { get; private set; }

        protected bool _isFinish;
        protected string _name;
        #endregion Component
        
        protected SharjahEventProxy DravedexEventProxy => Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);
        protected CharacterLearningPremiumProxy PremiumProxy => Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
        protected PremiumInteractionStepProxy StepProxy => Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");

        #region Life
        
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
            _name = transform.name;
            Init();
        }

        protected virtual void Init()
        {
            
        }
        
        protected TimelineAndInteractionBaseWidget(Transform transform) : base(transform) { }
        
        /// <summary>
        /// 开始timeline或者互动
        /// </summary>
        public virtual void StartTimelineOrInteraction(bool isSkip = false)
        {
            XPI.Log.Info($"=开始timeline/互动：{_name} ====={isSkip}=======",Color.cyan);
        }
        
        protected virtual void CommonFinish()
        {
            _isFinish = true;
            Facade.SendNotification("scenecameracmds_enable_main_camera");
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }

        public virtual void Finish()
        {
            CommonFinish();
            XPI.Log.Info($"={_name} :已经完成============",Color.cyan);
        }

        public virtual void ForceFinish()
        {
            XPI.Log.Info($"={_name} :强制完成============",Color.cyan);
            CommonFinish();
            RefSObject?.Dispose();
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject?.Dispose();
            if (null == gameObject)
            {
                return;
            }
            UnityEngine.Object.Destroy(gameObject);
        }

        #endregion Life
        
        #region InitFinder

        protected override void InitFinder()
        {
            base.InitFinder();
            PageItems = FindObject("PageItems", this.transform);
        }

        #endregion InitFinder
    }
}
