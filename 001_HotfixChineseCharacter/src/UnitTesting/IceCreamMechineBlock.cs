/*
 * Mediator that runs the opening of the ice-cream machine scene. On registration it reads the
 * view, the shared IceCreamProxy and UnitTestingProxy, and the DuoBaoWidget and TaiYiWidget, then
 * prepares the screen, camera, resources and balls before starting an intro. The intro is a
 * coroutine: after a short pause Duo_bao speaks, and once the speech time has passed the camera
 * and the machine glide into place together. When that tween sequence ends, the imagine-box window
 * opens and two notifications start the first round and show the box. The block registers no
 * proxies, commands or notices of its own.
 */
using PureMVC.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ILRuntime.Redstone;
using XPI;
namespace Hotfix.ChineseCharacter.UnitTesting
{

    public class IceCreamMechineBlock : BlockMediator
    {
        public const string NAME = "IceCreamMechineBlock";
        public UnitTestingIceCreamMechineSceneView _view;
        private Vector3 _iceCreamMechineOriginalPosition;
        private const float CAMERA_MOVE_DURATION = 1.5f;
        private const float ICECREAMMECHINE_MOVEDURATION = 1f;
        private int _currentRound = 0;
        private PhysicsRaycaster _mainCameraRaycaster;


        private bool _is4by3AspectRatio = false;

        private IceCreamProxy _iceCreamproxy;
        private UnitTestingProxy _proxy;

        public Dictionary<int, Material> _iceCreamMaterials = new Dictionary<int, Material>();

        // 跟踪当前正在使用的冰淇淋球索引（1-8）
        private int _currentIceCreamIndex = 1;

        private readonly Vector3 _cameraTargetPosition = new Vector3(0f, 5.36f, -14.7f); // 摄像机最终位置
        private readonly Vector3 _iceCreamMechineTargetPosition = new Vector3(0f, 3.2f, 1.52f); // 冰淇淋机最终位置，与相机对齐

        /// <summary>
        /// This is only a default, because OnRegistered replaces it with the proxy's TestCount.
        /// </summary>
        private int _totalrounds = 6;
        /// <summary>
        /// Seconds between starting the speech and starting the camera move.
        /// </summary>
        private float _speakTime = 3.1f;

        private DuoBaoWidget _duobaoWidget;
        private TaiYiWidget _taiyiWidget;

        public IceCreamMechineBlock() : base(NAME, null)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

         
        }

        /// <summary>
        /// Order matters here. _view and the two widgets must exist before the init steps below use
        /// them. SaveOriginalPositions records the machine's position before the intro can move it,
        /// and that move begins at least 3.3 s later (0.2 s + _speakTime).
        /// </summary>
        protected override void OnRegistered()
        {
            _view = ViewComponent as UnitTestingIceCreamMechineSceneView;
            _iceCreamproxy = AppCore.Facade.GetProxy<IceCreamProxy>("IceCreamProxy");
            _proxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            _duobaoWidget = AddWidget<DuoBaoWidget>(_view.Duo_bao.transform);
            _taiyiWidget = AddWidget<TaiYiWidget>(_view.Tai_yi.transform);
            
            // 初始化各项功能
            InitializeScreenAspectRatio();
            InitializeGameParameters();
            InitializeCameraAndRaycaster();
            _taiyiWidget.InitializeTaiyiPosition();

            // 加载资源
            LoadResources();
            
            // 初始化状态
            SaveOriginalPositions();
            InitializeIceCreamBalls();
            PlayInitialSpeak();
        }

        /// <summary>
        /// 初始化屏幕宽高比
        /// </summary>
        private void InitializeScreenAspectRatio()
        {
            // Example: 1024x768 gives 1.333, which is within 0.1 of 4/3, so the flag is true;
            // 1920x1080 gives 1.778, so it is false. Only ratios between about 1.233 and 1.433
            // count. A zero height makes the ratio infinite or NaN, and either comparison is
            // false.
            float aspectRatio = (float)Screen.width / (float)Screen.height;
            _is4by3AspectRatio = Mathf.Abs(aspectRatio - (4f / 3f)) < 0.1f; // 允许一定误差
        }

        /// <summary>
        /// 初始化游戏参数
        /// </summary>
        private void InitializeGameParameters()
        {
            // Also sets the IsIceCreamMechine flag on the shared unit-testing proxy.
            _totalrounds = _proxy.TestCount;
            _proxy.IsIceCreamMechine = true;
        }

        /// <summary>
        /// 初始化相机和射线检测器
        /// </summary>
        private void InitializeCameraAndRaycaster()
        {
            // Disabling the raycaster stops the main camera from sending physics-based pointer
            // events. If the camera has no raycaster, nothing changes.
            _mainCameraRaycaster = _view.MainCamera.GetComponent<PhysicsRaycaster>();
            if (_mainCameraRaycaster != null)
            {
                _mainCameraRaycaster.enabled = false;
            }
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        private void LoadResources()
        {
            _iceCreamproxy.LoadIceCreamMaterialsAndTextures();
           _iceCreamproxy.LoadFeedbackMaterials();
        }

        /// <summary>
        /// 保存原始位置
        /// </summary>
        private void SaveOriginalPositions()
        {
            if (_view.IceCreamMechine != null)
            {
                _iceCreamMechineOriginalPosition = _view.IceCreamMechine.transform.position;
            }
        }

        /// <summary>
        /// 初始化冰淇淋球
        /// </summary>
        private void InitializeIceCreamBalls()
        {
            // Indices run from 1 to 8 inclusive. Each ball and its drop object start hidden, and
            // any index for which the proxy returns null is skipped.
            for (int i = 1; i <= 8; i++)
            {
                GameObject iceCreamBall = _iceCreamproxy.GetIceCreamBall(i);
                GameObject iceCreamBallDrop = _iceCreamproxy.GetIceCreamBallDrop(i);

                if (iceCreamBall != null)
                {
                    iceCreamBall.SetActive(false);
                }

                if (iceCreamBallDrop != null)
                {
                    iceCreamBallDrop.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 播放初始语音
        /// </summary>
        private void PlayInitialSpeak()
        {
            // PlaySpeak only starts the coroutine, so the index reset runs at once, well before
            // the speech plays.
            PlaySpeak();
            _currentIceCreamIndex = 1;
        }

        /// <summary>
        /// 播放多宝说话动画和语音
        /// </summary>
        private void PlaySpeak()
        {
            ChineseCharacterUtility.StartCor(DelayedSpeak());
        }

        /// <summary>
        /// 延迟说话并执行相关动画
        /// </summary>
        private IEnumerator DelayedSpeak()
        {
            // Timeline with the default 3.1 s: the speech starts at 0.2 s, the camera move starts
            // at 3.3 s, and the window opens and the round starts at 4.8 s, when the 1.5 s
            // sequence ends.
            yield return Coro.Wait(0.2f);
            _duobaoWidget.PlaySpeakAnimation();    
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/vcs06001.ogg");
            yield return Coro.Wait(_speakTime);
            MoveCameraAndIceCreamMechineTogether();
        }

        // 同时移动摄像机和冰淇淋机
        private void MoveCameraAndIceCreamMechineTogether()
        {
            // Bails out with an error log when either object is missing; in that case no window
            // opens and no round starts.
            if (_view.MainCamera == null || _view.IceCreamMechine == null)
            {
                Debug.LogError("摄像机或冰淇淋机引用为空，无法移动");
                return;
            }
            // 创建一个序列来同时移动冰淇淋机和摄像机
            Sequence moveSequence = DOTween.Sequence();
            Vector3 iceCreamMechineTargetPos = _iceCreamMechineTargetPosition;

            // On 4:3 screens the machine is lifted to y 3.4 instead of 3.2.
            if (_is4by3AspectRatio)
            {
                iceCreamMechineTargetPos.y = 3.4f; // 在4:3比例时使用不同的Y轴位置
            }

            // 将摄像机移动与冰淇淋机移动添加到同一个序列中，确保同步
            moveSequence.Join(_view.MainCamera.transform.DOMove(_cameraTargetPosition, CAMERA_MOVE_DURATION).SetEase(Ease.InOutQuad));
            // Both tweens are joined at time zero. The machine lands after 0.8 s, but the
            // sequence, and so its OnComplete, waits for the 1.5 s camera tween.
            moveSequence.Join(_view.IceCreamMechine.transform.DOMove(iceCreamMechineTargetPos, 0.8f).SetEase(Ease.OutQuad));

            // 序列完成后处理
            moveSequence.OnComplete(() =>
            {
                // 打开运送材料的小窗

                AppCore.UI.Show(Main.UIs.WndIceCreamImagineBox);
                // 现在开始第一轮
                SendNotification("unittestingicecreammechinecmds_unit_testing_ice_cream_mechine_start_round");
                // 显示运送材料的小窗后，再显示墙上的提示信息
                SendNotification("unittestingicecreammechinecmds_show_ice_cream_mechine_imagine_box", true);

                Debug.Log("摄像机和冰淇淋机同步移动完成");
            });
            // Links the sequence to the camera object, so DOTween kills it if the camera is
            // destroyed and OnComplete never runs.
            moveSequence.SetLink(_view.MainCamera.gameObject);
        }

        
        /// <summary>
        /// 当Mediator被移除时调用
        /// </summary>
        protected override void OnRemoved()
        {
        }
    }
}
