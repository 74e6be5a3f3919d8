/*
 * Links one option to two nets: a 3D net from the scene and a UI net instantiated from the prefab.
 * It records the 3D net's original parent and local pose, so ShowItem can undo the reparenting and
 * tweening done by HsLiBing0102Block.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0102ItemWidget : HsGameItemBaseWidget
    {
        public Transform Net3dTran { get; private set; }
        public Transform NetUITran { get; private set; }

        private Transform _oriNet3dParent;
        private Vector3 _oriLoNet3dPos, _oriLoNet3dEuler, _oriLoNet3dScale;

        public GameObject Scroll { get; private set; }
        public GameObject Scoop { get; private set; }
        public GameObject Hoe { get; private set; }
        public GameObject ComPass { get; private set; }

        protected HsLiBing0102ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform net3dTran, Transform netUITran)
        {
            NetUITran = netUITran;
            // Places the UI net at a fixed local pose under the option.
            netUITran.localPosition = new Vector3(20, 28, 0);
            netUITran.localEulerAngles = new Vector3(-25, -45, 45);
            netUITran.localScale = 210 * Vector3.one;
            Net3dTran = net3dTran;
            // Transform.Find returns null when a child is missing, so each of these four children
            // must exist under the 3D net.
            Scroll = net3dTran.Find("卷轴").gameObject;
            Scoop = net3dTran.Find("铲子").gameObject;
            Hoe = net3dTran.Find("锄头").gameObject;
            ComPass = net3dTran.Find("风水堪舆").gameObject;
            _oriNet3dParent = Net3dTran.parent;
            _oriLoNet3dPos = Net3dTran.localPosition;
            _oriLoNet3dEuler = Net3dTran.localEulerAngles;
            _oriLoNet3dScale = Net3dTran.localScale;
            // The UI net, not the option root, is assigned as _shakeTran.
            _shakeTran = netUITran;
        }

        public override void ShowItem()
        {
            Net3dTran.gameObject.SetActive(false);
            NetUITran.gameObject.SetActive(true);
            // The parent must be restored first, because SetParent keeps the world pose and
            // changes the local values written below.
            Net3dTran.SetParent(_oriNet3dParent);
            Net3dTran.localPosition = _oriLoNet3dPos;
            Net3dTran.localEulerAngles = _oriLoNet3dEuler;
            Net3dTran.localScale = _oriLoNet3dScale;
            base.ShowItem();
        }
    }
}
