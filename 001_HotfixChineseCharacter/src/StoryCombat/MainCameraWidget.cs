/*
 * Drives the main camera of the story-combat scene. Initialize fixes the clip planes and narrows
 * the field of view on screens that are close to square or taller than wide. The remaining methods
 * tween position, rotation or field of view for particular moments, and the resting position is
 * chosen from the screen's aspect ratio. Every tween is linked to this gameObject.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class MainCameraWidget: BaseWidget
    {
        Vector3 _oriCameraPos;
    
        public Camera MainCamera { get; set; }
        
        protected override void Initialize()
        {
            base.Initialize();
            MainCamera = transform.GetComponent<Camera>();
            MainCamera.nearClipPlane = 0.3f;
            MainCamera.farClipPlane = 40;
            // The condition is aspect ≤ 1.05. Example: 1080×1920 gives 0.5625, so the FOV becomes
            // 23; 1920×1080 gives 1.78, which keeps the prefab's FOV.
            if (((float) Screen.width / (float) Screen.height - 0.05f) <= 1f)
            {
                MainCamera.fieldOfView = 23;
            }
        }
        
        void ResetCamera(float time = 0.08f)
        {
            // DOKill(true) completes the running tweens before killing them, so they snap to their
            // end values before the new move begins.
            transform.DOKill(true);
            transform.DOMove(_oriCameraPos, time, false)
                .SetLink(gameObject);
        }

        public void OpenShowPlayer()
        {
            // The FOV shrinks by 3 from its current value, so every call narrows it further.
            MainCamera.DOFieldOfView(MainCamera.fieldOfView - 3f, 0.85f).SetLink(gameObject);
            
            transform.DOLocalRotate(new Vector3(20f, 0, 0), 0.85f)
                .SetLink(gameObject);
            transform.DOMove(new Vector3(0, 4.9f, -10.4f), 0.85f, false)
                .SetLink(gameObject);
        }

        public void Open()
        {
            // With zero durations the rotation and the move are applied without any animation.
            transform.DOLocalRotate(new Vector3(15, 0, 0), 0)
                .SetLink(gameObject);
            MoveCameraToNormalOpenCamera(0,0);
        }

        public void EnterShowAngryEnemy(Vector3 targetEnemyPos)
        {
            // Only the enemy's x is used; height and depth are fixed.
            Vector3 currentPos = new Vector3(targetEnemyPos.x, 6.12f, -5.79f);
            transform.DOMove(currentPos, 0.5f, false).SetLink(gameObject);
        }

        public void ExitShowAngryEnemy()
        {
            MoveCameraToNormalOpenCamera(0.5f);
        }
        
        public void MoveCameraToNormalOpenCamera(float moveTime, float delayTime = 0)
        {
            Vector3 tempPos;
            // Aspect ratios below 1.5 use the higher, farther-back position. Example: 4:3 is 1.333
            // and picks _gamePos_4t3, while 16:9 is 1.78 and picks _gamePos.
            if ((float)Screen.width / (float)Screen.height < 1.5f)
            {
                tempPos = _gamePos_4t3;
            }
            else
            {
                tempPos = _gamePos;
            }
            transform.DOMove(tempPos, moveTime, false)
                .SetDelay(delayTime).SetLink(gameObject);
        }

        public void ShowLast(Vector3 target)
        {
            // _lastPos is a field, so the x written here stays for later calls.
            _lastPos.x = target.x;
            transform.DOMove(_lastPos, 0.6f, false)
                .SetLink(gameObject);
        }

        protected MainCameraWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        /// <summary>
        /// World-space camera positions used by MoveCameraToNormalOpenCamera and ShowLast.
        /// </summary>
        Vector3 _gamePos = new(0, 7.68f, -19.8f);
        Vector3 _gamePos_4t3 = new(0, 9.1f, -24.37f);
        Vector3 _lastPos = new(0, 5f, -2f);
        float _strength = 2;
    }
}
