/*
 * Runs a round-based answer game whose correct answers shake the scene camera for 2 s and start
 * the scene widget's OnTakeChange4, with the base handler running from that call's callback.
 */
namespace Hotfix.ChineseCharacter.History
{
    using DG.Tweening;
    using UnityEngine;

    public class HsPanGu0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0404Block";
        private ManGu_OpenHeavenWidget _sceneControl;
        Camera _camera;
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Misc.UIs.FrmPanGu0404;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _camera = FindObjectInGame<Camera>("Camera");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneControl = AddWidget<ManGu_OpenHeavenWidget>(_sceneObj.transform);
            // Other blocks here pass 0 and 1 to Init on the same widget type.
            _sceneControl.Init(2);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _camera.DOShakePosition(2, 0.01f, 15, 5, true).SetLink(_camera.gameObject);
            _sceneControl.OnTakeChange4(() => base.OnAnswerRight(item));
        }
    }
}
