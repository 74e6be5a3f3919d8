/*
 * Drives one rabbit. Initialize caches its collider, navigation agent and effect objects by child
 * path. Either Init overload then stores the callbacks, hide type and hide position, and places
 * the rabbit at its spawn point at its own height. ForceBornState moves it to the hide position.
 * An open rabbit shows its effect and listens for trigger entry. A hidden one is scaled to the
 * hide point, loses its trigger and agent, and hands CheckEnterRabbitState and
 * InteractiveEndCallback to the hide point. After the house's check, OnGetPlayerCallback reports
 * an open rabbit caught at once, whereas a hidden one reports only after InteractiveEndCallback's
 * jump.
 */
using System;
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class RabbitWidget : BaseWidget
    {
        private RabbitHideType _rabbitHideType;

        private Vector3 _hidePos;

        private NavMeshAgent _agent;
        private HidePointBaseWidget _hidePointBaseWidget;
        private ILRSCoroutine.CoroutineID _moveCor;
        private bool _isGet;
        private bool _isHome;
        private Action<RabbitWidget> _rabbitCatchEdCallback;
        private Action<RabbitWidget> _checkEnterRabbitState;
        private SphereCollider _collider;
        /// <summary>
        /// Set only for hidden rabbits in ForceBornState. It makes OnGetPlayerCallback leave the
        /// caught report to InteractiveEndCallback.
        /// </summary>
        private bool _isAllHideInHouse;
        /// <summary>
        /// Created in Initialize and disposed in OnDispose.
        /// </summary>
        protected ISObject _refSObject;
        private GameObject _disappearEffect;
        private GameObject _showEffect;
        private GameObject _shadow;
        private GameObject _trailEffect;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();

            _collider = transform.GetComponent<SphereCollider>();
            _agent = transform.GetComponent<NavMeshAgent>();
            // Transform.Find returns null for a missing path, so each of these children must exist
            // or the .gameObject access throws.
            _disappearEffect = transform.Find("通用变身效果01_场景层").gameObject;
            _trailEffect = transform.Find("通用道具拖尾01").gameObject;
            _showEffect = transform.Find("通用展示效果01_场景层").gameObject;
            _shadow = transform.Find("汉字@一块蛋糕_NOani_0/Shadow").gameObject; 
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            (_refSObject as IDisposable)?.Dispose();
            // Removes the trigger handler that ForceBornState adds for open rabbits.
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        
        public void Init(RabbitHideType rabbitHideType, HidePointBaseWidget hidePointBaseWidget, Vector3 spawnPos,
            Action<RabbitWidget> rabbitCatchEdCallback, Action<RabbitWidget> checkEnterRabbitState)
        {
            _rabbitCatchEdCallback = rabbitCatchEdCallback;
            _checkEnterRabbitState = checkEnterRabbitState;

            _rabbitHideType = rabbitHideType;
            _hidePointBaseWidget = hidePointBaseWidget;
            // The hide-point widget must be non-null here, since its HidePoint is read at once.
            _hidePos = _hidePointBaseWidget.HidePoint.position;

            // Only x and z come from the spawn point: spawn (3, 0, 5) for a rabbit at y 0.2 gives
            // (3, 0.2, 5).
            spawnPos.y = transform.position.y;
            transform.position = spawnPos;
        }

        /// <summary>
        /// This overload does not set _hidePointBaseWidget. InteractiveEndCallback reads that
        /// field, so it applies to hidden rabbits.
        /// </summary>
        public void Init(RabbitHideType rabbitHideType, Vector3 hidePos, Vector3 spawnPos,
            Action<RabbitWidget> rabbitCatchEdCallback, Action<RabbitWidget> checkEnterRabbitState)
        {
            _rabbitCatchEdCallback = rabbitCatchEdCallback;
            _checkEnterRabbitState = checkEnterRabbitState;

            _rabbitHideType = rabbitHideType;

            spawnPos.y = transform.position.y;
            transform.position = spawnPos;
            _hidePos = hidePos;
        }

        public HidePointBaseWidget GetHidePointWidget()
        {
            return _hidePointBaseWidget;
        }
        
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void ShowTrail()
        {
            EffectManager.HideHolders(_showEffect.name, _showEffect);
            EffectManager.ShowHolders(_trailEffect.name, _trailEffect);
            _shadow.SetActive(false);
        }

        public void StartBeginMove()
        {
            transform.position = _hidePos;
        }

        public void ForceBornState()
        {
            Show();
            // The spawn position from Init is replaced by the hide position here.
            transform.position = _hidePos;

            if (_rabbitHideType == RabbitHideType.不隐藏)
            {
                EffectManager.ShowHolders(_showEffect.name, _showEffect);
                gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
                return;
            }

            _isAllHideInHouse = true;
            UnEnableTrigger();
            transform.localScale = _hidePointBaseWidget.ShowScale * Vector3.one;
            _hidePointBaseWidget.SetRabbitTriggerCallback(CheckEnterRabbitState, InteractiveEndCallback);
            _agent.enabled = false;
        }

        private IEnumerator RabbitRandomMove()
        {
            bool isRight = false;
            while (true)
            {
                isRight = !isRight;
                _agent.SetDestination(SetRandomTargetPos(isRight));
                yield return ILRuntime.Redstone.Coro.Wait(5f);
            }
        }

        private Vector3 SetRandomTargetPos(bool isRight)
        {
            Vector3 target;

            if (isRight)
            {
                target = _hidePos+ new Vector3(Random.Range(0f, 1f), 0, Random.Range(0f, 1f));
            }
            else
            {
                target = _hidePos+ new Vector3(Random.Range(-1f, 0f), 0, Random.Range(-1f, 0f));
            }

            // 验证随机位置是否在 NavMesh 上
            NavMeshHit hit;
            if (NavMesh.SamplePosition(target, out hit, 5f, NavMesh.AllAreas))
            {
                return hit.position; // 返回在 NavMesh 上的有效位置
            }

            return transform.position; // 若未找到有效位置，则返回原地
        }


        private void CheckEnterRabbitState(Transform playerTf)
        {
            _checkEnterRabbitState?.Invoke(this);
        }


        public void OnGetPlayerCallback()
        {
            // Runs once per rabbit. The collider is then disabled and the rotation reduced to its
            // yaw, so the rabbit stands level.
            if (_isGet)
            {
                return;
            }

            _isGet = true;
            UnEnableTrigger();
            Vector3 rot = Vector3.zero;
            rot.y = transform.localEulerAngles.y;
            transform.localEulerAngles = rot;

            if (_isAllHideInHouse)
            {
                // A hidden rabbit only grows to 0.9 here. Its caught report waits for
                // InteractiveEndCallback.
                transform.DOScale(0.9f, 0.3f).SetLink(gameObject);
                return;
            }

            _rabbitCatchEdCallback?.Invoke(this);
        }

        public void InteractiveEndCallback(bool isWalk)
        {
            EffectManager.ShowHolders(_showEffect.name, _showEffect);
            // One jump 0.4 high, lasting 1 s, onto the hide point's TargetPoint, followed by the
            // caught report.
            transform.DOJump(_hidePointBaseWidget.TargetPoint.position, 0.4f, 1, 1f).OnComplete(() =>
            {
                _rabbitCatchEdCallback?.Invoke(this);
            }).SetLink(gameObject);
        }

        public bool IsGet()
        {
            return _isGet;
        }

        public void SetFailState()
        {
            var model = transform.GetChild(0).gameObject;
            // The disappearance starts 0.8 s after the call, switching off the agent and hiding
            // the model under child 0.
            DOTween.Sequence().AppendInterval(0.8f)
                .AppendCallback(() =>
                {
                    _agent.enabled = false;
                    Audio.Sound.Play("unittestingfindrabbitbase.seg/audio/sound/sfxcgcs092.ogg", false);
                    EffectManager.HideHolders(_showEffect.name, _showEffect);
                    EffectManager.ShowHolders(_disappearEffect.name, _disappearEffect);
                    model.SetActive(false);
                }).SetLink(_disappearEffect).SetLink(model);
                
        }

        private void OnTriggerEnter(object obj)
        {
            // Only colliders whose name contains "Player", matched case-sensitively, engage the
            // rabbit.
            if (((Collider)obj).name.Contains("Player"))
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_moveCor);
                _checkEnterRabbitState?.Invoke(this);
            }
        }

        public void UnEnableTrigger()
        {
            _collider.enabled = false;
        }

        protected RabbitWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
