/*
 * Drives on-screen guidance on the character-using map: a path arrow toward the nearest guide
 * point, a finger-drag path drawn in UI space, and a no-operation reminder that repeats a voice
 * tip. Notices handled in HandleNotices store the player and map references and flip the flags
 * (_isSkip, _isFinish, _isFingerGuidence, _isNoOperateFingerGuide) that gate every later step. The
 * set_guide_msg notice has to arrive before the others, since most of them dereference
 * _playerManager or _mapManager. FingerGuide asks the NavMesh for a path and projects its corners
 * from the scene camera into UI camera space. It then subdivides and smooths them and sends them
 * to the guide UI, either whole or clipped to a fixed length.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo.AssetToolkit;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using UnityEngine;
using XPI;
using static XPI.Log;
using Object = UnityEngine.Object;
using ILRuntime.Redstone;
using UnityEngine.AI;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingGuideManagerBlock : BlockMediator
    {
        public const string NAME = "CharacterUsingGuideManagerBlock";
        /// <summary>
        /// Created in OnRegistered and passed as the owner of the timers started by
        /// InvokeNoOperateTip.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        #region private field

        private bool _isFirstThinkboxGuide;
        /// <summary>
        /// Re-entry guard for FingerGuide; set on its first run, cleared by CancelNoOperateTip or
        /// by turning the thinkbox guide off.
        /// </summary>
        private bool _isFingerGuidence;
        /// <summary>
        /// True from InvokeNoOperateTip until CancelNoOperateTip; while set, StartMapArrowGuide
        /// also draws the clipped finger path.
        /// </summary>
        private bool _isNoOperateFingerGuide = false;
        /// <summary>
        /// Read by StartFirstGuide; while true, the card step is passed over.
        /// </summary>
        private bool _isFirstCardGuide = true;
        private Camera _uiCamera;
        /// <summary>
        /// Length budget, in UI world units, for the clipped no-operation finger path; e.g.
        /// segments of 200 and 200 give the first in full, leaving 150, and the second is cut at
        /// 150.
        /// </summary>
        private float _maxDistance = 350;
        private bool _isSkip;
        /// <summary>
        /// Timer handles kept so CancelNoOperateTip can stop them.
        /// </summary>
        private ITimeHandler _tipInvoke;
        private List<ITimeHandler> _tipInvokes;
        private SceneCameraProxy _sceneCameraProxy;
        private CharacterUsingPathArrowGuide _pathArrowGuide;
        private CharacterUsingMapManager _mapManager;
        private CharacterUsingPlayerControl _playerManager;
        private bool _isFinish;
        /// <summary>
        /// Path of the last tip voice played, so cancelling can stop it; null until PlayTipSound
        /// first runs.
        /// </summary>
        private string _tipVoice;

        #endregion

        #region 协议

        public CharacterUsingGuideManagerBlock() : base(NAME)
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

        /// <summary>
        /// Every name here has a matching case in HandleNotices.
        /// </summary>
        public override List<string> ListenNotices()
        {
            return new List<string>()
            {
                "appcmd_skip",
                "characterusingmanagercmds_set_guide_msg",
                "characterusingmanagercmds_start_map_arrow_guide",
                "characterusingmanagercmds_first_thinkbox_guide",
                "characterusingmanagercmds_stop_map_arrow_guide",
                "characterusingmanagercmds_with_no_operate_guide",
                "characterusingmanagercmds_set_player_force_guide",
                "characterusingmanagercmds_game_first_guide",
                "characterusingmanagercmds_stop_guide_block_run",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                // Hides the arrow and stops the timers. _isSkip then blocks StartMapArrowGuide,
                // InvokeNoOperateTip and the thinkbox step.
                case "appcmd_skip":
                    _pathArrowGuide?.HideArrowGuide();
                    CancelNoOperateTip();
                    _isSkip = true;
                    break;
                case "characterusingmanagercmds_set_guide_msg": //引导所需信息初始化              
                    // Argument order is player control first, map manager second; the casts throw
                    // if the types differ.
                    _playerManager = (CharacterUsingPlayerControl)args[0];
                    _mapManager = (CharacterUsingMapManager)args[1];
                    break;
                case "characterusingmanagercmds_start_map_arrow_guide":
                    StartMapArrowGuide().Forget();
                    break;
                case "characterusingmanagercmds_first_thinkbox_guide":
                    // args[0] true starts the thinkbox guide (arrow, map highlight, finger path);
                    // false undoes each of those.
                    if ((bool)args[0] == true)
                    {
                        _playerManager.isThinkboxFirstGuiding = true;
                        StartMapArrowGuide().Forget();
                        _mapManager.ThinkBoxGuide();
                        FingerGuide(_mapManager.thinkBox.transform);
                    }
                    else
                    {
                        _playerManager.isThinkboxFirstGuiding = false;
                        _mapManager?.StopThinkGuide();
                        _pathArrowGuide?.HideArrowGuide();
                        // Clearing the guard lets the next FingerGuide call draw again.
                        _isFingerGuidence = false;
                        Facade.SendNotification("guidecmds_hide_guide");
                    }
                    break;
                case "characterusingmanagercmds_stop_map_arrow_guide":
                    _pathArrowGuide?.HideArrowGuide();
                    break;
                case "characterusingmanagercmds_with_no_operate_guide":
                    if ((bool)args[0] == true)
                    {
                        InvokeNoOperateTip();
                        _playerManager.isGuiding = true;
                    }
                    else
                    {
                        CancelNoOperateTip();
                        if (_playerManager != null)
                            _playerManager.isGuiding = false;
                        _pathArrowGuide?.HideArrowGuide();
                    }

                    break;
                case "characterusingmanagercmds_set_player_force_guide":
                    // When true, the current drag is released and a tween turns the flag back off
                    // after 0.5 s. SetLink ties the tween to the player's GameObject, so
                    // destroying that object kills the tween.
                    _playerManager.isForceGuide = (bool)args[0];
                    if ((bool)args[0] == true)
                    {
                        _isFirstCardGuide = true;
                        _playerManager.HandleMouseOrTouchUp();
                        DOVirtual.DelayedCall(0.5f, () => _playerManager.isForceGuide = false).SetLink(_playerManager.gameObject);
                    }
                    break;
                case "characterusingmanagercmds_game_first_guide":
                    StartFirstGuide();
                    break;
                case "characterusingmanagercmds_stop_guide_block_run":
                    // _isFinish stops later arrow guides and no-operation tips from starting.
                    _isFinish = true;
                    CancelNoOperateTip();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // The UI camera and scene camera proxy cached here are used by every projection in
            // FingerGuide and ChangePath.
            _uiCamera = UI.UICamera;
            RefSObject = new SObjectInternal();
            _sceneCameraProxy = Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
        }

        #endregion


        private void StartFirstGuide()
        {
            //先引导卡牌 再引导思考框
            if (!_isFirstCardGuide)
            {
                SendNotification("characterusingmanagercmds_start_first_card_guide", true);
                return;
            }

            // The thinkbox step waits while skipped, moving or answering. The notice it sends is
            // one this block listens to, so it comes back into HandleNotices with true.
            if (!_isFirstThinkboxGuide)
            {
                if (_isSkip || _playerManager.isMoving || _playerManager.isAnswering) return;
                SendNotification("characterusingmanagercmds_first_thinkbox_guide", true);
                return;
            }
        }

        /// <summary>
        /// The target comes from GetNearestGuidePoint, not from endTF. isNoOperate picks between
        /// the full path and one clipped to _maxDistance that starts at the player.
        /// </summary>
        private void FingerGuide(Transform endTF, bool isNoOperate = false)
        {
            if (_isFingerGuidence) return;
            _isFingerGuidence = true;
            // Player position raised 0.35 units, projected scene to screen to UI world; used only
            // as the first point of the clipped path.
            var startTF = _uiCamera.ScreenToWorldPoint(_sceneCameraProxy.SceneCamera.WorldToScreenPoint(_playerManager.agent.transform.position + new Vector3(0, 0.35f, 0)));
            var endPoint = _mapManager.GetNearestGuidePoint(_playerManager.isFindCard);
            // 使用导航系统计算路径
            if (endPoint != null)
            {
                NavMeshPath navPath = new NavMeshPath();
                _playerManager.agent.CalculatePath(endPoint.position, navPath);
                List<Vector3> path = new List<Vector3> { };
                path.AddRange(navPath.corners);
                // With no corners nothing is shown, yet _isFingerGuidence stays true until cleared
                // elsewhere.
                if (path.Count == 0) return;
                //获取路径长度
                var dis = GetPathDistance(path.ToArray());
                path = ChangePath(path);
                //进行曲线平滑
                path = SubdividePath(path, 2);
                path = SmoothPath(path, 2, 0.5f);
                if (!isNoOperate)
                {
                    Facade.SendNotification("guidecmds_show_drag_guide_path", path.ToArray(), dis * 0.5f);
                }
                else
                {
                    // Starts at the projected player point rather than the first path point.
                    List<Vector3> result = new List<Vector3> { startTF };
                    float remainingLength = _maxDistance; // 剩余长度
                    Vector3 currentPos = startTF; // 当前位置
                    List<Vector3> pathCopy = new List<Vector3>(path);
                    // 遍历路径点
                    for (int i = 0; i < pathCopy.Count - 1 && remainingLength > 0; i++)
                    {
                        Vector3 a = pathCopy[i];
                        Vector3 b = pathCopy[i + 1];
                        Vector3 direction = (b - a).normalized; // 直线方向
                        // Length ignores z, while the direction uses the full vector.
                        float segmentDistance = Vector2.Distance(a, b); // 当前段长度

                        if (segmentDistance <= remainingLength)
                        {
                            // 如果当前段长度小于剩余长度，直接添加点并减少剩余长度
                            result.Add(b);
                            remainingLength -= segmentDistance;
                            currentPos = b; // 更新当前位置为目标点
                        }
                        else
                        {
                            // 计算插值点坐标
                            Vector3 endPos = currentPos + direction * remainingLength; // 起点方向插值
                            result.Add(endPos); // 添加终点坐标
                            remainingLength = 0; // 剩余长度为 0，停止添加
                            break;
                        }
                    }
                    Facade.SendNotification("guidecmds_show_drag_guide_path", result.ToArray(), 2f);
                }
            }
        }


        // 曲线平滑
        List<Vector3> SmoothPath(List<Vector3> path, int iterations = 2, float strength = 0.5f)
        {
            // Each pass pulls every interior point toward its neighbours' midpoint, in place;
            // endpoints stay fixed. Already-updated earlier points feed later ones; e.g. x values
            // 0, 10, 0 at strength 0.5 make the middle 5.
            for (int i = 0; i < iterations; i++)
            {
                for (int j = 1; j < path.Count - 1; j++)
                {
                    path[j] = Vector3.Lerp(path[j], (path[j - 1] + path[j + 1]) / 2, strength);
                }
            }

            return path;
        }

        // 增加插值点
        List<Vector3> SubdividePath(List<Vector3> path, int subdivisions = 2)
        {
            List<Vector3> newPath = new List<Vector3>();
            for (int i = 0; i < path.Count - 1; i++)
            {
                newPath.Add(path[i]);
                // Inserts points at t = j/(n+1); n = 2 gives 1/3 and 2/3. An empty list would
                // throw at the last-point add; FingerGuide checks the count before calling.
                for (int j = 1; j <= subdivisions; j++)
                {
                    float t = (float)j / (subdivisions + 1);
                    newPath.Add(Vector3.Lerp(path[i], path[i + 1], t));
                }
            }

            newPath.Add(path[path.Count - 1]);
            return newPath;
        }

        private List<Vector3> ChangePath(List<Vector3> path)
        {
            for (int i = 0, count = path.Count; i < count; i++)
            {
                // The screen point's z, its depth from the scene camera, is reused as depth for
                // the UI camera; the list is changed in place.
                Vector3 pos = _uiCamera.ScreenToWorldPoint(_sceneCameraProxy.SceneCamera.WorldToScreenPoint(path[i]));
                path[i] = pos;
            }

            return path;
        }

        public float GetPathDistance(Vector3[] path)
        {
            float distance = 0;
            // Sum of segment lengths; 0 for fewer than two points.
            for (int i = 0; i < path.Length - 1; i++)
            {
                distance += Vector3.Distance(path[i], path[i + 1]);
            }

            return distance;
        }

        async UniTask StartMapArrowGuide()
        {
            if (_isFinish || _isSkip || _playerManager.isMoving) return;
            // The arrow prefab is loaded and instantiated on the first call only, then reused.
            if (_pathArrowGuide == null)
            {
                var load = AppCore.Res.LoadAsync<GameObject>(R.CharacterLearning.CharacterLearning.CharacterLearningManager.characterusingmanager_seg.prefab.guide.patharrowguide_prefab, Token);
                var pathArrowGuidePrefab = await load;
                // Checked after the await because the block can be removed while loading.
                if (Destroyed) return;
                if (pathArrowGuidePrefab != null)
                {
                    var go = Object.Instantiate(pathArrowGuidePrefab.Result);
                    _pathArrowGuide = AddWidget<CharacterUsingPathArrowGuide>(go.transform);
                    _pathArrowGuide.Init(_playerManager);
                }
            }

            var endTF = _mapManager.GetNearestGuidePoint(_playerManager.isFindCard);

            // && binds tighter than ||, so it returns when there is no target or when the player
            // moves before finish.
            if (endTF == null || _playerManager.isMoving && _isFinish == false) return;

            _pathArrowGuide?.ShowArrowGuide(endTF.position);
            if (_isNoOperateFingerGuide) FingerGuide(endTF, true);
        }

        #region <无操作引导>

        /// <summary>
        /// Cancels earlier timers first so repeated calls don't stack. NoOperateTip runs once after
        /// startTime; PlayTipSound starts after startAudioTime and repeats every 7 s.
        /// </summary>
        private void InvokeNoOperateTip(float startTime = 5, float startAudioTime = 5)
        {
            CancelNoOperateTip();
            if (_isFinish || _isSkip || _playerManager.isAnswering) return;
            _isNoOperateFingerGuide = true;
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, startTime);
            _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, startAudioTime, 7);
        }

        private void CancelNoOperateTip()
        {
            _isNoOperateFingerGuide = false;
            _isFingerGuidence = false;
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            Facade.SendNotification("guidecmds_hide_guide");
            // Stops the last tip voice, if any was played.
            Audio.Voice.GetInfo(_tipVoice)?.Stop(false, true);
        }

        private void NoOperateTip()
        {
            StartMapArrowGuide().Forget();
        }

        private void PlayTipSound()
        {
            string tipVoiceText = "characterusingmanager.seg/audio/voice/vxzty2008.ogg";
            var audioPlaybackInfo = Audio.Voice.GetInfo(tipVoiceText);
            // A tip still playing is not restarted.
            if (audioPlaybackInfo != null && audioPlaybackInfo.IsPlaying) return;
            _tipVoice = tipVoiceText;
            Audio.Voice.Play(tipVoiceText);
        }

        #endregion

        protected override void OnRemoved()
        {
        }
    }
}
