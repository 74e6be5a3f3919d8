/*
 * Makes a character's two eyeballs look at a moving follow point and restores their recorded pose
 * when following stops. InitFollow sets everything up and registers LateUpdate, so it must run
 * first. After that, isUpdate switches between tracking and rest, and ResetEyeball asks for a
 * single restore of the recorded angles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class UpdateEyeBallLookAt : BaseWidgetWithSObject
    {
        #region Model
        public Transform[] eyeballs;
        public EyeballFollowPoint followTarget;
        public bool isUpdate;
        /// <summary>
        /// Local Euler angles captured in InitFollow, stored in the same order as eyeballs.
        /// </summary>
        private List<Vector3> _eyeballsOriRotList = new List<Vector3>();
        private bool _isNeedResetEyeballs;
        #endregion



        #region Constructor

        protected UpdateEyeBallLookAt(Transform transform) : base(transform)
        {
        }
        #endregion
        #region Private Methods
        

        /// <summary>
        /// Runs after animation each frame, so LookAt overrides the animated eye rotation, and the
        /// target point is refreshed before the eyes are aimed.
        /// </summary>
        private void LateUpdate()
        {
            if (isUpdate)
            {
                if (followTarget != null)
                {
                    followTarget.UpdatePosition();
                    for (var i = 0; i < eyeballs.Length; i++)
                    {
                        eyeballs[i].LookAt(followTarget.Point);
                    }
                }
            }
            else
            {
                if (_isNeedResetEyeballs)
                {
                    for (var i = 0; i < eyeballs.Length; i++)
                    {
                        eyeballs[i].localEulerAngles = _eyeballsOriRotList[i];
                    }

                    _isNeedResetEyeballs = false;
                }
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        #endregion
        #region Public Methods

        public void InitFollow()
        {
            Transform outParent = transform.parent;
            // The follow point is the sibling named 眼睛追踪点 under this object's parent.
            followTarget = this.AddWidget<EyeballFollowPoint>(outParent.Find("眼睛追踪点"));
            followTarget.FindOutside(outParent);
            followTarget.InitFollow();
            
            // Cleared first so that calling InitFollow again does not leave stale angles in front
            // of the new ones.
            _eyeballsOriRotList.Clear();
            eyeballs = new Transform[2];
            var targetTrans = transform.Find("汉字新字教学@新男孩2_蓝衣_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/head_Face_Point");
            
            for (var i = 0; i < 2; i++)
            {
                // The first two children of head_Face_Point are taken as the eyeballs.
                eyeballs[i] = targetTrans.GetChild(i);
                _eyeballsOriRotList.Add(eyeballs[i].localEulerAngles);
            }
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }

        public void ResetEyeball()
        {
            // Sets the flag only when tracking is already off; the angles are applied on the next
            // LateUpdate, which then clears the flag.
            if (!isUpdate)
            {
                _isNeedResetEyeballs = true;
            }
        }

        public void FindOutside(Transform outParent)
        {
           
        }

        #endregion
    }
}
