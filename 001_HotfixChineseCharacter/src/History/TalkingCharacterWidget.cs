using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class TalkingCharacterWidget : BaseWidget
    {
        private Animator _animator;
        private Vector3 _oriPosition;
        private Vector3 _oriRotation;
        private SkinnedMeshRenderer[] _skinnedMeshRenderers;
        private TalkingCharacter _character;
        /// <summary>
        /// Tint with RGB 157,163,224 at full alpha, multiplied into _Color on models that are not
        /// the current speaker.
        /// </summary>
        private readonly Color _darkColor = new Color32(157, 163, 224, 0XFF);
        #region Initialization & Dispose

        protected override void Initialize()
        {
            Init();
        }
        #endregion


        #region Init

        void Init()
        {
            // The Animator lives on the first child, and the tint is applied to skinned meshes
            // under that child.
            _animator = transform.GetChild(0).GetComponent<Animator>();
            // Enum.Parse throws if the GameObject name is not a TalkingCharacter member name.
            _character = (TalkingCharacter)Enum.Parse(typeof(TalkingCharacter), gameObject.name);
            // The pose captured here is what PutBack restores after PutToCenter.
            _oriPosition = transform.localPosition;
            _oriRotation = transform.localEulerAngles;
            _skinnedMeshRenderers = _animator.GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        public void SetColor(TalkingCharacter character)
        {
            for (int i = 0; i < _skinnedMeshRenderers.Length; i++)
            {
                // Renderer.materials returns per-renderer instances, so the tint changes only this
                // model.
                var material = _skinnedMeshRenderers[i].materials;
                for (int j = 0; j < (material?.Length ?? 0); j++)
                {
                    // White restores the model's own colours when this model is the given speaker;
                    // every other model gets the dark tint.
                    material[j].SetColor
                        ("_Color", _character == character ? Color.white : _darkColor);
                }
            }
        }
        /// <summary>
        /// 开始说话
        /// </summary>
        public void Talk()
        {
            _animator.SetBool("Talk",true);
            //播放动画
        }
        /// <summary>
        /// 停止说话
        /// </summary>
        public void StopTalk()
        {
            _animator.SetBool("Talk",false);
            //关闭动画
        }
        #endregion

        #region Position systems

        public void PutToCenter()
        {
            // Keeps the original height and depth and sets x to 0. It also sets the Y rotation to
            // 180, keeps the X tilt and clears Z.
            transform.localPosition=new Vector3(0,_oriPosition.y,_oriPosition.z);
            transform.localEulerAngles=new Vector3(_oriRotation.x,180,0);
        }

        public void PutBack()
        {
            transform.localPosition=_oriPosition;
            transform.localEulerAngles=_oriRotation;
        }
        #endregion
        #region 默认开始代码

        protected TalkingCharacterWidget(Transform transform) : base(transform)
        {
        }


        #endregion
    }
}
