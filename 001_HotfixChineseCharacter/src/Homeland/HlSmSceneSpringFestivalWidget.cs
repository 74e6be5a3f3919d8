/*
 * A two-group version of the Spring Festival area setup. InitSceneArea wraps each child of the
 * objects named 灯笼 and 树 in the Sm lantern and cash-cow widgets. SetIsCanInteractive forwards the
 * interactive flag to those widgets. Names such as 鞭炮 or 鼓 match no case here, so they are skipped
 * and never built.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    
    public class HlSmSceneSpringFestivalWidget : HlSceneAreaBaseWidget
    {
        #region 构造函数

        protected HlSmSceneSpringFestivalWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        #region 外部方法

        public override async UniTask InitSceneArea(List<string> name)
        {
            // A cancelled base setup comes back as a discarded result instead of a thrown
            // exception, so the groups are still built.
            await base.InitSceneArea(name).SuppressCancellationThrow();
            for (int i = 0; i < name.Count; i++)
            {
                var dataName = name[i];

                switch (dataName)
                {
                    // Child j of 灯笼 becomes slot j. A parent with no children gives an empty
                    // array, which later toggles simply pass over.
                    case "灯笼":
                        Transform lindTransform =BaseView.FindObject("灯笼",transform).transform;
                        _lanternWidgets = new HlSmSpringLanternWidget[lindTransform.childCount];
                        for (int j = 0; j < _lanternWidgets.Length; j++)
                        {
                            _lanternWidgets[j] = AddWidget<HlSmSpringLanternWidget>(lindTransform.GetChild(j));
                        }
                        break;
                    case "树":
                        Transform cashCowTransform =BaseView.FindObject("树",transform).transform;
                        _cashCowWidgets = new HlSmSpringCashCowWidget[cashCowTransform.childCount];
                        for (int j = 0; j < _cashCowWidgets.Length; j++)
                        {
                            _cashCowWidgets[j] = AddWidget<HlSmSpringCashCowWidget>(cashCowTransform.GetChild(j));
                        }
                        break;
                }
            }
        }


        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // Null means InitSceneArea has not built this group. The guard keeps the toggle away
            // from that group.
            if (_lanternWidgets != null)
            {
                for (var i = 0; i < _lanternWidgets.Length; i++)
                {
                    _lanternWidgets[i].SetIsCanClick(isCan);
                }
            }
            if (_cashCowWidgets != null)
            {
                for (var i = 0; i < _cashCowWidgets.Length; i++)
                {
                    _cashCowWidgets[i].SetIsCanClick(isCan);
                }
            }
        }

        #endregion

        #region 内部组件

        private HlSmSpringLanternWidget[] _lanternWidgets;

        private HlSmSpringCashCowWidget[] _cashCowWidgets;

        #endregion
    }
}
