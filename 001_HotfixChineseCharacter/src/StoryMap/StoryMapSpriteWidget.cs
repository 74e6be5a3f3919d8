/*
 * Drives one sprite figure on the story map. Init either turns the figure's skinned-mesh materials
 * into an outlined "paper" look, using the shader of a material loaded by path, or loads an
 * animator controller for the sprite id through the resource proxy; both run as async void and are
 * not awaited. Init also records the current x scale, which Show later grows back to. Show and
 * Hide scale the figure in and out with DOTween, and each first kills the other's tween. PlayHello
 * and StopHello fire animator triggers, with a flag so each fires only once per change of state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using Cysharp;
using Cysharp.Threading.Tasks;
using UnityEngine.Animations;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapSpriteWidget : SpriteBaseWidget
    {
        private readonly int _hello = Animator.StringToHash("Hello");
        private readonly int _idle = Animator.StringToHash("Idle");
        private ResourceUtilityProxy _resourceUtility;
        private string _spriteId;
        private float _size;
        private bool _isPlayHello;

        #region Initialize and Dispose

        protected StoryMapSpriteWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // LoadAnimator reads this proxy, so Initialize must have run before Init is called
            // with isPaper false.
            _resourceUtility = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
        }

        #endregion

        #region Business

        public void Init(string spriteId, bool isPaper)
        {
            _spriteId = spriteId;
            if (isPaper)
            {
                MakePaperSprite();
            }
            else
            {
               LoadAnimator();
            }

            // Taken straight after starting the async work, before it finishes; Show scales
            // uniformly to this x value, so Init must be called while the figure is at its
            // intended scale, not after Hide has shrunk it to zero.
            _size = transform.localScale.x;
        }

        private async void LoadAnimator()
        {
            var animatorController = await _resourceUtility.GetSpriteDefaultAnimator(_spriteId);
            // The widget may be disposed while the load is awaited; in that case the animator is
            // left alone.
            if (IsDisposed)
            {
                return;
            }

            // A missing controller leaves whatever controller the animator already had.
            if (animatorController == null)
            {
                return;
            }

            SpriteAnimator.runtimeAnimatorController = animatorController;
        }

        private async void MakePaperSprite()
        {
            var mtlList = new List<Material>();

            // Renderer.materials hands back this renderer's own material instances, so the edits
            // below act on those instances rather than on the shared material assets.
            var renderes = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (var n = 0; n < renderes.Length; n++)
            {
                for (int i = 0; i < renderes[n].materials.Length; i++)
                {
                    mtlList.Add(renderes[n].materials[i]);
                }
            }

            for (var n = 0; n < mtlList.Count; n++)
            {
                // The renaming happens before the load, so it stays even when the load is
                // cancelled or fails.
                mtlList[n].name = "新的_" + mtlList[n].name;
            }

            // SuppressCancellationThrow turns cancellation through Token into a true first value
            // instead of an exception. Only the loaded material's shader is used; its properties
            // are set explicitly below.
            var (b, data) = await AppCore.Res
                .LoadAsync<Material>("_com#storymap/material/边缘发光.mat", Token).AsUniTask()
                .SuppressCancellationThrow();
            // On cancellation, a null handle or a null result, the materials keep their old shader
            // but keep the new names.
            if (b || data == null || data.Result == null)
            {
                return;
            }

            for (var n = 0; n < mtlList.Count; n++)
            {
                mtlList[n].shader = data.Result.shader;
                mtlList[n].SetColor("_Color", Color.white);
                mtlList[n].SetColor("_OutlineColor", Color.white);
                mtlList[n].SetFloat("_Outline", 1);
                mtlList[n].SetFloat("_Factor", 0);
                mtlList[n].SetFloat("_Outl", 1);
            }
        }

        public void Show()
        {
            // Kills any running Hide tween so its OnComplete cannot deactivate the figure after it
            // is shown again.
            transform.DOKill();
            gameObject.SetActive(true);

            transform.localScale = Vector3.zero;
            // OutBack overshoots slightly past _size before settling; SetLink ties the tween's
            // life to the game object.
            transform.DOScale(_size, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide(bool isImmediately)
        {
            // Stops a running Show tween so it cannot keep growing the figure while it hides.
            transform.DOKill();
            if (isImmediately)
            {
                gameObject.SetActive(false);
                return;
            }

            transform.DOScale(0, 0.3f).SetLink(gameObject)
                .OnComplete(() => { gameObject.SetActive(false); });
        }

        public void PlayHello()
        {
            // A second PlayHello without a StopHello in between fires nothing.
            if (_isPlayHello)
            {
                return;
            }

            _isPlayHello = true;

            SpriteAnimator.SetTrigger(_hello);
        }

        public void StopHello()
        {
            // StopHello sends Idle only after a Hello was sent, so calling it on an idle figure
            // does nothing.
            if (_isPlayHello == false)
            {
                return;
            }

            _isPlayHello = false;

            SpriteAnimator.SetTrigger(_idle);
        }

        #endregion
    }
}
