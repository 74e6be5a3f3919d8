/*
 * Draws a looping hint that moves a guide image along a path given in world space. Each point is
 * projected through the scene camera onto the UI canvas, and the image is tweened through the
 * projected points. FindOutside must run before ShowDragPath, since it supplies the UI camera used
 * for that projection. HideDragPath stops the loop and hides the image again, and the second class
 * only locates three child objects of an interaction page.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    #region GestureGuidePathHint

    public class GestureGuidePathHint : BaseWidgetWithSObject
    {
        protected override void Initialize()
        {
            base.Initialize();
            GuideImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sums the lengths of consecutive segments; for (0,0,0), (3,4,0), (3,4,2) it gives 5 + 2 =
        /// 7, and an empty or one-point path gives 0 because the loop never runs.
        /// </summary>
        public float GetPathDistance(Vector3[] path)
        {
            var totalDistance = .0f;
            for (int i = 0; i < path.Length - 1; i++)
            {
                totalDistance += Vector3.Distance(path[i], path[i + 1]);
            }

            return totalDistance;
        }


        public void ShowDragPath(Vector3[] path, float time, Camera worldCamera)
        {
            // Copying then clearing leaves an empty list whose capacity already fits every point.
            var pathList = new List<Vector3>(path);
            pathList.Clear();
            for (var i = 0; i < path.Length; i++)
            {
                var localPos = WorldPosToRectPos(path[i], worldCamera, UICamera);
                // The canvas-local x and y are turned back into world space on the canvas plane
                // (local z 0), where the image's transform.position is set.
                pathList.Add(AppCore.UI.uiCanvas.GetComponent<RectTransform>()
                    .TransformPoint(new Vector3(localPos.x, localPos.y, 0f)));
            }

            GuideImage.gameObject.SetActive(true);
            GuideImage.transform.position = pathList[0];
            // Killing any running tween first keeps repeated calls from stacking several path
            // animations on the same image.
            GuideImage.transform.DOKill();
            // Loops forever at constant speed, restarting from the first point each time, until
            // HideDragPath kills it; the link ends the tween when the widget's object is
            // destroyed.
            GuideImage.transform.DOPath(pathList.ToArray(), time, pathMode: PathMode.Full3D)
                .SetDelay(.2f)
                .SetEase(DG.Tweening.Ease.Linear)
                .SetLoops(-1, LoopType.Restart)
                .SetLink(gameObject);
        }

        public void HideDragPath()
        {
            GuideImage.transform.DOKill();
            GuideImage.gameObject.SetActive(false);
        }

        public Vector3 WorldPosToRectPos(Vector3 worldPos, Camera mainCamera, Camera uiCamera)
        {
            var targetCanvasRectTransform = AppCore.UI.uiCanvas.GetComponent<RectTransform>();
            // World to screen uses the scene camera, then screen to canvas-local uses the UI
            // camera, so the two cameras may differ.
            var screenPos = (Vector2)mainCamera.WorldToScreenPoint(worldPos);
            var pos = default(Vector2);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(targetCanvasRectTransform, screenPos, uiCamera,
                out pos);

            return new Vector3(pos.x, pos.y, targetCanvasRectTransform.transform.position.z);
        }


        public Transform GuideImage { get; private set; }

        public RectTransform RootTransform { get; private set; }

        public Camera UICamera { get; private set; }

        protected GestureGuidePathHint(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GuideImage = BaseView.FindObject("引导 (1)", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            RootTransform = BaseView.FindObject("互动Canvas", outParent).GetComponent<RectTransform>();
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<Camera>();
        }
    }

    #endregion

    public class Interaction_0x4e07_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Di_zuo { get; private set; }
        public GameObject CameraPoint { get; private set; }

        public GameObject WanInteraction { get; private set; }

        protected Interaction_0x4e07_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Di_zuo = BaseView.FindObject("PageItems/底座", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            WanInteraction = BaseView.FindObject("WanInteraction", transform);
        }
    }
}
