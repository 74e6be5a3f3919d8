/*
 * Drives one falling tomato: SetPos places it, Fall drops it, and it then becomes a ketchup splat
 * for five seconds before fading and handing itself back through the destroy callback. Trigger
 * events from colliders whose transform name contains the marker character become facade
 * notifications. Before landing they report a tomato hit. After landing they report ketchup enter
 * and exit, and entered colliders are tracked in _enterList. When the splat expires, each
 * still-tracked collider gets an exit notice and later triggers are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XPI;
using DG.Tweening;
using static Hotfix.Audio;
using App.Main;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland {
    public class HlCandyTomatoItemWidget : BaseWidget {
        /// <summary>
        /// False until the fall finishes; it switches trigger handling from tomato hits to ketchup
        /// enter/exit.
        /// </summary>
        bool _isBecomeKetchup = false;
        /// <summary>
        /// Set once the splat's five seconds are over; from then on both trigger handlers return at
        /// once.
        /// </summary>
        bool _isUseless;
        /// <summary>
        /// Colliders currently inside the ketchup, used for the final exit flush in PlayFall.
        /// </summary>
        List<Transform> _enterList;
        System.Action<HlCandyTomatoItemWidget> _callback;
        /// <summary>
        /// Owner handle for the fall coroutine, disposed together with the widget.
        /// </summary>
        ISObject _refObj;

        protected HlCandyTomatoItemWidget(Transform transform) : base(transform) {
        }

        protected override void Initialize() {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            gameObject.HandleOnTriggerExitEvent(OnTriggerExit);
            _isBecomeKetchup = false;
            _refObj = new SObjectInternal();;
        }

        protected override void OnDispose() {
            base.OnDispose();
            if (gameObject != null) {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
                gameObject.UnHandleOnTriggerExitEvent(OnTriggerExit);
            }

            _refObj?.Dispose();
        }
        public void InitDestroyCallback(System.Action<HlCandyTomatoItemWidget> cb){
            _callback = cb;
        }

        void OnTriggerEnter(object other) {
            if (_isUseless)
                return;
            var t = ((Collider)other).transform;
            if (t.name.Contains("球"))
            {
                XPI.Log.Info("西红柿检测到对象进入：" + t);
                if (_isBecomeKetchup)
                {
                    AppCore.Facade.SendNotification(HomelandCandySpriteCmds.TRIGGER_ENTER_KETCHUP, t.name);
                    _enterList.Add(t);
                }
                else
                {
                    AppCore.Facade.SendNotification(HomelandCandySpriteCmds.TRIGGER_TOMATO, t.name);
                }
            }
        }

        void OnTriggerExit(object other) {
            if (_isUseless)
                return;
            var t = ((Collider)other).transform;
            if (t.name.Contains("球"))
            {
                XPI.Log.Info("西红柿检测到对象退出：" + t);
                if (_isBecomeKetchup)
                {
                    AppCore.Facade.SendNotification(HomelandCandySpriteCmds.TRIGGER_EXIT_KETCHUP, t.name);
                    // Removing on exit keeps the list to what is still inside, so the flush in
                    // PlayFall sends exits only for those.
                    _enterList.Remove(t);
                }
            }
        }
        public void SetPos(Vector3 p){
            transform.position = p;
            transform.gameObject.SetActive(true);
            // A fresh list per placement, so a widget placed again carries no colliders from an
            // earlier drop.
            _enterList = new List<Transform>();
        }
        public void Fall(float y, float d){
            SGlobal.CurrentScene.Coroutine.Add(_refObj,PlayFall(y,d));
        }
        
        /// <summary>
        /// y is the target world height and d the fall time in seconds. For example, Fall(0, 1.2f)
        /// grows the tomato from zero scale over 0.5s while it eases down to y=0. It turns to
        /// ketchup at 1.2s, expires at 6.2s and calls back at 6.7s.
        /// </summary>
        private IEnumerator PlayFall(float y,float d){
            Audio.Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05009.ogg", false);
            // From() tweens from scale 0 up to the current scale; SetLink ties the tween's life to
            // the game object.
            transform.DOScale(0, 0.5f).From().SetLink(this.gameObject);
            transform.DOMoveY(y, d).SetEase(Ease.InQuad).SetLink(this.gameObject);
            yield return Coro.Wait(d);
            _isBecomeKetchup = true;
            App.Main.EffectManager.ShowHolders("番茄爆开特效_Holder", transform.GetChild(2).gameObject);
            // Child 0 is hidden and child 1 shown to swap the visual; child 2 only anchors the
            // burst effect.
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            yield return Coro.Wait(5);
            _isUseless = true;
            for (int i = 0; i < _enterList.Count; i++)
                {
                    AppCore.Facade.SendNotification(HomelandCandySpriteCmds.TRIGGER_EXIT_KETCHUP, _enterList[i].name);
                }
            _enterList.Clear();
            transform.GetChild(1).GetComponent<Renderer>().material.DOFade(0, 0.5f).SetLink(this.gameObject);
            yield return Coro.Wait(0.5f);
            // Hands the widget to the delegate given in InitDestroyCallback, which must be set
            // before the fall ends.
            _callback(this);
        }
    }
}
