/*
 * One roasting rack in the roast-chicken game, with a word label, a rack and a chicken. Init gives
 * it an id and a click callback, and SetWord supplies the label parts that UpdateData, the colour
 * setters, Show and Hide rely on. Roast runs fire, a spin and a shader blend. Show undoes a
 * finished roast and scales the rack and label back in. Rack clicks reach the callback only after
 * SetChickenCanClick(true).
 */
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone.UGUIProxies;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TRoastChickenItemWidget : BaseWidget
    {
        public Transform wordTran;
        public Transform firePos;
        public Transform chickenTran;
        public GameObject failEffect;
        public GameObject fireEffect;
        public Transform chickenRackTran;
        public GameObject chickenEffect;

        private TMPro.TMP_Text _wordText;
        private Image _image;
        private int _id;
        public int Id => _id;

        private string _wordString;
        private bool _canClick;
        private Action<int> _clickCallBack;

        private bool _hasRoastedSuccess;
        private bool _hasRoastedFail;
        private Vector3 _chickenOriLoPos;

        /// <summary>
        /// Blend amount tweened from 0 to 1 by Roast and written to the chicken's _Transitions
        /// shader property. Show sets it back to 0.
        /// </summary>
        private float _mixValue;
        /// <summary>
        /// The property block holds per-renderer values, so the blend changes only this chicken and
        /// not the shared material.
        /// </summary>
        private MaterialPropertyBlock _materialBlock;
        private Renderer _chickenRender;

        protected TRoastChickenItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _materialBlock = new MaterialPropertyBlock();
            _chickenOriLoPos = chickenTran.localPosition;
            _canClick = false;
            _chickenRender = chickenTran.GetComponent<Renderer>();
            _chickenOriLoPos = chickenTran.localPosition;
            // Clicks are caught on pointer down over the rack. OnDispose removes the same handler.
            chickenRackTran.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointDown, OnPointerClick));
        }
        protected override void OnDispose()
        {
            // Unity compares a destroyed object equal to null, so unhooking is skipped once the
            // object is gone.
            if (gameObject == null)
                return;
            chickenRackTran.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointDown, OnPointerClick));
        }

        public void Init(int id, Action<int> callBack)
        {
            _id = id;
            _clickCallBack = callBack;
        }
        //展示烤架和文字
        public void Show(float time)
        {
            // After a successful roast, the chicken's position, scale, blend, fire and smoke go
            // back to their starting state, so the next Roast begins from the raw look.
            if (_hasRoastedSuccess)
            {
                chickenTran.localPosition = _chickenOriLoPos;
                chickenTran.localScale = Vector3.one;
                _mixValue = 0;
                _materialBlock.SetFloat("_Transitions", 0);
                _chickenRender.SetPropertyBlock(_materialBlock);
                App.Main.EffectManager.HideHolders(fireEffect.name, fireEffect);
                chickenEffect.SetActive(false);
                _hasRoastedSuccess = false;
            }
            else if (_hasRoastedFail)
            {
                failEffect.SetActive(false);
                App.Main.EffectManager.HideHolders(failEffect.name, failEffect);
                _hasRoastedFail = true;
            }

            // The rack scales in only when it is hidden, for example after Hide set it to 0. The
            // label scales to 1 every time.
            if (chickenRackTran.localScale.x < 0.1f)
            {
                chickenRackTran.DOScale(1, time).SetLink(chickenRackTran.gameObject);
            }
            wordTran.DOScale(1, time).SetLink(wordTran.gameObject);
        }
        //烤制
        public void Roast(float roastTime)
        {
            // The flag is set before the tweens start, so a later Show resets the chicken even if
            // the roast is cut short.
            _hasRoastedSuccess = true;
            // The time is clamped so the blend, which starts after a 0.2 s delay, gets a positive
            // length. For example, 0.5 becomes 1, giving a 0.2 s delay and then 0.8 s of blend.
            if (roastTime < 1)
                roastTime = 1;
            App.Main.EffectManager.PlayHolders(fireEffect.name, fireEffect);
            // The chicken makes one full linear turn about the local x axis. FastBeyond360 makes
            // the 360 degree target an actual spin rather than no movement.
            _chickenRender.transform.DOLocalRotate(new Vector3(360, 0, 0), roastTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLink(_chickenRender.gameObject);
            // The delay plus the blend length equals roastTime, so the spin and the blend end
            // together. Smoke and sound begin when the blend begins, and each update pushes the
            // value to the renderer. SetLink kills the tween if the widget object is destroyed.
            DOTween.To(() => _mixValue, x => _mixValue = x, 1, roastTime - 0.2f).SetDelay(0.2f).OnStart(() =>
            {
                chickenEffect.SetActive(true);
                Sound.PlayAsync("spritetrainroastchicken.seg/audio/sound/sfxcgszb01011.ogg", Token, false);
            }).OnUpdate(() =>
            {
                _materialBlock.SetFloat("_Transitions", _mixValue);
                _chickenRender.SetPropertyBlock(_materialBlock);
            }).SetLink(gameObject);
        }
        //刷新文字
        public void UpdateData(string word)
        {
            _wordString = word;
            _wordText.text = _wordString;
        }
        //设置是否允许点击
        public void SetChickenCanClick(bool canClick)
        {
            _canClick = canClick;
        }
        //设置文字
        public void SetWord(Transform wordTran, TMPro.TMP_Text text, Image image)
        {
            // This replaces the label transform, so later Show and Hide calls scale the new one.
            this.wordTran = wordTran;
            _wordText = text;
            _image = image;
        }

        public void SetRight()
        {
            // Right and wrong tint the background and turn the text white; SetNormal restores a
            // white background with dark text.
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

        public void Hide(float time)
        {
            wordTran.DOScale(0, time).SetLink(wordTran.gameObject);
            chickenRackTran.DOScale(0, time).SetLink(chickenRackTran.gameObject);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are dropped while disabled. Otherwise the callback gets the id passed to
            // Init.
            if (!_canClick)
                return;
            _clickCallBack?.Invoke(Id);
        }

        protected override void InitFinder()
        {
            // Every lookup is relative to this widget's transform. The chicken, fire point and
            // effects all sit under the rack object.
            firePos = BaseView.FindObject("烤架/点火位置", transform).transform;
            chickenTran = BaseView.FindObject("烤架/鸡", transform).transform;
            chickenRackTran = BaseView.FindObject("烤架", transform).transform;
            fireEffect = BaseView.FindObject("烤架/篝火/通用柴火特效", transform);
            failEffect = BaseView.FindObject("烤架/篝火/错误烤鸡效果", transform);
            chickenEffect = BaseView.FindObject("烤架/鸡/烤鸡冒烟效果", transform);
        }
    }
}
