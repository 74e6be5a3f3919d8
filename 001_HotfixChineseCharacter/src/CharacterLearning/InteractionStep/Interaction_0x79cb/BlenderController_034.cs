/*
 * Drives the blender stage: Init scales the blender, then after 0.3 s shows drag hints and
 * attaches a drag handler. Dragging never moves the blender. A pointer position below the press
 * point, or a remote press routed from Autumn_GameTick, reaches OnCorrectMove. That method stops
 * the hints, shows the character effect beside the blender, starts its animator and, 0.2 s later,
 * invokes the callback passed to Init. SetCharacter must be called before OnCorrectMove, which
 * uses CharacterEffect.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x79cb
{
    /// <summary>
    /// 打汁机控制脚本
    /// </summary>
    public class BlenderController_034 : BaseWidgetWithSObject
    {
        public DragEvent3D dragEvent3D;
        
        //打汁机附带的Trans组件
        private Transform _thisTrans;
        //拖拽回调事件
        private System.Action _blenderCallBack;
        //鼠标按下时拖拽物体位置
        private Vector2 _oriPos; 
        //拖拽时物体的锚定位置
        private Vector3 _oriPosition;
        //物体是否触发了滑动极限
        private bool _isOver;
        //相机
        private Camera _sceneCamera;

        //协程
        private ITimeHandler _cor;

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="blenderCallBack"></param>
        public void Init(System.Action blenderCallBack)
        {
            _thisTrans = transform;
            _thisTrans.DOScale(new Vector3(0.8f, 1, 0.8f), 0.3f).SetLink(_thisTrans.gameObject);
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;

            #region 抖动引导
            //抖动打汁机告知可以拖拽
            _cor = ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
             {
                 // Drag setup waits 0.3 s, and its handle is kept in _cor so OnCorrectMove can
                 // cancel it. The drag plane is horizontal through the blender, and the callback
                 // and anchor position are stored only here.
                 Guidance(true);
                 //获取鼠标射线碰撞面
                 var plane = new Plane(Vector3.up, _thisTrans.position);
                 //添加拖拽事件
                 dragEvent3D = this.AddWidget<DragEvent3DWidget>(transform).SetDrag(_sceneCamera, OnDown, OnDrag, OnUp);
                 dragEvent3D.SetPlane(plane);
                 dragEvent3D.SetUpdatePositionState(false);
                 dragEvent3D.enabled = true;
                 _blenderCallBack = blenderCallBack;
                 _oriPosition = _thisTrans.position;
             });
            #endregion
        }

        #endregion
        
        #region 拖拽事件
        /// <summary>
        /// 按下
        /// </summary>
        /// <param name="dragEvent3D">拖拽事件脚本</param>
        private void OnDown(DragEvent3D dragEvent3D)
        {
            StopGuidance();
            // The press position in screen pixels is the reference for the downward test in
            // OnDrag.
            _oriPos = dragEvent3D.PointerEventData.position;
        }

        /// <summary>
        /// 松手
        /// </summary>
        /// <param name="dragEvent3D">拖拽事件脚本</param>
        private void OnUp(DragEvent3D dragEvent3D)
        {
            //判断是否触发过极限值
            if (_isOver != true)
            {
                // A release before the correct move restarts the hint cycle.
                Guidance(false);
            }
        }
        
        /// <summary>
        /// 拖拽处理
        /// </summary>
        /// <param name="dragEvent3D">拖拽事件脚本</param>
        private void OnDrag(DragEvent3D dragEvent3D)
        {
            // Each drag event puts the blender back at the anchor stored in Init, so it stays
            // still while the pointer moves.
            _thisTrans.position = _oriPosition;
            // Screen y grows upward, so a smaller y means the pointer moved down; for example, a
            // press at y 400 dragged to 390 triggers the move.
            if (dragEvent3D.PointerEventData.position.y < _oriPos.y)
            {
                OnCorrectMove();
            }
        }
        
        public void OnCorrectMove()
        {
              // Cancels the delayed drag setup if a remote press arrives before it has run.
              if(_cor != null)
                ChineseCharacterUtility.CancelInvoke(_cor);
            Audio.Sound.Play("z_0x79cb.seg/audio/sound/sfxcgxzqiu12303.ogg");
            //触发拖拽极限
            _isOver = true;
            StopGuidance();
            //播放打汁机口型
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            //缩小字效
            CharacterEffect.SetActive(false);
            // Each call shrinks the effect to 0.8 of its current scale.
            CharacterEffect.transform.localScale *= 0.8f;
            // Places the effect 0.6 left of and 0.6 above the blender; a blender at (1, 0, 0) puts
            // it at (0.4, 0.6, 0).
            CharacterEffect.transform.position = _thisTrans.position - new Vector3(0.6f, -0.6f, 0);
            CharacterEffect.SetActive(true);
            // Null when the remote press came before the drag widget was added.
            if (null != dragEvent3D)
            {
                dragEvent3D.enabled = false;
            }
            //播放打汁机功能
            PlayBlender();
        }

        public void SetCharacter(GameObject character)
        {
            CharacterEffect = character;
        }
        
        private void PlayBlender()
        {
            Anim.enabled = true;
            // Moves the blender to world y 0.2 over 1.5 s, while the callback fires after 0.2 s,
            // during that move.
            _thisTrans.DOMoveY(.2f, 1.5f).SetLink(_thisTrans.gameObject);
            //延时开始游戏
            ChineseCharacterUtility.Invoke(RefSObject, 0.2f, () =>
            {
                _blenderCallBack?.Invoke();
            });
        }

        public void Dis()
        {
            // Shrinks to zero scale; Autumn_GameTick calls this once the glass has filled.
            _thisTrans.DOScale(0, 0.3f).SetLink(_thisTrans.gameObject);
        }
        #endregion
        
        #region 引导
        private List<ITimeHandler> _audioHintManager = new List<ITimeHandler>();
        /// <summary>
        /// 引导事件
        /// </summary>
        private void Guidance(bool hintOnce)
        {
            // Earlier repeat timers are cancelled first so hints never stack.
            StopGuidance();
            //语音提示
            float voiceTime = Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu005.ogg").Length;
            Finger();
            // Replays the voice every clip length plus 5 s, first after that same delay; a 3 s
            // clip repeats at 8 s, 16 s and so on.
            _audioHintManager = ChineseCharacterUtility.InvokeRepeating(RefSObject,() =>
            {
                Audio.Voice.Play("z_0x79cb.seg/audio/voice/vxzqiu005.ogg");
            }, voiceTime + 5, voiceTime + 5,.0f);
        }

        private void StopGuidance()
        {
            //取消语音
            ChineseCharacterUtility.CancelInvokeRepeating(_audioHintManager);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        
        private void Finger()
        {
            var startPos = _thisTrans.position;
            // The drag guide runs 0.5 world units down from the blender, matching the downward
            // drag that OnDrag accepts.
            var endPos = _thisTrans.position - new Vector3(0, 0.5f, 00);
            WorldToUI(ref startPos);
            WorldToUI(ref endPos);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",startPos,endPos, true);
        }
        #endregion
        
        /// <summary>
        /// 世界坐标转化为ui坐标
        /// </summary>
        /// <param name="pos">物体世界坐标</param>
        private void WorldToUI(ref Vector3 pos)
        {
            // Projects through the scene camera into screen space, then back out through the UI
            // camera, so the guide lands over the blender.
            pos =  AppCore.UI.uiCamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(pos));
        }

        #region 外源
        public GameObject CharacterEffect { get; private set; }
        public Animator Anim { get; private set; }

        protected BlenderController_034(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@打汁器_汉字-秋_NOani_0", transform).GetComponent<Animator>();
        }

        /// <summary>
        /// 寻找外部
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // Sets the same property that SetCharacter sets, here by path under the given parent.
            CharacterEffect = BaseView.FindObject("秋_小游戏/叠字", outParent);
        }
        #endregion
    }
}
