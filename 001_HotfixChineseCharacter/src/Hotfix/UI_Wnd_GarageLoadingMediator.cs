/*
 * Shows a loading window with the car texture picked earlier and stored in GameProxy.selectTex,
 * and fades it out on a notice. OnRegistered gives the image its own material copy, applies the
 * texture, then sets selectTex to null, so each texture is used once. FadeOff stops the car's
 * parent Animator, shrinks the parent and fades the particles' tint alpha to zero, all over 0.4 s.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XPI;

namespace Hotfix.VehicleWorld
{
    public class UI_Wnd_GarageLoadingMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_GarageLoadingMediator";
        
        //View组件对应脚本
        private readonly UI_Wnd_GarageLoadingView _view;
        
        //构造函数
        public UI_Wnd_GarageLoadingMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GarageLoadingView;
        }
        
        /// 处理界面数据
        protected override void OnRegistered()
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            
            // The material is copied first, so setting mainTexture changes only this image and not
            // others that share the original.
            Material carMat = new Material(_view.carImage.material);
            carMat.mainTexture = gameProxy.selectTex;
            _view.carImage.material = carMat;
            // Textures whose name does not contain "Add" are moved to (-12, 25) and scaled by 1.5.
            // Names that do contain it keep the prefab layout.
            if (!gameProxy.selectTex.name.Contains("Add"))
            {
                RectTransform rt = _view.carImage.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(-12,25);
                rt.localScale = Vector3.one * 1.5f;
            }
            // Cleared after use, so selectTex must be set again before the next time this window
            // opens.
            gameProxy.selectTex = null;
            
            
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903002.ogg");
        }

        protected override void OnRemoved()
        {
            
        }

        public override List<string> ListenNotices()
        {
            var noticeNames = new List<string>();
            noticeNames.Add("garagecmds_garage_loading_fade_off");
            return noticeNames;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "garagecmds_garage_loading_fade_off":
                    FadeOff();
                    break;
            }
        }

        public override void OnInitData()
        {
            
        }

        public override void OnInitWidget()
        {
           
        }

        public void FadeOff()
        {
            Transform tf = _view.carImage.transform.parent;
            // The Animator is turned off first so it cannot write the scale while DOScale shrinks
            // the transform to zero.
            tf.GetComponent<Animator>().enabled = false;
            tf.DOScale(0, 0.4f).SetEase(Ease.InBack);
            // Only the first child of effect is faded, one of its children at a time. Each of
            // those children must have a ParticleSystemRenderer.
            if (_view.effect.transform.childCount > 0)
            {
                Transform effect = _view.effect.transform.GetChild(0);
                for (int i = 0; i < effect.childCount; ++i)
                {
                    ParticleSystemRenderer psr = effect.GetChild(i).GetComponent<ParticleSystemRenderer>();
                    // Reading psr.material gives this renderer its own instance, so changing
                    // _TintColor does not affect other renderers.
                    Material m = psr.material;
                    Color c = m.GetColor("_TintColor");
                    Color targetColor = new Color(c.r, c.g, c.b, 0);
                    // Tweens from the current tint to the same RGB with alpha 0 over 0.4 s, the
                    // same length as the scale-out.
                    DOTween.To(() => c, (x) => m.SetColor("_TintColor", x), targetColor, 0.4f);
                    psr.material = m;
                }
            }
        }
    }
}
