/*
 * Drives the toy tray window that shows the toys to be earned, reacting to four notifications.
 * Reset moves the tray 800 units below its resting spot, shows one slot per toy, resizes the tray
 * and puts a gray icon in each slot. Show slides the tray back up, and blink turns one slot to its
 * colored picture with an effect and a sound. Hide slides the tray down again. The tray's resting
 * position is captured in OnInitWidget. Pixel copies of the gray sprites are cached by sprite
 * name.
 */
using PureMVC.Interfaces;
using XPI;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using PureMVC.Patterns.Command;
using DG.Tweening;
using Babybus.Evo.Gestures;
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class UI_Wnd_AssamblyToyMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_AssamblyToyMediator";

        private readonly UI_Wnd_AssamblyToyView _view;
        private Vector3 _showUIPos;
        private ILRuntime.Redstone.ISObject _refSObject;
        /// <summary>
        /// Gray sprites, indexed by the integer value of WriteToyType, like _toyPic.
        /// </summary>
        private List<Sprite> _garyToyPic = new List<Sprite>();
        private List<Sprite> _toyPic = new List<Sprite>();

        /// <summary>
        /// Keyed by sprite name, so two sprites sharing a name share one texture.
        /// </summary>
        private Dictionary<string, Texture2D> _toyIndexToTex = new Dictionary<string, Texture2D>();

        public UI_Wnd_AssamblyToyMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AssamblyToyView;
        }

        public override List<string> ListenNotices()
        {
            var noticeList = new List<string>();
            noticeList.Add("w_assamblytoycmds_reset_u_i");
            noticeList.Add("w_assamblytoycmds_show_u_i");
            noticeList.Add("w_assamblytoycmds_hide_u_i");
            noticeList.Add("w_assamblytoycmds_blink_u_i");

            return noticeList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "w_assamblytoycmds_reset_u_i":
                    // Reset expects the toy count and the list of toy types; the list needs at
                    // least that many entries.
                    ResetUI((int)args[0], args[1] as List<WriteToyType>);
                    break;
                case "w_assamblytoycmds_show_u_i":
                    ShowUI();
                    break;
                case "w_assamblytoycmds_hide_u_i":
                    HideUI();
                    break;
                case "w_assamblytoycmds_blink_u_i":
                    // Blink expects the slot index, then the toy type as an int.
                    BlinkUI((int)args[0], (int)args[1]);
                    break;
            }
        }

        public override void OnInitData()
        {
            _refSObject = new SObjectInternal();
            _toyPic.Clear();
            _garyToyPic.Clear();
            // The view's data slot 0 holds the colored sprites and slot 1 the gray ones.
            _toyPic.AddRange(_view.data[0] as List<Sprite>);
            _garyToyPic.AddRange(_view.data[1] as List<Sprite>);
        }

        public override void OnInitWidget()
        {
            // The resting position is captured here; the show, hide and reset moves are all
            // measured from it.
            _showUIPos = _view.ToysUI_RectTransform.localPosition;
        }

        protected override void OnRegistered()
        {

        }

        public override void OnShowed()
        {
            base.OnShowed();
            // Passes the tray's RectTransform out so the interaction block can hand it to its
            // widget.
            SendNotification("w_assamblytoycmds_toy_u_i", _view.ToysUI_RectTransform);
        }

        protected override void OnRemoved()
        {
            _refSObject?.Dispose();
        }


        public async void ResetUI(int num, List<WriteToyType> toyTypeList)
        {
            // Starts the tray off screen so the next ShowUI slides it in.
            _view.ToysUI_RectTransform.localPosition = _showUIPos - Vector3.up * 800;

            for (int i = 0; i < _view.ToysUI_RectTransform.childCount; i++)
            {
                if (i < num)
                    _view.ToysUI_RectTransform.GetChild(i).gameObject.SetActive(true);
                else
                    _view.ToysUI_RectTransform.GetChild(i).gameObject.SetActive(false);
            }
            // The width is 40 plus 130 per slot; for example, 3 toys give 430.
            _view.ToysUI_RectTransform.sizeDelta = new Vector2(40 + num * 130, _view.ToysUI_RectTransform.sizeDelta.y);

            for (int i = 0; i < num; i++)
            {
                int toyIndex = (int)toyTypeList[i];
                ResetBlinkUI(i, toyIndex);
            }
        }

        /// <summary>
        /// 重置UI
        /// </summary>
        public void ResetBlinkUI(int index, int toyIndex)
        {
            Transform target = _view.ToysUI_RectTransform.GetChild(index);
            Animator animator = target.GetComponent<Animator>();
            Image img = target.GetChild(0).GetComponent<Image>();
            img.GetComponent<Canvas>().overrideSorting = true;
            img.GetComponent<Canvas>().sortingOrder = 1;
            img.GetComponent<Canvas>().sortingLayerName = "Window Layer";
            img.transform.localScale = Vector3.one;
            Transform EF = target.GetChild(1);
            EF.gameObject.SetActive(false);
            // The effect renderer is found by a fixed child path, so the prefab's hierarchy must
            // match.
            Renderer renderEF = EF.GetChild(4).GetChild(0).GetComponent<Renderer>();
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            renderEF.GetPropertyBlock(block);

            // A texture copy of the gray sprite feeds the effect material through a property
            // block, so the shared material is not changed.
            var texture = GetToyTex(_garyToyPic[toyIndex]);
            block.SetTexture("_MainTex", texture);
            renderEF.SetPropertyBlock(block);

            animator.enabled = false;

            img.sprite = _garyToyPic[toyIndex];
        }

        /// <summary>
        /// Marks a slot as earned by turning on its effect and animator and playing the sound.
        /// </summary>
        public void BlinkUI(int index, int toyIndex)
        {
            Transform target = _view.ToysUI_RectTransform.GetChild(index);
            Animator animator = target.GetComponent<Animator>();
            Image img = target.GetChild(0).GetComponent<Image>();
            Transform EF = target.GetChild(1);
            EF.gameObject.SetActive(true);

            Audio.Sound.Play("writestep_assamblytoy.seg/audio/sound/sfxcgxzty101.ogg", false);

            animator.enabled = true;

            // The colored sprite is swapped in after 0.2 seconds.
            ChineseCharacterUtility.Invoke(_refSObject, 0.2f, () => {
                img.sprite = _toyPic[toyIndex];
            });
        }

        public void ShowUI()
        {
            if (!_view.ToysUI.activeInHierarchy)
            {
                _view.ToysUI.SetActive(true);
            }
            // SetLink ties the tween's life to the tray object.
            _view.ToysUI_RectTransform.DOLocalMove(_showUIPos, 0.3f, false).SetEase(Ease.OutBack).SetLink(_view.ToysUI);
        }

        public void HideUI()
        {
            // Stopping running tweens first keeps a show slide still in progress from fighting the
            // hide.
            _view.ToysUI_RectTransform.DOKill();
            // The slide down waits 1 second before it starts.
            _view.ToysUI_RectTransform.DOLocalMove(_showUIPos - Vector3.up * 800, 0.3f, false).SetDelay(1).SetEase(Ease.OutBack).SetLink(_view.ToysUI);
        }



        /// <summary>
        /// Returns the cached texture for the sprite's name, or copies the sprite's rectangle out
        /// of its atlas texture. Reading pixels this way requires a readable texture in Unity.
        /// </summary>
        private Texture2D GetToyTex(Sprite toyUIPic) 
        {
            bool isContinue = false;
            if(_toyIndexToTex.Count > 0)
            {
                foreach (var item in _toyIndexToTex)
                {
                    if (item.Key.Equals(toyUIPic.name))
                    {
                        isContinue = true;
                        return item.Value;
                    }
                }
            }

            Texture2D texture = null;
            if (!isContinue)
            {
                var sprite = toyUIPic;
                texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
                Color[] colors = sprite.texture.GetPixels((int)sprite.rect.x, (int)sprite.rect.y, (int)sprite.rect.width, (int)sprite.rect.height);
                texture.SetPixels(colors);
                texture.Apply();
                _toyIndexToTex.Add(toyUIPic.name, texture);
            }
            return texture;
        }
    }
}
