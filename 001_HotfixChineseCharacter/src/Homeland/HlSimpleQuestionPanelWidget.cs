/*
 * Runs a simple quiz round. InitPanel builds the prompt bar and one option widget per named child,
 * and ShowQuestion generates a target word with shuffled choices and starts the bar reading it. A
 * click on an option locks every widget, grades the choice against the bar's target, and gives
 * colored and spoken feedback. After the feedback voice ends, it either invokes the success
 * callback or unlocks the widgets and resumes reading. HideQuestion deactivates the panel and
 * stops the bar's audio.
 */
using Hotfix.ChineseCharacter.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
  public class HlSimpleQuestionPanelWidget : HlQuestionPanelWidget
  {
    private QuestionType _questionType;

    private HlSimpleQuestionBarWidget _barWidget;
    private HlSimpleQuestionOptionWidget[] _optionWidget;
    private System.Action _successCallback;

    protected HlSimpleQuestionPanelWidget(Transform transform) : base(transform)
    {
    }

    public void InitPanel(int optionCount)
    {
      _barWidget = AddWidget<HlSimpleQuestionBarWidget>(BaseView.FindObject($"题目", transform).transform);
      _barWidget.InitBar();
      // Options are found by name, from 选项1 up to 选项{optionCount}, so the object needs that many
      // children.
      _optionWidget = new HlSimpleQuestionOptionWidget[optionCount];
      var normal = new Color(0.39f, 153 / 255f, 1f, 1f);
      var wrong = new Color(252 / 255f, 135 / 255f, 134 / 255f, 1f);
      var right = new Color(133 / 255f, 211 / 255f, 94 / 255f, 1f);
      for (int i = 0; i < _optionWidget.Length; i++)
      {
        _optionWidget[i] = AddWidget<HlSimpleQuestionOptionWidget>(BaseView.FindObject($"选项{i + 1}", transform).transform);
        _optionWidget[i].InitOption(normal, wrong, right, ClickCallback);
      }

      // Opens WndPictogram without awaiting it, and only when it is not already shown.
      if (!AppCore.UI.IsShowing(Hotfix.ChineseCharacter.Main.UIs.WndPictogram))
      {
        AppCore.UI.ShowAsync(Hotfix.ChineseCharacter.Main.UIs.WndPictogram).SuppressCancellationThrow();
      }
    }

    public void ShowQuestion(System.Action successCallback)
    {
      _successCallback = successCallback;
      XPI.Log.Info("显示答题面板");
      GenerateQuestion();
      gameObject.SetActive(true);
    }

    public void HideQuestion()
    {
      XPI.Log.Info("隐藏答题面板");
      gameObject.SetActive(false);
      _barWidget.StopRead();
      HideTipPicture();
    }

    private void GenerateQuestion()
    {
      SetQuestionWord();
      XPI.Log.Info($"类型：{_targetQuestionType}  目标字：{_targetWord.WORD} ");
      // Asks for exactly one item per option widget. The loop below indexes _optionWidget by
      // option index, so the list must not be longer than that.
      _options = GetWordItems(_targetWord, _optionWidget.Length);
      // Shuffles the order in which the words are laid on the buttons.
      ChineseCharacterUtility.OutOfOrder(_options);
      _barWidget.ShowBar(_targetQuestionType, _targetWord);
      for (int i = 0; i < _options.Count; i++)
      {
        XPI.Log.Info($"随机出选项字：{_options[i]}");
        _optionWidget[i].ShowOption(_options[i]);
      }
    }


    private void SetIsCanInteractive(bool isCan)
    {
      _barWidget.SetIsCanClick(isCan);
      for (int i = 0; i < _optionWidget.Length; i++)
      {
        _optionWidget[i].SetIsCanClick(isCan);
      }
    }

    private async void ClickCallback(HlSimpleQuestionOptionWidget option)
    {
      XPI.Log.Info($"点击回调--{option.GetCurrentWord()}", Color.green);
      // Locking the bar and all options blocks a second answer or a replay while feedback plays.
      SetIsCanInteractive(false);
      var isSuccess = _barWidget.CheckIsRight(option.GetCurrentWord());
      // Stops the repeating prompt so it does not talk over the feedback voice.
      _barWidget.StopRead();
      option.SetAnswerState(isSuccess);
      PlayOptionSound(isSuccess);
      var clipTime = PlayOptionVoice(isSuccess);
      if (isSuccess)
      {
        HideTipPicture();
        _barWidget.GetRightWord();
      }
      else
      {
        ShowTipPicture();
        option.HideOption();
      }

      // Waits for the length of the feedback voice; for example, a 2 s clip delays the next step
      // by 2 s.
      await UniTask.DelaySeconds(clipTime);
      // The panel may have been disposed during the delay.
      if (IsDisposed) return;
      if (isSuccess)
      {
        _successCallback?.Invoke();
      }
      else
      {
        SetIsCanInteractive(true);
        // After a wrong answer the prompt loop restarts, while the chosen option stays shrunk by
        // HideOption.
        _barWidget.ReadWord();
      }
    }

    private float PlayOptionVoice(bool isSuccess)
    {
      // Returns the played clip's length so ClickCallback knows how long to wait.
      float clipTime = 0f;
      if (isSuccess)
      {
        clipTime = Audio.Voice.Play("homeland.seg/audio/voice/vjld00041.ogg").Length;
      }
      else
      {
        clipTime = Audio.Voice.Play("homeland.seg/audio/voice/vjld00015.ogg").Length;
      }

      return clipTime;
    }

    private void PlayOptionSound(bool isSuccess)
    {
      if (isSuccess)
      {
        Audio.Sound.Play("_com/audio/sound/sfxcgty01002.ogg");
      }
      else
      {
        Audio.Sound.Play("_com/audio/sound/sfxcgty01003.ogg");
      }
    }

    protected override void InitFinder()
    {
      base.InitFinder();
    }
  }
}
