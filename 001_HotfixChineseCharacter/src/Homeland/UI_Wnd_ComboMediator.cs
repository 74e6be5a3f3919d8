/*
 * Shows a combo effect when told how many hits in a row occurred. During data setup it loads three
 * combo style prefabs one after another, instantiates each under the view and wraps each one in a
 * widget. A show notice carries a count. Counts 3, 6 and 10 play the first, second and third
 * style, using the view's mask image. Any other count only brings the view to the front.
 */
using Cysharp.Threading.Tasks;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class UI_Wnd_ComboMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ComboMediator";

        private readonly UI_Wnd_ComboView _view;
        private Image _maskImage;
        /// <summary>
        /// Always three slots. The index matches the case in Show: 0 for 3, 1 for 6, 2 for 10.
        /// </summary>
        private ComboStyleWidget[] _comboStyleWidgets;

        public UI_Wnd_ComboMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ComboView;
        }

        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("homelandcmds_show_combo_panel");
            return result;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandcmds_show_combo_panel":
                    Show((int)args[0]);
                    break;
            }
        }

        public override void OnInitData()
        {
            Init();
        }

        public override void OnInitWidget()
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {

        }

        #region 初始化

        private void Init()
        {
            // The mask image is fetched once and shared by all three styles.
            _maskImage = _view.Mask.GetComponent<Image>();
            AddWidget();
        }

        private async void AddWidget()
        {
            // Slots are filled in order as each awaited load completes; until then they stay null.
            _comboStyleWidgets = new ComboStyleWidget[3];
            XPI.Res.IRes<GameObject> comboStyle1 = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/combostyleone.prefab", Token);
            // Stops the chain if a load fails or the mediator has been destroyed while waiting,
            // which leaves the later slots empty.
            if (!comboStyle1.IsLoaded || Destroyed)
            {
                return;
            }
            _comboStyleWidgets[0] = this.AddWidget<ComboStyleWidget>(GameObject.Instantiate(comboStyle1.Result, _view.transform).transform);

            XPI.Res.IRes<GameObject> comboStyle2 = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/combostyletwo.prefab", Token);
            if (!comboStyle2.IsLoaded || Destroyed)
            {
                return;
            }
            _comboStyleWidgets[1] = this.AddWidget<ComboStyleWidget>(GameObject.Instantiate(comboStyle2.Result, _view.transform).transform);

            XPI.Res.IRes<GameObject> comboStyle3 = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/combostylethree.prefab", Token);
            if (!comboStyle3.IsLoaded || Destroyed)
            {
                return;
            }
            _comboStyleWidgets[2] = this.AddWidget<ComboStyleWidget>(GameObject.Instantiate(comboStyle3.Result, _view.transform).transform);
        }

        #endregion

        #region 命令响应

        private void Show(int count)
        {
            // Moves the view to the end of its siblings so the combo draws over other windows.
            _view.transform.SetAsLastSibling();
            switch (count)
            {
                case 3:
                    _comboStyleWidgets[0].Show(count, _maskImage);
                    break;
                case 6:
                    _comboStyleWidgets[1].Show(count, _maskImage);
                    break;
                case 10:
                    _comboStyleWidgets[2].Show(count, _maskImage);
                    break;
            }
        }

        #endregion
    }
}
