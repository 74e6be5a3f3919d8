/*
 * Base for the door-making steps, holding their shared state. MakeDoorControl calls FindOutside,
 * then GetReady, then Init with the door, camera and finish callback, then StartStep; OnSelect,
 * OnDrop and OnHit are empty hooks. The default StartStep moves the scene camera to CameraPoint
 * and rotates the door to doorRotation, both over cameraMoveDuration. Finish invokes the callback
 * stored by Init, and WaitToFireAciton runs an action after a delay through a coroutine.
 */
using System.Collections;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 开门或者制作门步骤的空界面基类
    /// </summary>
    public class MakeDoorStepBaseWidget : BaseWidgetWithSObject
    {
        /// <summary>
        /// 摄像机看向的目标点
        /// </summary>
        public Transform CameraPoint { get; set; }

        /// <summary>
        /// 门物体
        /// </summary>
        public Transform Door { get; set; }

        /// <summary>
        /// 门旋转的值
        /// </summary>
        public Vector3 doorRotation;
        /// <summary>
        /// 移动相机时间
        /// </summary>
        public float cameraMoveDuration = 0.8f;

        /// <summary>
        /// 显示用Camera
        /// </summary>
        public Camera uiCam;

        /// <summary>
        /// Assigned by MakeDoorControl to the one door scale widget shared by all steps; subclasses
        /// call Scale on it after a correct hit.
        /// </summary>
        public PlaceScaleWidget scale;
        protected MakeDoorStepBaseWidget(Transform transform) : base(transform) { }

        public virtual void GetReady()
        {
            // 准备进入时执行
        }

        public virtual void Init(Transform door, Camera uicam, System.Action finish)
        {
            uiCam = uicam;
            Door = door;
            _finish = finish;
        }

        /// <summary>
        /// 开始步骤
        /// </summary>
        public virtual void StartStep()
        {
            // CameraPoint comes from a subclass's InitFinder and Door from Init, so StartStep must
            // run after Init.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, cameraMoveDuration);
            Door.DOLocalRotate(doorRotation, cameraMoveDuration).SetEase(Ease.Linear).SetLink(Door.gameObject);
        }
        public virtual void FindOutside(Transform outParent)
        {

        }
        public virtual void OnSelect()
        {
        }

        public virtual void OnDrop()
        {
        }

        public virtual void OnHit(int index)
        {
        }


        System.Action _finish;

        /// <summary>
        /// 默认结束方法
        /// </summary>
        public virtual void Finish()
        {
            // If Init received no callback, Finish does nothing further here.
            _finish?.Invoke();
        }

        /// <summary>
        /// Returns the id from StartCor; the callers in these files ignore it.
        /// </summary>
        protected ILRuntime.Redstone.ILRSCoroutine.CoroutineID WaitToFireAciton(float d, System.Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, System.Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
