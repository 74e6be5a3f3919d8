/*
 * Runs a three-level drag-to-collect mini game: the player and two NPCs move among spawn points,
 * the player picks up falling cake materials, and the NPCs take them too. InitFinder and Init
 * locate the scene objects and build the child widgets, which report pickups back through the
 * CheckPlayerTrigger and CheckNpcTrigger callbacks. StartTimelineOrInteraction starts the
 * StartGame coroutine, which spawns the first wave. From then on, pickups, refills and level
 * changes are driven by shared counters and two lists: the live prop widgets and the spawn points
 * those props occupy. A hand-gesture and voice hint is re-armed after each drag or pickup, and
 * FinishGame lines the characters up and calls Finish once the last level is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class GetCakeMaterialsGameWidget : InteractionPremiumBaseWidget
    {
        public GameObject Emitter { get; private set; }
        public GameObject Player { get; private set; }
        public GameObject ElephantNpc { get; private set; }
        public GameObject CookNpc { get; private set; }
        public GameObject MaterialsPool { get; private set; }
        public GameObject Points { get; private set; }
        public GameObject QuadTransform { get; private set; }
        public GameObject CharactersEndPoint { get; private set; }
        public GameObject BackgroundThings { get; private set; }
        public Renderer ShadowRender { get; private set; }
        public Camera ShadowCamera { get; private set; }

        /// <summary>
        /// Two pickups per level, three levels and six in total; CheckPlayerTrigger and
        /// PlayerGetProp compare running counters against these with modulo and equality.
        /// </summary>
        private int _levelCollectNum = 2;
        private int _level = 3;
        private int _totalNum = 6;
        private GetMaterialsPlayerWidget _playerWidget;
        private GetMaterialsNPCWidget[] _npcWidgets;
        private GetMaterialsEmitterWidget _emitterWidget;
        private int _curLevel;
        private bool _isGuideOver;
        private bool _isFirstGetShowGuide;
        private bool _isGameOver;
        private bool _isUpLevel;
        /// <summary>
        /// Counts player pickups as soon as the trigger fires, before the fly animation. It also
        /// indexes _flyToUIPos, so pickup n flies to entry n-1.
        /// </summary>
        private int _flyToUINum;
        /// <summary>
        /// Counts pickups whose fly-to-UI animation has finished, so it trails _flyToUINum while a
        /// prop is in flight; level changes are keyed off this one.
        /// </summary>
        private int _getMaterialNum;
        private Vector3[] _characterEndPos;
        private GameObject[] _materialGameObjects;
        private Transform[] _posArray;
        private List<Vector3> _backgroundThingsScale;
        private Camera _mainCamera;
        private Vector3[] _flyToUIPos;
        private List<GetMaterialsPropItemWidget> _curMaterialsPropItemWidgets;
        /// <summary>
        /// Spawn points that currently hold a live prop, kept in step with
        /// _curMaterialsPropItemWidgets by InstantiateMaterial, RemoveGetProp and the level-clear
        /// paths.
        /// </summary>
        private List<Transform> _usePoint;
        protected ILRSCoroutine.CoroutineID _startID;
        private ILRSCoroutine.CoroutineID _generateCor;
        private ITimeHandler _tipInvoke;
        private List<ITimeHandler> _tipInvokes;
        private GetMaterialsPropItemWidget _guidProp;
        /// <summary>
        /// Shared scratch list rebuilt on each NpcMoveLookForProp call, holding the points the NPCs
        /// are already heading to.
        /// </summary>
        private List<Transform> _npcMovePos = new List<Transform>();
        public const string AB = "p_001.seg/prefab/getcakematerialsgame.prefab";

        protected GetCakeMaterialsGameWidget(Transform transform) : base(transform)
        { }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are looked up relative to this widget's transform, so the prefab hierarchy
            // must match them exactly or the properties stay null and Init fails.
            BackgroundThings = BaseView.FindObject("GameMgr/场景", transform);
            Emitter = BaseView.FindObject("GameMgr/场景/GetMaterialsEmitter", transform);
            Player = BaseView.FindObject("GameMgr/角色/汉字@新多宝_日常服_NOani_0", transform);
            ElephantNpc = BaseView.FindObject("GameMgr/角色/汉字@小象_NOani_0", transform);
            CookNpc = BaseView.FindObject("GameMgr/角色/汉字@厨师_NOani_0", transform);
            MaterialsPool = BaseView.FindObject("GameMgr/材料", transform);
            Points = BaseView.FindObject("GameMgr/Points", transform);
            QuadTransform = BaseView.FindObject("GameMgr/Quad", transform);
            CharactersEndPoint = BaseView.FindObject("GameMgr/角色最终位置", transform);

            ShadowRender = BaseView.FindObject("GameMgr/书本通用投影/Quad", transform).GetComponent<Renderer>();
            ShadowCamera = BaseView.FindObject("GameMgr/书本通用投影/Camera", transform).GetComponent<Camera>();
        }

        protected override void Init()
        {
            base.Init();
            // Must run before the widgets are added: it records each background child's scale and
            // then zeroes it, and ShowSceneObjs later tweens back to the recorded values.
            ResetAllSceneObj();
            _playerWidget = AddWidget<GetMaterialsPlayerWidget>(Player.transform);
            _playerWidget.InitPlayer(EffectPlayer, QuadTransform, CheckPlayerTrigger);
            _playerWidget.SetTipAction(() => { CancelNoOperateTip(); }, EndDragTip);

            // Index 0 is the elephant and index 1 is the cook; SetCharacterFinish relies on this
            // exact two-entry layout.
            _npcWidgets = new GetMaterialsNPCWidget[2];
            _npcWidgets[0] = AddWidget<GetMaterialsNPCWidget>(ElephantNpc.transform);
            _npcWidgets[1] = AddWidget<GetMaterialsNPCWidget>(CookNpc.transform);
            for (int i = 0; i < _npcWidgets.Length; i++)
            {
                _npcWidgets[i].InitNpc(CheckNpcTrigger, NpcMoveLookForProp);
            }

            _emitterWidget = AddWidget<GetMaterialsEmitterWidget>(Emitter.transform);

            _posArray = new Transform[Points.transform.childCount];
            for (int i = 0; i < Points.transform.childCount; i++)
            {
                _posArray[i] = Points.transform.GetChild(i);
            }

            _materialGameObjects = new GameObject[MaterialsPool.transform.childCount];
            for (int i = 0; i < MaterialsPool.transform.childCount; i++)
            {
                _materialGameObjects[i] = MaterialsPool.transform.GetChild(i).gameObject;
            }

            // Fixed at three slots, one for each character, so CharactersEndPoint is expected to
            // have exactly three children ordered by the end-line position they represent.
            _characterEndPos = new Vector3[3];
            for (int i = 0; i < CharactersEndPoint.transform.childCount; i++)
            {
                _characterEndPos[i] = CharactersEndPoint.transform.GetChild(i).position;
            }

            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _curLevel = 0;
            _curMaterialsPropItemWidgets = new List<GetMaterialsPropItemWidget>();
            _usePoint = new List<Transform>();
        }

        /// <summary>
        /// The shadow camera stays disabled while the texture loads. If the load fails or the
        /// widget is disposed during the await, the method returns and leaves the camera off. A
        /// caller-supplied texture skips the load entirely.
        /// </summary>
        public async void LoadAndSetShadow(RenderTexture rt)
        {
            ShadowCamera.enabled = false;
            if (rt == null)
            {
                IRes<RenderTexture> res = await AppCore.Res.LoadAsync<RenderTexture>("_segment#characterlearningmanager/texture/shadowrt.rendertexture", Token);
                if (res == null || !res.IsLoaded || IsDisposed)
                {
                    return;
                }

                rt = res.Result;
            }

            ShadowCamera.targetTexture = rt;
            ShadowCamera.enabled = true;
            ShadowRender.material.SetTexture("_MainTex", rt);
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            ShowSceneObjs();
            // The ID is kept so CommonFinish can stop the opening coroutine if the step ends
            // early.
            _startID = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }

        /// <summary>
        /// Moves the camera, waits 0.7 s, opens the progress bar and spawns the first wave of four.
        /// It then waits 1.6 s before enabling dragging, and shows the hint with no delay.
        /// </summary>
        private IEnumerator StartGame()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            yield return Coro.Wait(0.7f);
            AppCore.UI.ShowAsync(UIs.WndGetMaterialsBar);
            GenerateProp(4);
            yield return Coro.Wait(1.6f);
            _playerWidget.StartInitDrag();
            InvokeNoOperateTip(0, 0);
        }

        /// <summary>
        /// The helper returns true when the touched transform is not a live prop, so true means
        /// "ignore". On a real pickup the guide phase ends, the counters advance, and every second
        /// pickup clears the remaining props so the next level can start.
        /// </summary>
        private void CheckPlayerTrigger(Transform propTf)
        {
            GetMaterialsPropItemWidget item = null;
            if (CheckGetPropItemWidget(propTf, ref item))
            {
                return;
            }

            SetGuideOver();
            RemoveGetProp(item);

            // Worked case: the sixth pickup sets _flyToUINum to 6, which marks the game over, and
            // 6 % 2 == 0 also triggers the level clear.
            _flyToUINum++;
            if (_flyToUINum == _totalNum)
            {
                _isGameOver = true;
            }

            if (_flyToUINum % _levelCollectNum == 0)
            {
                if (_generateCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_generateCor);
                }

                // While this flag is set, PlayerGetProp skips the empty-scene refill. Without it,
                // clearing the board would spawn a two-prop refill on top of the next level's
                // wave.
                _isUpLevel = true;
                for (int i = 0; i < _curMaterialsPropItemWidgets.Count; i++)
                {
                    _curMaterialsPropItemWidgets[i].Disappear(MaterialsPool.transform);
                }

                _curMaterialsPropItemWidgets.Clear();
                _usePoint.Clear();
                CancelNoOperateTip();
            }

            ChineseCharacterUtility.StartCor(RefSObject, PlayerGetProp(item));
        }

        /// <summary>
        /// Shows the picked character near the player and flies the prop to its progress slot.
        /// After the flight it updates the bar with the level as it was before this pickup. Every
        /// second completed flight advances _curLevel, then spawns the next four-prop wave or,
        /// after level 3, starts FinishGame.
        /// </summary>
        private IEnumerator PlayerGetProp(GetMaterialsPropItemWidget propItemWidget)
        {
            string sizeStr = propItemWidget.SizeType == MaterialSizeType.L ? "大" : "小";
            Vector3 playerPos = _mainCamera.WorldToScreenPoint(_playerWidget.WordPos.position);
            AppCore.Facade.SendNotification("getcakematerialsgamecmds_show_character", playerPos, sizeStr);
            // Converts the UI slot into a world point at the prop's depth, so SetPropUIPos must
            // have supplied at least _totalNum positions before the first pickup.
            Vector3 target = ChangeUIPosToWorldPos(_flyToUIPos[_flyToUINum - 1], propItemWidget.transform.position);
            float flyTime = propItemWidget.FlyToUI(target);
            yield return Coro.Wait(flyTime);
            AppCore.Facade.SendNotification("getcakematerialsgamecmds_update_progress_bar", _curLevel);

            _getMaterialNum++;
            if ((_getMaterialNum % _levelCollectNum) == 0)
            {
                // Example: the fourth flight lands with _getMaterialNum at 4, so _curLevel goes
                // from 1 to 2, which is still below 3, and a new wave of four is spawned.
                _curLevel++;
                if (_curLevel < _level)
                {
                    _isUpLevel = false;
                    GenerateProp(4);
                }
                else
                {
                    ChineseCharacterUtility.StartCor(RefSObject, FinishGame());
                }
            }
            else
            {
                if (!_isUpLevel)
                {
                    CheckIsNeedReplenish();
                }
            }
        }

        /// <summary>
        /// An NPC pickup only removes and hides the prop. It does not count toward progress or end
        /// the guide, and it triggers a refill once the board is empty.
        /// </summary>
        private void CheckNpcTrigger(Transform propTf)
        {
            GetMaterialsPropItemWidget item = null;
            if (CheckGetPropItemWidget(propTf, ref item))
            {
                return;
            }

            RemoveGetProp(item);
            item.NpcGetHide(MaterialsPool.transform);
            CheckIsNeedReplenish();
        }

        /// <summary>
        /// Stops any spawning and clears the leftover props. It then waits for the characters to
        /// walk to their end spots before playing the finish audio, happy states and effect, and
        /// calls Finish after 2 s.
        /// </summary>
        private IEnumerator FinishGame()
        {
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }

            for (int i = 0; i < _curMaterialsPropItemWidgets.Count; i++)
            {
                _curMaterialsPropItemWidgets[i].Disappear(MaterialsPool.transform);
            }

            _curMaterialsPropItemWidgets.Clear();
            _usePoint.Clear();

            CancelNoOperateTip(true);
            yield return Coro.Wait(SetCharacterFinish());
            AppCore.Facade.SendNotification("scenecameracmds_move_to_zero_point");
            Sound.Play("p_001.seg/audio/sound/sfxhzjq05074.ogg");
            yield return Coro.Wait(0.5f);
            Voice.Play("p_001.seg/audio/voice/vhzjq05072.ogg");
            _playerWidget.SetHappy();
            for (int i = 0; i < _npcWidgets.Length; i++)
            {
                _npcWidgets[i].SetHappy();
            }

            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(2f);
            Finish();
        }

        /// <summary>
        /// Runs once: the first real player pickup releases the NPCs, which stay idle during the
        /// guided opening.
        /// </summary>
        private void SetGuideOver()
        {
            if (!_isGuideOver)
            {
                _isGuideOver = true;
                for (int i = 0; i < _npcWidgets.Length; i++)
                {
                    _npcWidgets[i].SetStartMove();
                }
            }
        }

        /// <summary>
        /// Detaches the prop from its spawn point into the pool and frees the point. If the hinted
        /// prop was the one taken and others remain, the hint is re-armed at once, unless the
        /// player is currently being pressed.
        /// </summary>
        private void RemoveGetProp(GetMaterialsPropItemWidget propItemWidget)
        {
            _curMaterialsPropItemWidgets.Remove(propItemWidget);
            _usePoint.Remove(propItemWidget.transform.parent);
            propItemWidget.transform.SetParent(MaterialsPool.transform);
            if (_guidProp != null && _guidProp.Equals(propItemWidget))
            {
                if (_curMaterialsPropItemWidgets.Count > 0 && !_playerWidget.isClickPlayer)
                {
                    InvokeNoOperateTip(0, 0);
                }
            }
        }

        /// <summary>
        /// Searches from the end of the list and writes the match into the ref argument. It returns
        /// true only when no live prop matches, and logs a warning in that case.
        /// </summary>
        private bool CheckGetPropItemWidget(Transform propTf, ref GetMaterialsPropItemWidget propItemWidget)
        {
            for (int i = _curMaterialsPropItemWidgets.Count - 1; i >= 0; i--)
            {
                if (_curMaterialsPropItemWidgets[i].transform.Equals(propTf))
                {
                    propItemWidget = _curMaterialsPropItemWidgets[i];
                    break;
                }
            }

            if (propItemWidget == null)
            {
                XPI.Log.Info("===捡到的材料不在材料列表里,检查逻辑===", Color.red);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refills only when no live props remain and the game has not ended; the count of 2 is
        /// what InstantiateMaterial reads as a refill.
        /// </summary>
        private void CheckIsNeedReplenish()
        {
            if (_curMaterialsPropItemWidgets.Count == 0 && !_isGameOver)
            {
                CancelNoOperateTip();
                XPI.Log.Info("当前场景里没有材料,补充材料。。。", Color.cyan);
                GenerateProp(2);
            }
        }

        /// <summary>
        /// Any spawn coroutine still running is cancelled first, so only one wave is ever spawning
        /// at a time.
        /// </summary>
        private void GenerateProp(int num)
        {
            if (_generateCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
            }

            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, InstantiateMaterial(_curLevel, num));
        }

        private IEnumerator InstantiateMaterial(int level, int num)
        {
            //如果游戏成功了就不生成材料了
            if (_isGameOver)
            {
                yield break;
            }

            // The wave type is inferred from the count: 2 means a refill and any other value a
            // level wave. During a refill the NPCs are frozen and barred from picking up until the
            // props are placed.
            bool isReplenish = num == 2;
            if (isReplenish)
            {
                for (int i = 0; i < _npcWidgets.Length; i++)
                {
                    _npcWidgets[i].SetCanGet(false);
                    _npcWidgets[i].StopMove();
                }
            }

            // The level number indexes the material pool directly, so the pool needs at least
            // _level children (levels 0 to 2).
            GameObject prefab = _materialGameObjects[level];
            List<MaterialSizeType> sizes = GetSize(num);
            for (int i = 0; i < num; i++)
            {
                _emitterWidget.PlayAnim();
                yield return Coro.Wait(0.15f);
                // During the guide the four props go to fixed points 1, 5, 9 and 13, so the Points
                // object needs at least 14 children. After the guide, points are picked by
                // GetUnUsePos.
                Transform point = _isGuideOver ? GetUnUsePos() : _posArray[i * 4 + 1];
                GameObject gameObject = UnityEngine.Object.Instantiate(prefab, point);
                gameObject.name = prefab.name + "_Item";
                GetMaterialsPropItemWidget widget = AddWidget<GetMaterialsPropItemWidget>(gameObject.transform);
                widget.Init(_emitterWidget.ShootPos.transform, sizes[i], isReplenish);
                _curMaterialsPropItemWidgets.Add(widget);
                _usePoint.Add(point);
                yield return Coro.Wait(0.1f);
            }

            // After a refill the NPCs are sent to find targets again and the hint returns after 5
            // s. This branch makes no SetCanGet(true) call; only a level wave after the guide
            // re-enables NPC pickup.
            if (isReplenish)
            {
                for (int i = 0; i < _npcWidgets.Length; i++)
                {
                    NpcMoveLookForProp(_npcWidgets[i]);
                }

                if (!_playerWidget.isClickPlayer)
                {
                    InvokeNoOperateTip(5, 5);
                }
            }
            else
            {
                if (_isGuideOver)
                {
                    for (int i = 0; i < _npcWidgets.Length; i++)
                    {
                        _npcWidgets[i].SetCanGet(true);
                    }
                }
            }
        }

        /// <summary>
        /// A four-prop wave is two large and two small props, in fixed L, S, L, S order during the
        /// guide and shuffled afterwards. Any other count returns two large props.
        /// </summary>
        public List<MaterialSizeType> GetSize(int num)
        {
            if (num == 4)
            {
                List<MaterialSizeType> sizes1 = new List<MaterialSizeType>
                {
                    MaterialSizeType.L,
                    MaterialSizeType.S,
                    MaterialSizeType.L,
                    MaterialSizeType.S
                };

                if (_isGuideOver)
                {
                    sizes1.OutOfOrder();
                }

                return sizes1;
            }

            return new List<MaterialSizeType>
            {
                MaterialSizeType.L, MaterialSizeType.L
            };
        }

        /// <summary>
        /// Collects free points more than sqrt(0.8) from the player horizontally and sqrt(1.5) from
        /// each NPC. It shuffles them and returns the first that is at least 1.1 from every
        /// occupied point. It falls back to any candidate, or to a random free point if none passes
        /// the distance filters.
        /// </summary>
        private Transform GetUnUsePos()
        {
            List<Transform> points = _posArray.Except(_usePoint);
            List<Transform> points1 = new List<Transform>();
            Vector3 dis = Vector3.zero;
            for (int i = 0; i < points.Count; i++)
            {
                dis = points[i].position - _playerWidget.transform.position;
                dis.y = 0;
                if (Vector3.SqrMagnitude(dis) < 0.8f)
                {
                    continue;
                }

                bool isDispear = false;
                for (int j = 0; j < _npcWidgets.Length; j++)
                {
                    dis = points[i].position - _npcWidgets[j].transform.position;
                    dis.y = 0;
                    if (Vector3.SqrMagnitude(dis) < 1.5f)
                    {
                        isDispear = true;
                        break;
                    }
                }

                if (!isDispear)
                {
                    points1.Add(points[i]);
                }
            }

            if (points1.Count > 0)
            {
                points1.OutOfOrder();
                for (int i = 0; i < points1.Count; i++)
                {
                    bool isUse = true;
                    for (int j = 0; j < _usePoint.Count; j++)
                    {
                        if (Vector3.Magnitude(_usePoint[j].position - points1[i].position) < 1.1f)
                        {
                            isUse = false;
                            break;
                        }
                    }

                    if (isUse)
                    {
                        return points1[i];
                    }
                }

                return points1[0];
            }

            // Reached when every free point is too close to a character; it assumes at least one
            // free point exists, otherwise indexing 0 fails.
            points.OutOfOrder();
            return points[0];
        }

        /// <summary>
        /// Called when a drag ends. During the guide, and on the first drag after it, the hint
        /// comes back at once; later drags wait 5 s.
        /// </summary>
        private void EndDragTip()
        {
            if (_isGuideOver)
            {
                if (!_isFirstGetShowGuide)
                {
                    _isFirstGetShowGuide = true;
                    InvokeNoOperateTip(0, 0);
                }
                else
                {
                    InvokeNoOperateTip(5, 5);
                }
            }
            else
            {
                InvokeNoOperateTip(0, 0);
            }
        }

        /// <summary>
        /// Cancels the previous timers first, so only one gesture timer and one repeating voice
        /// timer exist. The gesture fires once after startTime, and the voice repeats every 7 s
        /// starting after startAudioTime.
        /// </summary>
        private void InvokeNoOperateTip(float startTime = 5, float startAudioTime = 5)
        {
            CancelNoOperateTip();
            _tipInvoke = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, startTime);
            _tipInvokes = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, startAudioTime, 7);
        }

        /// <summary>
        /// Also hides the gesture and clears _guidProp. With isStopAudio set, it stops the hint
        /// voice if it is playing.
        /// </summary>
        private void CancelNoOperateTip(bool isStopAudio = false)
        {
            ChineseCharacterUtility.CancelInvoke(_tipInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_tipInvokes);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _guidProp = null;
            if (isStopAudio)
            {
                IAudioPlaybackInfo info = Voice.GetInfo("p_001.seg/audio/voice/vhzjq05044.ogg");
                if (info is { IsPlaying: true })
                {
                    info.Stop();
                }
            }
        }

        private void NoOperateTip()
        {
            if (_isGameOver)
            {
                return;
            }

            Transform startTF = Player.transform;
            Transform endTF = GetGuideProp();
            if (endTF == null)
            {
                return;
            }

            GestureTip(startTF, endTF);
        }

        /// <summary>
        /// Before the guide ends, the hint always points at the third prop, which is a large one
        /// given the fixed L, S, L, S order. This needs at least three live props. After the guide
        /// it picks a prop still sitting at its spawn point's origin and returns null if none does.
        /// </summary>
        private Transform GetGuideProp()
        {
            if (_isGuideOver)
            {
                if (_curMaterialsPropItemWidgets.Count == 0)
                {
                    _guidProp = null;
                    return null;
                }

                for (int i = 0; i < _curMaterialsPropItemWidgets.Count; i++)
                {
                    // Props are instantiated as children of their points, so a local position near
                    // zero means the prop has settled and is not mid-flight or being carried.
                    if (Vector3.Magnitude(_curMaterialsPropItemWidgets[i].transform.localPosition) < 0.04f)
                    {
                        _guidProp = _curMaterialsPropItemWidgets[i];
                        return _guidProp.transform;
                    }
                }

                return null;
            }

            _guidProp = _curMaterialsPropItemWidgets[2];
            return _guidProp.transform;
        }

        /// <summary>
        /// Maps both world positions through screen space into the UI camera's world, so the
        /// gesture overlays the 3D characters. The last argument scales with the on-screen distance
        /// divided by 350.
        /// </summary>
        private void GestureTip(Transform startTF, Transform endTF)
        {
            Vector3 from = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(startTF.position));
            Vector3 to = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(endTF.position));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", from, to, true, Vector2.Distance(from, to) / 350);
        }

        /// <summary>
        /// Skips the hint line while voice 05068 is still playing, so the two never overlap.
        /// </summary>
        private void PlayTipSound()
        {
            if (_isGameOver)
            {
                return;
            }

            IAudioPlaybackInfo info = Voice.GetInfo("p_001.seg/audio/voice/vhzjq05068.ogg");
            if (info is { IsPlaying: true })
            {
                return;
            }

            Voice.Play("p_001.seg/audio/voice/vhzjq05044.ogg");
        }

        /// <summary>
        /// Rebuilds the list of points the NPCs are already heading to. An NPC allowed to pick up
        /// goes to the first occupied prop point no NPC is targeting, falling back to a random
        /// untargeted point. Otherwise it goes to a random point that is neither targeted nor
        /// holding a prop. The old target is dropped from the list after the new one is added.
        /// </summary>
        private void NpcMoveLookForProp(GetMaterialsNPCWidget npcWidget)
        {
            XPI.Log.Info("");
            Transform lastTargetPoint = npcWidget.TargetPoint;
            _npcMovePos.Clear();
            for (int i = 0; i < _npcWidgets.Length; i++)
            {
                if (_npcWidgets[i].TargetPoint)
                {
                    _npcMovePos.Add(_npcWidgets[i].TargetPoint);
                }
            }

            XPI.Log.Info($"设置{npcWidget.transform.name}的寻路点,该npc上个寻路点：{lastTargetPoint}，所有Npc的寻路点个数：{_npcMovePos.Count}");

            if (npcWidget.IsCanGet)
            {
                List<Transform> positions = new List<Transform>(_usePoint);
                bool isFindPoint = false;
                if (positions is { Count: > 0 })
                {
                    // The loop has no condition; it stops on the first untargeted prop point or
                    // after checking the last entry.
                    for (int i = 0;; i++)
                    {
                        Transform point = positions[i];
                        if (!_npcMovePos.Contains(point))
                        {
                            _npcMovePos.Add(point);
                            npcWidget.MoveToPoint(point);
                            _npcMovePos.Remove(lastTargetPoint);
                            isFindPoint = true;
                            break;
                        }

                        if (i + 1 >= positions.Count)
                        {
                            break;
                        }
                    }
                }

                if (!isFindPoint)
                {
                    positions.Clear();
                    List<Transform> npcUnUsePoints = _posArray.Except(_npcMovePos);
                    SetNpcTarget(npcWidget, npcUnUsePoints, lastTargetPoint);
                }
            }
            else
            {
                List<Transform> positions = new List<Transform>(_npcMovePos);
                XPI.Log.Info($"1.========{_posArray.Length}====={positions.Count}==={_usePoint.Count}");
                positions.AddRange(_usePoint);
                XPI.Log.Info($"2.========{_posArray.Length}====={positions.Count}===");
                List<Transform> npcUnUsePoints = _posArray.Except(positions);
                SetNpcTarget(npcWidget, npcUnUsePoints, lastTargetPoint);
            }
        }

        /// <summary>
        /// Picks a random point from the candidates. If there are none, it picks any point not
        /// holding a prop, even one another NPC already targets. It assumes at least one such point
        /// exists.
        /// </summary>
        private void SetNpcTarget(GetMaterialsNPCWidget npcWidget, List<Transform> npcUnUsePoints, Transform lastTargetPoint)
        {
            XPI.Log.Info($"3.========{_posArray.Length}====={npcUnUsePoints.Count}===");
            Transform point;
            if (npcUnUsePoints.Count > 0)
            {
                ChineseCharacter.ChineseCharacterUtility.OutOfOrder(npcUnUsePoints);
                point = npcUnUsePoints[0];
                _npcMovePos.Add(point);
                npcWidget.MoveToPoint(point);
                _npcMovePos.Remove(lastTargetPoint);
            }
            else
            {
                XPI.Log.Info("=======随便移动====");
                List<Transform> tfs = _posArray.Except(_usePoint);
                tfs.OutOfOrder();
                XPI.Log.Info($"=======随便移动:{tfs.Count}====");
                point = tfs[0];
                _npcMovePos.Add(point);
                npcWidget.MoveToPoint(point);
                _npcMovePos.Remove(lastTargetPoint);
            }
        }

        /// <summary>
        /// Must be called before the first player pickup with one entry per pickup (six), since
        /// PlayerGetProp indexes it by _flyToUINum - 1.
        /// </summary>
        public void SetPropUIPos(Vector3[] uiPos)
        {
            _flyToUIPos = uiPos;
        }

        /// <summary>
        /// Restores the scales recorded by ResetAllSceneObj: child 0 snaps back, the rest tween
        /// over a random 0.2 to 0.5 s, and the three characters grow to scale 1. SetLink ties each
        /// tween to its object's lifetime.
        /// </summary>
        private void ShowSceneObjs()
        {
            for (int i = 0; i < BackgroundThings.transform.childCount; i++)
            {
                Transform tf = BackgroundThings.transform.GetChild(i);
                if (i == 0)
                {
                    tf.localScale = _backgroundThingsScale[i];
                }
                else
                {
                    float time = Random.Range(0.2f, 0.5f);
                    tf.DOScale(_backgroundThingsScale[i], time).SetLink(tf.gameObject);
                }
            }

            Player.transform.DOScale(1.0f, 0.3f).SetLink(Player);
            ElephantNpc.transform.DOScale(1.0f, 0.3f).SetLink(ElephantNpc);
            CookNpc.transform.DOScale(1.0f, 0.3f).SetLink(CookNpc);
        }

        private void ResetAllSceneObj()
        {
            _backgroundThingsScale = new List<Vector3>();
            for (int i = 0; i < BackgroundThings.transform.childCount; i++)
            {
                Transform tf = BackgroundThings.transform.GetChild(i);
                _backgroundThingsScale.Add(tf.localScale);
                tf.localScale = Vector3.zero;
            }

            Player.transform.localScale = Vector3.zero;
            ElephantNpc.transform.localScale = Vector3.zero;
            CookNpc.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Takes a position in the UI camera's world and returns the main-camera world point under
        /// the same screen pixel, at the depth of targetPos along the camera's forward axis, so the
        /// flight target lines up with the UI slot.
        /// </summary>
        public Vector3 ChangeUIPosToWorldPos(Vector3 pos, Vector3 targetPos)
        {
            Vector3 uiStartPos = AppCore.UI.UICamera.WorldToScreenPoint(pos);
            Vector3 distance = Vector3.Project(targetPos - _mainCamera.transform.position, _mainCamera.transform.forward);
            uiStartPos = new Vector3(uiStartPos.x, uiStartPos.y, distance.magnitude);
            return _mainCamera.ScreenToWorldPoint(uiStartPos);
        }

        /// <summary>
        /// Ranks the player's local x against both NPCs. Rightmost gets end point 0, leftmost gets
        /// 2 and middle gets 1, and the NPCs take the remaining points in order of their own x.
        /// Example: player in the middle, elephant right of cook, gives elephant 0 and cook 2. The
        /// returned wait is the first entry after sorting the three walk times with x &lt; y.
        /// </summary>
        private float SetCharacterFinish()
        {
            float[] times = new float[3];
            if (_playerWidget.transform.localPosition.x > _npcWidgets[0].transform.localPosition.x && _playerWidget.transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[0]);

                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[1]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[2]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[2]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[1]);
                }
            }
            else if (_playerWidget.transform.localPosition.x < _npcWidgets[0].transform.localPosition.x && _playerWidget.transform.localPosition.x < _npcWidgets[1].transform.localPosition.x)
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[2]);
                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[0]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[1]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[1]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[0]);
                }
            }
            else
            {
                times[0] = _playerWidget.SetFinish(_characterEndPos[1]);
                if (_npcWidgets[0].transform.localPosition.x > _npcWidgets[1].transform.localPosition.x)
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[0]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[2]);
                }
                else
                {
                    times[1] = _npcWidgets[0].SetFinish(_characterEndPos[2]);
                    times[2] = _npcWidgets[1].SetFinish(_characterEndPos[0]);
                }
            }

            ListExtension.Sort(times, (x, y) => x < y);
            return times[0];
        }

        /// <summary>
        /// Turns the shadow off and unbinds its texture, stops the opening coroutine and finish
        /// sound, and closes the progress bar. It hides the finish effect and cancels the hints
        /// before the base cleanup runs.
        /// </summary>
        protected override void CommonFinish()
        {
            ShadowCamera.enabled = false;
            ShadowRender.gameObject.SetActive(false);
            ShadowCamera.targetTexture = null;
            ShadowRender.material.SetTexture("_MainTex", null);
            ChineseCharacterUtility.RemoveCor(_startID);
            IAudioPlaybackInfo audio = Sound.GetInfo("p_001.seg/audio/sound/sfxhzjq05074.ogg");
            if (audio is { IsPlaying: true })
            {
                audio.Stop();
            }

            AppCore.UI.Close(UIs.WndGetMaterialsBar);
            AppCore.Facade.SendNotification("characterlearningcmds_hide_finish_effect");
            CancelNoOperateTip();
            base.CommonFinish();
        }
    }
}
