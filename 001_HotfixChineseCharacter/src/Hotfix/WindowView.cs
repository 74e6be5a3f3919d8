/*
 * Window view carrying an object[] of data and its ViewMediator. Setup runs InitFinder before
 * InitMediator, so objects are already located when mediator setup runs.
 */
using App.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace Hotfix
{
    public class WindowView : BaseView
    {
        public object[] data;
        /// <summary>
        /// 窗口的Mediator
        /// </summary>
        public ViewMediator mediator;


        public void Setup()
        {
            InitFinder();
            InitMediator();
        }

        protected virtual void InitMediator() { }
        
    }
}
