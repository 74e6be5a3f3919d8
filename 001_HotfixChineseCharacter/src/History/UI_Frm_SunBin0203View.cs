/*
 * View for one game form that names its prefab bundle path and, when initialised, binds a new
 * matching mediator to itself through PureMVCUtil.
 */
namespace Hotfix.ChineseCharacter.History
{
    public class UI_Frm_SunBin0203View : UI_Frm_HsGameBaseView
    {
        /// <summary>
        /// AB包全路径
        /// </summary>
        public new const string AB = "hscharactersunbin.seg/prefab/ui_frm_sunbin0203.prefab";
        #region 功能函数

        protected override void InitMediator()
        {
            var med = new UI_Frm_SunBin0203Mediator(this);
            PureMVCUtil.InitViewMediator(this, med);
        }

        #endregion

    }
}
