/*
 * Fades the strokes of a character model in from transparent. Init names the object, takes its
 * first child as the model root and sets every child renderer's alpha to zero through one shared
 * MaterialPropertyBlock. PaintingPart later tweens the renderers up to a given index back to full
 * opacity. Stop sends a reset notification and ends the running coroutine, and disposal runs it
 * too.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 描图公用类
    /// </summary>
    public class PaintingModelBaseWidget : BaseWidgetWithSObject
    {
        #region  变量

        private int _currentStrokeCount;//当前喷绘笔画的个数

        protected Transform _modelTf;

        /// <summary>
        /// Shared across all child renderers; each use first reloads it from the renderer with
        /// GetPropertyBlock, so that renderer's other properties are kept when the block is written
        /// back.
        /// </summary>
        protected MaterialPropertyBlock _materialPropertyBlock;//用这个类可以单独设置孩子节点材质

        private Camera _mainCamera;

        protected ILRuntime.Redstone.ILRSCoroutine.CoroutineID _playCor;
        #endregion

        protected PaintingModelBaseWidget(Transform transform) : base(transform)
        {
        }

        #region  可以重写方法

        public virtual void Init(string character, Camera camera, int strokeCount)
        {
            _materialPropertyBlock = new MaterialPropertyBlock();
            //过度字模型
            gameObject.name = "PaintingModel_" + character;
            // Init must run before InitAllPaintingPart or PaintingPart, since both read _modelTf
            // and the block set here.
            _modelTf = transform.GetChild(0);
            InitAllPaintingPart();

            _mainCamera = camera;
        }


        #endregion
        #region  非重写方法
        /// <summary>
        /// 初始化字模型
        /// </summary>
        protected void InitAllPaintingPart()
        {
            // Each child of _modelTf is expected to carry a MeshRenderer; it gets a white colour
            // at alpha 0, which hides the stroke.
            int num = _modelTf.childCount;
            for (int i = 0; i < num; i++)
            {
                Renderer temp = _modelTf.GetChild(i).GetComponent<MeshRenderer>();
                temp.GetPropertyBlock(_materialPropertyBlock);
                _materialPropertyBlock.SetColor("_Color", new Color(1, 1, 1, 0));
                temp.SetPropertyBlock(_materialPropertyBlock);
            }
            _currentStrokeCount = 0;
        }
        public float PaintingPart(int index)
        {
            // Children 0 through index inclusive are faded in, so earlier strokes that are still
            // partly transparent catch up, while fully opaque ones are skipped.
            for (int i = 0; i <= index; i++)
            {
                Renderer temp = _modelTf.GetChild(i).GetComponent<MeshRenderer>();
                temp.GetPropertyBlock(_materialPropertyBlock);
                float currentAlpha = _materialPropertyBlock.GetColor("_Color").a;
                if (currentAlpha < 1)
                {
                    // Duration is the remaining alpha, so a stroke at 0.4 takes 0.6 s to reach 1;
                    // SetLink ties the tween to the lifetime of the renderer's GameObject.
                    DOTween.To(
                                 () => currentAlpha,
                                 x =>
                                 {
                                     _materialPropertyBlock.SetColor("_Color", new Color(1, 1, 1, x));
                                     temp.SetPropertyBlock(_materialPropertyBlock);
                                 },
                                 1,
                                 1 - currentAlpha
                               ).SetLink(temp.gameObject).SetEase(Ease.InQuart);
                }
            }
            // Returns the constant 1 whatever index is given.
            return 1;
        }

        #endregion
        #region  数据部分

        public GameObject CardsPos { get;private set; } 
        #endregion
        public virtual void Stop()
        {
            AppCore.Facade.SendNotification("writestepcmds_stop_and_reset_cards");
            if (_playCor != null) ChineseCharacterUtility.RemoveCor(_playCor);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            Stop();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }
    }
}
