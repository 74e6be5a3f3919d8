/*
 * Runs the scene side of a rail-assembly game. Init caches the scene camera and gathers the rail
 * part objects under Rails. It also starts building a character effect that stays hidden until the
 * rail is complete. StartTimelineOrInteraction moves the camera and opens the assemble-rail
 * window, passing this widget as its data. That window's mediator then calls ShowRailItemPart for
 * each dropped part, RailItemScreenPos to find drop targets, and ShowCompleteEffect and Finish at
 * the end. Init depends on Rails and CharacterEffect having been found by InitFinder. CommonFinish
 * and OnDispose close the window if it is still open.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static XPI.Res;
using Object = UnityEngine.Object;
using Renderer = UnityEngine.Renderer;
using Color = UnityEngine.Color;
using Transform = UnityEngine.Transform;
using GameObject = UnityEngine.GameObject;
using Camera = UnityEngine.Camera;
using Vector3 = UnityEngine.Vector3;
using App.Main;
using Babybus.Evo.Caching;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 拼装火车游戏
    /// </summary>
    public class AssembleRailGameWidget : InteractionPremiumBaseWidget
    {
        private GameObject[] _railItems;

        private Camera _mainCamera;

        public GameObject Rails { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public const string AB = "p_002_game.seg/prefab/assemblerailgame.prefab";

        protected override void Init()
        {
            base.Init();
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // There are four slots, and child i of Rails goes to slot i - 1, so child 0 is never
            // stored. With five children, slots 0 to 3 are filled.
            _railItems = new GameObject[4];
            for (int i = 1; i < Rails.transform.childCount; i++)
            {
                _railItems[i - 1] = Rails.transform.GetChild(i).gameObject;
            }

            // Fire-and-forget, so the effect loads in the background while the game starts.
            LoadCharacterEffect("四").Forget();
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            LoadUI().Forget();
        }


        private async UniTaskVoid LoadUI()
        {
            await AppCore.UI.ShowAsync(UIs.WndAssembleRail, this);
        }

        private async UniTaskVoid LoadCharacterEffect(string character)
        {
            var resGo = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.Action);
            // If the widget was disposed during the await, this returns before anything is
            // instantiated under a parent that may be gone.
            if (IsDisposed) return;
            var characterEffect = Object.Instantiate(resGo.Result, CharacterEffect.transform);
            var widget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.无);
            // The face colour is RGB (166, 100, 255) out of 255, at 0.8 alpha.
            widget.SetFaceColor(new Color(166f / 255f, 100f / 255f, 1f, 0.8f));
            widget.SetOutLineColor(Color.white);
            // The container is hidden once it is built, so the effect only appears through
            // PlayCharacterEF.
            CharacterEffect.SetActive(false);
            
        }

        private void PlayCharacterEF()
        {
            CharacterEffect.SetLayer(0, true);
            // The effect is shown at 1.5 s, hidden at 2.6 s, shown at 3.4 s and hidden at 4.5 s.
            // SetLink ties the sequence's life to CharacterEffect.
            DOTween.Sequence()
                .AppendInterval(1.5f)
                .AppendCallback(() => { CharacterEffect.SetActive(true); })
                .AppendInterval(1.1f)
                .AppendCallback(() => { CharacterEffect.SetActive(false); })
                .AppendInterval(0.8f)
                .AppendCallback(() => { CharacterEffect.SetActive(true); })
                .AppendInterval(1.1f)
                .AppendCallback(() => { CharacterEffect.SetActive(false); }).SetLink(CharacterEffect);
           
            
        }

        /// <summary>
        /// 显示火车轨道某个零件
        /// </summary>
        /// <param name="index">索引</param>
        public void ShowRailItemPart(int index)
        {
            // Pop-in: the part starts at 1.1 scale and settles to 1 over 0.2 s with a back ease.
            _railItems[index].transform.localScale = Vector3.one * 1.1f;
            _railItems[index].transform.DOScale(1f, 0.2f).SetEase(Ease.InBack)
                .SetLink(_railItems[index]);
            // The part is activated after its scale is set, so its first visible frame is already
            // enlarged.
            _railItems[index].SetActive(true);
            EffectPlayer.Play($"轨道零件拼接特效_{index}");
            // Called for its side effect of playing the voice line for this index.
            GetVoiceLength(index);
            PlayPutSound(index);

            // Index 3 is the fourth and last part, so the character effect blinks only once the
            // rail is complete.
            if (index >= 3)
            {
                PlayCharacterEF();
            }
        }

        /// <summary>
        /// Indexes outside 0 to 3 play no sound.
        /// </summary>
        private void PlayPutSound(int index)
        {
            switch (index)
            {
                case 0:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04016.ogg",false);
                    break;
                case 1:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04017.ogg",false);
                    break;
                case 2:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04018.ogg",false);
                    break;
                case 3:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04019.ogg",false);
                    break;
            }
        }

        /// <summary>
        /// Indexes 0 to 2 each play their own voice clip. Any other index, including 3, plays one
        /// shared clip. The result is the played clip's length.
        /// </summary>
        private float GetVoiceLength(int index)
        {
            switch (index)
            {
                case 0:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04021.ogg", false).Length;
                case 1:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04022.ogg", false).Length;
                case 2:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04023.ogg", false).Length;
            }

            return Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04053.ogg", false).Length;
        }

        /// <summary>
        /// Returns a screen-space point from the scene camera. The mediator converts it back to
        /// world space with the UI camera.
        /// </summary>
        public Vector3 RailItemScreenPos(int index)
        {
            return _mainCamera.WorldToScreenPoint(_railItems[index].transform.position);
        }

        public void ShowCompleteEffect()
        {
            Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04007.ogg", false);
            EffectPlayer.Play("轨道展示特效");
        }

        protected override void CommonFinish()
        {
            // Closes the window before the base finish, so the window does not outlive the game.
            if (AppCore.UI.Exists(UIs.WndAssembleRail))
            {
                AppCore.UI.Close(UIs.WndAssembleRail);
            }

            base.CommonFinish();
        }

        protected override void OnDispose()
        {
            // Also checks that AppCore.UI is not null, since disposal can run when the UI service
            // is unavailable.
            if (AppCore.UI != null && AppCore.UI.Exists(UIs.WndAssembleRail))
            {
                AppCore.UI.Close(UIs.WndAssembleRail);
            }
            base.OnDispose();
        }

        protected AssembleRailGameWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both paths are resolved under this widget's own transform.
            Rails = BaseView.FindObject("GameMgr/火车轨道", transform);
            CharacterEffect = BaseView.FindObject("GameMgr/CharacterEffect", transform);
        }
    }
}
