using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    /// <summary>
    /// The dye part of the step: the child taps one of the dye pots, the cloth takes that pot's
    /// cloth texture, and the step ends. On TV the pots are added to the remote navigation.
    /// </summary>
    public class DyeStep : BaseWidgetWithSObject
    {
        public Transform[] DyePots { get; private set; }

        public SkinnedMeshRenderer ClothRenderer { get; private set; }

        private static readonly string[] ClothTextures =
        {
            "z_0x5e03.seg/texture/clothtex01.jpg",
            "z_0x5e03.seg/texture/clothtex02.jpg",
            "z_0x5e03.seg/texture/clothtex03.jpg",
        };

        private Action _dyeFinish;
        private GameObject _characterEffect;
        private List<ITimeHandler> _hintTimer;
        private bool _isTv;
        private bool _isDyed;

        protected DyeStep(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Transform pots = BaseView.FindObject("染缸", transform).transform;
            // One pot per cloth texture; pot i dyes the cloth with ClothTextures[i].
            DyePots = new Transform[Mathf.Min(pots.childCount, ClothTextures.Length)];
            for (int i = 0; i < DyePots.Length; i++)
            {
                DyePots[i] = pots.GetChild(i);
            }
            ClothRenderer = BaseView.FindObject("布/汉字新字教学@针线布_NOani_0/布01", transform.parent).GetComponent<SkinnedMeshRenderer>();
        }

        public void Init(GameObject characterEffect, Action dyeFinish)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _characterEffect = characterEffect;
            _dyeFinish = dyeFinish;
            _isDyed = false;
        }

        public void StartInteraction()
        {
            for (int i = 0; i < DyePots.Length; i++)
            {
                int index = i;
                DyePots[i].gameObject.OnClick(() => OnClickPot(index));
            }
            if (_isTv)
            {
                BindTvButton();
            }
            Hint();
            // The prompt and the tap guide come back every 5 s until a pot is tapped.
            _hintTimer = ChineseCharacterUtility.InvokeRepeating(RefSObject, Hint, 5f, 5f);
        }

        private void Hint()
        {
            Audio.Voice.Play("z_0x5e03.seg/audio/voice/vxzbu003.ogg");
            if (!_isTv && DyePots.Length > 0)
            {
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, DyePots[0].position);
            }
        }

        private async void OnClickPot(int index)
        {
            // Only the first tap dyes the cloth; later taps are ignored.
            if (_isDyed)
            {
                return;
            }
            _isDyed = true;
            ChineseCharacterUtility.CancelInvokeRepeating(_hintTimer);
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            UnBindTvButton();
            Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzbu07103.ogg");

            var res = await AppCore.Res.LoadAsync<Texture2D>(ClothTextures[index], Token);
            if (IsDisposed)
            {
                return;
            }
            if (res != null && res.Result != null)
            {
                ClothRenderer.materials[0].mainTexture = res.Result;
            }

            _characterEffect.transform.position = ClothRenderer.transform.position + new Vector3(0, 0.1f, 0);
            _characterEffect.SetActive(false);
            // Switching the effect off and on again restarts its playback.
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _characterEffect.SetActive(false);
                _dyeFinish?.Invoke();
            }, 1f);
        }

        private void BindTvButton()
        {
            for (int i = 0; i < DyePots.Length; i++)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, DyePots[i].gameObject);
            }
            if (DyePots.Length > 0)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, DyePots[0].gameObject);
            }
        }

        private void UnBindTvButton()
        {
            if (!_isTv || DyePots == null)
            {
                return;
            }
            for (int i = DyePots.Length - 1; i >= 0; i--)
            {
                if (null != DyePots[i])
                {
                    AppCore.Facade?.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, DyePots[i].gameObject);
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelInvokeRepeating(_hintTimer);
            // Also unbinds here, in case the lesson is torn down before a pot is tapped.
            if (!_isDyed)
            {
                UnBindTvButton();
            }
        }
    }
}
