/*
 * Runs a five-card writing mini-game on a magic circle and then a finale that reveals the
 * character. Init builds the character effect, sets up the five cards and, after an opening voice
 * line, darkens the scene and sends the first card to the screen centre. Each card reports a
 * correct write through CheckGameState, which either sends the next card after one second or, on
 * the fifth, plays the timed finale ending in GameFinish and the finish callback. Initialize must
 * run before Init so that _cards exists, and SetCharacter must come before Init.
 */
using System;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;
using XPI;
using static XPI.Aud;
using Babybus.Evo.ScreenAdapter;
using Object = UnityEngine.Object;
using static XPI.Res;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5199
{
    public class Interaction0X5199Widget : InteractionBaseWidget
    {
        #region Private property

        /// <summary>
        /// Killed in OnDispose and GameFinish; it is created in Init, so calling GameFinish before
        /// Init would fail on a null list.
        /// </summary>
        private List<Tween> _tweenList;
        private System.Action _finishCallBack;
        private CardController038[] _cards;
        /// <summary>
        /// Count of cards written correctly. It also serves as the index of the next card to
        /// present, so it runs from 0 to 5.
        /// </summary>
        private int _writeFinishNum;
        private Camera _cam;
        /// <summary>
        /// Kept so that OnDispose can stop the finale sound if the widget is torn down while the
        /// sound still plays.
        /// </summary>
        private IAudioPlaybackInfo _changeSoundInfo;

        /// <summary>
        /// Duration in seconds passed with the camera move notification in the finale.
        /// </summary>
        private float _camMoveTime = 1f;

        #endregion

        #region Public Property

        public GameObject MagicController { get; private set; }

        public GameObject Wricards0 { get; private set; }

        public GameObject Wricards1 { get; private set; }

        public GameObject Wricards2 { get; private set; }

        public GameObject Wricards3 { get; private set; }

        public GameObject Wricards4 { get; private set; }

        public GameObject CardDisEffect { get; private set; }

        public GameObject MagicShowEffect { get; private set; }

        public GameObject CameraPoint { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }

        public GameObject CardTargetTrans { get; private set; }

        public GameObject Sprite { get; private set; }

        public GameObject CharWriteEffect { get; private set; }

        public GameObject SpriteShowEffect { get; private set; }

        public GameObject OutCameraPoint { get; private set; }

        public GameObject DarkEffect { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public const string AB = null;

        #endregion

        protected Interaction0X5199Widget(Transform transform) : base(transform) { }

        #region override method

        protected override void InitFinder()
        {
            base.InitFinder();
            MagicController = BaseView.FindObject("PageItems/法阵", transform);
            Wricards0 = BaseView.FindObject("PageItems/法阵/卡牌", transform);
            Wricards1 = BaseView.FindObject("PageItems/法阵/卡牌 (1)", transform);
            Wricards2 = BaseView.FindObject("PageItems/法阵/卡牌 (2)", transform);
            Wricards3 = BaseView.FindObject("PageItems/法阵/卡牌 (3)", transform);
            Wricards4 = BaseView.FindObject("PageItems/法阵/卡牌 (4)", transform);
            CardDisEffect = BaseView.FindObject("PageItems/法阵/卡牌消失效果", transform);
            MagicShowEffect = BaseView.FindObject("PageItems/法阵/魔法阵发光效果", transform);

            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            CardTargetTrans = BaseView.FindObject("写_小游戏/目标位置", transform);
            Sprite = BaseView.FindObject("写_小游戏/呼啦", transform);
            CharWriteEffect = BaseView.FindObject("写_小游戏/呼啦/汉字写特效", transform);
            OutCameraPoint = BaseView.FindObject("OutCameraPoint", transform);
            DarkEffect = BaseView.FindObject("场景压暗", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform);
        }
        protected override void Initialize()
        {
            base.Initialize();
            // The array order fixes each card's index: card i gets i in Init, and CheckGameState
            // presents the cards in this order.
            _cards = new CardController038[5]
                {
                    AddWidget<CardController038>(Wricards0.transform),
                    AddWidget<CardController038>(Wricards1.transform),
                    AddWidget<CardController038>(Wricards2.transform),
                    AddWidget<CardController038>(Wricards3.transform),
                    AddWidget<CardController038>(Wricards4.transform)
                };
        }

        private string _character;

        public void SetCharacter(string character)
        {
            _character = character;
        }

        public override void Init(System.Action finishCallBack)
        {
            // Reads _character, so SetCharacter has to be called first or the effect is built from
            // null.
            LoadCharacterEffect(_character);
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _tweenList = new List<Tween>();
            _finishCallBack = finishCallBack;
            for (int i = 0; i < _cards.Length; i++)
            {
                // Each card gets its index, the magic circle as a reference transform, and
                // CheckGameState as the callback it raises on a correct write.
                _cards[i].Init(i,MagicController.transform,CheckGameState);
            }

            GamePause();
            var clip = Audio.Voice.Play("z_0x5199.seg/audio/voice/vxzxie001.ogg", false);
            // Waits for the opening voice plus 0.3 s before the scene changes, so the voice is not
            // talked over.
            ChineseCharacterUtility.Invoke(RefSObject, clip.Length + 0.3f, () =>
            {
                // Parenting the dark overlay to the camera keeps it covering the view as the
                // camera moves. It sits 10 units ahead, turned 180 degrees to face the lens and
                // scaled by 8.9 to fill the frame, then fades in over 0.5 s.
                DarkEffect.transform.SetParent(_cam.transform);
                DarkEffect.transform.localScale = Vector3.one * 8.9f;
                DarkEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
                DarkEffect.transform.localPosition = new Vector3(0, 0, 10);
                DarkEffect.GetComponent<MeshRenderer>().materials[0].DOFade(1, 0.5f).SetEase(Ease.Linear).SetLink(DarkEffect);
                EffectManager.ShowHolders("魔法阵发光效果", MagicShowEffect);
                MagicShowEffect.SetActive(true);
                // _writeFinishNum is still 0 here, so card 0 is presented first.
                _cards[_writeFinishNum].MoveToScreenCenter(CardTargetTrans.transform);
                Audio.Voice.Play("z_0x5199.seg/audio/voice/vxzxie004.ogg", false);
            });
        }

        void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            // Waits on the load result, so the prefab is ready before instantiation continues.
            var prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            var t= Object.Instantiate(prefab, CharacterEffect.transform);
            var widget= AddWidget<CharacterEffectWidget>(t.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.叠字);
            widget.SetFaceColor(ColorType.粉色);
            widget.SetOutLineColor(Color.white);
            // Created hidden under CharacterEffect. The instance is handed out by notification so
            // that listeners can show it later.
            t.SetActive(false);
            // Layer 5 is Unity's built-in UI layer.
            ChineseCharacterUtility.ChangeLayer(t.transform, 5);
            AppCore.Facade.SendNotification("interaction_0x5199_send_character_effect", t);
        }

        //给卡牌发送信号归位
        public void CardMoveBack(int num)
        {
            // Public entry that returns card num to its place. No bounds check, so num must be 0
            // to 4.
            _cards[num].MoveBack();
        }

        /// <summary>
        /// Callback a card raises on a correct write. The fifth call starts the finale; earlier
        /// calls present the next card.
        /// </summary>
        private void CheckGameState()
        {
            //计算写对数量
            _writeFinishNum++;
            if (_writeFinishNum == 5)
            {
                for (int i = 0; i < _cards.Length; i++)
                {
                    _cards[i].ShowDis();
                }

                // Handle kept so that OnDispose can stop this sound early.
                _changeSoundInfo = Audio.Sound.Play("z_0x5199.seg/audio/sound/sfxcgxzxie14403.ogg", false);
                // Finale timings count from the fifth write: card vanish effect at 1 s, transform
                // at 1.5 s, pronunciation at 1.5 + 6.5 = 8 s, sprite shrink at 1.5 + 7.5 = 9 s,
                // done at about 9.3 s.
                ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                {
                    EffectManager.ShowHolders("卡牌消失效果", CardDisEffect);
                    CardDisEffect.SetActive(true);
                });
                ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
                {
                    EffectManager.ShowHolders("通用变身效果", MagicController);
                    EffectManager.ShowHolders("汉字写特效", CharWriteEffect);
                    CharWriteEffect.SetActive(true);
                    Sprite.SetActive(true);
                    EffectManager.ShowHolders("魔法棒拖尾效果", Sprite);                   
                    Audio.Voice.Play("z_0x5199.seg/audio/voice/vxzxie002.ogg", false);
                    //发送信号，镜头切换
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", OutCameraPoint.transform,_camMoveTime);

                    //汉字发音
                    ChineseCharacterUtility.Invoke(RefSObject, 6.5f, () =>
                    {
                        //发送信号，播放汉字发音
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    });

                    ChineseCharacterUtility.Invoke(RefSObject, 7.5f, () =>
                    {
                        Sprite.transform.DOScale(0, 0.3f)
                           .SetLink(Sprite.gameObject).OnComplete(() =>
                           {
                               Sprite.SetActive(false);
                               // GameFinish runs only after the sprite has shrunk to zero and been
                               // hidden.
                               GameFinish();
                           });
                    });
                });
            }
            else
            {
                // For counts 1 to 4 this moves on to the next card.
                ContinueGame();
            }
        }

        void GamePause()
        {
        }

        void ContinueGame()
        {
            ChineseCharacterUtility.Invoke(RefSObject, 1f,
                () =>
                {
                    GamePause();
                    // After the increment, _writeFinishNum names the next card. For example, after
                    // the first write it is 1, so card 1 goes to the centre.
                    _cards[_writeFinishNum].MoveToScreenCenter(CardTargetTrans.transform);
                });
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stopping without fade keeps the finale sound from outliving the widget.
            if (_changeSoundInfo != null && _changeSoundInfo.IsPlaying)
            {
                _changeSoundInfo.Stop(false, true);
            }

            // If the widget's object is already gone, the tween and overlay cleanup below is
            // skipped.
            if (gameObject == null)
            {
                return;
            }
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i].Kill();
                }
            }
            // DarkEffect was moved under the camera in Init, so it is no longer destroyed with
            // this widget's hierarchy and has to be destroyed here.
            DarkEffect.DestroySelf();
        }

        #endregion

        public void GameFinish()
        {
            for (int i = 0; i < _tweenList.Count; i++)
            {
                _tweenList[i].Kill();
            }

            // The notification fires at once, and the finish callback follows 0.5 s later so the
            // finish effect can start first. This Invoke overload takes the delay after the
            // action.
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _finishCallBack?.Invoke();
            }, 0.5f);
        }

    }
}
