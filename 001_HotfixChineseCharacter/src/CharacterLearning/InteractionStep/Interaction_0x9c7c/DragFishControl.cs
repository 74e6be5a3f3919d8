/*
 * Turns screen positions from touch or remote into world points for the big fish. Each position
 * becomes a ray from the camera, and its hit on a plane through this object, facing along its
 * forward axis, is the fish's move target. SetDrag must run first to set the fish, the camera and
 * the plane. After it, OnDown starts the fish and plays a sound, OnDrag updates the target and
 * OnUp stops the fish.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9c7c
{
    public class DragFishControl : BaseWidgetWithSObject
    {
        
        private BigFishControl _bigFish;
        private Camera _cam;
        private Plane _plane;
        private Ray _ray;
        private float _rayPlaneDistance;

        public void SetDrag(BigFishControl fish,Camera cam)
        {
            _bigFish = fish;
            _cam = cam;

            // The plane is fixed when SetDrag runs, so later moves of this object do not change
            // it.
            _plane = new Plane(this.transform.forward, this.transform.position);
            
            _bigFish.InitFishDrag();
        }

        public void OnDown(Vector2 obj)
        {
            _bigFish.StartMove();
            
            _ray = _cam.ScreenPointToRay(obj);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _bigFish.MoveToPos(_ray.GetPoint(_rayPlaneDistance));
            Audio.Sound.Play("z_0x9c7c.seg/audio/sound/sfxcgxzyu02601.ogg", false);
        }
        
        public void OnDrag(Vector2 obj)
        {
            _ray = _cam.ScreenPointToRay(obj);
            _plane.Raycast(_ray, out _rayPlaneDistance);
            _bigFish.MoveToPos(_ray.GetPoint(_rayPlaneDistance));
        }
        
        public void OnUp(Vector2 obj)
        {
            _bigFish.StopMove();
        }


        protected DragFishControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
