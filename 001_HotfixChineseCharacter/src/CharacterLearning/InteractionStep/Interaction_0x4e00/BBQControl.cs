/*
 * Runs a two-stage touch or TV-remote interaction in the scene. In the first stage, items drop in
 * one at a time, each with a stick. A horizontal drag, or a remote press, joins the current item
 * and its stick and sends the pair to a placement point. After the last item, a brush stage
 * starts: the player paints the items until brush time or texture coverage is high enough, and
 * Finish then calls the callback given to Init. Init must run before StartInteraction, and
 * FindOutside must run before the brush stage can finish. _stickIndex indexes itemList, stickList
 * and placePointList together, and _isInteractable gates input so only one StickAndPlace runs at a
 * time.
 */
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class BBQControl : BaseWidgetWithSObject
    {
        public bool isTV = false;
        /// <summary>
        /// Assigned only in InitBrushStep, so it is null for the whole stick stage; ShowGuide and
        /// the brush callbacks depend on it being set.
        /// </summary>
        public BrushControl brush;

        /// <summary>
        /// Coroutine handles are kept so StopHint and StopReadCor can remove the running coroutine
        /// before another one is started.
        /// </summary>
        ILRSCoroutine.CoroutineID _hintCor;
        ILRSCoroutine.CoroutineID _readCor;

        /// <summary>
        /// Sign of the last triggering drag: +1 moves the item right onto its stick, -1 moves the
        /// stick left onto the item.
        /// </summary>
        int _dragDir;
        /// <summary>
        /// Incremented once per placement, so it counts up in step with _stickIndex and picks the
        /// put sound in PlayPutAudio.
        /// </summary>
        int _pulayPutSoundIndex = 0;

        /// <summary>
        /// Current position in the three parallel lists. It advances after each placement, and
        /// reaching itemList.Count starts the brush stage.
        /// </summary>
        int _stickIndex = 0;

        public List<BbqItem> itemList = new List<BbqItem>();
        public List<Transform> stickList = new List<Transform>();
        /// <summary>
        /// World-unit length of the horizontal join tween in StickAndPlace; it also offsets the
        /// character effect to the item's end position.
        /// </summary>
        public float stickDistance = 1.8f;
        public List<Transform> placePointList = new List<Transform>();
        /// <summary>
        /// One entry per item, filled in InitBrushStep: 0 means not yet confirmed as painted
        /// enough, and 1 means confirmed, so AllReachTargetPercent stops reading that texture.
        /// </summary>
        List<int> _brushPaintMarks = new List<int>();

        public GameObject ShowEffect { get; private set; }
        public Transform CameraPoint1 { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform CameraPoint2 { get; private set; }
        public Transform CharacterEffectPoint { get; private set; }
        public GameObject CharacterEffect2 { get; private set; }

        protected BBQControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The found objects' transforms are read directly, so each of these paths must exist
            // under this widget's transform.
            CameraPoint1 = BaseView.FindObject("[串食材]/互动镜头", transform).transform;
            CharacterEffect = BaseView.FindObject("[串食材]/字特效", transform);
            CameraPoint2 = BaseView.FindObject("[涂抹酱汁]/互动镜头", transform).transform;
            CharacterEffectPoint = BaseView.FindObject("[涂抹酱汁]/字特效位置", transform).transform;
            CharacterEffect2 = BaseView.FindObject("[涂抹酱汁]/字特效 (1)", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // ShowEffect sits outside this widget's hierarchy, so the caller supplies its parent.
            // Read and Finish activate it, so this must run before the brush stage ends.
            ShowEffect = BaseView.FindObject("PageItems/新字教学-第35课场景-汉字串-烤架/展示特效", outParent);
        }

        /// <summary>
        /// Guards the final sound and ShowEffect activation so they happen once, whichever of Read
        /// or Finish gets there first.
        /// </summary>
        bool _isShowFinalEffect = false;
        System.Action _finish;
        bool _isShowGuide;
        bool _isInteractable = false;
        Vector2 _lastPos;
        Vector2 _currentPos;
        /// <summary>
        /// Horizontal pointer movement summed since the last down; reset on down, on up, and
        /// whenever a placement triggers.
        /// </summary>
        float _dragDelta;
        Texture _brushTex;
        /// <summary>
        /// The character object moved from CharacterEffect into CharacterEffect2 by StartBrush;
        /// Read and ResetCharacterEffect need StartBrush to have run first.
        /// </summary>
        Transform _character;
        Camera _cam;

        #region FirstStep

        /// <summary>
        /// Fills the lists by appending without clearing them, so a second call would duplicate
        /// every entry. The character effect load is started here but finishes asynchronously.
        /// </summary>
        public void Init(System.Action finish, string character)
        {
            var sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>();
            _cam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            _finish = finish;
            _isInteractable = false;

            // Closed again when the last item is placed, or on dispose.
            AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);

            var stickParent = BaseView.FindObject("[串食材]/竹签们", transform).transform;
            var placeParent = BaseView.FindObject("[串食材]/摆放位置", transform).transform;

            LoadCharacterEffect(character);

            // The stick container's child count sets how many items there are. Item i is this
            // transform's child i + 2, so its first two children are never used as items, and the
            // placement container needs at least as many children as the stick container.
            for (int i = 0; i < stickParent.childCount; i++)
            {
                //添加竹签
                itemList.Add(AddWidget<BbqItem>(transform.GetChild(i + 2)));
                // Items and sticks are lifted 5 units so the -5 tweens in ShowItem and ShowStick
                // drop them back to their authored positions.
                itemList[i].Item.Translate(Vector3.up * 5, Space.World);
                stickList.Add(stickParent.GetChild(i));
                stickList[i].Translate(Vector3.up * 5, Space.World);
                placePointList.Add(placeParent.GetChild(i));
            }

            isTV = ChineseCharacterUtility.IsTV();

            if (isTV)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    // On TV each item reports selection through OnSelectItem instead of the drag
                    // handlers.
                    itemList[i].InitTVEvent(OnSelectItem);
                }
            }
        }

        /// <summary>
        /// Ignored while _isInteractable is false, which blocks a second StickAndPlace. The passed
        /// item is only unbound; the one that moves is always itemList[_stickIndex].
        /// </summary>
        private void OnSelectItem(BbqItem item)
        {
            if (_isInteractable)
            {
                item.RemoveUpCallback();
                StopHint();
                UnbindTVButton(item.gameObject);

                // Forces the item-moves direction, matching the TV branch in StickAndPlace.
                _dragDir = 1;

                ChineseCharacterUtility.StartCor(RefSObject, StickAndPlace());

                _isInteractable = false;
            }
        }

        /// <summary>
        /// Relies on Init having filled the lists, since StartStickItem indexes them right away.
        /// </summary>
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, StartStickItem());
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
        }

        void ShowGuide()
        {
            if (!_isShowGuide)
            {
                // Drags the guide from the brush handle to the second placement point, so at least
                // two placement points are needed.
                AppCore.Facade.SendNotification(GuideCmds.SHOW_DRAG_GUIDE, brush.dragTrans.position, placePointList[1].position);
                _isShowGuide = true;
            }
        }

        void HideGuide()
        {
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _isShowGuide = false;
        }

        async void LoadCharacterEffect(string character)
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // Stops here if the widget was disposed during the load, so nothing is instantiated
            // under a disposed object.
            if (IsDisposed)
            {
                return;
            }
            var charactereffect = GameObject.Instantiate(res.Result, CharacterEffect.transform);
            var effectWidget = AddWidget<CharacterEffectWidget>(charactereffect.transform);
            effectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            effectWidget.SetFaceColor(ColorType.玫红色);
            effectWidget.SetOutLineColor(Color.white);
            ChineseCharacterUtility.ChangeLayer(charactereffect.transform, 12);
            // Hidden once built; StickAndPlace positions it and shows it on each join.
            CharacterEffect.SetActive(false);
        }

        /// <summary>
        /// Camera move (0.7 s), first item, 0.15 s, first stick, 0.5 s; only then are drag events
        /// registered and input enabled.
        /// </summary>
        IEnumerator StartStickItem()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint1, 0.7f);
            yield return Coro.Wait(0.7F);
            ShowItem();
            yield return Coro.Wait(0.15F);
            ShowStick();

            yield return Coro.Wait(0.5F);

            AppCore.Facade.SendNotification(ScreenDownCmds.REGISTER_DRAG_SCREEN_EVENT_2D);
            BindTVButton(itemList[_stickIndex].gameObject);
            SetDefaultButton(itemList[_stickIndex].gameObject);
            itemList[_stickIndex].AddRemoteControlButtonListen();
            // Passing true shows the first hint with no 3 s delay.
            StartHint(true);

            CharacterEffect.SetActive(false);

            // Loaded now because InitBrushStep passes _brushTex to the brush, which gives the load
            // the whole stick stage to complete.
            LoadBrushTex();

            _isInteractable = true;
        }

        async void LoadBrushTex()
        {
            var res = await AppCore.Res.LoadAsync<Texture>("z_0x4e00.seg/texture/brushtex.png", Token);
            if (IsDisposed)
            {
                return;
            }
            _brushTex = res.Result;
        }

        void ShowItem()
        {
            // SetLink ties the tween to the item object so it is killed if that object is
            // destroyed.
            itemList[_stickIndex].Item.DOBlendableMoveBy(Vector3.up * (-5), 0.5F).SetEase(Ease.OutBack).SetLink(itemList[_stickIndex].gameObject);
            itemList[_stickIndex].gameObject.SetActive(true);
        }

        void ShowStick()
        {
            stickList[_stickIndex].DOBlendableMoveBy(Vector3.up * (-5), 0.5F).SetEase(Ease.OutBack).SetLink(stickList[_stickIndex].gameObject);
            stickList[_stickIndex].gameObject.SetActive(true);
        }

        /// <summary>
        /// On TV a press triggers placement at once; on touch it only records the starting position
        /// for OnDrag.
        /// </summary>
        public void OnDown(Vector2 pos)
        {
            if (_isInteractable)
            {
                _lastPos = _currentPos = pos;
                StopHint();

                if (isTV)
                {
                    var item = itemList[_stickIndex];
                    UnbindTVButton(item.gameObject);
                    item.RemoveUpCallback();
                    _isInteractable = false;
                    ChineseCharacterUtility.StartCor(RefSObject, StickAndPlace());
                }
            }

            // Reset even when input is blocked, so a stale sum cannot carry into the next drag.
            _dragDelta = 0;
        }

        public void OnDrag(Vector2 pos)
        {
            if (isTV)
            {
                return;
            }
            if (_isInteractable)
            {
                _currentPos = pos;
                _dragDelta += (_currentPos.x - _lastPos.x);

                _lastPos = _currentPos;

                // Fires at 10 units of net drag either way: moves of +4, +3, +4 sum to 11 and give
                // direction 1, while -6 then -5 give -11 and direction -1.
                if ((_dragDelta >= 10) || (-_dragDelta >= 10))
                {
                    _dragDir = _dragDelta > 0 ? 1 : -1;
                    _dragDelta = 0;
                    _isInteractable = false;
                    ChineseCharacterUtility.StartCor(RefSObject, StickAndPlace());
                }
            }
        }

        /// <summary>
        /// If the press ended without triggering a placement, the drag hint is rescheduled after
        /// its 3 s delay.
        /// </summary>
        public void OnUp()
        {
            if (_isInteractable)
            {
                StartHint(false);
            }

            _dragDelta = 0;
        }

        void StartHint(bool isFirst = false)
        {
            // Stopping first keeps a single pending hint coroutine; TV gets no drag hint at all.
            StopHint();
            if (!isTV)
            {
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowDragHint(isFirst));
            }
        }

        IEnumerator WaitToShowDragHint(bool isFirst)
        {
            if (!isFirst)
            {
                yield return Coro.Wait(3f);
            }

            // Projects the item through the scene camera to screen space, then into UI-camera
            // world space, so the guide lines up with the item on screen.
            var pos = AppCore.UI.UICamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(itemList[_stickIndex].transform.position));
            pos.y += 25;

            Vector3 targetPos = pos;

            // The guide runs from 25 units above the item to 300 units to its right in UI space,
            // showing a rightward drag.
            targetPos.x += 300;

            AppCore.Facade.SendNotification(
                GuideCmds.SHOW_DRAG_GUIDE,
                pos,
                targetPos,
                true
            );
        }

        void StopHint()
        {
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
            }
            // Hides any visible guide even when no hint coroutine was running.
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }

        /// <summary>
        /// Performs one placement while input is blocked. After the last item it moves on to the
        /// brush stage; otherwise it brings in the next item and stick before accepting input
        /// again.
        /// </summary>
        IEnumerator StickAndPlace()
        {
            Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00401.ogg");

            //将竹签添加至食物
            var item = itemList[_stickIndex];
            CharacterEffect.SetActive(false);

            // A positive drag or TV moves the item by stickDistance, and the effect goes where the
            // item will end up; a negative drag moves the stick instead, and the effect sits on
            // the unmoved item.
            if (_dragDir > 0 || isTV)
            {
                item.Item.DOBlendableMoveBy(Vector3.right * stickDistance, 0.3F).SetEase(Ease.OutBack, 2f).SetLink(item.Item.gameObject);
                CharacterEffect.transform.position = item.Item.transform.position + new Vector3(stickDistance, 0.5F, -0.5F);
            }
            else
            {
                stickList[_stickIndex].DOBlendableMoveBy(Vector3.right * -stickDistance, 0.3F).SetEase(Ease.OutBack, 2f).SetLink(stickList[_stickIndex].gameObject);
                CharacterEffect.transform.position = item.Item.transform.position + new Vector3(0, 0.5F, -0.5F);
            }
            CharacterEffect.SetActive(true);

            PlayPutAudio(_pulayPutSoundIndex);

            //食物放大
            item.ScalePoint.DOScale(new Vector3(0.72F, 1, 1), 0.1F).SetDelay(0.1F).SetLink(item.ScalePoint.gameObject);
            // The voice clip is picked by a substring of the item object's name; any other name
            // gets the third clip.
            if (item.transform.name.Contains("玉米"))
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi005.ogg");
            }
            else if (item.transform.name.Contains("辣椒"))
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi006.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi007.ogg");
            }

            yield return Coro.Wait(0.2f);

            item.ScalePoint.DOScale(1, 0.08F).SetLink(item.gameObject);

            yield return Coro.Wait(0.1f);
            // Parenting the stick first makes it travel with the item to the placement point.
            stickList[_stickIndex].SetParent(item.Item);
            MoveToPlacePoint(item, _stickIndex);
            // Incremented after MoveToPlacePoint, which needs the index of the item just joined.
            _stickIndex += 1;

            if (_stickIndex >= itemList.Count)
            {
                // The last item is done, so hints and the screen-down UI end and the brush stage
                // takes over.
                StopHint();
                AppCore.UI.Close(UIs.FrmScreenDownCheck);
                InitBrushStep();
                ChineseCharacterUtility.StartCor(RefSObject, StartBrush());
                if (isTV)
                {
                    RemoteControlManager.IsShowCursor = false;
                }
            }
            else
            {
                yield return Coro.Wait(0.1F);
                ShowItem();
                yield return Coro.Wait(0.15F);
                ShowStick();
                //手指恢复
                yield return Coro.Wait(0.5F);
                // Input comes back only after the next item and stick have had 0.5 s to drop in.
                _isInteractable = true;
                StartHint(false);
                BindTVButton(itemList[_stickIndex].gameObject);
                SetDefaultButton(itemList[_stickIndex].gameObject);
                itemList[_stickIndex].AddRemoteControlButtonListen();
            }
        }

        private void MoveToPlacePoint(BbqItem item, int stickIndex)
        {
            // Position, rotation and scale all match the placement point over 0.3 s; the layer is
            // reset to 0 only when the move completes.
            item.Item.DOMove(placePointList[stickIndex].position, 0.3f).OnComplete(
                () =>
                {
                    ChineseCharacterUtility.ChangeLayer(item.transform, 0);
                }
            ).SetLink(item.Item.gameObject);
            item.Item.DORotate(placePointList[stickIndex].eulerAngles, 0.3F).SetLink(item.Item.gameObject);
            item.Item.DOScale(placePointList[stickIndex].localScale, 0.3f).SetLink(item.Item.gameObject);
        }

        private void PlayPutAudio(int stickIndex)
        {
            // Counts 0 to 2 each have a sound, and any other count plays nothing, but the counter
            // still advances.
            switch (stickIndex)
            {
                case 0:
                    Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00414.ogg");
                    break;
                case 1:
                    Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00415.ogg");
                    break;
                case 2:
                    Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00416.ogg");
                    break;
            }
            _pulayPutSoundIndex += 1;
        }

        #endregion

        #region SecondStep

        /// <summary>
        /// Creates the brush widget with one paint texture per item and binds each item's material
        /// to its texture. The brush stays non-interactable until StartBrush enables it.
        /// </summary>
        void InitBrushStep()
        {
            var sceneCam = AppCore.Facade.GetProxy<SceneCameraProxy>().SceneCamera;
            brush = AddWidget<BrushControl>(BaseView.FindObject("[涂抹酱汁]/刷子", transform).transform);
            brush.InitTool(sceneCam, "");
            brush.Out(true);
            brush.InitPaint(sceneCam, _brushTex, itemList.Count);
            brush.SetDownUpCallback(OnDownBrush, () =>
            {
                OnUpBrush();
            });
            brush.SetInteractable(false);
            for (int i = 0; i < itemList.Count; i++)
            {
                // Every item starts unconfirmed, so AllReachTargetPercent reads each texture at
                // least once.
                _brushPaintMarks.Add(0);
                itemList[i].SetMaterialTex(brush.GetTexture(i));
                // Item colliders are enabled here.
                itemList[i].Coll.enabled = true;
            }
        }

        /// <summary>
        /// Moves the camera, brings the brush in, and waits the brush's inOutDuration before
        /// enabling painting.
        /// </summary>
        IEnumerator StartBrush()
        {
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint2);
            yield return Coro.Wait(0.5f);
            brush.In();
            brush.gameObject.SetActive(true);

            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty025.ogg");
            yield return Coro.Wait(brush.inOutDuration);
            brush.SetInteractable(true);
            brush.StartHint();
            if (!isTV)
            {
                Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi003.ogg");
                ShowGuide();
                // Each later brush hint repeats the drag guide and the voice prompt.
                brush.SetHintCallback(() =>
                {
                    ShowGuide();
                    Audio.Voice.Play("z_0x4e00.seg/audio/voice/vxzyi003.ogg");
                });
            }

            CharacterEffect2.SetActive(false);
            // Reuses the character built in LoadCharacterEffect, moving it into CharacterEffect2
            // at zero scale so it stays invisible until Read grows it.
            _character = CharacterEffect.transform.GetChild(0);
            _character.SetParent(CharacterEffect2.transform);
            _character.localPosition = Vector3.zero;
            _character.localScale = Vector3.zero;
            CharacterEffect2.transform.position = CharacterEffectPoint.position;

            CharacterEffect2.transform.localScale = Vector3.one * 0.8f;

            BindBrushButton();
            SetDefaultButton(brush.gameObject);
        }

        /// <summary>
        /// On touch it restarts the Read loop for this press; on TV it only hides the cursor.
        /// </summary>
        void OnDownBrush()
        {
            if (isTV)
            {
                RemoteControlManager.IsShowCursor = false;
            }
            else
            {
                StopReadCor();

                _readCor = ChineseCharacterUtility.StartCor(RefSObject, Read());
            }

            HideGuide();
        }

        /// <summary>
        /// Loops for as long as the brush is held, until StopReadCor removes it on release. Each
        /// pass replays the pronunciation and respawns the rising character at the brush's ray
        /// point. Before the final effect, a pass polls paintTime every 0.1 s for 1 s, checks
        /// coverage, then polls for another 1 s; after the final effect, each pass just waits 2 s.
        /// </summary>
        IEnumerator Read()
        {
            while (true)
            {
                AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
                CharacterEffect2.SetActive(false);
                // Places the character 0.25 units toward negative z from the brush contact point.
                CharacterEffect2.transform.position = brush.rayPoint.position + Vector3.forward * (-0.25f);
                // Killing the old tweens first keeps a restarted rise from stacking with the
                // previous one.
                _character.DOKill();
                _character.localScale = Vector3.zero;
                _character.localPosition = Vector3.zero;
                _character.DOScale(Vector3.one, 0.3f).SetEase(Ease.InFlash).SetLink(CharacterEffect2);
                _character.DOBlendableMoveBy(new Vector3(0, 8, 3), 4.5f).SetEase(Ease.Linear).SetLink(CharacterEffect2);
                CharacterEffect2.SetActive(true);

                if (!_isShowFinalEffect)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        yield return Coro.Wait(0.1f);
                        if (!_isShowFinalEffect)
                        {
                            // Two seconds of accumulated brush time counts as done, even if
                            // coverage has not reached the target.
                            if (brush.paintTime >= 2f)
                            {
                                Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg");
                                ShowEffect.SetActive(true);
                                _isShowFinalEffect = true;
                            }
                        }
                    }

                    if (!_isShowFinalEffect)
                    {
                        // The coverage check runs once per pass, between the two one-second
                        // polling loops.
                        if (AllReachTargetPercent())
                        {
                            Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg");
                            ShowEffect.SetActive(true);
                            _isShowFinalEffect = true;
                        }
                        else
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                yield return Coro.Wait(0.1f);
                                if (!_isShowFinalEffect)
                                {
                                    if (brush.paintTime >= 2f)
                                    {
                                        Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg");
                                        ShowEffect.SetActive(true);
                                        _isShowFinalEffect = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    yield return Coro.Wait(2f);
                }
            }
        }

        /// <summary>
        /// On TV, releasing starts the automatic brush. On touch, it ends the read loop and
        /// finishes only if the final effect already fired or coverage passes; otherwise the player
        /// can paint again.
        /// </summary>
        void OnUpBrush()
        {
            if (isTV)
            {
                brush.SetInteractable(false);
                UnbindBrushButton();
                ChineseCharacterUtility.StartCor(RefSObject, PlayAutoBrush());
            }
            else
            {
                StopReadCor();

                if (_isShowFinalEffect)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, Finish());
                }
                else if (AllReachTargetPercent())
                {
                    ChineseCharacterUtility.StartCor(RefSObject, Finish());
                }
            }
        }


        /// <summary>
        /// Moves the brush to a fixed point and gives every item one new 128x128 render texture. It
        /// then tweens that texture's clear colour from white to black over 1 s before finishing.
        /// </summary>
        IEnumerator PlayAutoBrush()
        {
            brush.transform.DOMove(new Vector3(0, 1.68f, 0), 0.5f);
            yield return Coro.Wait(0.5f);
            brush.PlayDown();
            brush.PlayBrush();
            var rt = new RenderTexture(128, 128, 24)
            {
                autoGenerateMips = false
            };

            Color color = Color.white;
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].SetMaterialTex(rt);
                itemList[i].Coll.enabled = true;
            }
            DOTween.To(() => { return color; }, (x) => { PaintColor(rt, x); }, Color.black, 1).SetLink(brush.gameObject);
            yield return Coro.Wait(1f);
            brush.StopPlayBrush();
            brush.PlayUp();

            yield return Coro.Wait(0.3f);
            ChineseCharacterUtility.StartCor(RefSObject, Finish());
        }

        void PaintColor(RenderTexture rt, Color c)
        {
            Graphics.SetRenderTarget(rt);
            GL.PushMatrix();
            GL.Clear(true, true, c);
            GL.PopMatrix();
        }

        /// <summary>
        /// For each unconfirmed item, copies its brush texture into a 128x128 Texture2D and counts
        /// pixels with red at or below 0.25. For example, 16384 pixels with targetPaintRate 0.6
        /// need at least 9831 such pixels (9830 gives 0.59997). The first item short of its rate
        /// returns false, so later items are left unchecked; items that pass are marked and never
        /// read again.
        /// </summary>
        bool AllReachTargetPercent()
        {
            Texture2D tex = null;
            for (int i = 0; i < _brushPaintMarks.Count; i++)
            {
                if (_brushPaintMarks[i] <= 0)
                {
                    RenderTexture.active = brush.GetTexture(i);

                    tex = new Texture2D(128, 128, TextureFormat.ARGB32, false);
                    // ReadPixels copies from RenderTexture.active, which is why the brush texture
                    // is made active just before this.
                    tex.ReadPixels(new Rect(0, 0, 128, 128), 0, 0);
                    tex.Apply();

                    RenderTexture.active = null;

                    _count = 0;
                    _colors = tex.GetPixels();
                    _length = _colors.Length;
                    for (int j = 0; j < _length; j++)
                    {
                        if (_colors[j].r <= 0.25)
                        {
                            _count += 1;
                        }
                    }
                    if (((float)_count / (float)_length) < itemList[i].targetPaintRate)
                    {
                        return false;
                    }
                    _brushPaintMarks[i] = 1;
                }
            }
            return true;
        }

        /// <summary>
        /// Scratch fields reused by every AllReachTargetPercent call.
        /// </summary>
        Color[] _colors;
        int _length;
        int _count;

        void StopReadCor()
        {
            if (_readCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_readCor);
            }
        }
        #endregion

        #region ThirdStep
        /// <summary>
        /// Stops the character's tweens and shows it at full size in the centre; it needs
        /// StartBrush to have set _character.
        /// </summary>
        public void ResetCharacterEffect()
        {
            _character.DOKill();
            _character.localScale = Vector3.one;
            _character.localPosition = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// Reached from OnUpBrush or PlayAutoBrush. It plays the final effect if Read has not
        /// already done so, then hides the floating character, turns off the prop camera and calls
        /// the finish callback.
        /// </summary>
        IEnumerator Finish()
        {
            brush.Out();
            yield return Coro.Wait(0.3f);
            if (!_isShowFinalEffect)
            {
                Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00406.ogg");
                ShowEffect.SetActive(true);
                _isShowFinalEffect = true;
            }
            CharacterEffect2.SetActive(false);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            _finish?.Invoke();
        }

        /// <summary>
        /// Undoes the UI, camera and remote-button setup, which may be needed whichever stage was
        /// running at disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            UnbindTVButton();
            UnbindBrushButton();
        }

        void BindBrushButton()
        {
            if (isTV)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, brush.gameObject);
            }
        }

        void UnbindBrushButton()
        {
            // Checking brush for null lets this run on dispose during the stick stage, before the
            // brush exists.
            if (isTV && brush != null)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, brush.gameObject);
            }
        }

        bool _isBindTVButton = false;

        /// <summary>
        /// Removes every item button in one notification, and only if BindTVButton has bound one.
        /// </summary>
        public void UnbindTVButton()
        {
            if (isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                var itemObjList = new List<GameObject>();
                for (int i = 0; i < itemList.Count; i++)
                {
                    itemObjList.Add(itemList[i].gameObject);
                }

                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, itemObjList.ToArray());
            }
        }

        public void BindTVButton(GameObject itemObj)
        {
            if (isTV)
            {
                _isBindTVButton = true;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

        /// <summary>
        /// Unlike the list version, this leaves _isBindTVButton set, so a later call to the
        /// no-argument version still sends its removal.
        /// </summary>
        public void UnbindTVButton(GameObject itemObj)
        {
            if (isTV)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, itemObj);
                RemoteControlManager.IsShowCursor = false;
            }
        }
        public void SetDefaultButton(GameObject itemObj)
        {
            if (isTV)
            {
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

    }
}
