/*
 * Handles the player's side of the round. It spawns hats one at a time from a queue of hat types
 * 0–2 and turns pointer presses and releases into throws; on TV devices, Enter or OK throws at a
 * target automatically. A press on a collider whose name contains 帽子 arms a throw, and a hit on
 * the Quad records the start point. An upward release over the Quad throws along the drag, with a
 * strength taken from the swipe height. Any other release falls back to an automatic throw at the
 * tapped 十精灵 or at the first shootable target. A new hat is spawned 0.1 s after each throw and
 * becomes current only when its grow tween ends.
 */
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScriptEngine;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using DG.Tweening;
using App.Main;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5343
{
    /// <summary> OperaterThrowControl_Widget </summary>
    public class OperaterThrowControl_Widget : BaseWidgetWithSObject
    {
        public Transform MoveFarTF { get; private set; }
        public GameObject[] hatsObj;
        public Transform HatsParent { get; private set; }
        /// <summary>
        /// Queue of hat types; _spawnHatNum is the read position and also indexes hatsObj.
        /// </summary>
        private List<int> _preHatsTypeList = new List<int>();
        /// <summary>
        /// True from the end of the desk's rise until the desk is lowered; ShowGuideTip stays
        /// silent outside that span.
        /// </summary>
        private bool _isStartGame;
        private int _spawnHatNum = 0;
        private HatItemWidget _currentHatItem;
        /// <summary>
        /// Ground point under the press, lifted to the hat's height; the throw direction is the
        /// release point minus this.
        /// </summary>
        private Vector3 _lastHitPos;
        private bool _isClick;
        /// <summary>
        /// True from InitHats until the first EndOverGuide. Passed to SetStartMove, it forces the
        /// middle strength band.
        /// </summary>
        private bool _isGuide = false;
        /// <summary>
        /// Set once the guide ends, so later hint arrows point at the first shootable target
        /// instead of straight up.
        /// </summary>
        public bool isTowardGuide;
        private Vector2 _lastClickPos;
        private Camera _mainCam;
        private Interaction_0x5343_Widget _interaction_0X5343_Widget;
        /// <summary>
        /// Handle of the pending guide hint, so a new schedule or a throw can cancel it.
        /// </summary>
        private ITimeHandler _timeHandler;
        private bool _isTV = false;
        private bool _isBindTVButton = false;
        protected OperaterThrowControl_Widget(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        protected override void Initialize()
        {
            base.Initialize();
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                // On TV the remote cursor is hidden, because throws come from buttons instead.
                RemoteControlManager.IsShowCursor = false;
            }
        }
        protected override void OnDispose()
        {
            // Unbinds the remote button handler before the base dispose.
            UnbindTVButton();
            base.OnDispose();
        }
        public void InitOperateThrow(Interaction_0x5343_Widget interaction,GameObject hatPrefabs,Transform hats,Transform tf)
        {
            _interaction_0X5343_Widget = interaction;
            // Children are indexed by hat type, so the prefab container needs at least three
            // children for types 0–2.
            hatsObj = new GameObject[hatPrefabs.transform.childCount];
            for (int i = 0;i< hatsObj.Length; i++)
            {
                hatsObj[i] = hatPrefabs.transform.GetChild(i).gameObject;
            }
            HatsParent = hats;
            MoveFarTF = tf;
            _mainCam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        public void InitHats()
        {
            // On the first call _spawnHatNum is 0, so clearing makes the two counts equal and the
            // refill adds a batch before the first hat is spawned.
            _preHatsTypeList.Clear();
            GetRandomHatsType();
            GeneratorOneHat();
            _isGuide = true;
        }

        public void IsShowHatsDesk(bool isShow)
        {
            if (isShow)
            {
                // The desk starts at y -2 and rises to 0.7 in 0.5 s. Input starts, the TV button
                // is bound and the hint is scheduled with no delay only after the rise ends.
                HatsParent.localPosition = new Vector3(0,-2,-4.5f);
                HatsParent.DOLocalMoveY(0.7f, 0.5f).OnComplete(()=> { 
                    _isStartGame = true;
                    BindTVButton();
                    InvokeGuideTip(0);
                }).SetLink(HatsParent.gameObject);
            }
            else
            {
                _isStartGame = false;
                UnbindTVButton();
                CancleGuideTip();
                HatsParent.localPosition = new Vector3(0, 0.8f, -4.5f);
                // Thrown hats are reparented away from HatsParent, so this disables only the
                // colliders of hats still on the desk; flying hats keep theirs.
                for (int i =HatsParent.childCount-1; i>=0; i--)
                {
                    HatsParent.GetChild(i).GetComponent<Collider>().enabled = false;
                }
                HatsParent.DOLocalMoveY(-2, 0.5f).SetLink(HatsParent.gameObject);
            }
        }

        private void InvokeGuideTip(float startTime = 5)
        {
            // Cancels any earlier hint first, so only one is ever pending; the default delay is 5
            // s.
            CancleGuideTip();
            _timeHandler = ChineseCharacterUtility.Invoke(RefSObject,ShowGuideTip,startTime);
        }

        public void CancleGuideTip()
        {
            ChineseCharacterUtility.CancelInvoke(_timeHandler);
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }

        private void ShowGuideTip()
        {
            // No hint when there is no current hat, the round is not running, or nothing can be
            // hit.
            if (_currentHatItem == null || !_isStartGame || _interaction_0X5343_Widget.canShootTargetList == null|| _interaction_0X5343_Widget.canShootTargetList.Count == 0)
            {
                return;
            }

            if (_isTV)
            {
                return;
            }
            // Projects a point 0.5 above the hat through the main camera to the screen, then into
            // UI space. The default arrow runs 150 units straight up from there.
            Vector3 pos = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(_currentHatItem.transform.position + new Vector3(0, 0.5f, 0)));
            Vector3 endPos = pos + new Vector3(0, 150f, 0);
            if (isTowardGuide)
            {
                endPos =AppCore.UI.UICamera.ScreenToWorldPoint( _mainCam.WorldToScreenPoint(_interaction_0X5343_Widget.canShootTargetList[0].transform.position + new Vector3(0, 0.5f, 0)));
                Vector3 targetDirection = endPos - pos;
                // Keeps the arrow length at 150 units while aiming it at the first shootable
                // target.
                endPos = pos + targetDirection.normalized * 150f;
            }
            AppCore.Facade.SendNotification(GuideCmds.SHOW_DRAG_GUIDE, pos, endPos,true);
        }

        public void OnDownScreen(Vector2 screePos)
        {
            if (!_isClick)
            {
                if (_currentHatItem != null)
                {
                    Ray ray = _mainCam.ScreenPointToRay(screePos);
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    for (int i = 0; i < hits.Length; ++i)
                    {
                        // With no braces, only this line depends on the hat name; the Quad check
                        // below runs for every hit on its own.
                        if(hits[i].collider.gameObject.name.Contains("帽子"))
                            _isClick = true;
                        if (hits[i].collider.gameObject.name.Contains("Quad"))
                        {
                            _lastClickPos = screePos;
                            // The hat's height is used instead of the hit's, so the drag direction
                            // stays level.
                            _lastHitPos = new Vector3(hits[i].point.x, _currentHatItem.transform.position.y, hits[i].point.z);
                        }
                    }
                }
            }
        }

        public void OnUpScreen(Vector2 screePos)
        {
            // Clears the armed flag before any early return, so a stale press never carries over
            // to the next release.
            bool isClick = _isClick;
            _isClick = false;
            // Releases are ignored between a throw and the end of the next hat's grow tween, and
            // while the hat is already in flight.
            if (_currentHatItem == null || _currentHatItem.isThrowOut)
            {
                return;
            }
            Ray ray = _mainCam.ScreenPointToRay(screePos);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            // Upward swipe in pixels. For example, a press at y 200 and a release at y 500 give
            // 300, which SetStartMove turns into a strength band.
            float deltatY = screePos.y - _lastClickPos.y;
            if (deltatY > 0 && isClick)
            {
                for (int i = 0; i < hits.Length; ++i)
                {
                    if (hits[i].collider.gameObject.name.Contains("Quad"))
                    {
                        Vector3 downPose = new Vector3(hits[i].point.x, _currentHatItem.transform.position.y, hits[i].point.z);
                        ThrowHat(downPose, deltatY);
                        break;
                    }
                }
                // ThrowHat clears the current hat, so the hint is rescheduled only when the
                // release missed the Quad and no throw happened.
                if (_currentHatItem != null)
                {
                    InvokeGuideTip();
                }
               
            }
            else
            {
                for (int i = 0; i < hits.Length; ++i)
                {
                    if (hits[i].collider.gameObject.name.Contains("十精灵"))
                    {
                        // The tapped target becomes the only transform the hat will accept as a
                        // wearer.
                        _currentHatItem.specificAim = hits[i].transform;
                        AutoFlyTV(hits[i].transform);
                        return;
                    }
                }
                AutoFlyTV();
            }
        }

        public void ThrowHat(Vector3 hitPos, float deltaY)
        {
            // If the release lands on the press point, the difference is zero and Unity's
            // normalized gives zero, so the hat only rises and falls.
            Vector3 direction = hitPos - _lastHitPos;
            direction = direction.normalized;
            Audio.Sound.Play("z_0x5343.seg/audio/sound/sfxcgxzqian03401.ogg");
            // Reparenting means lowering or moving the desk no longer carries the flying hat.
            _currentHatItem.transform.SetParent(transform);
            _currentHatItem.SetStartMove(direction, deltaY,MoveFarTF, _isGuide);
            _currentHatItem = null;
            CancleGuideTip();
            // The next hat comes 0.1 s later and becomes current only in its ShowSpawn callback.
            ChineseCharacterUtility.Invoke(RefSObject,GeneratorOneHat, 0.1f);
        }

        public void EndOverGuide()
        {
            // Acts once: it switches the hint to aim at targets and makes the round widget spawn
            // the level targets.
            if (_isGuide)
            {
                _isGuide = false;
                isTowardGuide = true;
                _interaction_0X5343_Widget.InvokeGenerate();
            }
        }

        public void GetRandomHatsType()
        {
            // Same refill rule as the target queue, with three hat types per batch.
            if (_spawnHatNum == _preHatsTypeList.Count)
            {
                var randoms = new int[]{0,1,2}.OutOfOrder();
                _preHatsTypeList.AddRange(randoms);
            }
        }

        public void GeneratorOneHat()
        {
            // Instantiates the prefab for the next queued type as a child of the desk.
            GameObject newHat = Object.Instantiate(hatsObj[_preHatsTypeList[_spawnHatNum]], HatsParent);
            HatItemWidget hatItemWidget = AddWidget<HatItemWidget>(newHat.transform);

            hatItemWidget.InitHat((Qian_HatsType)_preHatsTypeList[_spawnHatNum]);
            hatItemWidget.ShowSpawn(() =>
            {
                _currentHatItem = hatItemWidget;
                InvokeGuideTip();
            });
            _spawnHatNum++;

            GetRandomHatsType();
        }


        /// <summary>
        /// 检测tv按键是否有触发
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                // _isBindTVButton records the binding, so UnbindTVButton removes only a handler
                // that was added.
                RemoteControlManager.Caster.Add("HandlePress", OnEnterTVButton);
            }
        }

        private void OnEnterTVButton(object buttonObject)
        {
            RemoteControlButton remoteControlButton = (RemoteControlButton)buttonObject;
            if (remoteControlButton == RemoteControlButton.Enter ||remoteControlButton == RemoteControlButton.OK)
            {
                AutoFlyTV();
            }
        }

        private void AutoFlyTV(Transform shootTarget = null)
        {
            // Does nothing during the 0.5 s after the level targets appear.
            if (_interaction_0X5343_Widget.isShootReady)
            {
                return;
            }

            var canShootTargets = _interaction_0X5343_Widget.canShootTargetList;
            if (_currentHatItem == null || canShootTargets == null || canShootTargets.Count == 0)
            {
                return;
            }

            // Starts from the hat itself. The direction to the target is not flattened as in a
            // drag, so it keeps the height difference.
            _lastHitPos = _currentHatItem.transform.position;

            Vector3 worldEndPos = canShootTargets[0].transform.position;

            if (shootTarget != null)
            {
                worldEndPos = shootTarget.position;
            }

            // Strength comes from the screen-height gap between hat and target. For example, a
            // target 400 px above the hat on a 1080 px screen gives about 0.37, the middle band.
            Vector3 screenDeltaPos = _mainCam.WorldToScreenPoint(worldEndPos) - _mainCam.WorldToScreenPoint(_lastHitPos);
            ThrowHat(worldEndPos, screenDeltaPos.y);
        }


        public void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnEnterTVButton);
            }
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
