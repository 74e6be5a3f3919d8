/*
 * Drives the embroidery model's reveal. The first child of the widget holds one MeshRenderer per
 * part. Init hides every part by setting white with zero alpha through a shared
 * MaterialPropertyBlock, and EmbroiderPart then fades parts up to a given index back to full
 * opacity with DOTween. Stop sends the card stop-and-reset notification and removes the play
 * coroutine; disposing the widget calls Stop.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Patterns.Facade;
using System;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;


namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    using UnityEngine;

    public class EmbroiderModelBaseWidget : BaseWidgetWithSObject
    {
        private int _currentStrokeCount;
        protected Transform _modelTf;
        protected MaterialPropertyBlock _materialPropertyBlock;
        protected ILRSCoroutine.CoroutineID _playCor;
        private Camera _mainCamera;

        public virtual void Init(string character, Camera camera, int strokeCount)
        {
            _materialPropertyBlock = new MaterialPropertyBlock();
            gameObject.name = "EmbroiderModel_" + character;
            // Must be set before InitAllEmbroiderPart, which walks this transform's children.
            _modelTf = transform.GetChild(0);
            InitAllEmbroiderPart();
            
            this._mainCamera = camera;
        }

        protected void InitAllEmbroiderPart()
        {
            for (int i = 0; i < _modelTf.childCount; i++)
            {
                var renderer = _modelTf.GetChild(i).GetComponent<MeshRenderer>();
                renderer.GetPropertyBlock(_materialPropertyBlock);
                // Every child must carry a MeshRenderer; writing through a property block changes
                // only this renderer, not the shared material.
                _materialPropertyBlock.SetColor("_Color", new Color(1, 1, 1, 0));
                renderer.SetPropertyBlock(_materialPropertyBlock);
            }

            _currentStrokeCount = 0;
        }

        public float EmbroiderPart(int index)
        {
            // Runs from part 0 through index inclusive, so earlier parts that are not yet opaque
            // are finished too, while fully opaque parts are skipped.
            for (int i = 0; i <= index; i++)
            {
                var renderer = _modelTf.GetChild(i).GetComponent<MeshRenderer>();
                renderer.GetPropertyBlock(_materialPropertyBlock);

                float startAlpha = _materialPropertyBlock.GetColor("_Color").a;
                if (startAlpha < 1)
                {
                    // Duration scales with the remaining alpha: from 0 the fade takes 1 second,
                    // and from 0.25 it takes 0.75 seconds. SetLink stops the tween when the part's
                    // GameObject is destroyed.
                    DOTween.To(() => startAlpha, x =>
                    {
                        _materialPropertyBlock.SetColor("_Color", new Color(1, 1, 1, x));
                        renderer.SetPropertyBlock(_materialPropertyBlock);
                    }, 1, 1 - startAlpha).SetLink(renderer.gameObject).SetEase(Ease.InQuart);
                }
            }

            // Always returns 1, the longest fade duration above.
            return 1;
        }

        public virtual void Stop()
        {
            // The null-conditional lets Stop run even when no facade exists.
            AppCore.Facade?.SendNotification("writestepcmds_stop_and_reset_cards");

            if (_playCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_playCor);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            Stop();
        }

        #region Find

        public GameObject CardsPos { get; private set; }


        protected EmbroiderModelBaseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CardsPos = BaseView.FindObject("CardsPos", transform);
        }

        #endregion
    }
}
