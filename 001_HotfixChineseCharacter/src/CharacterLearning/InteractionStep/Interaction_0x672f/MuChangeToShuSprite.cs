/*
 * Drives a character model for this step: it scales the model in from zero, fires animator
 * triggers for shock, throw, idle and talk, and plays shake-off sequences. In each shake-off, a
 * snow or orange-juice overlay turns opaque, and 0.3 s later the ShakeOff trigger fires, a
 * left/right pair of effects starts and the overlay fades out. Initialize hides the model and
 * finds the effects, and InitSprite must run before PlayGetSnow or PlayGetOrange, because those
 * write to the private materials it creates. Delays run as coroutines started on RefSObject.
 */
using System;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672f
{
    public class MuChangeToShuSprite : BaseWidgetWithSObject
    {
        protected sealed override void Initialize()
        {
            base.Initialize();

            // Zero scale keeps the model invisible until Show tweens it back to 1.
            MuSprite.localScale = Vector3.zero;

            // Reading Renderer.material gives this renderer its own material instance, so the zero
            // alpha set here hides only this renderer.
            this._showOrangeMat = ShowOrangeRenderer.material;
            _showOrangeMat.SetColor("_Color", new UnityEngine.Color(1, 1, 1, 0));

            shakeWaterEffects = new App.Main.EffectHolder[2];
            shakeOrangeJuiceEffects = new App.Main.EffectHolder[2];
            // Slot 0 of each array comes from the _09/_10/_11 branch and slot 1 from the
            // _13/_14/_15 branch; if a path no longer exists, Find returns null and GetComponent
            // throws.
            this.shakeWaterEffects[0] = this.transform.Find("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_09/12课角色-木精灵_10/12课角色-木精灵_11/甩水左").GetComponent<App.Main.EffectHolder>();
            this.shakeOrangeJuiceEffects[0] = this.transform.Find("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_09/12课角色-木精灵_10/12课角色-木精灵_11/甩橙汁左").GetComponent<App.Main.EffectHolder>();
            this.shakeWaterEffects[1] = this.transform.Find("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_13/12课角色-木精灵_14/12课角色-木精灵_15/甩水右").GetComponent<App.Main.EffectHolder>();
            this.shakeOrangeJuiceEffects[1] = this.transform.Find("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_13/12课角色-木精灵_14/12课角色-木精灵_15/甩橙汁右").GetComponent<App.Main.EffectHolder>();
        }

        /// <summary>
        /// 出现
        /// </summary>
        public void Show()
        {
            // Uniform scale to 1 over 0.3 s undoes the zero set in Initialize, and the tween dies
            // with this object.
            this.MuSprite.DOScale(1, 0.3f)
                .SetLink(this.gameObject);
        }

        /// <summary>
        /// 隐藏木精灵
        /// </summary>
        public void Hide()
        {
            // Deactivates the animator's object rather than MuSprite, and leaves the scale as it
            // is.
            this.Anim.gameObject.SetActive(false);
        }

        #region ShakeWater
        /// <summary>
        /// 初始化雪和橙汁的材质
        /// </summary>
        public void InitSprite()
        {
            
            // Each material is copied and the copy assigned back, so later colour and fade changes
            // stay on this renderer; each call makes a fresh copy.
            this._snowMat = new Material(this.SnowRenderer.material);
            this.SnowRenderer.material = _snowMat;

            this._orangeJuiceMat = new Material(this.OrangeJuiceRenderer.material);
            this.OrangeJuiceRenderer.material = _orangeJuiceMat;


        }

        public void PlayGetSnow()
        {
            this._snowMat.SetColor("_Color", new UnityEngine.Color(1, 1, 1, 1));
            
            // Timeline: the overlay shows at once, ShakeOff fires at 0.3 s, and the fade starts
            // after its 0.7 s delay at 1.0 s and ends at 1.4 s.
            WaitToFireAciton(0.3f, () =>
            {
                // The fade is linked to the orange-juice renderer's object, so destroying that
                // object kills this tween.
                this._snowMat.DOFade(0, 0.4f).SetDelay(0.7f).SetLink(this.OrangeJuiceRenderer.gameObject);
                this.Anim.SetTrigger("ShakeOff");
                for (int i = 0; i < this.shakeWaterEffects.Length; i++)
                {
                    // Calling Stop before Play restarts an effect from its beginning even if a
                    // previous shake is still playing.
                    this.shakeWaterEffects[i].Stop();
                    this.shakeWaterEffects[i].Play();
                }
            });
        }

        /// <summary>
        /// Runs on the same timeline as PlayGetSnow, using the juice material and the juice
        /// effects.
        /// </summary>
        public void PlayGetOrange()
        {
            this._orangeJuiceMat.SetColor("_Color", new UnityEngine.Color(1, 1, 1, 1));

            WaitToFireAciton(0.3f,() =>
            {
                this._orangeJuiceMat.DOFade(0, 0.4f).SetDelay(0.7f).SetLink(this.OrangeJuiceRenderer.gameObject);
                this.Anim.SetTrigger("ShakeOff");
                for (int i = 0; i < this.shakeOrangeJuiceEffects.Length; i++)
                {
                    this.shakeOrangeJuiceEffects[i].Stop();
                    this.shakeOrangeJuiceEffects[i].Play();
                }
            });

        }

        public void PlayShock()
        {
            this.Anim.SetTrigger("Shock");
        }
        
        public void PlayThrow()
        {
            this.Anim.SetTrigger("Throw");
            // The character and the thrown-item animators get the same trigger in the same frame,
            // so both clips start together.
            this.DotAnim.SetTrigger("Throw");
        }
        public void PlayIdle()
        {
            this.Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            this.Anim.SetTrigger("Talk");
        }
        
        #endregion

        #region ShowOrange

        public void ShowOrange()
        {
        }
        #endregion

        /// <summary>
        /// Returns the id from ChineseCharacterUtility.StartCor for a coroutine that waits d
        /// seconds and then runs ac.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(this.RefSObject, this.WaitToActon(d, ac));
        }

        private System.Collections.IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            // A null action makes the coroutine only wait.
            ac?.Invoke();
        }


        #region private

        private Material _snowMat;

        private Material _orangeJuiceMat;

        private Material _showOrangeMat;

        /// <summary>
        /// 木精灵过渡到枝干精灵
        /// </summary>
        public Transform MuSprite { get; private set; }

        /// <summary>
        /// 掉下来的物件挂载点（手挂载上去的点） 给子物体的点
        /// </summary>
        public Transform DotPoint { get; private set; }

        /// <summary>
        /// 动画播放器
        /// </summary>
        public Animator Anim { get; private set; }

        /// <summary>
        /// 投掷的物件动画
        /// </summary>
        public Animator DotAnim { get; private set; }

        /// <summary>
        /// 木精灵消失的特效
        /// </summary>
        public GameObject DisapearEffect { get; private set; }

        /// <summary>
        /// 橙子苹果的renderer
        /// </summary>
        public Renderer ShowOrangeRenderer { get; private set; }

        /// <summary>
        /// 雪花的  渲染器
        /// </summary>
        public SkinnedMeshRenderer SnowRenderer { get; private set; }

        /// <summary>
        /// 橙汁的 渲染器
        /// </summary>
        public SkinnedMeshRenderer OrangeJuiceRenderer { get; private set; }


        /// <summary>
        /// 甩水的特效
        /// </summary>
        public App.Main.EffectHolder[] shakeWaterEffects;

        /// <summary>
        /// 甩橙汁的特效
        /// </summary>
        public App.Main.EffectHolder[] shakeOrangeJuiceEffects;

        #endregion

        #region Find
        protected MuChangeToShuSprite(Transform transform) : base(transform)
        {
        }

        protected sealed override void InitFinder()
        {
            base.InitFinder();
            // MuSprite is this widget's own root, so Show scales the whole model.
            this.MuSprite = this.transform;

            this.DotPoint = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_13/12课角色-木精灵_14/12课角色-木精灵_15/点父物体", this.transform).transform;
            this.Anim = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水", this.transform).GetComponent<Animator>();
            this.DotAnim = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水/汉字新字教学@木精灵_汉字-术_丢道具_dj", this.transform).GetComponent<Animator>();
            // ShowOrangeRenderer lies under the same 点父物体 node as DotPoint, so it follows
            // DotPoint.
            this.ShowOrangeRenderer = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水/12课角色-木精灵_02/12课角色-木精灵_03/12课角色-木精灵_04/12课角色-木精灵_05/12课角色-木精灵_13/12课角色-木精灵_14/12课角色-木精灵_15/点父物体/橘子 (1)/新汉字-精灵训练场景2-橘子", this.transform).GetComponent<Renderer>();
            this.SnowRenderer = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水/第12课角色-木精灵-雪", this.transform).GetComponent<SkinnedMeshRenderer>();
            this.OrangeJuiceRenderer = BaseView.FindObject("汉字新字教学@木精灵_汉字-术_耍水/第12课角色-木精灵-橙汁", this.transform).GetComponent<SkinnedMeshRenderer>();
        }
        #endregion

        #region Outside
        public void FindOutside(Transform outParent = null)
        {
        }
        #endregion

    }
}
