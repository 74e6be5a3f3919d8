/*
 * Plays a scripted boss throw: three effect objects start at a rigged character's hand bones and
 * fly to three checkpoint widgets, timed by awaited delays, a sound and particle holders.
 * Initialize resolves the proxies, finds the effect hierarchy and loads a sprite prefab under the
 * third effect object. SetTargetPos must be called before PlayBossThrow, because the move targets
 * and the arrival callbacks lit, liu and liv read the checkpoint fields. PlayBossThrow throws
 * object 1, then ThrowConfigA throws objects 3 and 2. Each arrival pushes its checkpoint along z
 * and shows its board.
 */
using App.Main;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using Babybus.CodingTools;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBossStartPerformanceWidget : BaseWidget
    {
        private ConfigProxy _configProxy;
        
        private ResourceUtilityProxy _resourceUtilityProxy;

        /// <summary>
        /// Targets for the three throws. They are null until SetTargetPos runs, and the move calls
        /// and callbacks dereference them.
        /// </summary>
        private StoryMapCheckpointWidget _oneCheckpointWidget;
        
        private StoryMapCheckpointWidget _twoCheckpointWidget;

        private StoryMapCheckpointWidget _threeCheckpointWidget;
        
        private GameObject _leftObj;
        
        private GameObject _rightObj;
        
        private GameObject _effectObj1;
        
        /// <summary>
        /// Child of effect object 1, hidden by lit on arrival. The child of effect object 2 is
        /// hidden the same way by liv.
        /// </summary>
        private GameObject _effectObj1_children;
        
        private GameObject _effectObj2;

        private GameObject _effectObj2_children;
        
        private GameObject _effectObj3;
        
        private GameObject _spriteParentObj;
        
        private GameObject _effect_BenTrailing01;
        private GameObject _effect_BenEnd01;
        private GameObject _effect_BenTrailing02;
        private GameObject _effect_BenEnd02;
        private GameObject _effect_BenTrailing03;
        private GameObject _effect_Ben;
        private GameObject _effect_Ground;

        protected StoryMapBossStartPerformanceWidget(Transform trans) : base(trans)
        {
            
        }
        
        /// <summary>
        /// Finds the effect objects before LoadSprite starts, since LoadSprite instantiates under
        /// _spriteParentObj once its await returns.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>(ConfigProxy.NAME);
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>(nameof(ResourceUtilityProxy));
            
            ManualFinder();
            LoadSprite();
        }
        
        public void SetTargetPos(
            StoryMapCheckpointWidget oneP, 
            StoryMapCheckpointWidget twoP, 
            StoryMapCheckpointWidget threeP)
        {
            _oneCheckpointWidget = oneP;
            _twoCheckpointWidget = twoP;
            _threeCheckpointWidget = threeP;

        }

        /// <summary>
        /// Async void, so nothing awaits it and PlayBossThrow can run before the sprite is
        /// attached. It loads the prefab named by checkpoint game config 2 and parents it to the
        /// sprite holder inside effect object 3, so the sprite flies with that object.
        /// </summary>
        private async void LoadSprite()
        {
            var configA = _configProxy.GetCheckpointGame(2);
            
            // SuppressCancellationThrow yields a (canceled, result) tuple, and only the result is
            // kept.
            var (_, objA) = await _resourceUtilityProxy
                .LoadSpriteLowPrefab(configA.SpriteOrGiftID, null)
                .SuppressCancellationThrow();
            
            // The load may finish after the widget is gone, so it stops before touching destroyed
            // transforms.
            if (IsDisposed)
            {
                return;
            }
            
            var spriteAWidget = UnityEngine.Object.Instantiate(objA, _spriteParentObj.transform);
            var widget = AddWidget<StoryMapSpriteWidget>(spriteAWidget.transform);
            widget.Init(configA.SpriteOrGiftID,false);
        }

        /// <summary>
        /// Timeline: preload, 0.3 s, sound, 1.0 s, then launch object 1. After 0.2 s ThrowConfigA
        /// starts, while object 1 still has 0.3 s of its 0.5 s flight left.
        /// </summary>
        public async UniTask PlayBossThrow()
        {
            PreloadHolders();
            // A disposed or cancelled Token ends the delay early without throwing, so the
            // IsDisposed check after it is what stops the sequence.
            await UniTask.Delay(TimeSpan.FromSeconds(0.30), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            await Audio.Sound.PlayAsync("storymapboss.seg/audio/sound/sfxcgdt01028.ogg", Token, false);
            if (IsDisposed)
            {
                return;
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(1.0), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            //特效ObjA
            _effectObj1.transform.position = _rightObj.transform.position;
            _effectObj1.SetActive(true);
            App.Main.EffectManager.ShowHolders("礼物盒拖尾01", _effectObj1);
            // FinderConfigA set the scale to 0.2. This tween grows the object five times to 1 over
            // the same 0.5 s as the flight, and SetLink kills the tween with the object.
            _effectObj1.transform.DOScale(1f, 0.5f).SetLink(_effectObj1);

            // The target sits 11 units in front of checkpoint one on z. The callback lit then
            // moves the checkpoint itself.
            CurveMover.Move(_effectObj1, _oneCheckpointWidget.transform.position + new Vector3(0, 0, -11f), 0.5f, () =>
            {
                lit();
            });
            await UniTask.Delay(TimeSpan.FromSeconds(0.2), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            await ThrowConfigA().SuppressCancellationThrow();
        }

        /// <summary>
        /// Object 3 leaves the left hand for checkpoint two. At 0.23 s ground feedback 02 plays,
        /// and at 0.30 s the ground object is enabled and object 2 leaves the right hand. Then 0.13
        /// + 0.07 + 0.2 + 1.2 = 1.6 s pass before the second trailing effect shows.
        /// </summary>
        private async UniTask ThrowConfigA()
        {
            _effectObj3.transform.position = _leftObj.transform.position;
            _effectObj3.SetActive(true);
            _effectObj3.transform.DOScale(1f, 0.3f).SetLink(_effectObj3);
            
            // A plain DOMove, so unlike objects 1 and 2 this one travels in a straight line. liu
            // runs when the 0.4 s tween completes.
            _effectObj3.transform.DOMove(_twoCheckpointWidget.transform.position + new Vector3(0, 0, -11f), 0.4f).OnComplete(() =>
            {
                liu();
            }).SetLink(_effectObj3);
            await UniTask.Delay(TimeSpan.FromSeconds(0.23), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            // Its holder is the child of effect object 2 under Effect_2, and object 2 has not been
            // launched yet.
            App.Main.EffectManager.ShowHolders("地面反馈02", _effect_BenEnd02);
            await UniTask.Delay(TimeSpan.FromSeconds(0.07), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            _effect_Ground.SetActive(true);

            //第二个
            //特效ObjB
            _effectObj2.transform.position = _rightObj.transform.position;
            _effectObj2.SetActive(true);
            App.Main.EffectManager.ShowHolders("礼物盒拖尾02", _effectObj2);
            _effectObj2.transform.DOScale(1f, 0.4f).SetLink(_effectObj2);
            // Flight time is 0.3 s, shorter than the 0.4 s scale tween, so the object lands before
            // reaching full scale.
            CurveMover.Move(_effectObj2, _threeCheckpointWidget.transform.position + new Vector3(0, 0, -11f), 0.3f, () =>
            {
                liv();
            });
            await UniTask.Delay(TimeSpan.FromSeconds(0.13), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            // This holder is the child of effect object 1.
            App.Main.EffectManager.ShowHolders("地面反馈01", _effect_BenEnd01);
            await UniTask.Delay(TimeSpan.FromSeconds(0.07), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(0.2), cancellationToken: Token).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            
            await UniTask.Delay(TimeSpan.FromSeconds(1.2), cancellationToken: Token).SuppressCancellationThrow();
            
            App.Main.EffectManager.ShowHolders("熊拖尾02", _effect_BenTrailing02);
        }

        /// <summary>
        /// Public hooks that show holders under the same names PreloadHolders registers. Their
        /// timing is left to the caller.
        /// </summary>
        public void ShowBenEffect()
        {
            App.Main.EffectManager.ShowHolders("熊氛围", _effect_Ben);
        }

        public void ShowBenTrailing03()
        {
            App.Main.EffectManager.ShowHolders("熊拖尾03", _effect_BenTrailing03);
        }

        /// <summary>
        /// Runs first in PlayBossThrow, so every holder shown later in the sequence has been
        /// preloaded. Trailing effect 01 is found but never preloaded or shown here.
        /// </summary>
        private void PreloadHolders()
        {
            App.Main.EffectManager.PreloadHolders("熊拖尾02", _effect_BenTrailing02);
            App.Main.EffectManager.PreloadHolders("熊拖尾03", _effect_BenTrailing03);
            App.Main.EffectManager.PreloadHolders("熊氛围", _effect_Ben);
            App.Main.EffectManager.PreloadHolders("礼物盒拖尾01", _effectObj1);
            App.Main.EffectManager.PreloadHolders("礼物盒拖尾02", _effectObj2);
            App.Main.EffectManager.PreloadHolders("地面反馈01", _effect_BenEnd01);
            App.Main.EffectManager.PreloadHolders("地面反馈02", _effect_BenEnd02);
            App.Main.EffectManager.PreloadHolders("地面反馈", _effect_Ground);
        }
        
        /// <summary>
        /// Finds the hand bones used as launch points and the trailing and atmosphere effects. All
        /// of these paths are relative to this widget's transform.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _leftObj = FindObject("Benben/pelvis/Spine1/Spine2/Spine3/ribcage/L_CBlian/LCollarbone/LUpperarm/LForearm/LPalm/LH_middle1", transform);
            _rightObj = FindObject(
                "Benben/pelvis/Spine1/Spine2/Spine3/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/RH_middle1",
                transform);

            _effect_BenTrailing01 = FindObject("Benben/pelvis/Spine1/熊拖尾01", transform);
            _effect_BenTrailing02 = FindObject("Benben/pelvis/Spine1/熊拖尾02", transform);
            _effect_BenTrailing03 = FindObject("Benben/pelvis/Spine1/熊拖尾03", transform);
            _effect_Ben = FindObject("Benben/pelvis/Spine1/熊氛围", transform);
        }

        private void ManualFinder()
        {
            FinderConfigA();
        }
        
        //特效A
        private void FinderConfigA()
        {
            _effectObj1 = FindObject("Benben/挂点_1/Effect_1", transform);
            // Each effect object starts at 0.2 scale, which the DOScale tweens in the throw grow
            // back to 1.
            _effectObj1.transform.localScale = Vector3.one * 0.2f;
            _effect_BenEnd01 = FindObject("Benben/挂点_1/Effect_1/地面反馈01", transform);
            _effectObj1_children = FindObject("Benben/挂点_1/Effect_1/汉字@礼物盒_NOani_0", transform);
            
            _effectObj2 = FindObject("Benben/挂点_1/Effect_2", transform);
            _effectObj2.transform.localScale = Vector3.one * 0.2f;
            _effect_BenEnd02 = FindObject("Benben/挂点_1/Effect_2/地面反馈02", transform);
            _effectObj2_children = FindObject("Benben/挂点_1/Effect_2/汉字@礼物盒_NOani_0", transform);

            _effectObj3 = FindObject("Benben/挂点_1/Effect_3", transform);
            _effectObj3.transform.localScale = Vector3.one * 0.2f;
            _spriteParentObj = FindObject("Benben/挂点_1/Effect_3/精灵", transform);
            
            _effect_Ground = FindObject("Benben/挂点_1/地面反馈", transform);
            
        }

        /// <summary>
        /// Arrival of object 1: it sends the camera-shake notification, hides the gift child, moves
        /// checkpoint one 1.24 units along negative z and shows its board 0.
        /// </summary>
        private void lit()
        {
            AppCore.Facade.SendNotification("storymapcmds_camera_shake");
            _effectObj1_children.SetActive(false);
            _oneCheckpointWidget.transform.position -= new Vector3(0, 0,
                1.24f);
            _oneCheckpointWidget.ShowBoard(0);
        }
        private void liu()
        {
            // Reparenting first means the next two lines carry object 3 along. The +11 cancels the
            // -11 flight offset, so the object rests at the checkpoint's position. The
            // checkpoint's -1.35 shift then moves both together.
            _effectObj3.transform.parent = _twoCheckpointWidget.transform;
            _effectObj3.transform.position += new Vector3(0, 0, 11);
            _twoCheckpointWidget.transform.position -= new Vector3(0, 0, 1.35f);
            _twoCheckpointWidget.ShowBoard(0);
            _twoCheckpointWidget.RiseBoard();
        }
        
        /// <summary>
        /// Arrival of object 2: it hides its gift child and shifts checkpoint three 1.4 units along
        /// negative z before showing board 0. Unlike liu, the board is not raised.
        /// </summary>
        private void liv()
        {
            _effectObj2_children.SetActive(false);
            _threeCheckpointWidget.transform.position -= new Vector3(0, 0, 1.4f);
            _threeCheckpointWidget.ShowBoard(0);
        }
    }
}
