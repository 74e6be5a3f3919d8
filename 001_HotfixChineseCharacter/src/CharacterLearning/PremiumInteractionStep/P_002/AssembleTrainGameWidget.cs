/*
 * Runs a train-assembling game in the 3D scene. When the game starts, it moves the scene camera to
 * CameraPoint and loads a shared character-effect prefab without waiting for it. It then builds
 * one hidden character effect per character of "一二三四" and opens the WndAssembleTrain window,
 * passing this widget in. ShowCarriagePart, ShowWheelPart and ShowCharacterEffect take an index
 * from 0 to 3. That index selects the same-numbered child under Carriages, Wheels and
 * CharacterEffects, so those child orders must line up. FinishGame puts the layers back to Default
 * and finishes after two 2-second pauses. CommonFinish and OnDispose both close the window if it
 * is still open.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 升级版交互游戏
    /// </summary>
    public class AssembleTrainGameWidget : InteractionPremiumBaseWidget
    {
        private Camera _mainCamera;

        public const string AB = "p_002_game.seg/prefab/assembletraingame.prefab";

        /// <summary>
        /// 火车
        /// </summary>
        public GameObject Train { get; private set; }

        /// <summary>
        /// 车轮
        /// </summary>
        public GameObject Wheels { get; private set; }

        /// <summary>
        /// 车厢
        /// </summary>
        public GameObject Carriages { get; private set; }

        /// <summary>
        /// 字词特效
        /// </summary>
        public GameObject CharacterEffects { get; private set; }

        public TrainPartType ShowType { get; set; }

        protected AssembleTrainGameWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are relative to this widget's transform; Wheels and Carriages sit under the train
        /// object, so all three parts move with it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Train = BaseView.FindObject("GameMgr/火车", transform);
            Wheels = BaseView.FindObject("GameMgr/火车/Wheels", transform);
            Carriages = BaseView.FindObject("GameMgr/火车/Carriages", transform);
            CharacterEffects = BaseView.FindObject("GameMgr/CharacterEffects", transform);
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            // The camera is fetched from the proxy before the notification that moves the scene
            // camera to CameraPoint.
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", new object[] { CameraPoint });
            // Not awaited, so this method returns before the effects exist and before the window
            // is shown.
            LoadUI().Forget();
        }

        /// <summary>
        /// The i-th character goes under the i-th child of CharacterEffects, so there must be at
        /// least as many children as characters or GetChild throws; "一二三四" uses children 0–3.
        /// </summary>
        private void LoadCharacterEffect(string words, GameObject prefab)
        {
            char[] wordsArr = words.ToCharArray();
            for (int i = 0; i < wordsArr.Length; i++)
            {
                GenerateCharacterEffect(prefab, wordsArr[i].ToString(), CharacterEffects.transform.GetChild(i));
            }
        }

        void GenerateCharacterEffect(GameObject prefab, string character, Transform parent)
        {
            // Each copy is wrapped in a CharacterEffectWidget registered on this widget and styled
            // as 叠字 with a purple face (166,100,255) and a white outline.
            var characterEffectGo = Object.Instantiate(prefab, parent.transform);
            CharacterEffectWidget widget = AddWidget<CharacterEffectWidget>(characterEffectGo.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.叠字);
            widget.SetFaceColor(new Color(166 / 255f, 100 / 255f, 255 / 255f, 1));
            widget.SetFaceDilate(1);
            widget.SetFaceSoftness(0);
            widget.SetFaceThickness(1);
            widget.SetOutLineColor(Color.white);
            // Layer 13 is also the layer later given to shown carriages.
            ChineseCharacterUtility.ChangeLayer(characterEffectGo.transform, 13);
            // The holder is hidden so the character stays invisible until ShowCharacterEffect
            // activates it.
            parent.gameObject.SetActive(false);
        }

        private async UniTaskVoid LoadUI()
        {
            // The load is tied to Token, and the widget may be disposed during the await, hence
            // the check before building anything.
            GameObject prefab = (await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token)).Result;
            if (IsDisposed) { return; }

            // Effects are built before the window opens, so the window's first calls by index find
            // them in place.
            LoadCharacterEffect("一二三四", prefab);
            var result = AppCore.UI.ShowAsync(UIs.WndAssembleTrain, this);
            await result;
        }
        #region 组装火车

        /// <summary>
        /// 从串车区移动车厢到对应位置。车厢只有4节，对应索引0-3
        /// </summary>
        /// <param name="index">车厢索引</param>
        public void ShowCarriagePart(int index)
        {
            // Index picks the carriage child, the effect name (index 2 gives "车厢生成特效03"), the
            // sound and the character; an index past the child count makes GetChild throw.
            Transform trainTf = Carriages.transform.GetChild(index);
            trainTf.gameObject.SetActive(true);
            EffectPlayer.Play($"车厢生成特效0{index + 1}");
            PlayPutCarriageSound(index);
            ShowCharacterEffect(index);
            // Only after the fourth carriage does the whole Carriages hierarchy move to layer 13.
            if (index == 3)
            {
                ChineseCharacterUtility.ChangeLayer(Carriages.transform, 13);
            }

            // Squash-and-stretch pop: 0.1 s to (0.9,1.25,1), then 0.2 s back to 1 with an OutBack
            // overshoot. The sequence is kept after it ends and dies with the carriage object.
            Sequence sequencePopOut = DOTween.Sequence();
            sequencePopOut.Append(trainTf.DOScale(new Vector3(0.9f, 1.25f, 1), 0.1f).SetEase(Ease.OutQuad))
                .Append(trainTf.DOScale(1, 0.2f).SetEase(Ease.OutBack))
                .SetAutoKill(false)
                .SetLink(trainTf.gameObject);
        }

        private void PlayPutCarriageSound(int index)
        {
            // Indices 0 and 2 share one clip and 1 and 3 share the other, each set to volume 0.8
            // once playing; other indices play nothing.
            switch (index)
            {
                case 0:
                case 2:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04013.ogg");
                    Audio.Sound.GetInfo("p_002_game.seg/audio/sound/sfxhzjq04013.ogg").Volume = 0.8f;
                    break;
                case 1:
                case 3:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04014.ogg");
                    Audio.Sound.GetInfo("p_002_game.seg/audio/sound/sfxhzjq04014.ogg").Volume = 0.8f;
                    break;
            }
        }

        /// <summary>
        /// 显示字词
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isInLastPos">是否置于最后一个车厢位置</param>
        public void ShowCharacterEffect(int index, bool isInLastPos = false)
        {
            // With isInLastPos the effect is moved and scaled ×2. Otherwise only index 3 is reset
            // to its usual spot at scale 1, and other indices keep their layout.
            if (isInLastPos)
            {
                CharacterEffects.transform.GetChild(index).transform.localPosition = new Vector3(0.22f, -3f, -8);
                CharacterEffects.transform.GetChild(index).transform.localScale = new Vector3(2f, 2f, 2f);
            }
            else if (index == 3)
            {
                CharacterEffects.transform.GetChild(index).transform.localPosition = new Vector3(3.15f, -0.215f, -7.9f);
                CharacterEffects.transform.GetChild(index).transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // Turning the child off and on again makes OnEnable-driven effects run again even when
            // it was already active.
            CharacterEffects.transform.GetChild(index).gameObject.SetActive(false);
            CharacterEffects.transform.GetChild(index).gameObject.SetActive(true);
        }

        /// <summary>
        /// 移动车轮到车厢上
        /// </summary>
        /// <param name="index"></param>
        public void ShowWheelPart(int index)
        {
            // The matching carriage joins layer 13 as its wheel appears, before the carriage set
            // reaches index 3.
            ChineseCharacterUtility.ChangeLayer(Carriages.transform.GetChild(index), 13);
            Wheels.transform.GetChild(index).gameObject.SetActive(true);
            EffectPlayer.Play($"车轮生成特效0{index + 1}");
            PlayPutWheelSound(index);
            ShowCharacterEffect(index);
            Transform wheelTf = Wheels.transform.GetChild(index);
            wheelTf.gameObject.SetActive(true);
            // Same pop as the carriages, with a stronger stretch to (0.85,1.35,1.1).
            Sequence sequencePopOut = DOTween.Sequence();
            sequencePopOut.Append(wheelTf.DOScale(new Vector3(0.85f, 1.35f, 1.1f), 0.1f).SetEase(Ease.OutQuad))
                .Append(wheelTf.DOScale(1, 0.2f).SetEase(Ease.OutBack))
                .SetAutoKill(false)
                .SetLink(wheelTf.gameObject);
        }

        public float GetVoiceLength(int index = 4)
        {
            // Plays the voice clip as a side effect and returns its Length. Indices 0–2 have their
            // own clips; any other index, including the default 4, uses the final clip.
            switch (index)
            {
                case 0:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04021.ogg").Length;
                case 1:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04022.ogg").Length;
                case 2:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04023.ogg").Length;
                default:
                    return Audio.Voice.Play("p_002.seg/audio/voice/vhzjq04061.ogg").Length;
            }
        }

        private void PlayPutWheelSound(int index)
        {
            // Each of the four wheels has its own clip; other indices are silent.
            switch (index)
            {
                case 0:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04016.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04017.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04018.ogg");
                    break;
                case 3:
                    Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04019.ogg");
                    break;
            }
        }

        #endregion

        public async UniTaskVoid FinishGame()
        {
            // Two seconds pass before the layers reset, and two more before Finish.
            await UniTask.DelaySeconds(2f);
            ChineseCharacterUtility.ChangeLayer(Carriages.transform, ChineseCharacterLayerType.Default);
            ChineseCharacterUtility.ChangeLayer(Wheels.transform, ChineseCharacterLayerType.Default);
            await UniTask.DelaySeconds(2f);
            if (IsDisposed) { return; }
            Finish();
        }

        protected override void CommonFinish()
        {
            if (AppCore.UI.Exists(UIs.WndAssembleTrain))
            {
                AppCore.UI.Close(UIs.WndAssembleTrain);
            }

            base.CommonFinish();
        }

        protected override void OnDispose()
        {
            // Unlike CommonFinish, this also checks that AppCore.UI exists before closing the
            // window.
            if (AppCore.UI != null && AppCore.UI.Exists(UIs.WndAssembleTrain))
            {
                AppCore.UI.Close(UIs.WndAssembleTrain);
            }

            base.OnDispose();
        }
    }
}
