/*
 * Controls a paint ball prop through three animator triggers: Down in ShowBall, Up in HideBall and
 * Open in OpenBall. Its texture and effect objects are chosen by index. InitBallTextures must run
 * before ShowBall or ShowEffect, because it supplies the texture array and fills the effect list
 * they index. ShowBall also switches every effect off.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// 蒙皮特效球
    /// </summary>
    public class SkinEffectBall_Widget : BaseWidget
    {
        #region Variate

        /// <summary>
        /// 喷颜料球动画
        /// </summary>
        public Animator BallAnim { get; private set; }
        /// <summary>
        /// 球的贴图列表
        /// </summary>
        public Texture[] ballTexes;
        /// <summary>
        /// 球的蒙皮渲染器
        /// </summary>
        public SkinnedMeshRenderer BallRenderer { get; private set; }
        /// <summary>
        /// 球的材质球
        /// </summary>
        private Material _ballMat;

        /// <summary>
        /// 球开口的动画时间
        /// </summary>
        public float openDuration = 1f;
        /// <summary>
        /// InitBallTextures fills this list in lookup order, so indices 0, 1 and 2 select the three
        /// effect children; calling it twice would append three more.
        /// </summary>
        public List<GameObject> effectList = new List<GameObject>();

        #endregion

        #region Life

        /// <param name="transform"> 此组件的根节点 </param>
        protected SkinEffectBall_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            BallAnim = BaseView.FindObject("汉字新字教学@球_NOani_0", transform).GetComponent<Animator>();
            BallRenderer = BaseView.FindObject("汉字新字教学@球_NOani_0/会喷洒颜料的球", transform).GetComponent<SkinnedMeshRenderer>();
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives this renderer its own material instance, so texture swaps
            // affect only this ball.
            _ballMat = BallRenderer.material;
        }
        /// <summary>
        /// 初始化球的贴图
        /// </summary>
        public void InitBallTextures(Texture[] texes)
        {
            ballTexes = texes;
            effectList.Add(BaseView.FindObject("蓝特效", BallAnim.transform));
            effectList.Add(BaseView.FindObject("白特效", BallAnim.transform));
            effectList.Add(BaseView.FindObject("红特效", BallAnim.transform));
        }
        /// <summary>
        /// 找外部物体
        /// </summary>
        public void FindOutside(Transform outParent)
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// 弹出球 (换球必须在球弹出来之前)
        /// </summary>
        public void ShowBall(int index = 0)
        {
            transform.localPosition = Vector3.zero;
            // index selects from ballTexes and must fall within the array passed to
            // InitBallTextures.
            _ballMat.SetTexture("_MainTex", ballTexes[index]);
            BallAnim.SetTrigger("Down");
            for (int i = 0; i < effectList.Count; i++)
            {
                effectList[i].SetActive(false);
            }
        }

        /// <summary>
        /// 隐藏球
        /// </summary>
        public void HideBall()
        {
            BallAnim.SetTrigger("Up");
        }

        public void OpenBall()
        {
            BallAnim.SetTrigger("Open");
        }
        /// <summary>
        /// 展示特效
        /// </summary>
        public void ShowEffect(int index)
        {
            // Turning the object off first makes it restart even if it is already active.
            effectList[index].SetActive(false);
            effectList[index].SetActive(true);
        }
        /// <summary>
        /// 隐藏特效
        /// </summary>
        public void HideEffect(int index)
        {
            effectList[index].SetActive(false);
        }
        #endregion

        #region Private

        #endregion
    }
}
