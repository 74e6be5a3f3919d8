/*
 * Shows one entered character slot: the text goes into the first child's text component, and the
 * second child's line image changes color to show whether the slot is filled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VerificationPasswordWordWidget : Hotfix.BaseWidget
{
    private TextMeshProUGUI _textMeshPro;
    private Image _lineImg;
    private readonly Color _unsetColor = new Color(0.8705883f, 0.9333334f, 1f, 1f);
    private readonly Color _setColor = new Color(0.3294118f, 0.7529413f, 1f, 1f);

    protected VerificationPasswordWordWidget(Transform trans) : base(trans)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        // Relies on child order: child 0 must hold the text and child 1 the line image.
        _textMeshPro = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        _lineImg = transform.GetChild(1).GetComponent<Image>();
    }

    public void SetWord(string word)
    {
        _textMeshPro.text = word;
        _lineImg.color = _setColor;
    }

    /// <summary>
    /// Empties the text and returns the line to the unset color.
    /// </summary>
    public void Reset()
    {
        _textMeshPro.text = "";
        _lineImg.color = _unsetColor;
    }
}
