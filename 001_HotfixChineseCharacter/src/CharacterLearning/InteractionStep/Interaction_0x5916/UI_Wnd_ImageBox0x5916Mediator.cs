/*
 * Mediator for the 0x5916 image box window: it listens for two notifications and forwards them to
 * a FantasyFrame widget built on the view's imageBox node. The show notice places a GameObject in
 * the frame and displays it, enlarging the frame to 1.2 unless the second argument is 1; the hide
 * notice just hides the frame.
 */
using System.Collections.Generic;
using Babybus.CodingTools;
using Babybus.Evo.InformationSave;
using App.Main;
using XPI;
using B = ILRuntime.Redstone.Coro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
        public class UI_Wnd_ImageBox0x5916Mediator : ViewMediator
        {
                public const string NAME = "UI_Wnd_ImageBox0x5916Mediator";
                private readonly UI_Wnd_ImageBox0x5916View _view;
                /// <summary>
                /// Created in OnInitData from the view's imageBox.
                /// </summary>
                public FantasyFrame fantasy;

                #region 构造
                public UI_Wnd_ImageBox0x5916Mediator(object viewComponent) : base(NAME,viewComponent)
                {
                        // The as cast leaves _view null if viewComponent is not a
                        // UI_Wnd_ImageBox0x5916View.
                        _view = viewComponent as UI_Wnd_ImageBox0x5916View;
                }

                #endregion
                
                public override System.Collections.Generic.List<string> ListenNotices()
                {
                    var noticeList = new System.Collections.Generic.List<string>();
                    noticeList.Add("interaction_0x5916cmds_show_imagebox");
                    noticeList.Add("interaction_0x5916cmds_hide_imagebox");
                    return noticeList;
                }

                public override void HandleNotices(string name, object[] args)
                {
                    switch (name)
                    {
                        case "interaction_0x5916cmds_show_imagebox":
                            // args[0] must be the GameObject to show and args[1] a boxed int; the
                            // explicit casts throw on other types.
                            fantasy.SetItem((GameObject) args[0], true);
                            
                            // e.g. args[1] == 1 keeps the frame's current scale, while 0 or 2 sets
                            // (1.2, 1.2, 1.2) before showing.
                            if((int)args[1]!=1)
                                fantasy.SetScale(Vector3.one*1.2f);
                            fantasy.Show();
                            break;
                        case "interaction_0x5916cmds_hide_imagebox":
                            fantasy.Hide();
                            break;
                    }
                }

                #region 组装Widget和逻辑对接
                public override void OnInitData()
                {
                        fantasy = AddWidget<FantasyFrame>(_view.imageBox);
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

                #endregion

     
        }
}
