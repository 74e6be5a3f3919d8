/*
 * Mediator for the OpenGit UI frame; it only keeps the view cast to UI_Frm_OpenGitView, which is
 * null if the object has another type.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_OpenGitMediator : UI_Frm_SpriteTrainReadBaseMediator
    {
        public const string NAME = "UI_Frm_OpenGitMediator";

        private readonly UI_Frm_OpenGitView _view;


        public UI_Frm_OpenGitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_OpenGitView;
        }
    }
}
