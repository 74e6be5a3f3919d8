/*
 * Shows a guide arrow that spins in place with a finger image pinned to a point on the arrow.
 * ShowGuideArrowEffect places the arrow and starts LoopShowArror as a coroutine on the current
 * scene. HideGuideArrowEffect hides both objects and removes that coroutine. The _isShowArrow flag
 * makes repeated show or hide calls do nothing, and it is also the condition that keeps the loop
 * running.
 */
using System.Collections;
using System.Collections.Generic;
using static ILRuntime.Redstone.ILRSCoroutine;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class GuideUiToolWidget : BaseWidget
    {
        public new const string AB = AssetUtility.segHomelandCakeSprite + "/prefab/guideuitool.prefab";

        public GameObject GuideArrow
        {
            get;
            private set;
        }

        public Image GuideArrow_Image
        {
            get;
            private set;
        }

        public RectTransform GuideArrow_RectTransform
        {
            get;
            private set;
        }
        
        public GameObject GuideFingerPoint
        {
            get;
            private set;
        }

        public GameObject GuideFinger
        {
            get;
            private set;
        }

        public Image GuideFinger_Image
        {
            get;
            private set;
        }

        /// <summary>
        /// True from a successful show until the next hide. It blocks a second coroutine from being
        /// started.
        /// </summary>
        private bool _isShowArrow;

        /// <summary>
        /// Handle of the running loop, used by HideGuideArrowEffect to remove it from the scene's
        /// coroutine list.
        /// </summary>
        private CoroutineID _currentShowArrow;
        
        protected GuideUiToolWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GuideArrow = FindObject("GuideArrow", transform);
            GuideArrow_Image = GuideArrow.GetComponent<Image>();
            GuideArrow_RectTransform = GuideArrow.GetComponent<RectTransform>();
            // GuideFingerPoint is a child of GuideArrow, so it rotates with the arrow; GuideFinger
            // is not a child and stays upright.
            GuideFingerPoint = FindObject("GuideArrow/GuideFingerPoint", transform);
            GuideFinger = FindObject("GuideFinger", transform);
            GuideFinger_Image = GuideFinger.GetComponent<Image>();
        }
        
        public void ShowGuideArrowEffect(Vector2 anPos)
        {
            // While the arrow is already shown, the call is ignored, including the new position.
            if (_isShowArrow)
            {
                return;
            }
            
            _isShowArrow = true;

            GuideArrow_RectTransform.anchoredPosition = anPos;

            _currentShowArrow = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopShowArror());
            
        }
        
        public void HideGuideArrowEffect()
        {
            if (!_isShowArrow)
            {
                return;
            }
            
            _isShowArrow = false;
            
            GuideArrow.SetActive(false);
            GuideFinger.SetActive(false);

            // Removing the coroutine stops it at once, even though the loop would also end on its
            // next frame once the flag is false.
            if (_currentShowArrow!=null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_currentShowArrow);
                _currentShowArrow = null;

            }
        }

        private IEnumerator LoopShowArror()
        {
            // The finger is moved onto the point before it is activated, so it does not appear for
            // a frame at its old position.
            GuideFinger.transform.position = new Vector3(GuideFingerPoint.transform.position.x, GuideFingerPoint.transform.position.y,
                GuideFinger.transform.position.z);
            
            GuideArrow.SetActive(true);
            GuideFinger.SetActive(true);

            while (_isShowArrow)
            {
                // Rotates by -2 degrees per frame around the arrow's own z axis, so a full
                // clockwise turn takes 180 frames.
                GuideArrow.transform.Rotate(new Vector3(0, 0, -2), Space.Self);
                
                // Copies only x and y from the rotating point and keeps the finger's own z, so it
                // follows the arrow tip without changing depth.
                GuideFinger.transform.position = new Vector3(GuideFingerPoint.transform.position.x, GuideFingerPoint.transform.position.y,
                    GuideFinger.transform.position.z);
                
                yield return null;
            }
            
            yield return null;

        }
    }
}
