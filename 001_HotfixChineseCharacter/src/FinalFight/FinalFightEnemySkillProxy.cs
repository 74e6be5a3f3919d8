/*
 * Loads the defense prefab matching the current enemy variant. OnRegistered caches
 * FinalFightDataProxy, so InstanceDefenseGo can only be used after this proxy is registered. It
 * returns the loaded asset's Result, and returns null when the proxy is already destroyed.
 */
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class FinalFightEnemySkillProxy : BaseProxy
    {
        public const string NAME = "FinalFightEnemySkillProxy";

        private FinalFightDataProxy _finalFightDataProxy;

        public FinalFightEnemySkillProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            _finalFightDataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>();
        }


        /// <summary>
        /// The isBenBen flag picks defense.prefab for true or defense_water.prefab for false. The
        /// method returns the load result itself and does not call Instantiate.
        /// </summary>
        public GameObject InstanceDefenseGo()
        {
            IRes<GameObject> go = null;
            if (_finalFightDataProxy.isBenBen)
            {
                go = AppCore.Res.Load<GameObject>("finalfight.seg/prefab/defense.prefab");
            }
            else
            {
                go = AppCore.Res.Load<GameObject>("finalfight.seg/prefab/defense_water.prefab");
            }

            if (go is not null && !Destroyed)
            {
                return go.Result;
            }

            return null;
        }

        protected override void OnRemoved()
        {
        }
    }
}
