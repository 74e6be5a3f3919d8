/*
 * Runs one word-card question. It loads a picture and splits the answer into one target slot per
 * character. It fills six option cards with those characters plus shuffled distractor characters.
 * Dropped options are checked against the targets, and correct drops are counted. When every
 * target is filled, effects play. After 3.3s, the icon flies to a given position once the item's
 * name has been read, and then the settlement callback runs. The three callbacks fire in a set
 * order: init-end after setup plus 0.5s, finish when the last target fills, and settlement when
 * the icon arrives.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlQuestionCardTitleWidget:BaseWidget
    {
        private SceneToolType _currentType;
        /// <summary>
        /// The fixed number of option cards. The answer word may not be longer than this, because
        /// each of its characters takes an option slot.
        /// </summary>
        private int _optionLength = 6;
        
        
        /// <summary>
        /// Set to 0 on each init. Incremented only after a successful move completes; reaching
        /// _targets.Length ends the question.
        /// </summary>
        private int _rightCount;

        /// <summary>
        /// The icon ends 50 units above this world position.
        /// </summary>
        private Vector3 _moveTargetPos;
        
        private Action _initEndCallback;
        private Action _finishQuestionCallback;
        private Action _settlementCallback;




        private HlQuestionCardOptionWidget[] _options;
        private HlQuestionCardTitleTargetWidget[] _targets;
        
        private String[] _targetWords;
        private String[] _optionWords;




        protected HlQuestionCardTitleWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Every await is followed by an IsDisposed check, so nothing touches the widget once it is
        /// disposed during a load or the delay.
        /// </summary>
        public async void InitTitleData(SceneToolType type,string spritePath, string targetStr, Vector3 moveTargetPos,Action initEndCallback,Action finishQuestionCallback,Action settlementCallback)
        {
            _currentType = type;
            _rightCount = 0;
            
            _moveTargetPos = moveTargetPos;
            _initEndCallback = initEndCallback;
            _finishQuestionCallback = finishQuestionCallback;
            _settlementCallback = settlementCallback;
            
            await LoadImage(spritePath);
            
            if (IsDisposed)
            {
                return;
            }
            
            GenerateWordData(targetStr);
            
            // The option array always has _optionLength slots, while the target array has one slot
            // per character of targetStr.
            _options = new HlQuestionCardOptionWidget[_optionWords.Length];
            _targets = new HlQuestionCardTitleTargetWidget[_targetWords.Length];

            for (int i = 0; i < _options.Length; i++)
            {
                // Slot paths are 1-based, so i = 0 finds child number 1.
                _options[i] = AddWidget<HlQuestionCardOptionWidget>(BaseView.FindObject($"字卡/字卡{i + 1}", transform).transform);
                _options[i].InitOption(_optionWords[i], OnOptionUpCallback);
                // Passing the index staggers the cards' pop-in in groups of three.
                _options[i].SetShowProgress(i);
            }

            for (int i = 0; i < _targets.Length; i++)
            {
                _targets[i] = AddWidget<HlQuestionCardTitleTargetWidget>(BaseView.FindObject($"词卡/词卡字卡{i + 1}", transform).transform);
                _targets[i].InitTarget(_targetWords[i] );
            }
            
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01245.ogg");
            
             
            SetTitleShowProgress();
            
            // The card is shown only after every option and target has been set up.
            gameObject.SetActive(true);
            await UniTask.DelaySeconds(0.5f);
            if (IsDisposed)
            {
                return;
            }
            _initEndCallback?.Invoke();
        }

        private void SetTitleShowProgress()
        {
            
        }

        /// <summary>
        /// Loads the texture and assigns it to both the card picture and the icon used in MoveIcon.
        /// If the load fails or the widget is disposed, both images stay unchanged.
        /// </summary>
        private async UniTask LoadImage(String spritePath)
        {
            var textureTask = AppCore.Res.LoadAsync<Texture>(spritePath, Token);
            await textureTask;
            
            if (IsDisposed)
            {
                return;
            }
            
            var textureRes = textureTask.Result;
            if (!textureRes.IsLoaded)
            {
                return;
            }
            
            BaseView.FindObject("词卡/底板/图", transform).GetComponent<RawImage>().texture = textureRes.Result;
            BaseView.FindObject("字卡生成模型节点/图", transform).GetComponent<RawImage>().texture = textureRes.Result;
        }
        
        /// <summary>
        /// For example, with a two-character answer: slots 0 and 1 get those characters and
        /// otherLength is 4. Four distractors are then drawn from the shuffled pool. Each draw
        /// skips any string already in an option slot, and the six slots are shuffled at the end.
        /// </summary>
        private void GenerateWordData(string targetStr)
        {
            _optionWords = new string[_optionLength];
            _targetWords = new string[targetStr.Length];
            for (int i = 0; i < _targetWords.Length; i++)
            {
                // Splits per UTF-16 char, so each char becomes one target and one option string.
                _targetWords[i] = targetStr[i].ToString();
                _optionWords[i] = _targetWords[i];
            }
            
            int otherLength = _optionWords.Length - _targetWords.Length;
            
            var proxy = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            
            // 先从已学字库里挑选
            var learnedList = proxy.GetLearnedWordLists();
            
            // 如果长度不够从全量字库选择
            if (learnedList.Count < otherLength + _targetWords.Length)
            {
                var tableDataProxy = AppCore.Facade.GetProxy<TableDataProxy>(nameof(TableDataProxy));
                // When the learned list has fewer than six entries, the full word table is
                // appended. Duplicates this causes are skipped by CheckIsContain.
                learnedList.AddRange(tableDataProxy.GetAllWord());
            }
            
            ChineseCharacterUtility.OutOfOrder(learnedList);

            var index = 0;
            for (int i = 0; i < otherLength; i++)
            {
                // Each pass scans from the front for the first pool entry not already used.
                // RemoveAt then drops the chosen entry so it cannot be picked again.
                index = 0;
                while (CheckIsContain(learnedList[index]))
                {
                    Log.Info(learnedList[index]);
                    index++;
                }
                _optionWords[i + _targetWords.Length] = learnedList[index];
                learnedList.RemoveAt(index);
            }
            
            // Shuffling spreads the answer characters, which were written into the first slots,
            // across all six cards.
            ChineseCharacterUtility.OutOfOrder(_optionWords);
        }

        /// <summary>
        /// Compares against all six slots, including ones not yet filled.
        /// </summary>
        private bool CheckIsContain(string compareStr)
        {
            for (int i = 0; i < _optionWords.Length; i++)
            {
                if (compareStr == _optionWords[i])
                {
                    return true;
                }
            }
            return false;
        }

        private void OnOptionUpCallback(HlQuestionCardOptionWidget optionWidget)
        {
            // Picks the first target whose Word equals the option's Word; -1 means no target
            // matches.
            int targetIndex = -1;
            for (int i = 0; i < _targets.Length; i++)
            {
                if (_targets[i].Word == optionWidget.Word)
                {
                    targetIndex = i;
                    break;
                }
            }
            
            if (targetIndex == -1)
            {
                Log.Info("失败");
                
                optionWidget.PutFail();
            }
            else
            {
                Log.Info("成功");
                
                // Marking the target and counting the success wait until the card has finished
                // flying to the target's position.
                optionWidget.PutSuccess(_targets[targetIndex].transform.position, () =>
                {
                    _targets[targetIndex].SetSuccessState();
                    
                    _rightCount++;
                    // For example, with a three-character answer, the third completed move calls
                    // SuccessFinishCard.
                    if (_rightCount == _targets.Length)
                    {
                        SuccessFinishCard();
                    }
                });
            }
        }
        
        private void SuccessFinishCard()
        {
            Audio.Voice.Play("homeland.seg/audio/voice/vhzty00023.ogg");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01176.ogg");
            
            _finishQuestionCallback?.Invoke();
            
            // Locks every option card so none can be dragged during the finish sequence.
            for (int i = 0; i < _options.Length; i++)
            {
                _options[i].SetIsCanDrag(false);
            }
            
            
            
            // The Animator is enabled only for the finish sequence; MoveIcon turns it off again.
            var animator = gameObject.GetComponent<Animator>();
            animator.enabled = true;
            
            BaseView.FindObject("词卡/词卡变身效果03特效播放/EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>().Play("词卡变身效果03");
            BaseView.FindObject("字卡变身效果特效节点/EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>().Play("词卡变身效果");
            // MoveIcon runs 3.3s later on the current scene's timer.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                MoveIcon();
            }, 3.3f);
        }
        
        private void MoveIcon()
        {
            // The returned seconds delay the icon's flight until the item's name has been spoken.
            var waitTime = ReadSceneToolName();
            
            var animator = gameObject.GetComponent<Animator>();
            animator.enabled = false;
            
            BaseView.FindObject("字卡生成模型节点/EffectPlayer", transform).GetComponent<App.Main.Effects.EffectPlayer>().Play("通用UI拖尾01");

            var iconTransform = BaseView.FindObject("字卡生成模型节点/图", transform).transform;
            // Scale and move share the same delay and duration; the settlement callback runs when
            // the move ends.
            iconTransform.DOScale(0.7f, 0.3f).SetDelay(waitTime).SetLink(iconTransform.gameObject);
            iconTransform.DOMove(_moveTargetPos+Vector3.up*50, 0.3f).SetDelay(waitTime).SetLink(iconTransform.gameObject).OnComplete(() =>
            {
                _settlementCallback?.Invoke();
            });
        }

        /// <summary>
        /// Returns a wait in seconds. For the first case, it plays a clip and returns that clip's
        /// length. Every other case returns what ReadToolName gives for that item's name and
        /// building. The default branch covers all types not listed above.
        /// </summary>
        private float ReadSceneToolName()
        {
            HomelandProxy homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>(nameof(HomelandProxy));
            switch (_currentType)
            {
                case SceneToolType.字卡道具_菠萝:
                    var audioClip = Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01237.ogg");
                    return audioClip.Length;
                case SceneToolType.字卡道具_哈密瓜:
                    return homelandProxy.ReadToolName(FridgeFoodType.厨房_冰箱_哈密瓜.ToString(),HlBuildingType.精灵之家,false);
                case SceneToolType.字卡道具_鱼:
                    return homelandProxy.ReadToolName(FridgeFoodType.厨房_冰箱_鱼.ToString(),HlBuildingType.精灵之家,false);
                case SceneToolType.字卡道具_芝士:
                    return homelandProxy.ReadToolName(FridgeFoodType.厨房_冰箱_芝士.ToString(),HlBuildingType.精灵之家,false);
                case SceneToolType.字卡道具_虾:
                    return homelandProxy.ReadToolName(FridgeFoodType.厨房_冰箱_虾.ToString(),HlBuildingType.精灵之家,false);
                case SceneToolType.字卡道具_玉米串:
                    return homelandProxy.ReadToolName(BbqType.公园_烧烤区_玉米串.ToString(),HlBuildingType.公园,false);
                case SceneToolType.字卡道具_牛肉串:
                    return homelandProxy.ReadToolName(BbqType.公园_烧烤区_牛肉串.ToString(),HlBuildingType.公园,false);
                case SceneToolType.字卡道具_土豆串:
                    return homelandProxy.ReadToolName(BbqType.公园_烧烤区_土豆串.ToString(),HlBuildingType.公园,false);
                case SceneToolType.字卡道具_鸡翅串:
                    return homelandProxy.ReadToolName(BbqType.公园_烧烤区_鸡翅串.ToString(),HlBuildingType.公园,false);
                default:
                    return homelandProxy.ReadToolName(BbqType.公园_烧烤区_香肠串.ToString(),HlBuildingType.公园,false);
            }
        }
    }
}
