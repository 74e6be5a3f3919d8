/*
 * Implements a draggable option item. It reports its index through the down, drag and up callbacks
 * supplied to Init. On both press and release it snaps to a fixed local pose with zero rotation
 * and z = -120.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00

{
    public class KaiOptionItem_Widget : OptionItemObjBaseWidget
    {
        #region 字段 属性

        private int _index;
        private Action<int> _downAction;
        private Action<int> _upAction;
        private Action<int> _dragingOptionCallback;
        private Vector3 _dragRotate;
        private Vector3 _dragPos;

        #endregion

        #region SmartAB 配置 声明不被裁剪

        /// <summary>
        /// 描    述：预制体AB包名
        /// 绑定方法：自动（框架预处理，自动获取）
        /// </summary>
        public const string AB =
            "_segment#interaction/zenvevik/kaihua/kaisoev3/_kaev3.sip/_interaction_prefab/_interaction_prefab_kaihua_kaisoev3_prefab_ki_kaihuakai_prefab.ab";

        #endregion

        #region 构造方法 + Init

        /// <summary>
        /// 描    述：需要先调用SetData，在调用Init，添加进父类
        /// </summary>
        /// <param name="transform">widget父</param>
        protected KaiOptionItem_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Calls the base Init first, then stores the callbacks and index. _downSize comes from the
        /// base class and is set to 1.2 here. Callbacks may be null, because each is invoked with
        /// ?.
        /// </summary>
        public void Init(Action<int> downAction, Action<int> dragingOptionCallback,
            Action<int> upAction, int index)
        {
            Init();
            _downAction = downAction;
            _dragingOptionCallback = dragingOptionCallback;
            _upAction = upAction;
            _index = index;
            _downSize = 1.2f;
            _dragRotate = new Vector3(0, 0, 0);
            _dragPos = new Vector3(0, 0, -120);
        }

        #endregion

        #region 被拖拽物品拖拽重写的方法

        /// <summary>
        /// The base press handling runs first. The pose and callback come after it, so the callback
        /// sees the item already at the drag position.
        /// </summary>
        public override void DownMethod()
        {
            base.DownMethod();
            transform.localEulerAngles = _dragRotate;
            transform.localPosition = _dragPos;
            _downAction?.Invoke(_index);
        }

        /// <summary>
        /// Reports the index on every drag update after the base drag handling.
        /// </summary>
        public override void DragMethod()
        {
            base.DragMethod();
            _dragingOptionCallback?.Invoke(_index);
        }

        public override void UpMethod()
        {
            base.UpMethod();
            // Release restores the same pose used on press, so the item rests at local z = -120
            // rather than its original position before the up callback runs.
            transform.localPosition = _dragPos;
            transform.localEulerAngles = _dragRotate;
            _upAction?.Invoke(_index);
        }

        #endregion
    }
}
