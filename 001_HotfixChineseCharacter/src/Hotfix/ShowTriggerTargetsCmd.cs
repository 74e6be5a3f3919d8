/*
 * Shows the widgets cached for the path in args[0] by HideTriggerTargetsCmd; if nothing is cached
 * for that path, it does nothing.
 */
namespace Hotfix
{
    public class ShowTriggerTargetsCmd:BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var areaTriggerHideTargetProxy = AppCore.Facade.GetProxy<AreaTriggerHideTargetProxy>(AreaTriggerHideTargetProxy.NAME);
            var paintBucketPath = args[0] as string;
            var TriggerTargets =  areaTriggerHideTargetProxy.GetTriggerTargets(paintBucketPath);
            if (TriggerTargets != null)
            {
                for (int i = 0; i < TriggerTargets.Count; i++)
                {
                    TriggerTargets[i].Show();
                }
            }
        }
    }
}
