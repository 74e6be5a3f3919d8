/*
 * Hides the targets linked to the path in args[0], caching their widgets in
 * AreaTriggerHideTargetProxy. args[1] must be an EnterAreaHideTargetsBlock and args[2] a Material.
 * On the first call for a path, each found transform gets a HideTargetWidget added to that block,
 * and the material is stored as its oriMat. Later calls reuse the cached widgets, so args[1] and
 * args[2] no longer matter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
    public class HideTriggerTargetsCmd:BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var areaTriggerHideTargetProxy = AppCore.Facade.GetProxy<AreaTriggerHideTargetProxy>(AreaTriggerHideTargetProxy.NAME);
            var paintBucketPath = args[0] as string;
            var TriggerTargets =  areaTriggerHideTargetProxy.GetTriggerTargets(paintBucketPath);
            var material = args[2] as Material;

            if (TriggerTargets == null)//如果没有缓存，进行第一次搜索，并保存下第一次搜索的结果
            {
                var enterAreaHideTargetsBlock = args[1] as EnterAreaHideTargetsBlock;
                var targetTransforms = enterAreaHideTargetsBlock.SearchTriggerTargets(paintBucketPath);
                TriggerTargets = new List<HideTargetWidget>();
                for (int i = 0; i < targetTransforms.Count; i++)
                {
                    TriggerTargets.Add(enterAreaHideTargetsBlock.AddWidget<HideTargetWidget>(targetTransforms[i])); 
                    TriggerTargets[i].oriMat = material;
                }
                areaTriggerHideTargetProxy.UpdateTriggerTarget(paintBucketPath,TriggerTargets);
            }

            for (int i = 0; i < TriggerTargets.Count; i++)
            {
                TriggerTargets[i].Hide();
            }

        }
    }
}
