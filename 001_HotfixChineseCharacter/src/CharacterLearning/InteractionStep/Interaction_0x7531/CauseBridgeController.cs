/*
 * A draggable bridge piece that scales in, wobbles as a hint and, on release, either snaps onto a
 * raycast-hit object whose name contains targetHitName or glides to the first remaining hint
 * target. SetData must run before Init, because Init reads the origin transform and builds
 * dragging on the camera that SetData stores. SetBridegePos returns the piece to its start
 * position and restarts the hint loop, and pressing pauses that loop. Each placement reports a
 * target name and the seconds until its landing animation ends, then disables dragging and sets
 * isUp.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7531
{
    public class CauseBridgeController : BaseWidgetWithSObject
    {
        public GameObject DownEffect { get; private set; }

        //提示桥梁
        public Transform[] targetHintTrans;
        /// <summary>
        /// Created in Init; OnUp disables it after a placement, and SetDragEnable toggles it.
        /// </summary>
        public DragEvent3D dragEvent3D;
        public float moveTime = 0.5f;
        public float hintInterval = 3;
        public string targetHitName = "提示桥";
        private Sequence _s;
        private Camera _cam;
        private Vector3 _oriVec3;
        /// <summary>
        /// Distance to the last non-null hint target, taken on press; OnUp divides the release
        /// distance by it to scale the glide time.
        /// </summary>
        private float _dis;

        private System.Action _dragCallBack;
        private System.Action _endDragCallBack;
        private System.Action<string,float> _hitTargetCallBack;
        private Transform _oriTrans;
        /// <summary>
        /// Set true once OnUp has placed the piece, by a raycast hit or by the hint-target
        /// fallback.
        /// </summary>
        public bool isUp = false;
        //显示特效
        public GameObject showEffect;

        protected CauseBridgeController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            showEffect = BaseView.FindObject("生成桥", transform);
            DownEffect = BaseView.FindObject("放置桥", transform);
        }

        public CauseBridgeController SetData(Interaction_0x7531_Widget widget, Transform oriTrans)
        {
            _oriTrans = oriTrans;
            // Index order matters: the fallback in OnUp reports the target at index i as (i + 1),
            // so these become "1" and "2".
            targetHintTrans = new[] { widget.HintBridgeCtrls1.transform, widget.HintBridgeCtrls2.transform };
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            return this;
        }

        public void Init(System.Action dragCallBack,System.Action endDragCallBack,System.Action<string,float> hitTargetCallBack)
        {
            // Captured once here, so SetBridegePos later returns the piece to where it stood at
            // Init time.
            _oriVec3 =_oriTrans.position ;
            // The press handler runs OnDown and the release handler runs OnUp; the middle handler
            // is null.
            dragEvent3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, dr => { OnDown(); }, null, ( dr =>
                {
                    OnUp();
                }));
            Show();
            _dragCallBack = dragCallBack;
            _endDragCallBack = endDragCallBack;
            _hitTargetCallBack = hitTargetCallBack;
        }

        private void Show()
        {
            transform.DOScale(1, .5f).SetEase(Ease.InOutBack).SetLink(gameObject);
        }

        public void OnDown()
        {
            for (int i = 0; i < targetHintTrans.Length; i++)
            {
                if (null != targetHintTrans[i])
                {
                    // Overwritten on every pass, so the last non-null target wins; if all are
                    // null, _dis keeps its earlier value.
                    _dis = Vector3.Distance(targetHintTrans[i].position, transform.position);
                 
                }
            }
            _dragCallBack?.Invoke();
            // Pauses the wobble sequence that Hint builds, so the piece does not rotate while
            // held.
            StopHint();
            ChineseCharacterUtility.ChangeLayer(transform, 13);
            transform.DORotate(Vector3.zero, .2f).SetLink(gameObject);
        }
        
        public void OnUp()
        {
            _endDragCallBack?.Invoke();
            var ray = _cam.ScreenPointToRay(new Vector3(
                Input.mousePosition.x, 
                Input.mousePosition.y, 0));
            // Only the first hit, in RaycastAll's order, whose name contains targetHitName is
            // used; the loop returns after it.
            var hits = Physics.RaycastAll(ray);
            foreach (var t in hits)
            {
                if(t.collider.gameObject.name.Contains(targetHitName))
                {
                    // Snaps to the hit object's first child, which must exist.
                    transform.position = t.collider.transform.GetChild(0).position;
                    DownEffect.SetActive(true);
                    Audio.Sound.Play(@"z_0x7531.seg/audio/sound/sfxcgxzyou09704.ogg", false);
                    // Up to 1.25 over 0.1 s, then back to 1 over 0.08 s starting at 0.1 s, ending
                    // at 0.18 s, the delay reported below.
                    transform.DOScale(1.25f, .1f).SetEase(Ease.Linear).SetLink(gameObject);
                    transform.DOScale(1, .08f).SetEase(Ease.OutFlash).SetDelay(.1f).SetLink(gameObject);
                    dragEvent3D.enabled = false;
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                    _hitTargetCallBack?.Invoke(t.collider.gameObject.name,0.18f);
                    t.collider.gameObject.DestroySelf();
                    isUp = true;
                    return;
                }
                
            }

            // Fallback when no marked target was hit: glide to the first non-null hint. If every
            // entry is null, nothing more happens and dragging stays enabled.
            for (int i = 0; i < targetHintTrans.Length; i++)
            {
                if (null != targetHintTrans[i])
                {
                    dragEvent3D.enabled = false;
                    
                    // Example: moveTime 0.5, _dis 4 and a release distance of 2 give d = 0.5, a
                    // 0.25 s glide and a reported delay of 0.25 + 0.18 = 0.43 s.
                    float d = Vector3.Distance(targetHintTrans[i].position, transform.position)/_dis;
                    transform.DOMove(targetHintTrans[i].position,moveTime * d).SetLink(gameObject).OnComplete(()=>
                    {
                        ChineseCharacterUtility.ChangeLayer(transform, 0);
                        DownEffect.SetActive(true);
                        Audio.Sound.Play(@"z_0x7531.seg/audio/sound/sfxcgxzyou09704.ogg", false);
                        transform.DOScale(1.25f, .1f).SetEase(Ease.Linear).SetLink(gameObject);
                        transform.DOScale(1, .08f).SetEase(Ease.OutFlash).SetDelay(.1f).SetLink(gameObject);
                    });
                    _hitTargetCallBack?.Invoke((i + 1).ToString(),moveTime * d + 0.18f);
                    targetHintTrans[i].gameObject.DestroySelf();
                    isUp = true;
                    return;
                }
            }
        }

        public void SetBridegePos()
        {
            // Hidden at zero scale until the deferred callback grows it back.
            transform.localScale = Vector3.zero;
            ChineseCharacterUtility.Invoke(RefSObject,0.7f, (() =>
            {
                ChineseCharacterUtility.ChangeLayer(transform, 0);
            
                // A zero-length DOMove jumps straight to the saved start position.
                transform.DOMove(_oriVec3, 0).SetLink(gameObject);
                showEffect.SetActive(true);
                transform.DOScale(1.2f, 0.3f).SetLink(gameObject).OnComplete(() =>
                {
                    transform.DOScale(1, 0.2f).SetLink(gameObject);
                    Hint();
                    
                });
            }));
          
        }

        public void Hint()
        {
            if (null == _s)
            {
                // Built once and reused; later calls only resume it with PlayForward.
                _s = DOTween.Sequence().SetLink(gameObject);
                
                _s.AppendCallback(()=>Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", false));
                // The four turns about the up axis (+10, -20, +20, -10 degrees, 0.36 s in all) sum
                // to zero, so each wobble ends at the starting rotation.
                _s.Append(transform.DOBlendableLocalRotateBy(Vector3.up*10,0.06f).SetEase(Ease.Linear).SetLink(gameObject));
                _s.Append(transform.DOBlendableLocalRotateBy(Vector3.up*-20,0.12f).SetEase(Ease.Linear).SetLink(gameObject));
                _s.Append(transform.DOBlendableLocalRotateBy(Vector3.up*20,0.12f).SetEase(Ease.Linear).SetLink(gameObject));
                _s.Append(transform.DOBlendableLocalRotateBy(Vector3.up*-10,0.06f).SetEase(Ease.Linear).SetLink(gameObject));
                // Waits hintInterval seconds before starting, then loops without end (-1) until
                // paused.
                _s.SetDelay(hintInterval);
                _s.SetLoops(-1);
            }
            else
            {
                _s.PlayForward();
            }
        }

        void StopHint()
        {
            _s.Pause();
        }

        public void SetDragEnable(bool isEnable)
        {
            dragEvent3D.enabled = isEnable;
        }
    }
}
