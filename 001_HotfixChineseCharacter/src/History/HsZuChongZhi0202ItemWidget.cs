/*
 * Item widget that holds a scene book and a UI copy of it. It records the scene book's starting
 * local pose so each round can undo the block's moves.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0202ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// 书的3d的Tran
        /// </summary>
        public Transform Book3dTran { get; private set; }
        /// <summary>
        /// 书的UITran
        /// </summary>
        public Transform BookUITran { get; private set; }
        protected HsZuChongZhi0202ItemWidget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// Gives the UI copy a fixed local pose and 350× scale and makes it the shake target, so
        /// base shake feedback moves the copy rather than the scene book.
        /// </summary>
        public void SetBook(Transform book3d, Transform bookUI)
        {
            Book3dTran = book3d;
            BookUITran = bookUI;
            bookUI.localPosition = new Vector3(-7.47348f, -3.7f, 12.4258f);
            bookUI.localEulerAngles = new Vector3(41.775f, 122.072f, -37.076f);
            bookUI.localScale = Vector3.one * 350;
            _oriLoBook3dPos = Book3dTran.localPosition;
            _oriLoBook3dEuler = Book3dTran.localEulerAngles;
            _oriLoBook3dScale = Book3dTran.localScale;
            _shakeTran = bookUI;

        }
        private Vector3 _oriLoBook3dPos;
        private Vector3 _oriLoBook3dEuler;
        private Vector3 _oriLoBook3dScale;
        /// <summary>
        /// Shows the UI copy again and puts the scene book back at the pose saved in SetBook before
        /// base display runs.
        /// </summary>
        public override void ShowItem()
        {
            BookUITran.gameObject.SetActive(true);
            Book3dTran.localPosition = _oriLoBook3dPos;
            Book3dTran.localEulerAngles = _oriLoBook3dEuler;
            Book3dTran.localScale = _oriLoBook3dScale;
            base.ShowItem();
        }
    }
}
