/*
 * Adds runtime fields to the scene view; the scene mediator fills them in OnInitWidget with the
 * proxy and the boat and load-mask widgets.
 */
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public partial class HomelandDragonBoatSceneView
    {
        public HlDragonBoatProxy dragonBoatProxy;
        public HlPlayerBoatWidget playerBoatWidget;
        public HlAiBoatWidget aiBoatWidget;
        public HlLoadMaskWidget loadMaskWidget;
    }
}
