/*
 * A draggable homeland sprite that flies in along a curve, wanders at random over a NavMesh, and
 * can be dropped on a building, a holiday entrance or walkable floor. InitSprite or
 * InitGuideSprite must run first. They set the camera and the NavMesh data that dragging and
 * moving rely on, and InitSprite also sets the sex, the wander limits and the screen edges. The
 * pointer handlers share _isClicking, _isDraging and _oriPos: ClickDown enters the drag state,
 * BeginDrag reuses it, and EndDrag raycasts to decide where the sprite lands or puts it back at
 * _oriPos. StartMove keeps a single SetNextPos coroutine running, which keeps picking random
 * destinations whenever the agent stands still.
 */
using ILRuntime.Redstone;
using XPI;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using Log = XPI.Log;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using static UnityEngine.Object;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteWidget : HlInteractiveSpriteBaseWidget
    {
        /// <summary>
        /// Think bubble created by GeneratePop; it is null until then, which is why the pop and
        /// interaction calls reach it through ?. .
        /// </summary>
        private HlLandSpriteThinkPopWidget _thinkPopWidget;


        /// <summary>
        /// Supplied by SetEffect; the fly-in in InitSprite (new sprites) and InitGuideSprite
        /// activates them and destroys them 3 seconds after landing, so each pair serves one
        /// arrival.
        /// </summary>
        private GameObject _moveTrailEffect;
        private GameObject _moveEndEffect;

        /// <summary>
        /// Range handed to GetRandomLocationWithLimit when picking wander targets; it is set in
        /// InitSprite from the screen aspect ratio.
        /// </summary>
        private Vector2 _limit;

        /// <summary>
        /// Found by InitFinder; it is hidden in SetDragState and shown again in ExitDragState.
        /// </summary>
        private GameObject _shadow;


        /// <summary>
        /// Renames each effect object and registers it with EffectManager.ShowHolders under that
        /// name; it must run before InitSprite with isNew or InitGuideSprite, because both
        /// dereference these fields.
        /// </summary>
        public void SetEffect(GameObject moveTrailEffect, GameObject moveEndEffect)
        {
            _moveTrailEffect = moveTrailEffect;
            _moveTrailEffect.name = "通用场景光球拖尾01_Holder";
            EffectManager.ShowHolders(_moveTrailEffect.name, _moveTrailEffect);

            _moveEndEffect = moveEndEffect;
            _moveEndEffect.name = "通用变身效果01_场景层_Holder";
            EffectManager.ShowHolders(_moveEndEffect.name, _moveEndEffect);
        }

        /// <summary>
        /// Read from table data in InitSprite and passed to the think bubble by GeneratePop.
        /// </summary>
        private int _sex;

        /// <summary>
        /// 初始化精灵
        /// </summary>
        /// <param name="spriteId"></param>
        /// <param name="targetPos"></param>
        /// <param name="isNew">是否为新生成的精灵</param>
        public async UniTask InitSprite(string spriteId, Vector3 targetPos, bool isNew, Action compltete)
        {
            // NormalInitData is awaited, so the IsDisposed check after it stops the setup if the
            // widget was disposed during the await.
            SpriteId = spriteId;

            _mainCamera = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME).mainCamera;
            _sex = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteSex(SpriteId);

            // The low overall performance tier is passed to NormalInitData as its reduce flag.
            var isCanReduce = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low;
            await NormalInitData(transform, isNew, isCanReduce, SpriteAnimationType.通用_待机);

            if (IsDisposed) return;

            // Both operands are int, so the ratio is truncated: 1920/1080 gives 1 and selects
            // -7.4..7.4, while 2400/1080 gives 2 and selects -20..20.
            _limit = UnityEngine.Screen.width / UnityEngine.Screen.height < 2
                ? new Vector2(-7.4f, 7.40f)
                : new Vector2(-20.0f, 20f);


            // Screen-space margins 30 pixels in from each side; on a 1920-pixel-wide screen the
            // right edge is 1890.
            _screenLeftEdge = 30f;
            _screenRightEdge = Screen.width - _screenLeftEdge;
            if (isNew)
            {
                // A new sprite stays hidden at (10,10), 2 units in front of the target z, while
                // CurveMover flies the holder to targetPos in 1 second with the trail showing.
                _sprite.SetActive(false);
                transform.position = new Vector3(10, 10, targetPos.z - 2); //出现位置要在镜头外
                _moveTrailEffect.SetActive(true);
                CurveMover.Move(
                    transform.gameObject, targetPos, 1f,
                    () =>
                    {
                        //注意：拿到大BOSS卡片和展示时的飞行顺序不同
                        if (_moveTrailEffect.transform.childCount > 0)
                        {
                            // Turns off the first three children under child 0/0 of the trail on
                            // landing, so the trail stops while the 3-second destroy delay runs.
                            _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(0).gameObject
                                .SetActive(false);
                            _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(1).gameObject
                                .SetActive(false);
                            _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(2).gameObject
                                .SetActive(false);
                        }

                        _moveEndEffect.SetActive(true);
                        _sprite.SetActive(true);
                        Destroy(_moveTrailEffect, 3f);
                        Destroy(_moveEndEffect, 3f);
                        // For new sprites the callback fires only on landing; for existing ones it
                        // fires at once, in the else branch.
                        compltete?.Invoke();
                    }, easeType: Ease.OutQuad);
            }
            else
            {
                transform.position = targetPos;
                compltete?.Invoke();
            }

            // Rotated 180 degrees about Y; SetDragState applies the same rotation again.
            transform.localEulerAngles = Vector3.up * 180;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Guide variant: it skips the sex lookup and _limit setup, always does the fly-in with the
        /// sprite tilted 20 degrees, and takes no callback.
        /// </summary>
        public async UniTask InitGuideSprite(string spriteId, Vector3 targetPos)
        {
            SpriteId = spriteId;

            _mainCamera = AppCore.Facade.GetProxy<HlMainLandProxy>(HlMainLandProxy.NAME).mainCamera;

            var isCanReduce = XPI.Sys.Perf.Overall == XPI.Sys.PerfLevel.Low;
            await NormalInitData(transform, false, isCanReduce, SpriteAnimationType.通用_待机);

            if (IsDisposed) return;

            transform.position = new Vector3(10, 10, targetPos.z - 2); //出现位置要在镜头外
            transform.localEulerAngles = Vector3.up * 180;

            _sprite.transform.localEulerAngles = Vector3.left * 20; //初次降落时的飞行方向
            _moveTrailEffect.SetActive(true);
            _sprite.SetActive(false);
            Audio.Sound.Play("homelandmainland.seg/audio/sound/sfxcgjld03004.ogg");

            CurveMover.Move(
                transform.gameObject, targetPos, 1f, () =>
                {
                    //注意：拿到大BOSS卡片和展示时的飞行顺序不同
                    if (_moveTrailEffect.transform.childCount > 0)
                    {
                        _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                        _moveTrailEffect.transform.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
                    }

                    _moveEndEffect.SetActive(true);
                    _sprite.SetActive(true);
                    Destroy(_moveTrailEffect, 3f);
                    Destroy(_moveEndEffect, 3f);
                }, easeType: Ease.OutQuad);

            gameObject.SetActive(true);

            // Callers awaiting this resume about when the 1-second flight ends.
            await UniTask.DelaySeconds(1);
        }


        /// <summary>
        /// A holiday entrance uses the holiday bubble anchor and every other building type uses the
        /// normal one; each call assigns a newly added widget to _thinkPopWidget.
        /// </summary>
        public void GeneratePop(string spriteId, HlBuildingType buildingType)
        {
            if (buildingType == HlBuildingType.节日入口)
            {
                _thinkPopWidget = AddWidget<HlLandSpriteThinkPopWidget>(FindObject("节日浮想框", transform).transform);
            }
            else
            {
                _thinkPopWidget = AddWidget<HlLandSpriteThinkPopWidget>(FindObject("浮想框", transform).transform);
            }

            Log.Info($"抽取任务建筑：{buildingType}  任务精灵：{spriteId}");

            _thinkPopWidget.NormalInit(spriteId, transform);
            _thinkPopWidget.InitThinkPop(buildingType, spriteId, _sex);
        }

        /// <summary>
        /// Shows or hides the object together with the base pop and the think bubble.
        /// </summary>
        public void ShowSprite()
        {
            gameObject.SetActive(true);
            ShowPop();
        }

        public void HideSprite()
        {
            gameObject.SetActive(false);
            HidePop();
        }


        /// <summary>
        /// Extends base pop visibility to the think bubble, if one exists.
        /// </summary>
        public override void ShowPop()
        {
            base.ShowPop();
            _thinkPopWidget?.ShowPop();
        }

        public override void HidePop()
        {
            base.HidePop();
            _thinkPopWidget?.HidePop();
        }


        public void SetSpriteIsCanMove(bool isCanMove)
        {
            if (!isCanMove)
            {
                StopMove();
            }
            else
            {
                StartMove();
            }
        }

        /// <summary>
        /// Always halts the current walk first, then restarts it only when interaction is enabled,
        /// so disabling leaves the sprite standing.
        /// </summary>
        public override void SetSpriteIsCanInteractive(bool isCan)
        {
            base.SetSpriteIsCanInteractive(isCan);
            _thinkPopWidget?.SetIsCanClick(isCan);
            StopMove(false);
            if (isCan)
            {
                StartMove();
            }
        }

        /// <summary>
        /// Schedules a return to idle tied to _refObj, passing the value PlayHappy2(true) returns
        /// as the timeout argument.
        /// </summary>
        public void PlayHappyAfterAttack()
        {
            SGlobal.CurrentScene.Time.AddTimeout(_refObj, () => { PlayIdle(); }, PlayHappy2(true), true);
        }

        /// <summary>
        /// Shared by ClickDown and BeginDrag. It stops wandering, hides the shadow and pop, records
        /// _oriPos as the restore point, scales to 1.2 over 0.125 s and moves to the HLDragItem
        /// layer; ExitDragState undoes each of these steps.
        /// </summary>
        protected override void SetDragState()
        {
            base.SetDragState();
            _shadow.SetActive(false);
            StopMove();
            HidePop();
            _oriPos = transform.position;
            transform.localEulerAngles = Vector3.up * 180;
            transform.DOScale(1.2f, 0.125f).SetLink(gameObject);
            transform.ChangeLayer(LayerEnum.HLDragItem);
        }

        protected override void ExitDragState()
        {
            base.ExitDragState();
            _shadow.SetActive(true);
            StartMove();
            ShowPop();
            // Kills the running scale tween so it does not compete with the shrink back to 1.
            transform.DOKill();
            transform.DOScale(1, 0.125f).SetLink(gameObject);
            transform.ChangeLayer(LayerEnum.Default);
        }


        /// <summary>
        /// If ClickDown already entered the drag state, this only clears _isClicking, so
        /// SetDragState is not applied twice and ClickUp will not exit it; otherwise the drag state
        /// starts here.
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            base.BeginDrag(data);
            // Recorded even when dragging is not allowed, so OnDrag and EndDrag can snap the
            // sprite back.
            _oriPos = transform.position;
            if (!_isCanDrag)
            {
                return;
            }

            if (_isClicking)
            {
                _isClicking = false;
            }
            else
            {
                SetDragState();
            }

            _isDraging = true;
        }

        /// <summary>
        /// The sprite follows the pointer through GetPosition only while a drag is active and
        /// allowed; otherwise it is pinned to _oriPos.
        /// </summary>
        protected override void OnDrag(PointerEventData data)
        {
            base.OnDrag(data);
            if (_isDraging && _isCanDrag)
            {
                transform.position = GetPosition(data.position);
            }
            else
            {
                transform.position = _oriPos;
            }
        }

        /// <summary>
        /// Order of resolution: a building or holiday click area among all hits, then walk-area
        /// floor, else the sprite is restored to _oriPos; each path calls ExitDragState once.
        /// </summary>
        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            if (!_isCanDrag)
            {
                transform.position = _oriPos;
                return;
            }

            if (!_isDraging)
            {
                return;
            }

            _isDraging = false;

            bool isSuccess = false;

            // RaycastAll results are not sorted by distance, so the first matching entry in the
            // array wins, not the nearest one.
            RaycastHit[] results = Physics.RaycastAll(_mainCamera.ScreenPointToRay(data.position), 1000);
            for (int j = 0; j < results.Length; j++)
            {
                // A Contains match: any object whose name includes the fragment counts. The
                // building name is taken from the hit's grandparent and sent with the sprite
                // transform, and the sprite id is stored as temporary for that command.
                if (results[j].transform.name.Contains(HlLandConstName.SPRITEBUILDINGAREA))
                {
                    Log.Info($"检测到建筑 自动进入，目标对象：{results[j].transform.parent.parent.name}");
                    isSuccess = true;
                    AppCore.Facade.SendNotification("homelandmainlandcmds_put_sprite_to_building", results[j].transform.parent.parent.name, transform);
                    AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetTempSpriteId(SpriteId);
                    ExitDragState();
                    break;
                }
                else if (results[j].transform.name.Contains(HlLandConstName.SPRITEHOLIDAYAREA))
                {
                    Log.Info($"检测到节日入口 自动进入，目标对象：{results[j].transform.name}");
                    isSuccess = true; //滑动到进入按钮上的处理
                    AppCore.Facade.SendNotification("homelandmainlandcmds_put_sprite_to_holiday_entrance", transform);
                    AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).SetTempSpriteId(SpriteId);
                    ExitDragState();
                    break;
                }
            }

            if (!isSuccess)
            {
                for (int j = 0; j < results.Length; j++)
                {
                    // The floor needs an exact name match, unlike the checks above; the hit point
                    // is used with y reset to _oriPos.y, so the sprite keeps its height.
                    if (results[j].transform.name == HlLandConstName.SPRITEWALKAREA)
                    {
                        Log.Info($"检测到地板，目标对象：{results[j].transform.name}");
                        isSuccess = true;
                        var temp = results[j].point;
                        temp.y = _oriPos.y;
                        transform.position = temp;
                        ExitDragState();
                        break;
                    }
                }
            }


            if (!isSuccess)
            {
                Log.Info("复原位置吧");
                transform.position = _oriPos;
                ExitDragState();
            }
        }

        /// <summary>
        /// Only when dragging is allowed: it reads the sprite name through the proxy, plays a sound
        /// and enters the drag state at once, setting _isClicking so that a ClickUp without any
        /// drag exits it.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            base.ClickDown(data);
            if (_isCanDrag)
            {
                AppCore.Facade.GetProxy<HomelandProxy>(HomelandProxy.NAME).ReadSpriteNameName(SpriteId);
                Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg");
                _isClicking = true;
                SetDragState();
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            if (_isClicking)
            {
                _isClicking = false;
                ExitDragState();
            }
        }


        /// <summary>
        /// While a drag is in progress only the base runs; otherwise any previous wander coroutine
        /// is removed, so only one SetNextPos runs, before a new one is started bound to _refObj.
        /// </summary>
        public override void StartMove(float delayTime = 0.2f, bool forceMove = false)
        {
            base.StartMove(delayTime, forceMove);
            if (_isDraging)
            {
                return;
            }

            if (_moveCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_moveCoroutine);
                _moveCoroutine = null;
            }

            _moveCoroutine = SGlobal.CurrentScene.Coroutine.Add(_refObj, SetNextPos(delayTime, forceMove));
        }


        /// <summary>
        /// Picks a target within _limit at the current height, then polls every 0.1 s, toggling the
        /// agent off and on, until the object is active and the agent sits on the NavMesh.
        /// </summary>
        private IEnumerator SetNextPos(float delayTime, bool forceMove)
        {
            GetRandomLocationWithLimit(_limit);
            _nextPos.y = transform.position.y;

            _navMeshAgent.enabled = true;
            while (!gameObject.activeSelf || !_navMeshAgent.enabled || !_navMeshAgent.isOnNavMesh)
            {
                yield return Coro.Wait(0.1f);
                _navMeshAgent.enabled = false;
                _navMeshAgent.enabled = true;
            }

            // After the delay it checks speed every 0.2 s. At 0.1 or less it stops, waits
            // Random.Range(1, 5) seconds (the int overload, so 1 to 4 whole seconds) and walks to
            // a new target. The loop never exits by itself; it ends only when the coroutine is
            // removed.
            yield return Coro.Wait(delayTime);
            PlayWalk();

            SetNavMeshAgentIsStop(false);
            SetNavPos(_nextPos);

            bool isCheckPos = true;


            while (isCheckPos)
            {
                yield return Coro.Wait(0.2f);
                if (_navMeshAgent.velocity.magnitude <= 0.1f)
                {
                    StopWalk();

                    SetNavMeshAgentIsStop(true);

                    yield return Coro.Wait(Random.Range(1, 5));

                    GetRandomLocationWithLimit(_limit);
                    _nextPos.y = transform.position.y;
                    yield return Coro.Wait(0.1f);
                    PlayWalk();
                    SetNavPos(_nextPos);
                    SetNavMeshAgentIsStop(false);
                }
            }
        }

        /// <summary>
        /// Sends _nextPos as the destination, which callers set just before calling; when the agent
        /// cannot path, only the walk animation is stopped.
        /// </summary>
        private void SetNavPos(Vector3 pos)
        {
            if (!gameObject.activeSelf || !_navMeshAgent.enabled || !_navMeshAgent.isOnNavMesh)
            {
                StopWalk();
            }
            else
            {
                _navMeshAgent.SetDestination(_nextPos);
            }
        }

        protected HlLandSpriteWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up the Shadow child that the drag state toggles.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            _shadow = FindObject("Shadow", transform);
        }
    }
}
