/*
 * Turns a tap on the park's water into a fishing cast. A press is accepted only while fishing is
 * allowed, the fishing widget is not catching and no press is pending. The matching release
 * raycasts from the main camera and passes the first hit whose name contains "Quad" to the fishing
 * widget's ClickWarter. InitFishArea must be called before any press, because ClickDown reads the
 * fishing widget. The widget also owns an SObjectInternal created in Initialize and disposed in
 * OnDispose.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    //公园常规钓鱼 水域点击脚本
    public class HlParkFishAreaClickWidget : HlParkNormalClickToolBaseWidget
    {
        private bool _isFishing;
        private HlParkNormalFishingWidget _fishingWidget;

        /// <summary>
        /// Public switch checked on both press and release, so turning it off between them cancels
        /// the cast.
        /// </summary>
        public bool isCanFishing = true;
        
        private Transform[] _movePosTfs;

        public ISObject RefSObject { get; private set; }

        protected HlParkFishAreaClickWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            RefSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            RefSObject?.Dispose();
        }

        public void InitFishArea(HlParkNormalFishingWidget fishingWidget)
        {
            _fishingWidget = fishingWidget;
        }

        protected override void ClickDown(PointerEventData data)
        {
            // Returning before the flag is set leaves _isClicking false, so the matching release
            // is ignored as well.
            if (!isCanFishing || _fishingWidget.isCatching || _isClicking)
            {
                return;
            }

            base.ClickDown(data);
            _isClicking = true;
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            _isClicking = false;
            base.ClickUp(data);
            // Checked again because catching may have started while the finger was down.
            if (!isCanFishing || _fishingWidget.isCatching)
            {
                return;
            }

            Vector3 v = data.position;
            Ray ray = ParkProxy.mainCamera.ScreenPointToRay(v);
            // Only the first ten hits within 1000 units are examined, and hits without "Quad" in
            // the name are skipped.
            RaycastHit[] hits = new RaycastHit[10];
            int num = Physics.RaycastNonAlloc(ray, hits, 1000f);
            for (int i = 0; i < num; i++)
            {
                if (hits[i].collider.transform.name.Contains("Quad")) //检测到水域
                {
                    Vector3 pos = hits[i].point;
                    _fishingWidget.ClickWarter(pos);
                    return;
                }
            }
        }
    }
}
