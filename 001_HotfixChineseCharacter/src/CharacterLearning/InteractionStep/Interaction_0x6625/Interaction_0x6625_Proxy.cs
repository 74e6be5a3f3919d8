/*
 * Keeps a shared lookup from a hole's Transform to its HoleController_034, so a dragged object can
 * learn which hole its trigger touched. Spring_GameTick fills it through RefreshHoleControllerDic,
 * and SeedController_034 queries it with GetHoleControllerWidget. Both fetch this proxy by the
 * same string that NAME holds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class Interaction_0x6625_Proxy : BaseProxy
    {
        public new const string NAME = "Interaction_0x4e5d_Proxy";
        private Dictionary<Transform, HoleController_034> _holeController034 = new Dictionary<Transform, HoleController_034>();

        public Interaction_0x6625_Proxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
           
        }

        /// <summary>
        /// Registering the same Transform again replaces the earlier controller instead of throwing
        /// on a duplicate key.
        /// </summary>
        public void RefreshHoleControllerDic(Transform indexPos,HoleController_034 hole_Widget)
        {
            if (_holeController034.ContainsKey(indexPos))
            {
                _holeController034[indexPos] = hole_Widget;
            }
            else
            {
                _holeController034.Add(indexPos,hole_Widget);
            }
        }

        /// <summary>
        /// Returns null for any Transform that was never registered, such as a collider that is not
        /// a hole. Callers test for null. A null tf throws from ContainsKey.
        /// </summary>
        public HoleController_034 GetHoleControllerWidget(Transform tf)
        {
            if (_holeController034.ContainsKey(tf))
            {
                return _holeController034[tf];
            }
            return null;
        }

        protected override void OnRemoved()
        {
            
        }
    }
}
