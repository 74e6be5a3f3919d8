/*
 * Shows a pop-up frame that holds one displayed object under its FantasyPoint child. Initialize
 * collapses the frame to zero scale, Show grows it back to its authored scale and then pulses it,
 * and Hide shrinks it away again. SetItem places the content, and SetScale, SetItemPos and SetPos
 * then adjust that content, so SetItem has to be called first.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    // 画框
    public class FantasyFrame : BaseWidgetWithSObject
    {
        public Transform FantasyFrameTrans { private set; get; }

        public Transform FantasyPoint { private set; get; }

        public Camera UiCam { private set; get; }

        private GameObject _target;

        /// <summary>
        /// Authored scale captured in Initialize; Show grows the frame back to it and Scale pulses
        /// around it.
        /// </summary>
        private Vector3 _localScale = Vector3.one;

        protected override void Initialize()
        {
            // Reads FantasyFrameTrans, which InitFinder assigns, so InitFinder must have run
            // before this.
            base.Initialize();
            _localScale = FantasyFrameTrans.localScale;
            FantasyFrameTrans.localScale = Vector3.zero;
        }


        protected FantasyFrame(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FantasyFrameTrans = transform;
            FantasyPoint = BaseView.FindObject("浮想内容", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        /// <param name="screenPos"></param>
        public void SetScreenPos(Vector2 screenPos)
        {
            // The UI camera is fetched on first use and then kept.
            if (UiCam == null)
            {
                UiCam = AppCore.UI.UICamera;
            }
            // A Vector2 converts to a Vector3 with z 0. The frame keeps its own z, so only x and y
            // follow the screen point.
            Vector3 worldPos = UiCam.ScreenToWorldPoint(screenPos);
            worldPos.z = FantasyFrameTrans.position.z;
            FantasyFrameTrans.position = worldPos;
        }

        public void SetPos(Vector3 localPos)
        {
            if (null == _target)
            {
                XPI.Log.Info("需要先执行setItem");
            }

            _target.transform.localPosition = localPos;
        }
        
        /// <summary>
        /// 设置展示的内容
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="needInstantiate"></param>
        public void SetItem(GameObject obj, bool needInstantiate = false)
        {
            // Only one item is shown at a time, and the previous one is destroyed even if it was
            // passed in rather than cloned.
            if (null != _target)
            {
                GameObject.Destroy(_target);
            }

            GameObject tmp = null;
            // A clone keeps the prefab's own local transform under FantasyPoint. An object passed
            // in is moved under FantasyPoint and its local position, rotation and scale are reset.
            if (needInstantiate)
            {
                tmp = GameObject.Instantiate(obj, FantasyPoint);
            }
            else
            {
                tmp = obj;
                tmp.transform.SetParent(FantasyPoint);
                tmp.transform.localPosition = Vector3.zero;
                tmp.transform.localEulerAngles = Vector3.zero;
                tmp.transform.localScale = Vector3.one;
            }

            tmp.SetActive(true);
            _target = tmp;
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

        /// <summary>
        /// Grows the frame to _localScale over 0.3 s. When that ends, the pulse starts and callback
        /// runs only if the object still exists and is active, so callback may never be called.
        /// </summary>
        public void Show(System.Action callback)
        {
            FantasyFrameTrans.DOScale(_localScale, 0.3f).SetLink(FantasyFrameTrans.gameObject).OnComplete(() =>
            {
                if (gameObject != null && gameObject.activeSelf)
                {
                    Scale();
                    callback();
                }
            });
        }

        public void Hide()
        {
            // DOKill(true) completes the grow, whose OnComplete starts the pulse; the second DOKill
            // kills that pulse, so the shrink does not fight a tween that is still running.
            FantasyFrameTrans.DOKill(true);
            FantasyFrameTrans.DOKill();
            FantasyFrameTrans.DOScale(0, 0.3f).SetLink(FantasyFrameTrans.gameObject);
        }

        /// <summary>
        /// Loops forever between the current scale and 1.05 times the authored scale, 0.8 s each
        /// way; SetLink ties the tween's lifetime to the frame's object.
        /// </summary>
        public void Scale()
        {
            FantasyFrameTrans.DOScale(this._localScale * 1.05f, 0.8f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetLink(FantasyFrameTrans.gameObject);
        }

        /// <summary>
        /// Fades the Image on the first child to transparent over 0.3 s; the frame's scale is left
        /// as it is.
        /// </summary>
        public void FadeOff()
        {
            FantasyFrameTrans.GetChild(0).GetComponent<Image>().DOFade(0, 0.3f).SetLink(FantasyFrameTrans.gameObject);
        }
    }
}
