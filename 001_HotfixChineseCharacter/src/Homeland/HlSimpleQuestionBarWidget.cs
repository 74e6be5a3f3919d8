/*
 * Shows the prompt of a simple quiz and reads its audio aloud. ShowBar fills the TMP text with
 * either the target word's pinyin or a two-character term with the target's pinyin bracketed, then
 * calls ReadWord. ReadWord loads and caches the clip and, in tip mode, starts a coroutine that
 * replays it every clip length plus five seconds. StopRead ends that loop and bumps _stopVersion
 * so that a load still in flight does not restart it. GetRightWord swaps the text to the answer
 * and plays the clip once.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.Homeland
{
  public class HlSimpleQuestionBarWidget : HlNormalClickBaseWidget
  {
    private Hotfix.ChineseCharacter.Table.WordLibrary _targetWord;
    private string _readWord;
    private bool _isPlaying;
    private AudioClip _wordAudioClip;
    private PlayAudioIconWidget _playAudioIconWidget;
    private ITimeHandler _invokeHandler;
    private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _loopCor;
    /// <summary>
    /// Incremented by each StopRead call. ReadWord compares it with a copy taken before its await,
    /// so it can drop a tip loop whose stop arrived during loading.
    /// </summary>
    private int _stopVersion;
    /// <summary>
    /// Owner object passed when adding the reading coroutine. It is created in Initialize and
    /// disposed in OnDispose.
    /// </summary>
    protected global::ILRuntime.Redstone.ISObject _refSObject;
    private GameObject[] _soundWaves;
    private TMP_Text _text;

    protected HlSimpleQuestionBarWidget(Transform transform) : base(transform)
    {
    }

    protected override void Initialize()
    {
      base.Initialize();
      _refSObject = new global::ILRuntime.Redstone.SObjectInternal();
    }

    protected override void OnDispose()
    {
      base.OnDispose();
      _refSObject?.Dispose();
    }

    public void InitBar()
    {
      // Uses _soundWaves, so InitFinder must have run before InitBar.
      _playAudioIconWidget = AddWidget<PlayAudioIconWidget>(BaseView.FindObject("喇叭", transform).transform);
      _playAudioIconWidget.SetSoundWaves(_soundWaves);
      SetIsIgnoreScale(true);
    }

    public void ShowBar(QuestionType questionType, Hotfix.ChineseCharacter.Table.WordLibrary word)
    {
      // Clears the cached clip so ReadWord loads audio for the new word instead of replaying the
      // previous one.
      _wordAudioClip = null;
      _targetWord = word;
      if (questionType == QuestionType.听音组词)
      {
        // Picks the first term of exactly two characters. For example, Terms {"X", "XY", "ZW"}
        // gives "XY".
        var twoCharTerm = string.Empty;
        for (int i = 0; i < _targetWord.Terms.Length; i++)
        {
          if (_targetWord.Terms[i].Length == 2)
          {
            twoCharTerm = _targetWord.Terms[i];
            break;
          }
        }

        var py = AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.TableDataProxy>("TableDataProxy").GetTermPinyins(_targetWord, twoCharTerm);
        var index = twoCharTerm.IndexOf(_targetWord.WORD);
        // The target character sits in the first or second slot of the two-character word, so its
        // pinyin is bracketed there and the other character stays visible. If no two-character
        // term was found, twoCharTerm is empty and index is -1.
        if (index == 0) _text.text = string.Format("( <color=#FB9532><font=0>{0}</font></color> ){1}", py[index], twoCharTerm[1]);
        else _text.text = string.Format("{0}( <color=#FB9532><font=0>{1}</font></color> )", twoCharTerm[0], py[index]);
        _readWord = twoCharTerm;
      }
      else
      {
        _readWord = _targetWord.WORD;
        _text.text = "<font=0>" + _targetWord.Pinyin + "</font>";
      }
      SetIsCanClick(true);
      ReadWord(true);
    }

    public void StopRead()
    {
      if (_loopCor != null)
      {
        ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
        _loopCor = null;
      }

      _stopVersion++;
      _isPlaying = false;
      Audio.Voice.StopAll();
    }

    public bool CheckIsRight(string word)
    {
      return _targetWord.WORD == word;
    }

    public string GetRightWord()
    {
      SetRightState();
      return _targetWord.WORD;
    }

    private void SetRightState()
    {
      // Replaces the bracketed prompt with the plain read word followed by a colored character. It
      // also clears the cache so the clip is loaded again with the non-tip flag.
      _text.text = _readWord + "<color=#EFFFEC>空</color>";
      _wordAudioClip = null;
      ReadWord(false);
    }

    protected override void OnClickAction(UnityEngine.EventSystems.PointerEventData data)
    {
      base.OnClickAction(data);
      ReadWord();
    }

    /// <summary>
    /// When no clip is cached, this loads term audio for a multi-character read word and
    /// single-word audio otherwise, passing isNeedTip on to the term loader. With isNeedTip it
    /// starts the repeating loop; without it the clip plays once. While the loop is playing the
    /// clip, calls return at once.
    /// </summary>
    public async void ReadWord(bool isNeedTip = true)
    {
      //读这个字的读音
      if (_isPlaying) return;
      int stopVersion = _stopVersion;
      if (_wordAudioClip == null)
      {
        if (_readWord.Length > 1)
        {
          if (isNeedTip)
          {
            // SuppressCancellationThrow yields a cancelled flag and the result. A cancelled load
            // leaves clip null, which is logged below.
            var (ret,clip) = await AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Homeland.HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord, true).SuppressCancellationThrow();
            _wordAudioClip = clip;
          }
          else
          {
            var (ret,clip) = await AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Homeland.HomelandProxy>("HomelandProxy").LoadWordTermAudio(_targetWord.WORD, _readWord, false).SuppressCancellationThrow();
            _wordAudioClip = clip;
          }
        }
        else
        {
          var (ret,clip) = await AppCore.Facade.GetProxy<Hotfix.ChineseCharacter.Homeland.HomelandProxy>("HomelandProxy").LoadWordAudio(_readWord).SuppressCancellationThrow();
          _wordAudioClip = clip;
        }
      }

      // The widget may have been disposed while the load was awaited.
      if (IsDisposed) return;
      if (_wordAudioClip == null)
      {
        XPI.Log.Info("未加载到音频：" + _readWord, Color.red);
        return;
      }

      if (isNeedTip)
      {
        // StopRead ran while the clip was loading, so the loop must not start.
        if (stopVersion != _stopVersion) return;
        TipVoice();
      }
      else
      {
        Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip);
      }
    }

    private void TipVoice()
    {
      // Removing any running loop first keeps at most one reading coroutine, because a click
      // during the five-second pause re-enters here.
      if (_loopCor != null)
      {
        ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Remove(_loopCor);
        _loopCor = null;
      }

      _isPlaying = true;
      _loopCor = ILRuntime.Redstone.SGlobal.CurrentScene.Coroutine.Add(_refSObject, LoopReadQuestion());
    }

    private IEnumerator LoopReadQuestion()
    {
      // Worked example: a 1.2 s clip animates the icon for 1.2 s, and ReadWord returns early until
      // it ends. After 5 s, TipVoice replaces this coroutine with a fresh one, and this repeats
      // until StopRead.
      float clipTime = Audio.Voice.Play(_wordAudioClip.name, _wordAudioClip).Length;

      _playAudioIconWidget.Play(clipTime);
      yield return Coro.Wait(clipTime);
      _isPlaying = false;
      yield return Coro.Wait(5f);
      TipVoice();
    }

    protected override void InitFinder()
    {
      base.InitFinder();
      _soundWaves = new GameObject[2];
      _soundWaves[0] = BaseView.FindObject("喇叭/喇叭纹1", transform);
      _soundWaves[1] = BaseView.FindObject("喇叭/喇叭纹2", transform);
      _text = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
      // Auto sizing shrinks long bracketed terms to fit, between 30 and 72 points.
      _text.enableAutoSizing = true;
      _text.fontSizeMin = 30f;
      _text.fontSizeMax = 72f;
    }
  }
}
