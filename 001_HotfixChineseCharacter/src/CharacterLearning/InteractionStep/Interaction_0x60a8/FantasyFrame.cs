/*
 * Shows a pop-up frame that grows in from zero scale, pulses without end, and shrinks away, and
 * holds one display object under its content point. Initialize saves the frame's authored scale
 * and collapses it to zero, so the frame stays hidden until Show. Show and Scale both grow toward
 * that saved scale. SetItem must run before SetPos, SetEulerAngle, SetScale or SetItemPos, because
 * those use the held object. UiCam must be assigned, for example through FindOutside, before
 * SetScreenPos is called.
 */
using UnityEngine;
using XPI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8
{
    public class FantasyFrame : BaseWidgetWithSObject
    {
        private GameObject _target;
        public Camera UiCam { get; set; }

        private void Start()
        {

        }

        protected override void Initialize()
        {
            base.Initialize();

            // The saved scale is the size that Show grows back to and the size that the pulse in
            // Scale is based on. It falls back to one only if Initialize never runs.
            _localScale = FantasyFrameTrans.localScale;
            FantasyFrameTrans.localScale = Vector3.zero;
        }

        public void SetScreenPos(Vector2 screenPos)
        {
            // Only x and y follow the screen point, because z is replaced with the frame's current
            // depth. The frame therefore stays on its own plane in front of the UI camera.
            var pos = UiCam.ScreenToWorldPoint(screenPos);
            pos.z = FantasyFrameTrans.position.z;

            FantasyFrameTrans.position = pos;
        }

        /// <summary>
        /// 设置欧拉角
        /// </summary>
        /// <param name="localEulerAngle"></param>
        public void SetEulerAngle(Vector3 localEulerAngle)
        {
            if (null == _target)
            {
                Log.Info("需要先执行setItem");
            }

            _target.transform.localEulerAngles = localEulerAngle;
        }

        public void SetPos(Vector3 localPos)
        {
            if (null == _target)
            {
                Log.Info("需要先执行setItem");
            }

            _target.transform.localPosition = localPos;
        }

        public void SetItem(GameObject obj, bool needInstantiate = false)
        {
            // The held object is destroyed when it is replaced. This happens even if it was an
            // object passed in without instantiating, so a caller's own object from an earlier
            // SetItem is destroyed too.
            if (null != _target)
            {
                GameObject.Destroy(_target);
            }

            GameObject temp = null;
            // A copy keeps the prefab's local transform under FantasyPoint. A passed-in object is
            // reparented and reset instead: zero position, turned -180 degrees about y, and unit
            // scale.
            if (needInstantiate)
            {
                temp = GameObject.Instantiate(obj, FantasyPoint);
            }
            else
            {
                temp = obj;
                temp.transform.SetParent(FantasyPoint);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localEulerAngles = new Vector3(0, -180, 0);
                temp.transform.localScale = Vector3.one;
            }

            // The object's layer is changed before it is activated and stored as the current
            // target.
            ChineseCharacterUtility.ChangeLayer(temp.transform, 5);

            temp.SetActive(true);
            _target = temp;
        }

        public void SetScale(Vector3 s)
        {
            _target.transform.localScale = s;
        }

        public void SetItemPos(Vector3 p, Vector3 r)
        {
            _target.transform.localPosition = p;
            _target.transform.localEulerAngles = r;
        }

        public void Show()
        {
            // Growing takes 0.3 s. The endless pulse starts only if the GameObject still exists
            // and is active when the grow completes. SetLink ties the tween to the GameObject's
            // lifetime.
            FantasyFrameTrans.DOScale(_localScale, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                if (gameObject && gameObject.activeSelf)
                    Scale();
            });
        }

        public void Hide()
        {
            // DOKill(true) completes the grow, whose OnComplete starts the pulse; the second DOKill
            // kills that pulse, so the endless pulse does not fight the shrink.
            FantasyFrameTrans.DOKill(true);
            FantasyFrameTrans.DOKill();
            FantasyFrameTrans.DOScale(0, 0.3f).SetLink(gameObject);
        }

        public void Scale()
        {
            // The yoyo loop runs without end, for example from a saved scale of 1 to 1.05 and
            // back, taking 0.8 s each way at constant speed.
            FantasyFrameTrans.DOScale(_localScale * 1.05f, 0.8f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
        }

        /// <summary>
        /// 浮想框
        /// </summary>
        public Transform FantasyFrameTrans { get; private set; }
        /// <summary>
        /// 浮想位置
        /// </summary>
        public Transform FantasyPoint { get; private set; }
        private Vector3 _localScale = Vector3.one;

        #region override

        protected FantasyFrame(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // The frame is the widget's own root transform. FantasyPoint is found beneath it by
            // name and becomes the parent of each item.
            FantasyFrameTrans = transform;
            FantasyPoint = BaseView.FindObject("浮想内容", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            // The camera is looked up under an outside parent, because SetScreenPos needs it to
            // convert screen points.
            UiCam = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
        #endregion
    }
}
