/*
 * A toilet widget that asynchronously loads either the normal model or the reskinned model and
 * instantiates it under its own transform. ShowNew swaps the normal instance for the stored one. A
 * completed tap plays a flush sound and fires the 冲水 trigger. SetIsUsed(true) blocks taps, and the
 * collider stays disabled for a 3.1 timeout after each flush.
 */
using System;
using System.Runtime.CompilerServices;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;

using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 厕所马桶
    /// </summary>
    public class HlHouseNormalMaTongWidget : HlHouseNormalClickToolBaseWidget
    {
        private Animator _anima;

        private bool _isUsed;

        /// <summary>
        /// Holds whichever instance a Generate method created most recently; both methods overwrite
        /// it.
        /// </summary>
        private GameObject _maTongObject;

        private BoxCollider _boxCollider;

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = transform.GetComponent<BoxCollider>();

            _anima = transform.GetComponent<Animator>();
        }

        public async UniTask GenerateNormal()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_正常.prefab",
                Token);
            // Drops the result if the widget was disposed during the await, or if the load
            // returned nothing or failed.
            if(this.IsDisposed || res==null || !res.IsLoaded){return;}
            _maTongObject = GameObject.Instantiate(res.Result, this.transform);
            // The fixed name is what ShowNew later searches for when it removes this instance.
            _maTongObject.name = "厕所_家具_厕所_正常";
            _maTongObject.SetActive(true);
        }
        
        public async UniTask GenerateHuanPi(bool isShow)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/卫生间/换皮预制体/厕所_家具_厕所_换皮.prefab",
                Token);
            if(this.IsDisposed || res==null || !res.IsLoaded){return;}
            _maTongObject = GameObject.Instantiate(res.Result, this.transform);
            // When isShow is false the instance keeps the prefab's own active state.
            if (isShow)
            {
                _maTongObject.SetActive(true);
            }
        }

        /// <summary>
        /// Expects _maTongObject to hold the reskinned instance, so the normal one found by name is
        /// destroyed and the stored one shown. Destroy takes effect at the end of the frame.
        /// </summary>
        public void ShowNew()
        {
            
            GameObject.Destroy(BaseView.FindObject("厕所_家具_厕所_正常",transform)); 
            _maTongObject.SetActive(true);
        }

        public void SetIsUsed(bool isUsed)
        {
            _isUsed = isUsed;
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isUsed) return;
            base.ClickDown(data);
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking) return;
            _isClicking = false;
            base.ClickUp(data);
            // Checked again after the input has ended, because SetIsUsed can change the flag
            // between the press and the release.
            if (_isUsed) return;

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01035.ogg", false);

            _boxCollider.enabled = false;
            _anima.SetTrigger("冲水");
            // Re-enables the collider after the flush timeout, so taps during the flush are not
            // received.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { _boxCollider.enabled = true; }, 3.1f);
        }

        protected HlHouseNormalMaTongWidget(Transform transform) : base(transform)
        {
        }
    }
}
