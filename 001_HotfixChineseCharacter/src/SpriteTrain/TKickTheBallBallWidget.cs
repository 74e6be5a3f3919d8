/*
 * A ball in kick-the-ball that carries one word. Initialize records the ball's original local
 * transform and parent, and InitFinder finds the ball mesh and shadow. SetWord then hands over the
 * word's UI parts. SetWord must run before UpdateData, because UpdateData writes to the word text
 * and ShowOrHide tweens the word transform. Clicks are reported as this ball's id only after
 * SetCanClick(true). SetBallDefaultState puts back the recorded transform, and the Set methods
 * recolour the word for right, wrong or normal.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TKickTheBallBallWidget : BaseWidget
    {
        public Transform wordTran;
        private TMP_Text _wordText;
        private Image _image;
        private Button _button;
        private Vector3 _oldPosition;
        private Vector3 _oldScale;
        private Vector3 _oldEuler;
        private Transform _oldParent;
        private int _id;
        private string _wordString;
        private bool _canClick;
        private Action<int> _clickCallBack;
        public Transform ballTran;
        public SkinnedMeshRenderer ballRenderer;
        public GameObject shadow;
        public int Id
        {
            get { return _id; }
        }
        protected TKickTheBallBallWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // These values are a snapshot that SetBallDefaultState restores, which undoes any
            // reparenting, movement, scaling or rotation done while the ball is in play.
            _oldPosition = transform.localPosition;
            _oldScale = transform.localScale;
            _oldEuler = transform.localEulerAngles;
            _oldParent = transform.parent;
        }

        protected override void InitFinder()
        {
            ballTran = BaseView.FindObject("球", transform).transform;
            ballRenderer = BaseView.FindObject("球/qiu", transform).GetComponent<SkinnedMeshRenderer>();
            shadow = BaseView.FindObject("TrainingShadow", transform);
        }

        protected override void OnDispose()
        {
            // This returns early if the object is already destroyed, so no listener removal is
            // tried on it.
            if (gameObject == null)
            {
                return;
            }
            _button?.onClick.RemoveAllListeners();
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
            SetBallDefaultState();
            ShowOrHide(true);
        }

        public void SetWord(Transform wordTran, Button button, TMP_Text text, Image image)
        {
            this.wordTran = wordTran;
            _button = button;
            // A button click goes to OnPointerClick, which drops the click unless _canClick is
            // set.
            _button.onClick.AddListener(OnPointerClick);
            _wordText = text;
            _image = image;
        }

        public void ShowOrHide(bool isShow)
        {
            if (isShow)
            {
                // The scale is reset to zero first, so showing the word always grows it from 0 to
                // 1 over 0.5 s. SetLink ties the tween's life to the word object.
                wordTran.localScale = Vector3.zero;
                wordTran.DOScale(1f, 0.5f).SetLink(wordTran.gameObject);
            }
            else
            {
                wordTran.DOScale(0f, 0.5f).SetLink(wordTran.gameObject);
            }
        }

        public void DoShakeItem(Action callback)
        {
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01010.ogg", Token, false);
            // The shake lasts 0.3 s with a strength of 30 on x and y, a vibrato of 30 and a
            // randomness of 90. Snapping is off and fade-out is on, and the callback runs only
            // when the shake completes.
            wordTran.DOShakePosition(0.3f, new Vector3(30f, 30f, 0f), 30, 90f, false, true).SetLink(wordTran.gameObject).OnComplete(() => {callback?.Invoke();});
        }

        public void SetBallDefaultState()
        {
            transform.SetParent(_oldParent);
            transform.localPosition = _oldPosition;
            transform.localScale = _oldScale;
            transform.localEulerAngles = _oldEuler;
            gameObject.SetActive(true);
            // Blend shape 0 is set back to weight 0 to reset the ball mesh's deformation.
            ballRenderer.SetBlendShapeWeight(0, 0f);
        }

        public void HideWordTran()
        {
            wordTran.localScale = Vector3.zero;
        }

        public void OnPointerClick()
        {
            if (_canClick)
            {
                // The callback receives the id set by the last UpdateData.
                _clickCallBack?.Invoke(Id);
            }
        }

        public void SetCanClick(bool canClick)
        {
            _canClick = canClick;
        }

        public void SetRight()
        {
            // Correct answers get a green fill and white text. SetNormal puts back a white fill
            // and grey text.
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
