/*
 * Shows a five-card step strip with arrows for the character-learning flow and passes board clicks
 * to a caller-supplied callback. Initialize wraps the arrow children and children 1 to 5 as step
 * cards, and reorders two of those children first when the plan B flag is set. Show reads the
 * learning proxy, reloads the card pictures when the current character changes, maps the learning
 * state to a step index, and lets SetStep color, scale and place every card and arrow around that
 * index before the strip becomes active. In scenes whose name contains "OpenGift", Show jumps
 * straight to the last step. Init must supply the callback before the board can be clicked,
 * because ClickBoard invokes it directly.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.CharacterLearning;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    // Generate Id:505b99df-b484-427d-bec0-aa87dbc68e12

    public class PauseShowProgressWidget : BaseWidget
    {
        public GameObject Arrows { get; private set; }
        /// <summary>
        /// Colors are written as 0–255 channels divided into Unity's 0–1 range. SetStep applies the
        /// undone, done and current sets. The done picture color stays white but uses alpha 0.66 to
        /// dim finished cards.
        /// </summary>
        public Color arrowUndoneColor = new Color(201 / 255f, 216 / 255f, 227 / 255f, 255 / 255f);
        public Color arrowDoneColor = new Color(255 / 255f, 202 / 255f, 46 / 255f, 255 / 255f);
        public Color stepBoardUndoneColor = new Color(206 / 255f, 224 / 255f, 234 / 255f, 255 / 255f);
        public Color stepBoardDoneColor = new Color(252 / 255f, 240 / 255f, 205 / 255f, 255 / 255f);
        public Color stepBoardCurrentColor = new Color(255 / 255f, 164 / 255f, 34 / 255f, 255 / 255f);
        public Color stepCharacterUndoneColor = new Color(81 / 255f, 126 / 255f, 158 / 255f, 255 / 255f);
        public Color stepCharacterDoneColor = new Color(252 / 255f, 184 / 255f, 124 / 255f, 255 / 255f);
        public Color stepCharacterCurrentColor = new Color(254 / 255f, 253 / 255f, 186 / 255f, 255 / 255f);
        public Color stepPictureUndoneColor = Color.white;
        public Color stepPictureDoneColor = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.66f);
        protected PauseShowProgressWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Arrows = FindObject("箭头", transform);
        }

        private PauseShowProgressStepItemWidget[] _stepWidgets;
        private PauseShowProgressArrowItemWidget[] _arrowWidgets;
        /// <summary>
        /// Starts at 0. A first Show for character 0 therefore does not call SetCharacter, and the
        /// cards keep the pictures already on them.
        /// </summary>
        private int _currentCharacterIndex;
        private int _currentStepIndex;
        private Button _boardButton;
        private Action _clickCallback;
        public const string AB = "pauseshowprogress.seg/prefab/pauseshowprogress.prefab";
        
        /// <summary>
        /// In plan B, the write and read steps trade places. Cards 2 and 3 swap meaning in Show,
        /// SetCharacter and the child order set up below.
        /// </summary>
        private bool _isStepOrderPlanB;
        protected override void Initialize()
        {
            base.Initialize();
            // The flag is read once here, so a later change to the proxy's setting does not affect
            // this widget instance.
            _isStepOrderPlanB = AppCore.Facade.GetProxy<ComUtilityPorxy>("ComUtilityPorxy").IsLearningStepConfigB;
            var tempTrans = Arrows.transform;
            _arrowWidgets = new PauseShowProgressArrowItemWidget[tempTrans.childCount];
            for (int i = 0; i < _arrowWidgets.Length; i++)
            {
                _arrowWidgets[i] = AddWidget<PauseShowProgressArrowItemWidget>(tempTrans.GetChild(i));
            }
            if (_isStepOrderPlanB)
            {
                // Child 3 moves to sibling index 4 and the old child 4 shifts down to 3, which
                // swaps the two. This must happen before the card loop below, because that loop
                // picks children by index. SetStep later overwrites the x of both, so only y = 164
                // lasts.
                transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(397, 164);
                transform.GetChild(4).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 164);
                transform.GetChild(3).SetSiblingIndex(4);
            }
            // The strip is fixed at five cards taken from children 1 to 5, so child 0 is not a
            // card. SetStep also needs at least four arrow children.
            _stepWidgets = new PauseShowProgressStepItemWidget[5];
            for (int i = 0; i < _stepWidgets.Length; i++)
            {
                _stepWidgets[i] = AddWidget<PauseShowProgressStepItemWidget>(transform.GetChild(i + 1));
            }
            
            _boardButton = FindObject("底板", transform).GetComponent<Button>();
            // The listener is removed in OnDispose.
            _boardButton.onClick.AddListener(ClickBoard);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != _boardButton)
            {
                _boardButton.onClick.RemoveAllListeners();
            }
        }

        private void ClickBoard()
        {
            _clickCallback();
        }
        
        public void Init(Action callback)
        {
            _clickCallback = callback;
            if (ChineseCharacterUtility.IsTV())
            {
                FindObject("ClickImage", transform).SetActive(false);
            }
        }


        /// <summary>
        /// This is async void, so callers cannot await it. The IsDisposed check after the await
        /// stops work on a widget that was disposed while pictures loaded.
        /// </summary>
        public async void Show()
        {
            if (AppCore.Facade.sceneName.Equals("CharacterLearningManager"))
            {
                var characterLearningProxy = AppCore.Facade.GetProxy<CharacterLearningProxy>("CharacterLearningProxy");
                // Pictures are reloaded only when the character index differs from the last one
                // shown.
                if (_currentCharacterIndex != characterLearningProxy.CurCharacterIndex)
                {
                    _currentCharacterIndex = characterLearningProxy.CurCharacterIndex;
                    await SetCharacter().SuppressCancellationThrow();
                    if(IsDisposed)
                        return;
                }

                // 初始, 开场动画 and 认 map to card 0, and 学 maps to card 1. 写 maps to card 2 and 读 to
                // card 3, or the reverse in plan B. For 结束, the last learning step decides the
                // card. Any other state falls back to card 0.
                switch (characterLearningProxy.CurrentState)
                {
                    case LearningState.初始:
                    case LearningState.开场动画:
                    case LearningState.认:
                        SetStep(0);
                        break;
                    case LearningState.学:
                        SetStep(1);
                        break;
                    case LearningState.写:
                        SetStep(_isStepOrderPlanB ? 3 : 2);
                        break;
                    case LearningState.读:
                        SetStep(_isStepOrderPlanB ? 2 : 3);
                        break;
                    case LearningState.结束:
                        var lastState = characterLearningProxy.GetLastLearningStateStep();
                        if (lastState == LearningState.学)
                        {
                            SetStep(1);
                        }
                        else if (lastState == LearningState.写)
                        {
                            SetStep(_isStepOrderPlanB ? 3 : 2);
                        }
                        else if (lastState == LearningState.读)
                        {
                            SetStep(_isStepOrderPlanB ? 2 : 3);
                        }
                        else
                        {
                            SetStep(0);
                        }
                        break;
                    default:
                        SetStep(0);
                        break;
                }

                gameObject.SetActive(true);
                characterLearningProxy = null;
            }
            else
            {
                // In scenes that are neither the learning manager nor an OpenGift scene, Show
                // changes nothing and leaves the strip's active state as it was.
                if (AppCore.Facade.sceneName.Contains("OpenGift"))
                {
                    SetStep(4);
                    gameObject.SetActive(true);
                }
            }
        }

        public void Hide()
        {
            if (null != gameObject)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Character 0 loads the 0x pictures and every other index loads the 1x set. In plan B, the
        /// files for cards 2 and 3 are swapped to match the swapped step order. All five loads use
        /// the widget's Token, so disposal can cancel them.
        /// </summary>
        private async UniTask SetCharacter()
        {
            var loads = new UniTask<IRes<Sprite>>[5];
            if (_currentCharacterIndex == 0)
            {
                loads[0] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/00.png", Token).AsUniTask();
                loads[1] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/01.png", Token).AsUniTask();
                if (_isStepOrderPlanB)
                {
                    loads[2] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/03.png", Token).AsUniTask();
                    loads[3] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/02.png", Token).AsUniTask();
                }
                else
                {
                    loads[2] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/02.png", Token).AsUniTask();
                    loads[3] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/03.png", Token).AsUniTask();
                }

                loads[4] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/04.png", Token).AsUniTask();
            }
            else
            {
                loads[0] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/10.png", Token).AsUniTask();
                loads[1] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/11.png", Token).AsUniTask();
                if (_isStepOrderPlanB)
                {
                    loads[2] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/13.png", Token).AsUniTask();
                    loads[3] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/12.png", Token).AsUniTask();
                }
                else
                {
                    loads[2] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/12.png", Token).AsUniTask();
                    loads[3] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/13.png", Token).AsUniTask();
                }

                loads[4] = AppCore.Res.LoadAsync<Sprite>("pauseshowprogress.seg/ui/14.png", Token).AsUniTask();
            }

            // A cancelled load applies nothing, since its results are empty; an unloaded entry
            // leaves that card's old picture.
            var (isCanceled, result) = await UniTask.WhenAll(loads).SuppressCancellationThrow();
            if(isCanceled || IsDisposed)
                return;
            
            // Each result is matched to the card at the same index. Only loads that finished with
            // a sprite replace a picture.
            for (int i = 0; i < _stepWidgets.Length; i++)
            {
                if (result[i].IsLoaded)
                {
                    _stepWidgets[i].SetPicture(result[i].Result);
                }
            }
        }

        /// <summary>
        /// Cards before index are drawn as done, cards after it as undone, and the card at index as
        /// current. Each card's base x is -760 + 381 × i, and the arrow after it sits at +185. The
        /// current card shifts +16 with its arrow at +216, and later cards shift +32. For example,
        /// index 2 puts card 1 at -379 with its arrow at -194, card 2 at 18 with its arrow at 234,
        /// card 3 at 415 with its arrow at 600, and card 4 at 796.
        /// </summary>
        private void SetStep(int index)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i == index)
                {
                    _stepWidgets[i].SetCurrent(true);
                    _stepWidgets[i].SetColors(stepBoardCurrentColor, stepCharacterCurrentColor);
                    _stepWidgets[i].SetPictureColor(stepPictureUndoneColor);
                }
                else
                {
                    if (index < i)
                    {
                        _stepWidgets[i].SetColors(stepBoardUndoneColor, stepCharacterUndoneColor);
                        _stepWidgets[i].SetPictureColor(stepPictureUndoneColor);
                    }
                    else
                    {
                        _stepWidgets[i].SetColors(stepBoardDoneColor, stepCharacterDoneColor);
                        _stepWidgets[i].SetPictureColor(stepPictureDoneColor);
                    }
                    
                    _stepWidgets[i].SetCurrent(false);
                }
            }
            var tempX = 0;
            for (int i = 0; i < 5; i++)
            {
                if (i < index)
                {
                    tempX = -760 + 381 * i;
                    _stepWidgets[i].SetPos(tempX);
                    _arrowWidgets[i].SetPos(tempX + 185);
                    _arrowWidgets[i].SetColor(arrowDoneColor);
                }
                else if (i == index)
                {
                    tempX = -760 + 381 * i+16;
                    _stepWidgets[i].SetPos(tempX);
                    // The last card has no arrow after it, so only arrows 0 to 3 are positioned.
                    if (i < 4)
                    {
                        _arrowWidgets[i].SetPos(tempX + 216);
                        _arrowWidgets[i].SetColor(arrowUndoneColor);
                    }
                }
                else
                {
                    tempX = -760 + 381 * i+32;
                    _stepWidgets[i].SetPos(tempX);
                    if (i < 4)
                    {
                        _arrowWidgets[i].SetPos(tempX + 185);
                        _arrowWidgets[i].SetColor(arrowUndoneColor);
                    }
                }
            }
            _currentStepIndex = index;
        }
    }
}
