/*
 * Controls the cow model for this interaction: it looks up the animator and the head and body
 * skinned mesh renderers by child path, moves each renderer onto its own material copy, loads
 * three head/body texture pairs in the background, and exposes animation triggers, scale tweens,
 * decoration toggles and a skin change. Init needs the renderers that InitFinder fills in.
 * SetSkinColor needs the texture load to have finished, because until then cowSkinTesturesList is
 * empty and indexing it throws. InitDecoration must run before ShowDecoration or HideDecoration,
 * which index decorationList directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x725b
{
    /// <summary>
    /// 0x725b Interaction_0x725b Control_Widget
    /// </summary>
    public class CowControl_Widget : BaseWidgetWithSObject
    {

        public Animator CowAnim { get; private set; }
        public SkinnedMeshRenderer CowHeadRenderer { get; private set; }
        public SkinnedMeshRenderer CowBodyRenderer { get; private set; }

        public Transform CowTransform { get; private set; }
    
        /// <summary>
        /// Head material at index 0 and body material at index 1; SetSkinColor and the effect
        /// coroutine address them by these positions.
        /// </summary>
        private Material[] _cowMats;
        private Action<int> _clickDecorationCallback;

        public List<PutDecorationItem_Widget> decorationList=new List<PutDecorationItem_Widget>();
        /// <summary>
        /// One entry per colour, each holding a head texture and then a body texture. The whole
        /// list is replaced once the async load finishes.
        /// </summary>
        public List<CowSkinTextures> cowSkinTesturesList = new List<CowSkinTextures>();

        /// <summary>
        /// x is the _Degree value a skin change starts from and y the value it is tweened to; head
        /// and body use separate ranges.
        /// </summary>
        public Vector2 headDgreeRange = new Vector2(0.53f, 1.75f);
        public Vector2 bodyDgreeRange = new Vector2(0.68f, 2.9f);
        public float changeDuration = 0.4f;

        public Vector3 localRightPos = new Vector3(1.48f, 0.09f, -0.226f);
    
        /// <summary>
        /// Textures for one skin: element 0 goes to the head material and element 1 to the body
        /// material.
        /// </summary>
        public class CowSkinTextures{
            public Texture[] skinTextures;
        }

    
        /// <summary>
        /// Handle of the running skin-change coroutine, kept so that a new SetSkinColor call can
        /// remove the old one first.
        /// </summary>
        private CoroutineID _playCor;
        public void Init()
        {
            // Each renderer gets a fresh material copied from its first material, so the texture
            // and float changes made later act on this cow's own instances.
            _cowMats=new Material[2];
            var headMat=new Material(CowHeadRenderer.materials[0]);
            var bodyMat=new Material(CowBodyRenderer.materials[0]);
            _cowMats[0] = headMat;
            _cowMats[1] = bodyMat;
            CowHeadRenderer.material = headMat;
            CowBodyRenderer.material = bodyMat;
            LoadCowSkinTextures();
        }

        /// <summary>
        /// Fire-and-forget: Init does not wait for it, so callers cannot tell from Init when the
        /// textures are ready.
        /// </summary>
        private async void LoadCowSkinTextures()
        {
            // SuppressCancellationThrow turns a cancelled load into a tuple result instead of an
            // exception; only Item2, the six results in argument order, is read.
            var tupple = await UniTask.WhenAll(AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/bluehead.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/bluebody.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/whitehead.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/whitebody.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/redhead.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("z_0x725b.seg/texture/redbody.jpg", Token).AsUniTask()).SuppressCancellationThrow();
            IRes<Texture>[] ret = tupple.Item2;
            // Stops here if the widget was disposed while loading, so nothing is stored on a
            // disposed widget.
            if(IsDisposed)
                return;
            // Results are paired in twos: entries 0, 1 and 2 take ret[0..1], ret[2..3] and
            // ret[4..5], the head and body files for blue, white and red.
            cowSkinTesturesList = new List<CowSkinTextures>()
            {
                new CowSkinTextures(){skinTextures = new[]{ret[0].Result, ret[1].Result}},
                new CowSkinTextures(){skinTextures = new[]{ret[2].Result, ret[3].Result}},
                new CowSkinTextures(){skinTextures = new[]{ret[4].Result, ret[5].Result}}
            };
        }

        public void InitDecoration(Action<int> clickDecorationCallback)
        {
            _clickDecorationCallback = clickDecorationCallback;
            // The decoration objects are searched under the animator's transform. They are added
            // in the order 02, 01, 03, so list index 0 is the object named with 02, index 1 the
            // one with 01 and index 2 the one with 03. ShowDecoration and HideDecoration use these
            // indices.
            var parent = CowAnim.transform;
            decorationList.Add(AddWidget<PutDecorationItem_Widget>(BaseView.FindObject("牛装饰02", parent).transform));
            decorationList.Add(AddWidget<PutDecorationItem_Widget>(BaseView.FindObject("牛装饰01", parent).transform));
            decorationList.Add(AddWidget<PutDecorationItem_Widget>(BaseView.FindObject("牛装饰03", parent).transform));
            
            for (int i = 0; i < decorationList.Count; i++)
            {
                decorationList[i].Init();
            }
        }

        public void StopDecoration()
        {
            
        }

        public void ShowDecoration(int index)
        {
            decorationList[index].Show();
            // A notification goes out every time a decoration is shown.
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
        }

        public void HideDecoration(int index)
        {
            decorationList[index].Hide();
        }

        /// <summary>
        /// Two-slot swap: the texture now in _MainTex2 moves to _MainTex, the chosen skin goes into
        /// _MainTex2, and _Degree is reset to the start of its range so the effect coroutine can
        /// tween it forward. index must be 0 to 2, and the texture load must be complete.
        /// </summary>
        public void SetSkinColor(int index)
        {
            _cowMats[0].SetTexture("_MainTex", _cowMats[0].GetTexture("_MainTex2"));
            _cowMats[1].SetTexture("_MainTex", _cowMats[1].GetTexture("_MainTex2"));
            
            _cowMats[0].SetTexture("_MainTex2", cowSkinTesturesList[index].skinTextures[0]);
            _cowMats[1].SetTexture("_MainTex2", cowSkinTesturesList[index].skinTextures[1]);
            
            _cowMats[0].SetFloat("_Degree",headDgreeRange.x);
            _cowMats[1].SetFloat("_Degree",bodyDgreeRange.x);

            // Removes any earlier effect coroutine so that two quick calls do not both send the
            // closing notification.
            ChineseCharacterUtility.RemoveCor(_playCor);
            _playCor = ChineseCharacterUtility.StartCor(RefSObject, PlayChangeSkinEffectAndFeedback());
        }

        /// <summary>
        /// With the default values the head tween runs for 0.4 s from 0.53 to 1.75. After 0.16 s
        /// the body tween starts and runs for 0.24 s from 0.68 to 2.9. After another 0.24 s, 0.4 s
        /// in total, both have ended and the notification is sent.
        /// </summary>
        private IEnumerator PlayChangeSkinEffectAndFeedback()
        {
            // SetLink ties the tween to this widget's game object, so the tween is killed when
            // that object is destroyed.
            DOTween.To(()=>_cowMats[0].GetFloat("_Degree"), x => _cowMats[0].SetFloat("_Degree", x), headDgreeRange.y, changeDuration).
                SetLink(gameObject);

            yield return Coro.Wait(changeDuration * 0.4f);
            DOTween.To(()=>_cowMats[1].GetFloat("_Degree"), x => _cowMats[1].SetFloat("_Degree", x), bodyDgreeRange.y, changeDuration*0.6f).SetLink(gameObject);
            
            yield return Coro.Wait(changeDuration * 0.6f);
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
        }
        
        public void Show()
        {
            Audio.Sound.Play("z_0x725b.seg/audio/sound/sfxcgxzsi01704.ogg", false);
            CowAnim.gameObject.SetActive(true);
            // From() makes the tween start at scale 0 and grow to the current scale, and OutBack
            // overshoots slightly before it settles.
            transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void Hide()
        {
            // Shrinks the widget to zero without deactivating the object.
            transform.DOScale(0, 0.3f).SetLink(gameObject);
        }

        public void PlayIdle()
        {
            CowAnim.SetTrigger("Idle");
        }
        
        public void PlayTalk()
        {
            CowAnim.SetTrigger("Talk");
        }
        
        public void PlayExcitedTalk()
        {
            CowAnim.SetTrigger("ExcitedTalk");
        }
        
        public void PlayHeadUp()
        {
            CowAnim.SetTrigger("HeadUp");
        }
        
        public void PlayHappy()
        {
            CowAnim.SetTrigger("Happy");
        }
        
        public void PlayShake(int index)
        {
            CowAnim.SetTrigger("Shake");
        }

        public void PlayJump()
        {
            CowAnim.SetTrigger("Jump");
            Audio.Sound.Play("z_0x725b.seg/audio/sound/sfxcgxzniu01002.ogg", false);
        }

        public void PlaySquirm()
        {
            CowAnim.SetTrigger("Squirm");
            Audio.Sound.Play("z_0x725b.seg/audio/sound/sfxcgxzniu01001.ogg", false);
        }
        #region UI_AutoBind

        protected CowControl_Widget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The animator sits on the named child, and both renderers are found beneath it;
            // CowTransform is the widget's own root.
            CowAnim = BaseView.FindObject("汉字新字教学@牛_NOani_0", transform).GetComponent<Animator>();

            CowHeadRenderer = BaseView.FindObject("汉字新字教学@牛_NOani_0/白牛_头", transform).GetComponent<SkinnedMeshRenderer>();
            CowBodyRenderer = BaseView.FindObject("汉字新字教学@牛_NOani_0/白牛", transform).GetComponent<SkinnedMeshRenderer>();

            CowTransform = transform;
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        #endregion
    }
}
