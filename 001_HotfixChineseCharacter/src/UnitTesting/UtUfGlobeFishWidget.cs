/*
 * Globe fish variant of the base fish widget: after base setup it gives the detached fish object a
 * fixed name, and in InitFinder it looks up a splash effect under the model.
 */
using App.Main;
using Hotfix;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UtUfGlobeFishWidget : UtUfFishBaseWidget
    {

        private GameObject _sprayEffect;

        protected UtUfGlobeFishWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            this.fish.name = "河豚Fish";
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _sprayEffect = FindObject("通用水花效果01", fishModel);
        }
    }

}
