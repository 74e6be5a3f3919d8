/*
 * Serves as the base for one pillar on a gift map. Subclasses set the protected transforms and the
 * light animator in Load, and they override ShowOrgan, HideOrgan, SetLight and PlayAnimation. Init
 * stores the map index, calls Load and then HideOrgan, which needs _lightAni to be assigned by
 * then. The light starts at zero scale with its effect detached. ShowOrgan scales the light back
 * with an overshoot and shows the effect, and SetLight swaps the light's texture after half a
 * second. Coroutines that subclasses start are keyed to _refSObject, which OnDispose clears and
 * disposes.
 */
using System;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using App.Main;
using static Hotfix.AppCore;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarWidget : BaseWidget
    {
        protected Transform _talkCamPoint;
        protected Transform _startPoint;
        protected Animator _lightAni;
        protected int _mapIndex;
        /// <summary>
        /// Set through SetLastPillar for subclasses to read.
        /// </summary>
        protected bool _isLastPillar;
        protected GameObject _lightShowEffect;
        
        protected ISObject _refSObject;
        public PillarType PillarType { get; set; }

        protected PillarWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Acts as the key for this widget's coroutines. It is created here so OnDispose can
            // remove all of them.
            _refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_refSObject != null)
            {
                // Coroutines are removed before their key is disposed, so none keep running
                // against a disposed widget.
                ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_refSObject);
                _refSObject?.Dispose();
            }
        }

        public void Init(int mapIndex)
        {
            _mapIndex = mapIndex;
            Load();
            HideOrgan();
        }

        protected void ChangeLayer(Transform tf, int layerIntValue)
        {
            // Includes tf itself. Without an includeInactive argument, it skips inactive children.
            Transform[] trs = tf.GetComponentsInChildren<Transform>();
            foreach (Transform t in trs)
            {
                t.gameObject.layer = layerIntValue;
            }
        }

        public void SetLastPillar()
        {
            _isLastPillar = true;
        }

        public virtual void Load()
        {
        }

        public Transform GetTalkCamPoint()
        {
            return _talkCamPoint;
        }

        public Transform GetStartPoint()
        {
            return _startPoint;
        }

        protected void CameraMove(Camera mainCamera, Camera propCamera, Camera highestCamera, Vector3 position, float orthographicSize = 3.8f)
        {
            // Applies the same narrow-screen rule as the mediator: an aspect under 1.05 adds 2, so
            // the default of 3.8 becomes 5.8.
            if ((float) Screen.width / Screen.height - 0.05f < 1)
            {
                orthographicSize += 2;
            }
            
            mainCamera.transform.DOMove(position, 0.5f).SetEase(Ease.Linear).SetLink(mainCamera.gameObject);
            mainCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(mainCamera.gameObject);
            propCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(propCamera.gameObject);
            highestCamera.DOOrthoSize(orthographicSize, 0.5f).SetEase(Ease.Linear).SetLink(highestCamera.gameObject);
        }

        public virtual void ShowOrgan()
        {
            Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01127.ogg");
            App.Main.EffectManager.ShowHolders(_lightShowEffect.name, _lightShowEffect);
            _lightAni.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetLink(_lightAni.gameObject);
        }

        protected virtual void HideOrgan()
        {
            Transform lightTf = _lightAni.transform;
            _lightShowEffect = lightTf.Find("通用变身效果01_场景层").gameObject;
            // The effect is moved up to the light's parent, so scaling the light to zero does not
            // hide the effect too.
            _lightShowEffect.transform.SetParent(lightTf.parent);
            _lightAni.transform.localScale = Vector3.zero;
        }

        public void HideOrganEffect()
        {
            App.Main.EffectManager.HideHolders(_lightShowEffect.name, _lightShowEffect);
        }

        public virtual void SetLight(Texture lightTexture)
        {
            // The animator is enabled at once, but the texture changes only after 0.5 s. The tween
            // is linked to the light, so it ends if the light is destroyed.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                _lightAni.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.mainTexture =
                    lightTexture;
            }).SetLink(_lightAni.gameObject);
            _lightAni.enabled = true;
            Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01117.ogg");
            
        }

        public virtual void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera, Camera propCamera, Camera highestCamera, Action callBack)
        {
        }
    }

}
