/*
 * Shows one item object inside a frame that pops in, pulses, and shrinks away. InitFinder caches
 * the frame root and the child that items are parented under. Initialize stores the authored scale
 * and collapses the frame to zero so that Show can grow it back. SetItem must run before SetPos,
 * SetEulerAngle, SetScale or SetItemPos, because those act on the stored item. Hide shrinks the
 * frame and then closes a window.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5916
{
   public class FantasyFrame : BaseWidgetWithSObject
    {
        public Transform FantasyFrameTrans
        {
            get;
            private set;
        }
        /// <summary>
        /// 物品放置的结点
        /// </summary>
        public Transform FantasyPoint
        {
            get; private set;
        }
        public Camera UiCam
        {
            get; private set;
        }
        /// <summary>
        /// Starts at one and is replaced in Initialize by the authored scale. Show uses it as the
        /// target scale and Scale uses it as the base of the pulse.
        /// </summary>
        private Vector3 _localScale = Vector3.one;

        /// <summary>
        /// The item currently shown under FantasyPoint. SetItem destroys the previous one before
        /// storing a new one.
        /// </summary>
        private GameObject _target;
        protected FantasyFrame(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _localScale = FantasyFrameTrans.localScale;
            // The frame stays invisible at zero scale until Show tweens it back to _localScale.
            FantasyFrameTrans.localScale = Vector3.zero;            
            XPI.Log.Info("targetGiftList[_roudIndex].gameObject" + gameObject.name);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FantasyFrameTrans = transform;
            FantasyPoint = FindObject("浮想内容",transform).transform;
        }

        public void SetScreenPos(Vector2 screenPos)
        {
            if (UiCam == null)
            {
                // The UI camera is fetched on the first call and then reused.
                UiCam = AppCore.UI.UICamera;
            }
            Vector3 worldPos = UiCam.ScreenToWorldPoint(screenPos);
            // The Vector2 converts with z 0, so the frame's own depth is restored and only x and y
            // follow the screen point.
            worldPos.z = FantasyFrameTrans.position.z;
            FantasyFrameTrans.position = worldPos;
        }

        public void SetEulerAngle(Vector3 localEulerAngle)
        {
            if (null == _target)
            {
                XPI.Log.Info("需要先执行setItem");
            }
            _target.transform.localEulerAngles = localEulerAngle;
        }

        public void SetPos(Vector3 localPos)
        {
            if (null == _target)
            {
                XPI.Log.Info("需要先执行setItem");
            }
            _target.transform.localPosition = localPos;
        }

        public void SetItem(GameObject obj, bool needInstantiate = false)
        {
            if (null != _target)
            {
                // The old item is destroyed even if it was passed in without copying, so the
                // caller's object is gone after the next SetItem.
                GameObject.Destroy(_target);
            }
            GameObject temp = null;
            if (needInstantiate)
            {
                // This overload keeps the source's local position, rotation and scale relative to
                // FantasyPoint.
                temp = GameObject.Instantiate(obj, FantasyPoint);
            }
            else
            {
                temp = obj;
                // The object is reused directly and reset to sit exactly on FantasyPoint at unit
                // scale.
                temp.transform.SetParent(FantasyPoint);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localEulerAngles = Vector3.zero;
                temp.transform.localScale = Vector3.one;
            }
            // Layer 5 is Unity's built-in UI layer.
            ChineseCharacterUtility.ChangeLayer(temp.transform, 5);
            temp.SetActive(true);
            _target = temp;
        }
        public void SetScale(Vector3 s)
        {
            _target.transform.localScale = s;
        }
        public void SetItemPos(Vector3 p,Vector3 r)
        {
            _target.transform.localPosition = p;
            _target.transform.localEulerAngles = r;
        }
        public void Show()
        {
            FantasyFrameTrans.DOScale(_localScale, 0.3f).SetLink(FantasyFrameTrans.gameObject).OnComplete(() =>
            {
                // The pulse only starts if the object still exists and is active when the pop-in
                // ends.
                if (gameObject && gameObject.activeSelf)
                    Scale();
            });
        }

        public void Hide()
        {
            // Running scale tweens, including the endless pulse, are completed and killed first so
            // they cannot fight the shrink.
            FantasyFrameTrans.DOKill(true);
            FantasyFrameTrans.DOScale(0, 0.3f).SetLink(FantasyFrameTrans.gameObject).OnComplete(() =>
           {
               AppCore.UI.Close(UIs.WndImageBox0x5916);
           });
        }
        public void Scale()
        {
            // Loops forever with a linear yoyo. For example, a stored scale of 1 swings between 1
            // and 1.05, taking 0.8 s each way.
            FantasyFrameTrans.DOScale(_localScale * 1.05f, 0.8f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear).SetLink(FantasyFrameTrans.gameObject);
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
