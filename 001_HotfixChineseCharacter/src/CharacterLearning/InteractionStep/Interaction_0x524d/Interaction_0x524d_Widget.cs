/*
 * Binds three child objects of the interaction root by name through BaseView.FindObject, after the
 * base finder has run, so other step code can reach the camera point, the boy and the manager
 * object.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class Interaction_0x524d_Widget : InteractionBaseWidget
    {
        public GameObject CameraPoint { get; private set; }
        public GameObject Boy { get; private set; }
        public GameObject GameManage { get; private set; }

        public const string AB = null;

        #region 节点查找

        protected Interaction_0x524d_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint=BaseView.FindObject("CameraPoint",transform);
            Boy = BaseView.FindObject("Boy", transform);
            GameManage = BaseView.FindObject("GameManage", transform);
        }

        #endregion
    }
}
