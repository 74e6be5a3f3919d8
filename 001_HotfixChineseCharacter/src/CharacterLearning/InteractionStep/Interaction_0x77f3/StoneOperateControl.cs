/*
 * Runs a drag-and-link gem stone mini-game. Init wraps each child of a parent transform as a
 * GemStoneAI, sets its colour from the object name, and appends "Stone_" plus its list index to
 * the name; all later lookups parse that index back. While isCanOperate is set, Update polls mouse
 * or touch. A press picks the first gem, a drag moves it inside a circle around the centre, and a
 * release checks how many gems are selected: two or more go out in a light_stone notification,
 * fewer reset the choice and bring back the tips. A TV path picks a gem and one matching partner
 * itself. A LineRenderer and lineList draw the link, and repeating timers run the guide voice and
 * gesture.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using static XPI.Aud;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    public class StoneOperateControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 当前的彩石类型
        /// </summary>
        public GemType curGemType = GemType.Null;

        /// <summary>
        /// 已经选择的同颜色彩石
        /// </summary>
        public List<GemStoneAI> selectGemStoneAI = new List<GemStoneAI>();

        /// <summary>
        /// 场景中所有的彩石
        /// </summary>
        public List<GemStoneAI> allStoneInScene = new List<GemStoneAI>();

        /// <summary>
        /// 场景中的中心点
        /// </summary>
        private RectTransform _centerTF;

        /// <summary>
        /// 连线特效管理
        /// </summary>
        private LineRenderer _lineRenderer;

        /// <summary>
        /// 循环音效
        /// </summary>
        private IAudioPlaybackInfo _loopInfo;

        /// <summary>
        /// 拖动的距离
        /// </summary>
        private float _distance = -1;

        /// <summary>
        /// 可以进行拖动选择石头的操作
        /// </summary>
        public bool isCanOperate = false;

        /// <summary>
        /// 是否是引导
        /// </summary>
        public bool isGuide = true;

        /// <summary>
        /// 第一次点击的石头
        /// </summary>
        public GemStoneAI curFirstGemAI;

        /// <summary>
        /// 上一触摸的位置
        /// </summary>
        private Vector2 _lastPos;

        /// <summary>
        /// 是否进行了拖动
        /// </summary>
        public bool isDrag = false;

        /// <summary>
        /// 限制拖动半径的
        /// </summary>
        private Transform _distanceTransform;

        /// <summary>
        /// 提示的石头
        /// </summary>
        public Transform[] tipGemTFs;

        /// <summary>
        /// 存储线条位置的
        /// </summary>
        public List<Transform> lineList = new List<Transform>();

        /// <summary>
        /// 石头的层级
        /// </summary>
        private float _gemPosZ = 0;

        /// <summary>
        /// 石头的中心位置
        /// </summary>
        private Vector3 _centerPos;

        /// <summary>
        /// 交互的Widget
        /// </summary>
        private Interaction_0x77f3_Widget _iw;

        /// <summary>
        /// 汉字的特效
        /// </summary>
        public GameObject[] chineseEF;

        /// <summary>
        /// 当前的字
        /// </summary>
        private string _character;

        /// <summary>
        /// 按下状态
        /// </summary>
        private bool _isDown;

        /// <summary>
        /// Handles returned by InvokeRepeating for the tip voice and the guide gesture;
        /// CancelDragTip passes both back to cancel them.
        /// </summary>
        private List<ITimeHandler> _firstInvoke;
        private List<ITimeHandler> _guideInvoke;

        /// <summary>
        /// 播放搅拌的音效
        /// </summary>
        private bool _isPlayStir;

        protected StoneOperateControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void Init(RectTransform centerTF, LineRenderer lineRenderer, Transform parent, Transform purple0
            , Transform purple1, Interaction_0x77f3_Widget iw, Transform distancePoint, string character)
        {
            _centerTF = centerTF;
            _lineRenderer = lineRenderer;
            _lineRenderer.gameObject.SetActive(true);
            for (int i = 0; i < parent.childCount; i++)
            {
                allStoneInScene.Add(AddWidget<GemStoneAI>(parent.GetChild(i)));
                var type = GemType.Red;
                // Yellow is checked first, then red, and any other name is purple, so the starting
                // Red value is always replaced. A name containing both 黄 and 红 counts as yellow.
                if (parent.GetChild(i).name.Contains("黄"))
                {
                    type = GemType.Yellow;
                }
                else if (parent.GetChild(i).name.Contains("红"))
                {
                    type = GemType.Red;
                }
                else
                {
                    type = GemType.Purple;
                }

                allStoneInScene[i].SetInit(type, this);
                var go = allStoneInScene[i].gameObject;
                // For example, child 3 named "A" becomes "AStone_3". The index must stay after the
                // last "_", because the parsing code reads only the text after LastIndexOf("_").
                go.name = go.name + "Stone_" + i;
            }

            // All drag positions use the first stone's z, so an empty parent makes this index
            // throw.
            _gemPosZ = allStoneInScene[0].transform.position.z;
            _iw = iw;
            tipGemTFs = new Transform[2];
            tipGemTFs[0] = purple0;
            tipGemTFs[1] = purple1;
            _distanceTransform = distancePoint;
            _character = character;
            InitChineseCharacter(character);
            // The per-frame and pause handlers are registered only after every field they read has
            // been set.
            gameObject.HandleUpdateEvent(Update);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// Keeps the centre's x and y but uses the gems' z, so distances are measured in the gem
        /// plane; it must run before the first drag, because the drag radius is computed once from
        /// this point.
        /// </summary>
        public void SetCenterPos()
        {
            _centerPos = new Vector3(_centerTF.position.x, _centerTF.position.y, _gemPosZ);
        }

        /// <summary>
        /// async void: Init does not wait for this. The three effect slots stay empty until the
        /// prefab load finishes, and the IsDisposed check stops the work if the widget was disposed
        /// during the await.
        /// </summary>
        private async void InitChineseCharacter(string character)
        {
            chineseEF = new[]
                { _iw.StoChineseEF0.gameObject, _iw.StoChineseEF1.gameObject, _iw.StoChineseEF2.gameObject };
            var chineseEFRes = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed) return;
            for (int i = 0; i < 3; i++)
            {
                // Each slot is switched on while its effect is built and coloured, then switched
                // off; PlayCharacterEFandAudio shows it later.
                chineseEF[i].SetActive(true);
                GameObject go = UnityEngine.Object.Instantiate(chineseEFRes.Result, chineseEF[i].transform);
                CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(go.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                if (i == 0)
                {
                    characterEffectWidget.SetFaceColor(ColorType.红色);
                }
                else if (i == 1)
                {
                    characterEffectWidget.SetFaceColor(ColorType.淡紫色);
                }
                else if (i == 2)
                {
                    characterEffectWidget.SetFaceColor(ColorType.橙色);
                }

                characterEffectWidget.SetOutLineColor(Color.white);
                chineseEF[i].SetActive(false);
            }
        }

        public void SetIsCanOperate(bool isCan, GemType type = GemType.Null)
        {
            // The select notification goes out only when operation is switched on; switching it
            // off only clears the flag.
            isCanOperate = isCan;
            if (isCan)
            {
                AppCore.Facade.SendNotification("interaction_0x77f3cmds_select_gem_stone_to_move", type);
            }
        }

        private void Update()
        {
            if (!isCanOperate)
                return;

            // && binds tighter than ||, so this reads as "mouse down, or a touch whose first
            // finger began". Down, drag and up are each checked every frame, so more than one can
            // run in the same frame.
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 &&
                Input.GetTouch(0).phase == TouchPhase.Began)
            {
                OnDown();
            }

            // GetMouseButton stays true for every frame the button is held, so OnDrag runs each of
            // those frames, not only when the pointer moves.
            if (Input.GetMouseButton(0) || Input.touchCount > 0 &&
                Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                OnDrag();
            }

            if (Input.GetMouseButtonUp(0) || Input.touchCount > 0 &&
                Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                OnUp();
            }

            // Line points are refreshed every frame while a first gem is held, so the line follows
            // stones as they move.
            if (curFirstGemAI != null)
            {
                LineEFUpdate();
            }
        }

        private void OnDown()
        {
            _isDown = true;
            if (EventSystem.current != null)
            {
                var pointerData = new PointerEventData(EventSystem.current) { position = (Vector2)Input.mousePosition };
                var results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointerData, results);
                if (results.Count > 0)
                {
                    // Every hit is passed on, but SelectFirstGem acts only while no first gem is
                    // set, so only the first matching stone hit is used.
                    for (int i = 0; i < results.Count; i++)
                    {
                        var resultObj = results[i].gameObject;
                        SelectFirstGem(resultObj);
                    }
                }
            }
        }

        /// <summary>
        /// 选中第一个石头
        /// </summary>
        private void SelectFirstGem(GameObject selectObj)
        {
            if (selectObj && selectObj.name.Contains("Stone_") && curFirstGemAI == null)
            {
                // Picking a stone stops the guide voice, the gesture and the gem tip before the
                // new line is started.
                CancelDragTip();
                AppCore.Facade.SendNotification("interaction_0x77f3cmds_hide_gem_tip");
                int index = int.Parse(selectObj.name.Substring(selectObj.name.LastIndexOf("_") + 1));
                curFirstGemAI = allStoneInScene[index];
                curGemType = curFirstGemAI.gemType;
                curFirstGemAI.DownEvent();

                // Records the press position in screen pixels; GemDragMethod measures its 5 pixel
                // threshold from this point.
                _lastPos = Input.mousePosition;
                ResetLineRenderEF();
                AddLineRenderEF(curFirstGemAI.transform);
            }
        }

        private void OnDrag()
        {
            if (curFirstGemAI != null)
            {
                if (curFirstGemAI.gameObject != null)
                {
                    var screenPos = (Vector3)Input.mousePosition;
                    GemDragMethod(screenPos);
                }
            }
        }

        private void GemDragMethod(Vector3 screenPos)
        {
            // _lastPos is not updated while dragging, so the threshold is measured from the press
            // point. For example, a press at (100,100) and a pointer at (103,104) are exactly 5
            // apart, which is not above 5, so nothing moves yet.
            if (Mathf.Abs(Vector3.Distance(_lastPos, screenPos)) > 5)
            {
                isDrag = true;
                var newPos = AppCore.UI.uiCamera.ScreenToWorldPoint(screenPos);
                newPos.z = _gemPosZ;
                //首次限制半径
                if (_distance == -1)
                {
                    // The radius is the distance from the centre to the limit point, cached in
                    // _distance from the first drag on.
                    _distance = Vector3.Distance(_centerPos, _distanceTransform.position);
                }

                //新坐标对比中心点是否大于半径，大于半径执行设置新坐标为半径
                if (Vector3.Distance(newPos, _centerPos) < _distance)
                {
                    curFirstGemAI.DragEvent(newPos);
                }
                else
                {
                    // Pulls the point back onto the circle edge. For example, with the centre at
                    // (0,0), a radius of 2 and a pointer at (3,4), which is 5 away, the gem is
                    // placed at (1.2,1.6).
                    newPos = _centerPos + (newPos - _centerPos).normalized * _distance;
                    curFirstGemAI.DragEvent(newPos);
                }
            }
        }

        public void OnUp()
        {
            _isDown = false;
            isDrag = false;
            UpReleaseGem();
        }

        private void UpReleaseGem()
        {
            if (curFirstGemAI != null)
            {
                if (curFirstGemAI.gameObject != null)
                {
                    // Input is switched off first so Update ignores touches while the release is
                    // handled; only the branch with fewer than two stones switches it back on.
                    SetIsCanOperate(false);
                    //去除搅拌音效
                    StopPlayStirSound();
                    // The count is read before the notification and sent as desNum; the list
                    // itself is handed over and is not cleared in this branch.
                    var stonesInScene = selectGemStoneAI.Count;

                    var gemType = curFirstGemAI.gemType;
                    Log.Warning($"=====选择的石头======{selectGemStoneAI.Count}==========");

                    //混色的逻辑
                    if (selectGemStoneAI.Count >= 2)
                    {
                        AppCore.Facade.SendNotification("interaction_0x77f3cmds_light_stone", new LightGem()
                            {selectStone = selectGemStoneAI, type = gemType, desNum = stonesInScene});
                        if (isGuide)
                        {
                            isGuide = false;
                            CancelDragTip();
                        }
                    }
                    else
                    {
                        // With fewer than two stones the first gem is let go. In guide mode the
                        // drag tip is restarted, otherwise a gem tip is requested, and then the
                        // choice is reset and input is switched back on.
                        curFirstGemAI.UpEvent();
                        if (isGuide)
                        {
                            DragFirstTip();
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("interaction_0x77f3cmds_invoke_gem_tip");
                        }

                        ResetSelectGemParameter();
                        SetIsCanOperate(true);
                    }

                    // The line is cleared in both branches, so no line is left on screen after a
                    // release.
                    ResetLineRenderEF();
                }
            }
        }

        /// <summary>
        /// 重置选择石头参数
        /// </summary>
        public void ResetSelectGemParameter()
        {
            selectGemStoneAI.Clear();
            curGemType = GemType.Null;
            curFirstGemAI = null;
        }

        /// <summary>
        /// 选择同款宝石
        /// </summary>
        public void OnTVDownSelectGem(Transform gemStoneParent, GemType tipGemType)
        {
            Log.Warning($"===={tipGemType}========{isCanOperate}:true========={curFirstGemAI != null}:false");
            // Nothing happens while input is off or a first gem is already held, so TV presses
            // cannot stack choices.
            if (!isCanOperate)
                return;
            if (curFirstGemAI != null)
                return;
            CancelDragTip();
            AppCore.Facade.SendNotification("interaction_0x77f3cmds_hide_gem_tip");
            int count = gemStoneParent.childCount;
            // Starts from a random child, replaced by the first child whose name contains the key
            // for the tipped colour; in guide mode the first tip stone always wins.
            int index = UnityEngine.Random.Range(0, count);
            Transform getChild = gemStoneParent.GetChild(index);
            if (tipGemType != GemType.Null)
            {
                var key = GetGemTypeKey(tipGemType);
                for (int i = 0; i < gemStoneParent.childCount; i++)
                {
                    if (gemStoneParent.GetChild(i).name.Contains(key))
                    {
                        getChild = gemStoneParent.GetChild(i);
                        break;
                    }
                }
            }

            if (isGuide)
            {
                getChild = tipGemTFs[0];
            }

            index = int.Parse(getChild.name.Substring(getChild.name.LastIndexOf("_") + 1));
            curFirstGemAI = allStoneInScene[index];
            curGemType = curFirstGemAI.gemType;
            curFirstGemAI.DownEvent();

            // The stone's world position is turned into screen pixels so the drag threshold is
            // measured from the stone rather than from a mouse position.
            _lastPos = AppCore.UI.UICamera.WorldToScreenPoint(curFirstGemAI.transform.position);
            ResetLineRenderEF();
            AddLineRenderEF(curFirstGemAI.transform);
            Log.Warning($"========添加一个同款宝石{curGemType}===OnTVDownSelectGem:{selectGemStoneAI.Count}===={curFirstGemAI.transform.name}==========");
            // Adds the first other stone of the same colour through AddGemToSelectList and then
            // stops, so at most one partner is added here.
            for (int i = 0; i < count; i++)
            {
                Transform getChild2 = gemStoneParent.GetChild(i);
                index = int.Parse(getChild2.name.Substring(getChild2.name.LastIndexOf("_") + 1));
                GemStoneAI gemStoneAI = allStoneInScene[index];
                if (curGemType == gemStoneAI.gemType && curFirstGemAI != gemStoneAI)
                {
                    curFirstGemAI.AddGemToSelectList(gemStoneAI);
                    Log.Warning($"========再添加一个的宝石：{gemStoneAI.transform.name}=======");
                    break;
                }
            }

            Log.Warning($"=======同款宝石个数：===OnTVDownSelectGem:{selectGemStoneAI.Count}==============");
        }

        /// <summary>
        /// Gives the name fragment for a colour. Red and Purple have their own fragments, and any
        /// other value, including Null, falls back to the yellow one.
        /// </summary>
        private string GetGemTypeKey(GemType tipGemType)
        {
            switch (tipGemType)
            {
                case GemType.Red:
                    return "红";
                case GemType.Purple:
                    return "紫";
                default:
                    return "黄";
            }
        }

        public void OnTvPressButton()
        {
            // Ignored while a pointer is held or dragging, so the TV button releases only a choice
            // made through OnTVDownSelectGem.
            if (_isDown || isDrag)
                return;
            UpReleaseGem();
        }

        /// <summary>
        /// 取消拖动提示
        /// </summary>
        public void CancelDragTip()
        {
            // Cancels both repeating timers, stops the tip voice if it is still playing and hides
            // the on-screen guide.
            ChineseCharacterUtility.CancelInvokeRepeating(_firstInvoke);
            ChineseCharacterUtility.CancelInvokeRepeating(_guideInvoke);
            var audio = Audio.Voice.GetInfo("z_0x77f3.seg/audio/voice/vxzshi007.ogg");
            audio?.Stop();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 拖动第一次进行提示
        /// </summary>
        public void DragFirstTip()
        {
            CancelDragTip();
            // Cancelling first means repeated calls replace the two timers instead of adding more.
            _firstInvoke = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayFirstTipSound, 0, 8, 0);
            _guideInvoke = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayGuideGesture, 0, 1.4f, 0);
        }

        private void PlayFirstTipSound()
        {
            Audio.Voice.Play($"z_0x77f3.seg/audio/voice/vxzshi007.ogg");
        }

        private void PlayGuideGesture()
        {
            // On TV devices only the voice tip runs; the drag gesture between the two tip stones
            // is not shown.
            if (ChineseCharacterUtility.IsTV())
                return;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide",
                tipGemTFs[0].position, tipGemTFs[1].position, true);
        }

        public void PlayCharacterEFandAudio(int index)
        {
            // The character 石 has its own voice line; any other character asks for the generic
            // pronunciation instead.
            if (_character.Equals("石"))
            {
                Audio.Voice.Play($"z_0x77f3.seg/audio/voice/vxzshi008.ogg");
            }
            else
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }

            // Switching the object off and on again re-runs its enable logic, so the effect can
            // replay even if it is already active.
            chineseEF[index].SetActive(false);
            chineseEF[index].SetActive(true);
        }

        public void AddLineRenderEF(Transform tf)
        {
            // The sound is chosen by the index of the new point. The first transform is appended
            // and later ones go in at position 1. For example, adding A, then B, then C gives [A,
            // C, B], so the first gem stays at index 0.
            _lineRenderer.positionCount++;
            SelectSound(_lineRenderer.positionCount - 1);
            if (_lineRenderer.positionCount <= 1)
            {
                lineList.Add(tf);
            }
            else
            {
                lineList.Insert(1, tf);
            }
        }

        public void ResetLineRenderEF()
        {
            // Clearing both together keeps the renderer's point count equal to lineList's length,
            // which LineEFUpdate relies on when it writes each index.
            _lineRenderer.positionCount = 0;
            lineList.Clear();
        }

        public void LineEFUpdate()
        {
            // With a single point there is nothing to connect, so positions are written only once
            // there are at least two.
            if (lineList.Count <= 1)
                return;
            for (int i = 0; i < lineList.Count; i++)
            {
                _lineRenderer.SetPosition(i, lineList[i].position);
            }
        }

        /// <summary>
        /// 按顺序播放不同的音效
        /// </summary>
        public void SelectSound(int count)
        {
            // The index wraps every seven points. For example, count 9 gives 9 % 7 = 2, the third
            // clip, and every value from 6 up to the next wrap uses the default clip.
            int i = count % 7;
            switch (i)
            {
                case 0:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07604.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07605.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07606.ogg");
                    break;
                case 3:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07607.ogg");
                    break;
                case 4:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07608.ogg");
                    break;
                case 5:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07609.ogg");
                    break;
                default:
                    Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07610.ogg");
                    break;
            }
        }

        public void PlayStirSound()
        {
            // The flag stops repeated calls from restarting the loop; any earlier playback handle
            // is disposed before a new looping clip starts.
            if (!_isPlayStir)
            {
                _isPlayStir = true;
                _loopInfo?.Dispose();
                _loopInfo = Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07602.ogg", true);
            }
        }

        public void StopPlayStirSound()
        {
            // Clears the flag so the next PlayStirSound call starts the loop again.
            _isPlayStir = false;
            _loopInfo?.Dispose();
        }

        private void OnApplicationPause(object obj)
        {
            var isPause = (bool)obj;
            // If the app is paused while a pointer is held, the release is handled at once, as if
            // the pointer had been lifted.
            if (_isDown && isPause)
            {
                OnUp();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Disposes the looping stir sound handle, if there is one, when the widget is
            // disposed.
            _loopInfo?.Dispose();
        }
    }
}
