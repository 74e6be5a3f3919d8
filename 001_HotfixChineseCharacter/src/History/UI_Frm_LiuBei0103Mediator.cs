/*
 * Mediator for the LiuBei0103 view that adds no behavior beyond the base mediator and only keeps
 * its view as the concrete type.
 */
using Animancer;
using App;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_LiuBei0103Mediator : UI_Frm_HsGameBaseMediator
    {
        public new const string NAME = "UI_Frm_LiuBei0103Mediator";
        private readonly UI_Frm_LiuBei0103View _view;
        public UI_Frm_LiuBei0103Mediator(object viewComponent) : base(viewComponent)
        {
            // With the as cast, a view component of another type leaves _view null rather than
            // throwing.
            _view = viewComponent as UI_Frm_LiuBei0103View;
        }

    }
}
