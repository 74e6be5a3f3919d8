/*
 * Window view for the imagine-box prefab at AB. InitMediator creates its mediator and hands both
 * to PureMVCUtil, and InitFinder caches three effect objects from its children.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_IceCreamImagineBoxView : WindowView
    {
        public const string AB = "unittestingicecreammechine.seg/prefab/ui_wnd_icecreamimaginebox.prefab";

        public GameObject EndEffect { get; private set; }
        public GameObject _trailEffect;
        public GameObject _showEffect;
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_IceCreamImagineBoxMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            EndEffect = FindObject("通用星星结算特效", transform);
            // transform.Find returns null for a missing child, so these two lookups throw if the
            // names are absent.
            _trailEffect = transform.Find("通用道具拖尾01").gameObject;
            _showEffect = transform.Find("通用展示效果01_场景层").gameObject;
        }
    }
}
