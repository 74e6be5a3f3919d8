/*
 * Runs a drag-the-cake mini game. Each child of the cake node becomes a draggable widget, and each
 * child of the roles node becomes a character that can be fed. The cake and character widgets call
 * back into this widget to play the numbered voice, pop up the matching character text and count
 * finished feedings. After three feedings it plays a closing sequence and calls Finish. While the
 * player is idle, a repeating voice tip and a drag guide from a random free cake to a random
 * hungry character run on timers, which are cancelled again whenever a new tip starts, the game
 * ends or the widget is disposed.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class EatCakeGameWidget: InteractionPremiumBaseWidget
    {
        #region AutoCreateCode
        public Transform Cake { get; private set; }
        public Transform Roles { get; private set; }
        public Transform WordByDb { get; private set; }
        public Transform WordByFf { get; private set; }
        public Transform WordByXdd { get; private set; }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cake = BaseView.FindObject("GameMgr/豪华蛋糕", transform).transform;
            Roles = BaseView.FindObject("GameMgr/角色", transform).transform;
            WordByDb = BaseView.FindObject("GameMgr/三字显示_多宝", transform).transform;
            WordByFf = BaseView.FindObject("GameMgr/三字显示_腓腓", transform).transform;
            WordByXdd = BaseView.FindObject("GameMgr/三字显示_小滴答", transform).transform;
        }
        #endregion

        /// <summary>
        /// Counts CheckFinish calls; the third call starts FinishGame.
        /// </summary>
        private int _finishTimes = 0;
        private List<CakeMoveWidget> _moves = new List<CakeMoveWidget>();
        private List<CharacterWidget> _characters = new List<CharacterWidget>();
        /// <summary>
        /// Timer handles for the repeating tip voice and the one-shot drag guide. CancelGestureTip
        /// needs both of them to stop the tips.
        /// </summary>
        private List<ITimeHandler> _audioTipITHandler = new List<ITimeHandler>();
        private ITimeHandler _tipInvoke;
        /// <summary>
        /// Shared by PlayTipVoice and CancelGestureTip, so the voice that is started is the same
        /// one that gets stopped.
        /// </summary>
        private string _tipAudioName = "p_002_game.seg/audio/voice/vhzjq04052.ogg";
        private bool _isFirstGuide = false;
        
        /// <summary>
        /// Incremented by PlayEatTimesVoice. It selects both the voice file and the index into
        /// _showCharacters, and at 3 it blocks further gesture tips.
        /// </summary>
        private int _eatTimes = 0;
        private List<string> _showCharacters;
        private PremiumInteractionStepProxy _stepProxy;
        
        public int failTimes = 0;
        
        public const string AB = "p_002_game.seg/prefab/eatcakegame.prefab";
        
        /// <summary>
        /// Set from outside this widget. While it is true, StartGestureTip schedules nothing.
        /// </summary>
        public bool isMoveCake = false;
        
        protected EatCakeGameWidget(Transform transform) : base(transform) {}

        protected override void Init()
        {
            base.Init();
            InitializationNode();
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
        }

        /// <summary>
        /// 初始化节点
        /// </summary>
        private void InitializationNode()
        {
            for (int i = 0; i < Roles.childCount; i++)
            {
                // Every child of Roles gets a CharacterWidget. The list order follows the
                // hierarchy order until StartMoveGuide shuffles it.
                var character = AddWidget<CharacterWidget>(Roles.GetChild(i));
                character.InitData(this,EffectPlayer);
                _characters.Add(character);
            }

            for (int i = 0; i < _characters.Count; i++)
            {
                // Matches the character to its text node by the GameObject name. A child whose
                // name is not one of the three listed gets no text node.
                switch (_characters[i].transform.name)
                {
                    case "腓腓":
                        _characters[i].SetWord(WordByFf);
                        break;
                    
                    case "多宝":
                        _characters[i].SetWord(WordByDb);
                        break;
                    
                    case "小滴答":
                        _characters[i].SetWord(WordByXdd);
                        break;
                }
            }

            for (int i = 0; i < Cake.childCount; i++)
            {
                var character = AddWidget<CakeMoveWidget>(Cake.GetChild(i));
                var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
                // Each cake gets the scene camera, the shared character list and this widget, so
                // it can resolve drags against the characters and report back here.
                character.InitData(sceneCameraProxy.SceneCamera,_characters,this);
                _moves.Add(character);
            }

            // Indexed by _eatTimes - 1, so the first feeding shows "一" and the third shows "三".
            _showCharacters = new List<string>(){"一", "二", "三"};
        }

        /// <summary>
        /// 交互开始
        /// </summary>
        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            
            // Moves the camera, updates the fade state and enables the prop camera before the game
            // starts. StartGame then waits 0.4 s before enabling touch.
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point",CameraPoint);
            
            AppCore.Facade.SendNotification("commoncmds_fade_with_to_change_state", false);
            
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            
            StartGame().Forget();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private async UniTaskVoid StartGame()
        {
            await UniTask.DelaySeconds(0.4f, cancellationToken: Token);
            // Disposal during the delay stops the game here, so touch is not enabled on destroyed
            // widgets.
            if (IsDisposed) return;
            
            foreach (var move in _moves)
            {
                move.EnableTouch(true);
            }

            // A start time of 0 fires the first tip voice and the first drag guide at once,
            // instead of after the default 5 s.
            StartGestureTip(0f);
        }

        /// <summary>
        /// 检查是否完成
        /// </summary>
        public void CheckFinish()
        {
            _finishTimes++;
            // The game ends once three feedings have reported completion.
            if (_finishTimes >= 3)
            {
                FinishGame().Forget();
            }
        }

        public void PlayEatTimesVoice()
        {
            _eatTimes ++;
            // The counter is appended to the file stem. For example, the third feeding plays
            // ".../vhzjq04023.ogg".
            string voiceName = "p_002.seg/audio/voice/vhzjq0402" + _eatTimes + ".ogg";
            Audio.Voice.Play(voiceName);
        }

        /// <summary>
        /// 显示三字字体
        /// </summary>
        /// <param name="word"></param>
        /// <param name="showPos"></param>
        /// <param name="rotate"></param>
        public void ShowThreeCharacter(Transform word,Vector3 showPos, Vector3 rotate)
        {
            // Reads _showCharacters[_eatTimes - 1], so it needs at least one PlayEatTimesVoice
            // call first; with _eatTimes at 0 the index is -1.
            word.localPosition = showPos;
            word.localEulerAngles = rotate;
            // Starting from scale zero makes the first tween step grow the text into view.
            word.transform.localScale = Vector3.zero;
            word.gameObject.SetActive(true);
            var character = word.Find("Word/字").GetComponent<TMPro.TextMeshPro>();
            character.text = _showCharacters[_eatTimes - 1];
            // Accessing fontMaterial gives this text its own material instance, so the white face
            // and outline do not change other texts that share the font material.
            character.fontMaterial.SetFloat(TMPro.ShaderUtilities.ID_FaceDilate, 1f);
            character.fontMaterial.SetFloat(TMPro.ShaderUtilities.ID_OutlineWidth, 1f);
            character.fontMaterial.SetColor(TMPro.ShaderUtilities.ID_OutlineColor, Color.white);
            character.fontMaterial.SetColor(TMPro.ShaderUtilities.ID_FaceColor, Color.white);
            // Pops the text to 0.8, dips to 0.72 and back to 0.8 at 0.18 s per step, holds for 0.8
            // s and then hides it, about 1.34 s in all. SetLink kills the tween if the text object
            // is destroyed.
            DOTween.Sequence().Append(word.DOScale(0.8f, 0.18f))
                              .Append(word.DOScale(0.72f, 0.18f))
                              .Append(word.DOScale(0.8f, 0.18f))
                              .AppendInterval(0.8f)
                              .AppendCallback(() =>
                              {
                                  word.gameObject.SetActive(false);
                              })
                              .SetLink(word.gameObject);
        }

        /// <summary>
        /// 完成游戏
        /// </summary>
        private async UniTaskVoid FinishGame()
        {
            // Stops the tips before the celebration so no guide or tip voice overlaps it.
            CancelGestureTip();

            foreach (var character in _characters)
            {
                character.PlayerHappyAnim();
            }

            await Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04007.ogg", Token);
            
            // The IsDisposed checks after each await stop the sequence if the widget was torn down
            // while it was waiting.
            await UniTask.DelaySeconds(3f, cancellationToken: Token);
            if (IsDisposed) return;
            await AppCore.UI.ShowAsync(UIs.WndFadeWhiteToChange);
            if (IsDisposed) return;
            // Sets the mask to fully transparent black and fades over 1.5 s. The 1.5 s delay after
            // it matches that fade before Finish is called.
            AppCore.Facade.SendNotification("commoncmds_set_mask_color", new Color(0f,0f,0f,0f));
            AppCore.Facade.SendNotification("commoncmds_fade_with_to_change_state", true, 1.5f);
            await UniTask.DelaySeconds(1.5f,cancellationToken: Token);
            if (IsDisposed) return;
            Finish();
        }

        #region 手势提示

        /// <summary>
        /// 强制完成,用于跳到下一个环节使用
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
            // Closes the fade window that FinishGame may already have opened, so it does not stay
            // on screen after a skip.
            AppCore.UI.Close(UIs.WndFadeWhiteToChange);
        }

        /// <summary>
        /// 开始提示手势引导
        /// </summary>
        /// <param name="startTime"></param>
        public void StartGestureTip(float startTime = 5f, float interval = 7f)
        {
            // Always clears earlier timers first, so repeated calls never stack several tip loops.
            CancelGestureTip();
            if (_eatTimes >= 3 || isMoveCake)
            {
                return;
            }

            // The voice tip repeats every interval seconds after startTime. The drag guide is only
            // scheduled with the start delay.
            _audioTipITHandler = ChineseCharacterUtility.InvokeRepeating(RefSObject,PlayTipVoice,startTime,interval);
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject,StartMoveGuide,startTime);
        }
        
        /// <summary>
        /// 取消提示手势引导
        /// </summary>
        public void CancelGestureTip()
        {
            Audio.Voice.GetInfo(_tipAudioName)?.Stop(false, true);
            // Null-conditional because this also runs from OnDispose.
            AppCore.Facade?.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_audioTipITHandler);
        }

        /// <summary>
        /// 开始移动提示
        /// </summary>
        private void StartMoveGuide()
        {
            // Shuffling picks a random pair each time. It reorders the shared _moves and
            // _characters lists in place.
            _moves.Shuffle();
            CakeMoveWidget cake = null;
            for (int i = 0; i < _moves.Count; i++)
            {
                if (_moves[i].isCanGuide)
                {
                    cake = _moves[i];
                    break;
                }
            }
            
            CharacterWidget chara = null;
            
            _characters.Shuffle();
            for (int i = 0; i < _characters.Count; i++)
            {
                if (!_characters[i].isEat)
                {
                    chara = _characters[i];
                    break;
                }
            }

            // No guide is shown when no cake can guide or every character is already eating.
            if (cake == null || chara == null) return;

            var formPos = cake.transform.position;
            // The guide target is the character's child named by its animName, not the character's
            // root position.
            var toPos = chara.transform.Find(chara.animName).transform.position;

            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", formPos, toPos, 
                false, 1.5f);
        }

        /// <summary>
        /// 播放提示音
        /// </summary>
        private void PlayTipVoice()
        {
            var info = Audio.Voice.GetInfo(_tipAudioName);

            // Skips a tick while the tip voice is still playing, so repeats do not overlap.
            if (info != null && info.IsPlaying)
            {
                return;
            }
            
            Audio.Voice.Play(_tipAudioName);
        }

        protected override void OnDispose()
        {
            CancelGestureTip();
            base.OnDispose();
        }

        #endregion
    }
}
