/*
 * Builds the Spring Festival decorations of a scene area and switches their clicking on or off.
 * After the base setup, InitSceneArea checks each requested name. For 鞭炮, 灯笼, 树 and 鼓 it finds the
 * scene object of that name and wraps every child in a click widget of the matching type. The four
 * arrays it fills are the state that SetIsCanInteractive walks later, so a toggle only reaches
 * groups whose name was requested and built.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    
    public class HlSceneSpringFestivalWidget : HlSceneAreaBaseWidget
    {
        #region 构造函数

        protected HlSceneSpringFestivalWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        #region 外部方法

        /// <summary>
        /// Names outside the four cases are skipped. A name listed twice reassigns its array with a
        /// second pass over the same children. Each array's length is the parent's child count, so
        /// a parent with no children gives an empty array, not null.
        /// </summary>
        public override async UniTask InitSceneArea(List<string> name)
        {
            // SuppressCancellationThrow turns a cancelled base setup into a returned result
            // instead of an exception. That result is discarded, so the loop below still runs
            // after a cancellation.
            await base.InitSceneArea(name).SuppressCancellationThrow();
            for (int i = 0; i < name.Count; i++)
            {
                var dataName = name[i];

                switch (dataName)
                {
                    case "鞭炮":
                        // The object is looked up under this area's transform, and the order of
                        // its children sets the slot order: child j becomes widget j.
                        Transform fireworks = BaseView.FindObject("鞭炮", transform).transform;
                        _fireworksWidgets = new HlSpringFireworksWidget[fireworks.childCount];
                        for (int j = 0; j < _fireworksWidgets.Length; j++)
                        {
                            _fireworksWidgets[j] = AddWidget<HlSpringFireworksWidget>(fireworks.GetChild(j));
                        }

                        break;
                    case "灯笼":
                        Transform lindTransform =BaseView.FindObject("灯笼",transform).transform;
                        _lanternWidgets = new HlSpringLanternWidget[lindTransform.childCount];
                        for (int j = 0; j < _lanternWidgets.Length; j++)
                        {
                            _lanternWidgets[j] = AddWidget<HlSpringLanternWidget>(lindTransform.GetChild(j));
                        }
                        break;
                    case "树":
                        Transform cashCowTransform =BaseView.FindObject("树",transform).transform;
                        _cashCowWidgets = new HlSpringCashCowWidget[cashCowTransform.childCount];
                        for (int j = 0; j < _cashCowWidgets.Length; j++)
                        {
                            _cashCowWidgets[j] = AddWidget<HlSpringCashCowWidget>(cashCowTransform.GetChild(j));
                        }
                        break;
                    case "鼓":
                        Transform drumTransform =BaseView.FindObject("鼓",transform).transform;
                        _drumWidgets = new HlSpringDrumWidget[drumTransform.childCount];
                        for (int j = 0; j < _drumWidgets.Length; j++)
                        {
                            _drumWidgets[j] = AddWidget<HlSpringDrumWidget>(drumTransform.GetChild(j));
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// The base runs first. The same flag then goes to every widget in every group that has
        /// been built.
        /// </summary>
        public override void SetIsCanInteractive(bool isCan)
        {
            base.SetIsCanInteractive(isCan);
            // A group stays null when InitSceneArea was never given its name or has not reached it
            // yet. Each group is therefore checked before its loop.
            if (_fireworksWidgets != null)
            {
                for (var i = 0; i < _fireworksWidgets.Length; i++)
                {
                    _fireworksWidgets[i].SetIsCanClick(isCan);
                }
            }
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
            if (_drumWidgets != null)
            {
                for (var i = 0; i < _drumWidgets.Length; i++)
                {
                    _drumWidgets[i].SetIsCanClick(isCan);
                }
            }
        }

        #endregion

        #region 内部组件

        /// <summary>
        /// Each array holds one widget per child of its parent object. Only InitSceneArea fills
        /// them, and they are read only by SetIsCanInteractive.
        /// </summary>
        private HlSpringFireworksWidget[] _fireworksWidgets;

        private HlSpringLanternWidget[] _lanternWidgets;
            
        private HlSpringCashCowWidget[] _cashCowWidgets;
            
        private HlSpringDrumWidget[] _drumWidgets;

        #endregion
    }
}
