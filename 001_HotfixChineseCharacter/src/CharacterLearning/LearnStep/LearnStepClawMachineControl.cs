/*
 * Builds and runs the claw-machine scene. InitData lays out two word toys and two balloons on four
 * slots, using either a fixed or a shuffled layout. It then creates the machine widget and fills
 * each toy with a term and sentence from the word data. SetClickAndDragEvent later hands the
 * placed items, the toy widgets and the effect player to that machine, and DisplayCardFinish asks
 * the machine to auto-place a toy. FinishGame moves each caught toy onto a display stand, plays
 * effects, sound and voice, hides the stands and sends the interaction-over notification. InitData
 * must run before the other public calls, because they use the machine and the lists it creates.
 */
using System.Collections.Generic;
using App.Main;
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    /// <summary>
    ///     娃娃机点击互动游戏 - 抓娃娃的过程
    /// </summary>
    public class LearnStepClawMachineControl : BaseWidget
    {
        /// <summary>
        /// The four slot transforms under ToyPlaceList. The random layout shuffles this list in
        /// place, so after that its index order no longer matches child order.
        /// </summary>
        private List<Transform>                      _toyPlace;
        /// <summary>
        /// Every toy and balloon placed in a slot, in placement order. The list is passed to the
        /// machine in SetClickAndDragEvent.
        /// </summary>
        private List<Transform>                      _useProp;
        private LearnStepClawMachine                 _jostick;
        private WordLibrary                          _wordData;
        private List<LearnStepClawMachineToy>        _toyWidgets;
        private EffectPlayer                         _effectPlayer;
        /// <summary>
        /// Kept so FinishGame can hide the whole slot row at once.
        /// </summary>
        private Transform                            _placeTr;
        protected LearnStepClawMachineControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
        }

        public void InitData(WordLibrary wordData)
        {
            _wordData = wordData;
            LoadToy();
        }

        private void LoadToy()
        {
            // When this is false, the fixed guide layout is used. When it is true, the shuffled
            // layout is used and the term pairings are also shuffled in InitToyContents.
            var guideFlag = AppCore.DataSave.BoolValue["characterlearning_clawmachine_first_guide"];
            var toyContainer = transform.Find("Prop/Toy");
            var prop = transform.Find("Prop/Balloon");
            var place = transform.Find("ToyPlaceList");
            _placeTr = place;
            _toyPlace    = GetChildList(place);
            _useProp     = new List<Transform>();
            _toyWidgets  = new List<LearnStepClawMachineToy>();
            // 获取所有道具和去激活容器
            var toys = GetAndDeactivateChildren(toyContainer);
            var balloons = GetChildList(prop);
            
            toys.Shuffle();
            balloons.Shuffle();
            // 场景布局
            var offsets = new List<float> { -0.002f, 0.0069f, 0.017f, 0.0229f };
            if (!guideFlag)
                SetupFirstGuideLayout(toys, balloons, offsets);
            else
                SetupRandomLayout(toys, balloons, offsets);
            // 初始化抓娃娃机
            _jostick = AddWidget<LearnStepClawMachine>(transform.Find("Machine"));
            _jostick.SetClawRandomPos();
            // 初始化玩具内容
            InitToyContents(guideFlag);
        }
        
        private List<Transform> GetChildList(Transform parent)
        {
            var children = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                children.Add(parent.GetChild(i));
            }
            return children;
        }
        
        private List<Transform> GetAndDeactivateChildren(Transform parent)
        {
            var children = new List<Transform>();
            for (var i = 0; i < parent.childCount; i++)
            {
                var t = parent.GetChild(i);
                t.gameObject.SetActive(false);
                children.Add(t);
            }
            return children;
        }
        
        private void SetupFirstGuideLayout(
            List<Transform> toys, List<Transform> balloons, List<float> offsets)
        {
            // Fixed order across slots 0 to 3: balloon, toy, balloon, toy. It uses the first two
            // of the shuffled toys and balloons.
            PlaceProp(balloons[0], _toyPlace[0], offsets[0], -0.51f);
            PlaceToy(toys[0], _toyPlace[1], offsets[1]);
            PlaceProp(balloons[1], _toyPlace[2], offsets[2], -0.51f);
            PlaceToy(toys[1], _toyPlace[3], offsets[3]);
        }

        private void SetupRandomLayout(List<Transform> toys, List<Transform> balloons, List<float> offsets)
        {
            // The shuffled indexes pick two of the first four toys, so the toy container needs at
            // least four children.
            var randomArr = new List<int> { 0, 1, 2, 3 };
            randomArr.Shuffle();
            _toyPlace.Shuffle();
            for (var i = 0; i < randomArr.Count; i++)
            {
                if (i < 2)
                    PlaceToy(toys[randomArr[i]], _toyPlace[i], offsets[_toyPlace[i].GetSiblingIndex()]);
                else
                    PlaceProp(balloons[i - 2], _toyPlace[i], offsets[_toyPlace[i].GetSiblingIndex()], -0.51f);
            }
        }
        
        private void PlaceProp(Transform prop, Transform place, float offsetX, float offsetY)
        {
            prop.parent        = place;
            prop.localPosition = new Vector3(offsetX, offsetY, 0);
            prop.gameObject.SetActive(true);
            _useProp.Add(prop);
        }
        
        private void PlaceToy(Transform toy, Transform place, float offsetX)
        {
            // Toys sit at Y 0, while balloons sit at -0.51. Toys are the only placed items wrapped
            // as toy widgets.
            PlaceProp(toy, place, offsetX, 0f);
            _toyWidgets.Add(AddWidget<LearnStepClawMachineToy>(toy));
        }
        
        private void InitToyContents(bool isFirstGuide)
        {
            // 初始化玩具文本内容
            var tmpList = new List<int> { 0, 1 };
            // With the flag set, the two term/sentence entries are assigned to the toys in random
            // order. Otherwise toy 0 gets entry 0 and toy 1 gets entry 1. This expects two toy
            // widgets and at least two terms and two sentences.
            if (isFirstGuide)
                tmpList.Shuffle();
            for (var i = 0; i < _toyWidgets.Count; i++)
                _toyWidgets[i].InitToy(_wordData.WORD, _wordData.Terms[tmpList[i]], _wordData.Sentences[tmpList[i]]);
        }

        public void DisplayCardFinish()
        {
            _jostick.ClawMachineAutoPlaceToy().Forget();
        }
        
        public void SetClickAndDragEvent()
        {
            // The EffectPlayer is looked up on a sibling node under this widget's parent.
            _effectPlayer = transform.parent.Find("EffectPlayer").GetComponent<EffectPlayer>();
            _jostick.InitClawMachine(_useProp, _wordData.WORD, _toyWidgets, this, _effectPlayer);
            _effectPlayer.Play("发光展示特效_1");
            _effectPlayer.Play("发光展示特效_2");
        }

        public async UniTaskVoid FinishGame(List<Transform> useToy, List<Transform> toys)
        {
            //显示机械台上的娃娃
            _placeTr.gameObject.SetActive(false);
            var showNodeTr = transform.Find("ShowNode");
            // Each caught toy i goes onto the stand named 展示娃娃 plus (i+1). That stand is moved to
            // ShowNode child i and grows from zero to 1.4 scale over 0.5 s.
            for (var i = 0; i < toys.Count; i++)
            {
                var tran = transform.Find("展示娃娃" + (i + 1));
                tran.position = showNodeTr.GetChild(i).position;
                tran.localScale = Vector3.zero;
                tran.gameObject.SetLayer(11, true);
                useToy[i].gameObject.SetActive(false);
                toys[i].parent.GetChild(i).gameObject.SetActive(false);
                toys[i].SetParent(tran);
                toys[i].localEulerAngles = Vector3.zero;
                toys[i].localScale = Vector3.one;
                toys[i].localPosition = new Vector3(0, 0.43f, 0);
                toys[i].gameObject.SetActive(true);
                tran.DOScale(1.4f, 0.5f).SetEase(Ease.Linear).SetLink(tran.gameObject);
            }
            Audio.Sound.Play("learnstepclawmachine.seg/audio/sound/sfxxzxue052.ogg");
            // If Token is cancelled, these awaits throw and the rest is skipped, including the
            // notification.
            await UniTask.DelaySeconds(0.5f, cancellationToken: Token);
            //播放特效动画
            for (var i = 0; i < 2; i++)
            {
                // This loop is fixed at two stands, so both stand nodes and their nested effect
                // roots must exist.
                var effectRoot = transform.Find("展示娃娃" + (i + 1)).GetChild(0).GetChild(0);
                effectRoot.Find("1Eff_09").gameObject.SetActive(true);
                effectRoot.gameObject.SetActive(true);
            }
            await UniTask.DelaySeconds(1f, cancellationToken: Token);
            //播放语音
            await UniTask.DelaySeconds(
                Audio.Voice.Play("learnstepclawmachine.seg/audio/voice/vxzty2103.ogg").Length + 0.5f, cancellationToken: Token);
            // The toys are now children of the stands, so this hides each stand once the voice
            // clip length plus 0.5 s has passed.
            foreach (var toyWidget in toys)
            {
                if (toyWidget != null && toyWidget.parent != null)
                {
                    toyWidget.parent.gameObject.SetActive(false);
                }
            }
            // The null-conditional skips the notification when no facade exists.
            AppCore.Facade?.SendNotification("learnstepcmds_learn_interaction_over");
        }
    }
}
