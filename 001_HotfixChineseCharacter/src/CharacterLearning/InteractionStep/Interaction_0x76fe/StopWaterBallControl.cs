/*
 * Runs the water-ball blocking game. Balls of three types come from a pool, each travels along one
 * of three waypoint paths, and each is either caught by the shield (OnStopWaterBall) or reaches
 * the end of its path (OnWaterBallHitScreen). Init must come before StartInteraction, because it
 * stores the shield and the finish callback and builds the waypoint arrays. GetReady moves the
 * shield into place and wires its callbacks. On the first run it also pauses the first ball under
 * a drag guide until the shield reaches guideX. Once targetStopCount balls are caught, spawning
 * stops, and the finish callback fires when no ball is left in flight.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class StopWaterBallControl : BaseWidgetWithSObject
    {

        /// <summary>
        /// Each rule is (count limit, minimum interval, maximum interval). The first rule whose x
        /// exceeds the number of balls caught sets the wait before the next spawn.
        /// </summary>
        [Header("生成规则, x-目标数内, yz-间隔时间范围")]
        public List<Vector3> generateRules;

        public ItemPoolWidget waterBallPool;

        public Transform[] pathParents;

        public List<UpdateShadowWidget> shadows;

        public EffectHolder[] waterBallPopEffectObjs;

        public Transform ShieldPoint { get; private set; }

        public int targetStopCount = 15;

        public Vector2 intervalRange = new Vector2(.5f, 1.5f);

        private int _shadowIndex;

        /// <summary>
        /// Holds the types 0, 1 and 2 in play order. _waterBallTypeIndex walks through it, and the
        /// list is reordered at the end of each pass.
        /// </summary>
        private List<int> _waterBallTypeList = new List<int>();

        /// <summary>
        /// Balls currently in flight, oldest first. During the guide, index 0 is the paused ball.
        /// </summary>
        private List<ColorfulWaterBallItem> _waterBallList = new List<ColorfulWaterBallItem>();

        /// <summary>
        /// Counts balls caught by the shield only. Balls that reach the screen are not counted.
        /// </summary>
        private int _currentCount;

        private List<Vector3[]> _wpsList = new List<Vector3[]>();

        private ShieldControl _shield;

        private int _waterBallTypeIndex;

        private Action _finish;
        private Vector3 _startPos;
        private Vector3 _endPos;

        public bool isNeedGuide = true;

        public float startGuideDelay = .65f;

        public float guideX = 1.32407f;

        private bool _isShowGuide;

        private AudioHintManagerWidget _audioHintManager;

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _generator;

        private int _lastPathIndex = -1;

        /// <summary>
        /// Starts at a random 0 to 2 and increments on each catch, so the three catch sounds cycle
        /// in turn from a random start, for example 1, 2, 0, 1.
        /// </summary>
        private int _randomId;

        private string[] _aduios;

        protected override void Initialize()
        {
            base.Initialize();

            _aduios = new string[]
            {
                "z_0x76fe.seg/audio/sound/sfxcgxzdun10901.ogg",
                "z_0x76fe.seg/audio/sound/sfxcgxzdun10902.ogg",
                "z_0x76fe.seg/audio/sound/sfxcgxzdun10903.ogg",
            };
            _randomId = UnityEngine.Random.Range(0, 3);

            generateRules = new List<Vector3>();
            generateRules.Add(new Vector3(5, 1.5f, 2f));
            generateRules.Add(new Vector3(10, 0.8f, 1.5f));
            generateRules.Add(new Vector3(15, 1.2f, 1.5f));

            waterBallPool = AddWidget<ItemPoolWidget>(BaseView.FindObject("水球池", transform).transform);

            pathParents = new Transform[3];
            var groupTrans = BaseView.FindObject("路径", transform).transform;
            // Only the first three children of the 路径 group are used as paths.
            for (var i = 0; i < pathParents.Length; i++)
            {
                pathParents[i] = groupTrans.GetChild(i);
            }

            groupTrans = BaseView.FindObject("影子们", transform).transform;
            shadows = new List<UpdateShadowWidget>();
            for(var i = 0; i < groupTrans.childCount; i++)
            {
                shadows.Add(AddWidget<UpdateShadowWidget>(groupTrans.GetChild(i)));
            }

            for (var i = 0; i < 3; i++)
            {
                _waterBallTypeList.Add(i);
            }

            waterBallPopEffectObjs = new EffectHolder[3];
            groupTrans = BaseView.FindObject("Shields", transform.parent).transform;
            // Every EffectHolder under the sibling Shields group, inactive ones included, replaces
            // the array allocated above. OnWaterBallHitScreen indexes the result by ball type.
            waterBallPopEffectObjs = groupTrans.GetComponentsInChildren<EffectHolder>(true);
        }

        public void Init(ShieldControl s,Action finish)
        {
            _shield = s;
            _finish = finish;

            _waterBallTypeList.OutOfOrder();
            for (var i = 0; i < pathParents.Length; i++)
            {
                _wpsList.Add(new Vector3[pathParents[i].childCount]);
                for (var k = 0; k < pathParents[i].childCount; k++)
                {
                    // Waypoints are stored as Vector3 values taken now, so moving the path objects
                    // later does not change them.
                    _wpsList[i][k] = pathParents[i].GetChild(k).position;
                }
            }

            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void StartInteraction()
        {
            RefSObject.StartCor(GetReady());
        }

        private Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }
        private Camera GetUICamera()
        {
            return AppCore.UI.UICamera;
        }
        #region 流程
        private IEnumerator GetReady()
        {
            // MoveTotPos creates the drag widget with the main camera, so InitShield afterwards
            // only stores callbacks and disables input.
            _shield.MoveTotPos(ShieldPoint.position, transform);
            yield return Coro.Wait(0.35f);
            
            //等待引导动画结束后，初始化交互
            _shield.InitShield(GetMainCamera(), transform, OnStopWaterBall,OnDownShield,OnUpShield);
            
            //只有第一次需要引导
            if (isNeedGuide)
            {

                _generator = RefSObject.StartCor(GenerateWaterBall());

                yield return Coro.Wait(startGuideDelay);

                // By now the generator has spawned exactly one ball, on path 2, and is looping on
                // isNeedGuide. Index 0 is therefore that ball, and it stays paused until the guide
                // is completed.
                _waterBallList[0].PausePath();
                _startPos = GetUICamera().ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(_shield.Shield.position));
                _endPos = GetUICamera().ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(new Vector3(guideX, _shield.Shield.position.y, _shield.Shield.position.z)));
                // The guide receives world positions running from the shield to guideX at the
                // shield's height and depth. SetCheckPositoin reports when the drag gets there.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _shield.Shield.position, new Vector3(guideX, _shield.Shield.position.y, _shield.Shield.position.z));
                _shield.SetCheckPositoin(guideX, OnShiledOnPosition);
                _shield.SetInteractable(true);
            }
            else
            {
                _generator = RefSObject.StartCor(GenerateWaterBall());
            }
        }

        private IEnumerator GenerateWaterBall()
        {
            while (true)
            {
                // Example: with 7 balls caught, rule 0 (limit 5) is skipped and rule 1 (limit 10)
                // applies, so the next wait is between 0.8 and 1.5 seconds. The break restarts the
                // scan from rule 0 after each spawn.
                for (var i = 0; i < generateRules.Count; i++)
                {
                    if (_currentCount < generateRules[i].x)
                    {
                        var wb = waterBallPool.GetItemByType<ColorfulWaterBallItem>();
                        wb.Init(_waterBallTypeList[_waterBallTypeIndex], shadows[_shadowIndex]);
                        _shadowIndex++;
                        if (_shadowIndex >= shadows.Count)
                            _shadowIndex = 0;

                        var index = UnityEngine.Random.Range(0, _wpsList.Count);
                        if (isNeedGuide)
                            index = 2;

                        // A roll that repeats the previous path is moved down by one, or to path 1
                        // when the previous path was 0. For example, previous 2 with a roll of 2
                        // gives 1, and previous 0 with a roll of 0 gives 1.
                        if(index == _lastPathIndex)
                        {
                            index = _lastPathIndex - 1 < 0 ? 1 : _lastPathIndex - 1;
                        }

                        _lastPathIndex = index;

                        wb.DoPath(_wpsList[_lastPathIndex], OnWaterBallHitScreen);

                        // When the last type of a pass has been used, the list is reordered. If
                        // the new first entry equals the type just used, it is swapped with the
                        // last, so the same type never spawns twice in a row. Example: pass
                        // [1,0,2] ends on 2, the reorder gives [2,1,0], and the swap gives
                        // [0,1,2].
                        if (_waterBallTypeIndex >= _waterBallTypeList.Count - 1)
                        {
                            //先把最后一位存起来
                            var first = _waterBallTypeList[_waterBallTypeIndex];
                            //打乱
                            _waterBallTypeList.OutOfOrder();
                            //如果发现打乱后第0位跟上一个最后一位是一样的，那么把第0位的值跟最后一位的值进行交换
                            if (_waterBallTypeList[0] == first)
                            {
                                _waterBallTypeList[0] = _waterBallTypeList[_waterBallTypeIndex];
                                _waterBallTypeList[_waterBallTypeIndex] = first;
                            }
                            //打完后从0开始
                            _waterBallTypeIndex = 0;
                        }
                        else
                        {
                            _waterBallTypeIndex++;
                        }

                        _waterBallList.Add(wb);

                        // During the guide the generator idles here in half-second steps.
                        // OnShiledOnPosition clearing isNeedGuide releases it.
                        while (isNeedGuide)
                        {
                            yield return Coro.Wait(0.5f);
                        }
                        yield return Coro.Wait(UnityEngine.Random.Range(generateRules[i].y, generateRules[i].z));
                        break;
                    }
                }
            }
        }

        private void OnShiledOnPosition()
        {
            // Unpausing the first ball, ending guide mode and registering ShowGuide as the
            // idle-hint callback all happen only if a ball is in flight.
            if (_waterBallList.Count > 0)
            {
                _waterBallList[0].UnpausePath();
                isNeedGuide = false;
                _audioHintManager.SetHintCallback(ShowGuide);
            }
        }

        private void ShowGuide()
        {
            // _isShowGuide stops repeated hints from showing the guide again until HideGuide
            // clears it.
            if (!_isShowGuide)
            {
                _startPos = GetUICamera().ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(_shield.Shield.position));
                _startPos.z = 0;
                // The start point is converted into UI-camera world space with z set to zero, and
                // the guide drags 150 units to the right of it.
                _endPos = _startPos + new Vector3(150, 0, 0);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startPos, _endPos);
                _isShowGuide = true;
            }
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
        }

        #endregion

        #region 事件

        private void OnDownShield()
        {
            _audioHintManager.StopHint(false);
            HideGuide();
        }

        private void OnUpShield()
        {
            // While the guide step is unfinished, releasing the shield shows the drag guide toward
            // guideX again. After the guide step, a release starts the spoken hint, whose callback
            // is ShowGuide.
            if (isNeedGuide)
            {
                _startPos = GetUICamera().ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(_shield.Shield.position));
                _endPos = GetUICamera().ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(new Vector3(guideX, _shield.Shield.position.y, _shield.Shield.position.z)));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _shield.Shield.position, new Vector3(guideX, _shield.Shield.position.y, _shield.Shield.position.z));
            }
            else
            {
                _audioHintManager.StartHint("z_0x76fe.seg/audio/voice/vxzdun003.ogg");
            }
        }

        private void OnStopWaterBall(Transform b)
        {
            Audio.Sound.Play(_aduios[_randomId++ % 3]);

            // The ball is matched by the transform that the shield's trigger reported. The shield
            // then switches to the ball's type and shows that type's character effect.
            var wb = _waterBallList.FindItem(x => x.transform == b);
            wb.StopPath();
            wb.shadow.StopFollow();
            wb.shadow.gameObject.SetActive(false);
            _shield.SetColor(wb.type);
            _waterBallList.Remove(wb);
            wb.Recycle();
            _shield.ShowCharacter(wb.type);

            _currentCount++;
            // At the target the generator stops. If balls are still flying, the last one to leave,
            // whether caught or hitting the screen, triggers Finish.
            if (_currentCount >= targetStopCount)
            {
                ChineseCharacterUtility.RemoveCor(_generator);
                if (_waterBallList.Count == 0)
                {
                    _audioHintManager.StopHint(false);
                    Finish();
                }
            }
        }
        
        private void OnWaterBallHitScreen(ColorfulWaterBallItem wb)
        {
            // The pop effect for the ball's type is stopped, moved to the ball and played again.
            waterBallPopEffectObjs[wb.type].Stop();
            waterBallPopEffectObjs[wb.type].transform.position = wb.WaterBall.position;
            waterBallPopEffectObjs[wb.type].Play();
            Audio.Sound.Play("z_0x76fe.seg/audio/sound/sfxcgxzdun10904.ogg");
            _waterBallList.Remove(wb);
            wb.shadow.StopFollow();
            wb.shadow.gameObject.SetActive(false);
            wb.Recycle();
            if (_currentCount >= targetStopCount && _waterBallList.Count == 0)
            {
                Finish();
            }
        }

        /// <summary>
        /// Turns shield input off and clears _finish after invoking it, so the completion callback
        /// runs at most once.
        /// </summary>
        private void Finish()
        {
            _shield.SetInteractable(false);
            _finish?.Invoke();
            _finish = null;
        }

        #endregion

        #region  添加节点

        protected StopWaterBallControl(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            ShieldPoint = BaseView.FindObject("盾牌互动点", transform).transform;
        }

        public void FindOutside(Transform outParent) { }


        #endregion

    }
}
