/*
 * Lifts the sprite that touches this widget and plays a landing animation. When a collider whose
 * name contains _hitName enters its trigger, the widget reports pointNum through the hit callback,
 * plays a sound and sends a pronunciation notification. It then freezes that collider's
 * NavMeshAgent and child BoxCollider, lifts itself and the collider's object together, and hides
 * itself. Next it reports its position through the second callback, drops the object and plays a
 * squash animation. Init must run before any trigger, since it caches the transform that Show and
 * the trigger handler use.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class Past_SugarController : BaseWidgetWithSObject
    {
        private NavMeshAgent _agent;
        private BoxCollider _box;
        private Transform _thisTrans;
        Vector3 _oriPosition;
        private Action<int> _hitCallBack;
        private Action<Vector3> _upCompleteCallBack;
        
        protected override void Initialize()
        {
            base.Initialize();
            // The registered handler receives an object, which OnTriggerEnter casts to Collider.
            this.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        
        public void Init(Action<int> hitCallBack, Action<Vector3> upCompleteCallBack)
        {
            // _thisTrans stays null until this runs, so Show and the trigger handler depend on it.
            _thisTrans = transform;
            gameObject.GetComponent<BoxCollider>().enabled = true;
            Show();
            _hitCallBack = hitCallBack;
            _upCompleteCallBack = upCompleteCallBack;
        }

        void Show()
        {
            // Activation is skipped once pointNum reaches 5, but the scale tween below still runs.
            if (pointNum < 5)
            {
                _thisTrans.gameObject.SetActive(true);
            }
            _thisTrans.DOScale(Vector3.one, 0.2f).SetLink(gameObject);
        }

        void OnTriggerEnter(object other)
        {
            // Read before the name check, because Duang later drives this component's drag
            // handlers.
            DragEvent3D ent = ((Collider)other).GetComponent<DragEvent3D>();
            if (((Collider)other).gameObject.name.Contains(_hitName))
            {
                _hitCallBack?.Invoke(pointNum);
                Audio.Sound.Play("z_0x65e7.seg/audio/sound/sfxcgxzjiu08001.ogg");
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                // The agent and box are kept in fields so SetSpriteMoveEnable can toggle them;
                // they must be assigned before its call below.
                _agent = ((Collider)other).GetComponent<NavMeshAgent>();
                _box = ((Collider)other).GetComponentInChildren<BoxCollider>();
                
                var spriteTrans = ((Collider)other).transform;

                SetSpriteMoveEnable(false);
                // Saved before the shift below, so Duang can put the widget back at this position.
                _oriPosition = transform.position;
                spriteTrans.position = _oriPosition + new Vector3(0,-0.42f, -0.165f);
                spriteTrans.localEulerAngles = new Vector3(-25.402f, 180f, 0f);
                _thisTrans.position -= new Vector3(0.48f, 0, 0);

                // Turning the effect off and on again restarts it at the new position.
                CharacterEffect.SetActive(false);
                CharacterEffect.transform.position = _thisTrans.position + new Vector3(0.263f,0.2f,0.434f);
                CharacterEffect.SetActive(true);
                spriteTrans.DOLocalMoveY(spriteTrans.localPosition.y + 1.2f,0.5f).SetEase(Ease.Linear).SetLink(gameObject);
                // Both objects rise 1.2 local units in 0.5 s with linear ease, so they travel
                // together.
                _thisTrans.DOLocalMoveY(_thisTrans.localPosition.y + 1.2f,0.5f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    _upCompleteCallBack?.Invoke(_thisTrans.position);
                    // The sprite drops to world Y 0.2726 over 0.2 s while its tilt is reset to
                    // (0,180,0).
                    spriteTrans.DOMoveY(0.2726f,0.2f).SetLink(gameObject).OnComplete(() =>
                    {
                        SetSpriteMoveEnable(true);
                        Duang(ent,spriteTrans);
                    });
                    spriteTrans.DOLocalRotate(new Vector3(0,180,0), 0.2f).SetLink(gameObject);
                });
            }
        }

        Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        void Duang(DragEvent3D ent, Transform spriteTrans)
        {
            // The Y scale goes to 0.7 and then 0.9, one after the other. The X scale tween is
            // inserted at time 0 and chains 1 then 0.8. Each step takes 0.15 s, so both branches
            // end near 0.3 s.
            var seq = DOTween.Sequence().SetLink(gameObject);
            seq.Append(spriteTrans.DOScaleY(0.7f, 0.15f).SetLink(gameObject)).Append(
                spriteTrans.DOScaleY(0.9f, 0.15f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    CharacterEffect.SetActive(false);
                    _thisTrans.position = _oriPosition;
                }));
            seq.Insert(0,  spriteTrans.DOScaleX(1, 0.15f).SetLink(gameObject).OnComplete(() =>
            {
                spriteTrans.DOScaleX(0.8f, 0.15f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    // A synthetic pointer event starts a drag on the component and enlarges the
                    // sprite's collider.
                    PointerEventData ca = new PointerEventData(EventSystem.current);
                    ent.OnBeginDrag(ca);
                    ent.OnDrag(ca);
                    spriteTrans.GetComponent<BoxCollider>().size = new Vector3(1.2f,1.75f,0.6f);
                });
            }));
        }
        
        /// <summary>
        /// _agent and _box are only assigned in OnTriggerEnter, so calling this before a hit would
        /// fail.
        /// </summary>
        void SetSpriteMoveEnable(bool isEnable)
        {
            _agent.enabled = isEnable;
            _box.enabled = isEnable;
        }
    
        //摄像机
        public Camera UICam{ get; private set; }

        public float duangTime = 0.1f;

        public GameObject CharacterEffect { get; set; }
        /// <summary>
        /// Matched with Contains, so any name that includes this text counts as a hit.
        /// </summary>
        string _hitName = "日精灵";
        public int pointNum = 0;
        protected Past_SugarController(Transform transform) : base(transform)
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
