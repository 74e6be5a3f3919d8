/*
 * Runs one falling bomb: Fall plays its drop-in animation, and a trigger entry by a collider whose
 * name contains 球 raises the bomb notification and starts PlayBoom. After the effect, PlayBoom
 * hides the bomb and hands it back through the callback from InitDestroyCallback, which must be
 * set before any explosion.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlCandyBombItemWidget : BaseWidget
    {
        Action<HlCandyBombItemWidget> _callback;
        ISObject _refObj;
        /// <summary>
        /// Blocks a second trigger from starting another explosion until PlayBoom finishes and
        /// clears it.
        /// </summary>
        bool _exploding;
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            // _refObj owns the explosion coroutine and is disposed along with the widget.
            _refObj = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (gameObject != null)
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
            _refObj?.Dispose();
        }

        public void InitDestroyCallback(Action<HlCandyBombItemWidget> cb)
        {
            _callback = cb;
        }

        void OnTriggerEnter(object other)
        {
            Transform t = ((Collider)other).transform;

            
            if(!_exploding && t.name.Contains("球"))
            {
                _exploding = true;
                XPI.Log.Info("炸弹检测到对象进入："+t);
                AppCore.Facade.SendNotification("homelandcandyspritecmds_trigger_bomb", transform.position);
                SGlobal.CurrentScene.Coroutine.Add(_refObj, PlayBoom());
            }
        }

        public void SetPos(Vector3 p)
        {
            transform.position = p;
            transform.gameObject.SetActive(true);
        }


        public void Fall(float y,float d)
        {
            Audio.Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05018.ogg", false);
            // From() makes the bomb grow from zero to its current scale over 0.5 s, while it drops
            // to y with a bounce over d + 0.2 s.
            transform.DOScale(0f, 0.5f).From().SetLink(gameObject);
            transform.DOMoveY(y, d+0.2f).SetEase(Ease.OutBounce).SetLink(gameObject);
        }

        IEnumerator PlayBoom()
        {
            Audio.Sound.Play("homelandcandysprite.seg/audio/sound/sfxcgjld05019.ogg", false);
            // Stops any running Fall tweens so the bomb does not keep moving during the explosion.
            transform.DOKill();
            transform.GetChild(0).gameObject.SetActive(false);
            App.Main.EffectManager.ShowHolders("炸弹爆炸特效_Holder", transform.GetChild(1).gameObject);
            yield return Coro.Wait(2f);
            gameObject.SetActive(false);
            _exploding = false;
            _callback(this);
        }

        protected HlCandyBombItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
