/*
 * Keeps, per trigger name, the list of HideTargetWidget objects that trigger affects. The map is
 * created only in OnRegistered, so both methods need the proxy to be registered first. Callers
 * store a list with UpdateTriggerTarget and read it back with GetTriggerTargets.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;

namespace Hotfix
{
    public class AreaTriggerHideTargetProxy : BaseProxy
    {
        public new const string NAME = "AreaTriggerHideTargetProxy";

        Dictionary<string, List<HideTargetWidget>> _triggerTargetDic;

        public AreaTriggerHideTargetProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            _triggerTargetDic = new Dictionary<string, List<HideTargetWidget>>();
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// Returns the stored list itself, or null for a name that was never stored.
        /// </summary>
        public List<HideTargetWidget> GetTriggerTargets(string triggerName)
        {
            if (_triggerTargetDic.ContainsKey(triggerName))
            {
                return _triggerTargetDic[triggerName];
            }
            return null;
        }

        /// <summary>
        /// A second call with the same name replaces the earlier list rather than merging into it.
        /// </summary>
        public void UpdateTriggerTarget(string triggerName, List<HideTargetWidget> targetList)
        {
            if (_triggerTargetDic.ContainsKey(triggerName))
            {
                _triggerTargetDic[triggerName] = targetList;
            }
            else
            {
                _triggerTargetDic.Add(triggerName, targetList);
            }
        }
    }
}
