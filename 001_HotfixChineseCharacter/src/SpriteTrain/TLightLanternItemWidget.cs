/*
 * Wraps one option button of the lantern UI. It caches the image, button and text, and forwards
 * clicks to a callback with its id only while clicking is enabled. It also handles showing,
 * hiding, shaking, and right, wrong and normal colouring. The owner sets the callback, then
 * UpdateData supplies the id and word, and SetCanClick gates input.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TLightLanternItemWidget : BaseWidget
    {
        private TMP_Text _wordText;
        private Image _image;
        private Button _button;

        private string _wordString;
        private bool _canClick;
        private Action<int> _clickCallBack;
        /// <summary>
        /// Set only by UpdateData, so it stays 0 until then.
        /// </summary>
        private int _id;

        public int Id => _id;
        
        protected TLightLanternItemWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            _image = this.transform.GetComponent<Image>();
            _button = this.transform.GetComponent<Button>();
            _wordText = this.transform.GetComponentInChildren<TMP_Text>();
            _button.onClick.AddListener(OnPointerClick);
        }

        protected override void OnDispose()
        {
            // Skip listener removal when the Unity object is already destroyed.
            if (gameObject == null)
                return;  
            _button.onClick.RemoveAllListeners();
        }
        
        public void SetClickCallback(Action<int> callBack)
        {
            _clickCallBack = callBack;
        }

        public void UpdateData(int id, string word)
        {
            _id = id;
            _wordString = word;
            _wordText.text = _wordString;
        }
        
        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }
        
        public void DoShakeItem(Action callback)
        {
            Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token, false);
            // Shakes for 0.8 s with up to 30 units on x and y, 30 vibrations and 90 randomness;
            // the callback runs when the shake ends, and SetLink stops the tween with the object.
            transform.DOShakePosition(0.8f, new Vector3(30f, 30f, 0f), 30, 90f).SetLink(gameObject)
                .OnComplete(() =>
                {
                    callback?.Invoke();
                });
        }
        
        public void ShowOrHide(bool isShow)
        {
            if (isShow)
            {
                // Reset to zero first so showing always pops in from nothing, even if a hide tween
                // left it part way.
                transform.localScale = Vector3.zero;
                transform.DOScale(1f,0.5f).SetLink(gameObject);
            }
            else
            {
                transform.DOScale(0,0.5f).SetLink(gameObject);
            }
        }

        public void OnPointerClick()
        {
            if (_canClick)
            {
                _clickCallBack?.Invoke(Id);
            }
        }

        public void SetRight()
        {
            _image.color = new Color32(132, 210, 93, 255);
            _wordText.color = Color.white;
        }
        
        public void SetWrong()
        {
            _image.color = new Color32(252, 134, 134, 255);
            _wordText.color = Color.white;
        }
        
        public void SetNormal()
        {
            _image.color = Color.white;
            _wordText.color = new Color32(84, 100, 107, 255);
        }
    }
}
