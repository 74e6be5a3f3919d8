/*
 * Picks the prop point the player is guided to and keeps its type and name, along with the car's
 * screen position that FindPropHintBlock sets. FindProp scores each prop point that has an entry
 * in pointInfoDic and keeps the lowest score. It returns false only when there are no prop points.
 */
using UnityEngine;

namespace Hotfix.VehicleWorld
{
    public class FindPropHintProxy : BaseProxy
    {
        public new const string NAME = "FindPropHintProxy";

        public MapItemProxy.AllPropType propType;

        public string propName;

        public Vector3 carScreenPos;

        public FindPropHintProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public bool FindProp(Vector3 carPos)
        {
            MapItemProxy itemProxy = AppCore.Facade.GetProxy<MapItemProxy>("MapItemProxy");
            if (null != itemProxy.propPointInfoList && itemProxy.propPointInfoList.Count > 0)
            {
                float minDist = float.PositiveInfinity;
                float tempDist = 0;
                Vector3 propPos = Vector3.zero;
                string propPosName = "";
                int destIndex = 0;
                for (int i = 0; i < itemProxy.propPointInfoList.Count; i++)
                {
                    propPosName = itemProxy.propPointInfoList[i].posName;
                    if (itemProxy.pointInfoDic.ContainsKey(propPosName))
                    {
                        // Points whose first prop name equals the ToolType.水枪 name are skipped.
                        if(itemProxy.propPointInfoList[i].propNameList[0] != LoadAssetsDataProxy.ToolType.水枪.ToString())
                        {
                            propPos = itemProxy.pointInfoDic[propPosName].transform.position;
                            // Squared distance with the height difference weighted by 1000, minus
                            // guideWeight. For dx 3, dy 0.1, dz 4 and weight 5, the score is 9 +
                            // 10 + 16 − 5 = 30.
                            tempDist = (propPos.x - carPos.x) * (propPos.x - carPos.x) +
                                    (propPos.y - carPos.y) * (propPos.y - carPos.y) * 1000 +
                                    (propPos.z - carPos.z) * (propPos.z - carPos.z);
                            tempDist -= itemProxy.propPointInfoList[i].guideWeight;
                            if (tempDist < minDist)
                            {
                                minDist = tempDist;
                                destIndex = i;
                            }
                        }  
                    }
                }
                // If no point qualified, destIndex is still 0, so the first entry's type and name
                // are used.
                propType = itemProxy.propPointInfoList[destIndex].propTypeList[0];
                propName = itemProxy.propPointInfoList[destIndex].propNameList[0];
                return true;
            }
            return false;
        }
    }
}
