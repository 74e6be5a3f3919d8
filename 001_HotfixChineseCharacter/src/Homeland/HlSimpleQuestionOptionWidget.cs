/*
 * Drives one answer button of the quiz. It shows a word, reports clicks to the callback given in
 * InitOption, and recolors its Image with the normal, wrong or right color supplied by the caller.
 * HideOption shrinks the button to zero scale and ShowOption restores it; each kills any running
 * tween first so the two never overlap.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
  public class HlSimpleQuestionOptionWidget : HlNormalClickBaseWidget
  {
    private Color _normal;
    private Color _wrong;
    private Color _right;

    private System.Action<HlSimpleQuestionOptionWidget> _clickCallback;
    private Image _image;
    private TMP_Text _text;

    protected HlSimpleQuestionOptionWidget(Transform transform) : base(transform)
    {
    }

    public void InitOption(Color normal, Color wrong, Color right, System.Action<HlSimpleQuestionOptionWidget> clickCallback)
    {
      // The click sound is muted here because the panel plays its own right or wrong sound.
      SetIsIgnoreSound(true);
      _normal = normal;
      _wrong = wrong;
      _right = right;
      _clickCallback = clickCallback;
      // Needs _image from InitFinder, so InitFinder must run first.
      _image.color = _normal;
    }

    public void ShowOption(string word)
    {
      _image.color = _normal;
      _text.text = word;
      // Kills a pending shrink from HideOption before resetting the scale; otherwise the tween
      // would keep shrinking the reused button.
      transform.DOKill();
      transform.localScale = Vector3.one;
      SetIsCanClick(true);
    }

    public void HideOption()
    {
      SetIsCanClick(false);
      transform.DOKill();
      // SetLink ties the tween to this GameObject, so the tween is killed if the object is
      // destroyed.
      transform.DOScale(0f, 0.125f).SetLink(gameObject);
    }

    public void SetAnswerState(bool isSuccess)
    {
      if (isSuccess)
      {
        _image.color = _right;
      }
      else
      {
        _image.color = _wrong;
      }
    }

    public bool AutoSetRightState(string rightWord)
    {
      // Matches by the displayed text, which is the same string the panel compares against the
      // bar's target word.
      if (rightWord == _text.text)
      {
        _image.color = _right;
        return true;
      }

      return false;
    }

    public string GetCurrentWord()
    {
      return _text.text;
    }

    public Sprite GetCurrentImageSprite()
    {
      return _image.sprite;
    }

    protected override void OnClickAction(PointerEventData data)
    {
      base.OnClickAction(data);
      _clickCallback?.Invoke(this);
    }

    protected override void InitFinder()
    {
      base.InitFinder();
      _image = transform.GetComponent<Image>();
      _text = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMP_Text>();
    }
  }
}
