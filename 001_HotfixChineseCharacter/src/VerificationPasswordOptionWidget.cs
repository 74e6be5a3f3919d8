/*
 * A button widget that holds a number as text and passes it to a callback on each click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VerificationPasswordOptionWidget : Hotfix.BaseWidget
{
    private Button _button;
    private Action<string> _clickCallback;

    public string Number { get; private set; }

    protected VerificationPasswordOptionWidget(Transform trans) : base(trans)
    {
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        _button = gameObject.GetComponent<Button>();
    }

    protected override void Initialize()
    {
        base.Initialize();
        // The listener is attached once here, while Init can later replace the number and callback
        // it reports.
        _button.onClick.AddListener(ClickButton);
    }

    public void Init(int number, Action<string> clickCallback)
    {
        // The number is kept as its decimal text, e.g. 7 becomes "7", and that text is what the
        // callback receives.
        Number = number.ToString();
        _clickCallback = clickCallback;
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        if (_button != null)
        {
            // Removes every listener on the button, not only ClickButton.
            _button.onClick.RemoveAllListeners();
        }
    }

    private void ClickButton()
    {
        _clickCallback.Invoke(Number);
    }

    public void SetInteractive(bool isInteractive)
    {
        // Disables the Button component itself, which stops clicks while the widget stays in
        // place.
        _button.enabled = isInteractive;
    }
}
