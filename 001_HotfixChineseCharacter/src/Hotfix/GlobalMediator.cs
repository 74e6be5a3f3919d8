/*
 * Mediator whose registration runs OnInit before OnRegistered and whose blocks are registered
 * through PureMVCUtil.RegisterComBlock instead of RegisterBlockMediator.
 */
using System;
using PureMVC.Interfaces;

namespace Hotfix
{
    public abstract class GlobalMediator : BaseMediator
    {
        protected GlobalMediator(string mediatorName) : base(mediatorName)
        {
        }


        public override void OnRegister()
        {
            OnInit();
            OnRegistered();
        }


        public virtual void OnInit()
        {
            
        }

        #region 逻辑块
        /// <summary>
        /// Naming and bookkeeping match the base class; removal still goes through the base
        /// RemoveBlock and ClearAllBlocks.
        /// </summary>
        public override string RegisterBlock<T>(BaseView viewComponent = null)
        {
            string name = typeof(T).Name + "_" + Guid.NewGuid().ToString("N");
            var mediator = CreateBlockInstance<T>(name, viewComponent);
            PureMVCUtil.RegisterComBlock(mediator);
            _blocks.Add(mediator);
            return name;
        }
        #endregion
    }
}
