/*
 * Writing-panel mediator for the climb-tree UI. After the base data setup, it adds a default pen
 * to the pen list and selects it.
 */
using Animancer;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class UI_Frm_ClimbTreeMediator : UI_Frm_SpriteTrainWriteBaseMediator
    {
        #region Constants
        public const string NAME = nameof(UI_Frm_ClimbTreeMediator);
        #endregion Constants

        #region Fields
        private readonly UI_Frm_ClimbTreeView _view = null;
        #endregion Fields

        #region Constructors
        public UI_Frm_ClimbTreeMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_ClimbTreeView;
        }
        #endregion Constructors

        #region Methods
        public override void OnInitData()
        {
            base.OnInitData();
            //Default 默认
            _penList.Add(GetPenData(PenType.默认));
            _penTypeIndex = 0;
            // CurrentPen is read from the list by index rather than taken from the added value, so
            // it is whatever sits at slot 0 of _penList.
            CurrentPen = _penList[_penTypeIndex];
        }
        #endregion Methods
    }
}
