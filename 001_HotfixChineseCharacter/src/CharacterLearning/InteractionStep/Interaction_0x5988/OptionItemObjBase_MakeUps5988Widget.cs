/*
 * Drives one draggable option item of the 0x5988 step. Init picks one of three variant subtrees by
 * type, finds the drag object, the option object and, for types 1 and 2, a no-drag holder, then
 * applies the texture through a MaterialPropertyBlock. InitParent moves the variant root up to the
 * item's grandparent, registers it as a hint transform and enables dragging. Press and release
 * notify interaction_0x5988cmds_select_one with true or false and the index, swap the drag and
 * option objects, and scale the item for types 1 and 2. Init must be called before InitParent, and
 * presses are ignored until InitParent has run.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5988
{
    /// <summary>
    /// 选项Item上的Widget
    /// </summary>
    public class OptionItemObjBase_MakeUps5988Widget : OptionItemObjBaseWidget
    {
        #region 成员变量

        private int _index;//UI索引
        /// <summary>
        /// This is the "raypoint" child of dragObj, located in Init.
        /// </summary>
        public Transform rayPoint;

        /// <summary>
        /// Captured in Init and restored by ChangeDragState(false).
        /// </summary>
        private Vector3 _oriScale;

        public GameObject dragObj;//可拖拽的物体

        private Transform _parent;//拖拽物的父物体
        private GameObject _optionObj;//选项物体
        /// <summary>
        /// Set only for types 1 and 2; it stays null for type 0, which turns off the scale change
        /// in ChangeDragState.
        /// </summary>
        private GameObject _noDisObj;//没有拖拽感应的物体
        private Transform _outParent;//外部节点
        private int _type;
        /// <summary>
        /// Stays false from Init until InitParent sets it, so DownMethod does nothing before then.
        /// </summary>
        private bool _isDragble;//是否可拖拽

        public const string AB = "z_0x5988.seg/prefab/optionitemobjbase_makeups5988.prefab";
        #endregion
        #region 系统函数


        #endregion
        #region 自定义函数
        public void Init(int index, int type, Texture tex)
        {
            _isDragble = false;
            this._index = index;
            this._type = type;
            // type selects a child of the item's first child; only 0, 1 and 2 get a texture below,
            // and an index without a matching child throws.
            _parent = transform.GetChild(0).GetChild(type);
            // In each variant, child 1 is the drag object and child 0 is either the option object
            // (type 0) or the no-drag holder (types 1 and 2).
            dragObj = _parent.GetChild(1).gameObject;
            rayPoint = dragObj.transform.Find("raypoint");
            if (type != 0)
            {
                _noDisObj = _parent.GetChild(0).gameObject;
                _optionObj = _noDisObj.transform.GetChild(0).gameObject;
            }
            else
            {
                _optionObj = _parent.GetChild(0).gameObject;
            }
            this._oriScale = transform.localScale;

            //设置贴图
            MaterialPropertyBlock prop = new MaterialPropertyBlock();
            // The renderer sits at a different depth per type: type 0 uses a MeshRenderer on
            // dragObj, type 1 a SkinnedMeshRenderer on its first child, and type 2 one level
            // deeper; any other type gets no texture.
            switch (type)
            {
                case 0:
                    prop.SetTexture("_MainTex", tex);
                    dragObj.GetComponent<MeshRenderer>().SetPropertyBlock(prop);
                    break;
                case 1://骨骼
                    prop.SetTexture("_MainTex", tex);
                    dragObj.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(prop);
                    break;
                case 2://骨骼
                    prop.SetTexture("_MainTex", tex);
                    dragObj.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(prop);
                    break;
            }
        }
        /// <summary>
        /// 设置父物体
        /// </summary>
        public void InitParent()
        {
            // The variant root is moved to the item's grandparent, so it no longer follows the
            // item's own transform.
            _outParent = transform.parent.parent;
            _parent.SetParent(_outParent);
            AppCore.Facade.SendNotification("interactionstepcmds_set_hint_transform", _index, _parent);
            // dragObj goes back under the item's first child at sibling index _type, which is the
            // slot the variant root left; the other variants therefore keep their child indexes.
            dragObj.transform.SetParent(transform.GetChild(0));
            dragObj.transform.SetSiblingIndex(_type);
            // The drag object stays hidden until DownMethod shows it.
            dragObj.SetActive(false);
            _isDragble = true;
        }
        /// <summary>
        /// 设置父物体真正显示时调用
        /// </summary>
        public void SetParent()
        {
            _parent.gameObject.SetActive(true);
        }
        /// <summary>
        /// 按下
        /// </summary>
        public override void DownMethod()
        {
            if (!_isDragble)
            {
                return;
            }
            base.DownMethod();
            AppCore.Facade.SendNotification("interaction_0x5988cmds_select_one", true, _index);
            this.ChangeDragState(true);
            // Rotation is reset on press and on release, so the reparented root always shows
            // unrotated.
            _parent.eulerAngles = Vector3.zero;
        }
        /// <summary>
        /// UI可拖拽物体切换
        /// </summary>
        public void ChangeDragState(bool isDrag)
        {
            if (null != this.dragObj)
            {
                // The drag object and the option object are always opposite: one is shown while
                // the other is hidden.
                dragObj.SetActive(isDrag);
                _optionObj.SetActive(!isDrag);
            }
            if (_noDisObj != null)
            {
                // Example: for a type 1 item with an original scale of 1, a press sets the scale
                // to 1.4 on every axis and a release restores 1; type 0 items never change scale.
                if (isDrag)
                {
                    transform.localScale = _dragScale;
                }
                else
                {
                    transform.localScale = this._oriScale;
                }
            }
        }
        /// <summary>
        /// 拖拽的比例
        /// </summary>
        private Vector3 _dragScale = new Vector3(1.4f, 1.4f, 1.4f);

        /// <summary>
        /// 松开
        /// </summary>
        public override void UpMethod()
        {
            // Unlike DownMethod, this has no _isDragble check, so a release always sends the
            // deselect notification and hides the drag object.
            base.UpMethod();
            AppCore.Facade.SendNotification("interaction_0x5988cmds_select_one", false, _index);
            this.ChangeDragState(false);
            _parent.eulerAngles = Vector3.zero;
        }
        /// <summary>
        /// 隐藏选项物体
        /// </summary>
        public void HideOption()
        {
            // Hides the reparented variant root and zeroes the rotation of the item's parent when
            // it has one.
            if (_parent.gameObject != null)
            {
                _parent.gameObject.SetActive(false);
            }
            if (transform.parent != null)
            {
                transform.parent.eulerAngles = Vector3.zero;
            }
        }

        #endregion
        #region 构造函数

        protected OptionItemObjBase_MakeUps5988Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion
        #region 事件
        #endregion
    }
}
