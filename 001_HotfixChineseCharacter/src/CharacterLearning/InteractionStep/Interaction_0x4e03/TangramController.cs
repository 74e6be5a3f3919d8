/*
 * Runs a tangram-style puzzle in which each piece must be dropped onto the outline that has the
 * same GameObject name. Init pairs the pieces under PuzzleParent with outline renderers. StartGame
 * plays the intro voice, moves the camera and scatters the pieces to their "起点" poses. Each
 * correct drop in OnEndDrag, and each TV remote click in OnTVClick, goes through MoveToTarget and
 * then Success. The _tangrams and _showTangrams lists shrink together as pieces land, and the
 * guide coroutine and the flashing tip tween are restarted after each move. After seven placements
 * the finish voice, the effects and the camera return run, and then the finish callback is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using UnityEngine;
using Babybus.Evo.InformationSave;
using Hotfix.ChineseCharacter;
using DG.Tweening;
using Random = System.Random;
using static Hotfix.AppCore;
using App.Main;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e03
{
    public class TangramController : BaseWidgetWithSObject
    {
        public GameObject CharacterEffect { get; private set; }
        public Transform CametaPoint { get; private set; }
        public Transform PuzzleParent { get; private set; }
        public GameObject FinishEffect { get; private set; }
        /// <summary>
        /// Pieces still waiting to be placed. A piece leaves this list when it lands, so LoopTips
        /// and UnbindTVButton only see unplaced pieces.
        /// </summary>
        private List<Transform> _tangrams;
        private ILRSCoroutine.CoroutineID _guideCor;
        private Camera _mainCamera;

        private GameObject _characterEffect;
        private int _succeedCount;
        private Action _finishCallBack;
        /// <summary>
        /// Target outline renderers. They are matched to pieces by GameObject name, not by index.
        /// They are hidden at scatter time and shown again only as a flashing hint.
        /// </summary>
        private List<MeshRenderer> _showTangrams;
        /// <summary>
        /// Screen-space offset applied to a dragged piece. Init computes it from the screen size.
        /// </summary>
        private Vector2 _dragOffset;
        /// <summary>
        /// Stays true until the first press, so the one-off opening guide in Scatter is skipped
        /// once a piece has been touched.
        /// </summary>
        private bool _isNeedFirstGuide;
        /// <summary>
        /// Holds whichever tween is current in DoTips, either the outer delay or the inner looping
        /// flash, so StopTips can kill either one.
        /// </summary>
        private Tween _tipsTween;
        /// <summary>
        /// Counts misses since the last correct placement. MoveToTarget resets it to 0.
        /// </summary>
        private int _errorCount;
        private Ray _ray;
        /// <summary>
        /// Created once on this GameObject by BindTVButton. Every piece's remote-control entry is
        /// added to it.
        /// </summary>
        private RemoteControlItemConfig _itemConfig;

        protected TangramController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Reads PuzzleParent, so InitFinder must already have run. Outline i is child i + 2 of
        /// showPuzzleParent, which skips the first two children. showPuzzleParent therefore needs
        /// at least two more children than PuzzleParent, each outline needs a MeshRenderer, and
        /// each outline must share its piece's name.
        /// </summary>
        public void Init(string character, Camera mainCamera, Transform showPuzzleParent, Action finishCallback)
        {
            _isNeedFirstGuide = true;
            _mainCamera = mainCamera;
            _finishCallBack = finishCallback;
            int tangramCount = PuzzleParent.childCount;
            _tangrams = new List<Transform>();
            for (int i = 0; i < tangramCount; i++)
            {
                _tangrams.Add(PuzzleParent.GetChild(i));
            }

            _showTangrams = new List<MeshRenderer>();
            for (int i = 0; i < tangramCount; i++)
            {
                _showTangrams.Add(showPuzzleParent.GetChild(i + 2).GetComponent<MeshRenderer>());
            }

            LoadCharacterEffect(character);

            // Screen.width and Screen.height are ints, so this is integer division scaled from a
            // 1920x1080 reference. On a 1280x720 screen it gives (-128000 / 1920, 72000 / 1080) =
            // (-66, 66), with the fraction truncated.
            _dragOffset = new Vector2(-100 * Screen.width / 1920, 100 * Screen.height / 1080);
        }

        public void StartGame()
        {
            // Waits for the length of the intro voice, asks the scene camera to move to
            // CametaPoint, waits 0.5 s for that move, then scatters. SetLink ties the sequence to
            // this GameObject, so it is killed if the object is destroyed.
            DOTween.Sequence().AppendInterval(Audio.Voice.Play("z_0x4e03.seg/audio/voice/vxzqi001.ogg").Length)
                .AppendCallback(() => { AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CametaPoint); })
                .AppendInterval(0.5f)
                .AppendCallback(Scatter)
                .SetLink(gameObject);
        }

        /// <summary>
        /// Instantiates the character-effect prefab under CharacterEffect and sets it up for the
        /// given character through CharacterEffectWidget, with face colour ColorType.粉色 and a white
        /// outline. It stays inactive until PlayCharacterEffect turns it on.
        /// </summary>
        private void LoadCharacterEffect(string character)
        {
            GameObject effect = AppCore.Res
                .Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab",
                    XPI.Res.ReleasePolicy.LongVisit).Result;
            _characterEffect = GameObject.Instantiate(effect, CharacterEffect.transform);
            var widget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetFaceColor(ColorType.粉色);
            widget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        //拼图四散
        private void Scatter()
        {
            Audio.Sound.Play("z_0x4e03.seg/audio/sound/sfxcgxzqi02901.ogg");
            for (var i = 0; i < _tangrams.Count; i++)
            {
                // Outlines start hidden here. They reappear only as the flashing tip from DoTips.
                _showTangrams[i].GetComponent<MeshRenderer>().enabled = false;

                var tf = _tangrams[i];
                tf.gameObject.SetActive(true);
                // The completion lambda needs a copy of i. A for-loop variable is shared across
                // iterations, so capturing i directly would see its final value, and no piece
                // would be treated as index 0.
                int index = i;
                // Each piece reads its own "起点" position and rotation, and the move and the
                // rotation both take 0.5 s. Input is attached only when the rotation finishes, so
                // a piece cannot be grabbed while it is still flying out.
                var localEulerAnglesInformation = tf.GetLocalPositionEulerAnglesInformation("起点");

                tf.DOLocalMove(
                        localEulerAnglesInformation.localPosition,
                        0.5f)
                    .SetEase(Ease.OutBack)
                    .SetLink(tf.gameObject);
                tf.DOLocalRotate(localEulerAnglesInformation.localEulerAngles,
                        0.5f)
                    .SetLink(tf.gameObject)
                    .OnComplete(() =>
                    {
                        // On TV the piece becomes a remote-control button, and a click places it
                        // directly. Elsewhere a drag widget is attached that calls OnDown on press
                        // and OnEndDrag on release, using the offset computed in Init.
                        if (ChineseCharacterUtility.IsTV())
                        {
                            //surface设置绑定的Button
                            BindTVButton(tf.gameObject);
                            //设置第一个Button为Default
                            if (index == 0)
                                SetDefaultTVButton(tf.gameObject);

                            tf.OnClick(() => OnTVClick(tf.gameObject));
                            return;
                        }

                        AddWidget<DragEvent3DWidget>(tf)
                            .SetDrag(_mainCamera, OnDown, null, OnEndDrag)
                            .OnOffset(dragEvent =>
                            {
                                dragEvent.SetOffset(_dragOffset);
                            });
                    });
            }

            // One second after scattering, if no piece has been pressed yet, a random piece and
            // its same-named outline are passed to ShowGuide. This first guide has no flashing
            // outline and shows nothing on TV.
            DOTween.Sequence()
                .AppendInterval(1f)
                .AppendCallback(() =>
                {
                    if (_isNeedFirstGuide)
                    {
                        var tf1 = Utils_0x540e.GetRandom(_tangrams);
                        var tf2 = _showTangrams.Find(x => x.name == tf1.name).transform;
                        ShowGuide(tf1, tf2);
                    }
                })
                .SetLink(gameObject);
        }

        private void StartGuide()
        {
            // Stopping first keeps only one guide coroutine and one tip tween alive. The new
            // LoopTips waits 7 s before it hints again.
            StopGuide();
            _guideCor = ChineseCharacterUtility.StartCor(RefSObject, LoopTips());
        }

        private void StopGuide()
        {
            StopTips();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.RemoveCor(_guideCor);
        }

        private void OnDown(DragEvent3D eventData)
        {
            // Any press cancels both the opening guide and the current hint.
            _isNeedFirstGuide = false;
            StopGuide();

            var obj = eventData.gameObject;
            // The held piece moves to layer 12. It is put back on layer 0 when it lands or returns
            // to its start.
            ChineseCharacterUtility.ChangeLayer(obj.transform, 12);

            // While held, the piece grows to 1.3 and turns to its "终点" rotation, so it already
            // matches the outline's orientation when it is dropped.
            obj.transform.DOScale(1.3f, 0.2f).SetLink(obj);
            obj.transform.DOLocalRotate(obj.transform.GetLocalPositionEulerAnglesInformation("终点").localEulerAngles,
                    0.2f)
                .SetLink(obj);
            var meshRenderer = _showTangrams.Find(x => x.name == obj.name);
            // The matching outline starts flashing straight away as a hint.
            if (_errorCount >= 0)
                DoTips(meshRenderer);
            else
                DoTips(meshRenderer, 3f);
        }

        private void DoTips(MeshRenderer meshRenderer, float delay = 0f)
        {
            StopTips();

            // The outer sequence waits delay seconds and then replaces _tipsTween with the inner
            // loop. That loop shows the outline for 0.2 s and hides it for 0.2 s until it is
            // killed, and its OnKill hook leaves the outline hidden.
            _tipsTween = DOTween.Sequence()
                .AppendInterval(delay)
                .AppendCallback(() =>
                {
                    _tipsTween = DOTween.Sequence()
                        .AppendCallback(() => { meshRenderer.enabled = true; })
                        .AppendInterval(0.2f)
                        .AppendCallback(() => { meshRenderer.enabled = false; })
                        .AppendInterval(0.2f)
                        .SetLoops(-1)
                        .OnKill(() => { meshRenderer.enabled = false; })
                        .SetLink(meshRenderer.gameObject);
                }).SetLink(meshRenderer.gameObject);
        }

        private void StopTips()
        {
            if (_tipsTween != null)
            {
                _tipsTween.Kill();
            }
        }

        private void OnEndDrag(DragEvent3D eventData)
        {
            StopTips();
            StartGuide();

            var obj = eventData.gameObject;
            var meshRenderer = _showTangrams.Find(x => x.name == obj.name);
            // The outline and the dragged piece's own collider are switched off before the
            // raycast. This lets the ray pass through the piece under the pointer and reach the
            // same-named outline collider behind it.
            meshRenderer.enabled = false;
            var meshCollider = obj.GetComponent<Collider>();
            meshCollider.enabled = false;

            _ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
            // At most five hits are recorded, and unfilled slots keep a null collider, which is
            // why the loop checks for null. A hit counts only if its collider has the dragged
            // piece's name.
            RaycastHit[] hitInfos = new RaycastHit[5];
            Physics.RaycastNonAlloc(_ray, hitInfos);

            var isCollider = false;
            //是否碰撞
            foreach (var hitInfo in hitInfos)
                if (hitInfo.collider != null && hitInfo.collider.name == obj.name)
                {
                    // The outline's collider is disabled so that slot cannot be matched again. The
                    // piece's own collider stays off, so a placed piece can no longer be dragged.
                    hitInfo.collider.enabled = false;
                    isCollider = true;
                    MoveToTarget(obj.transform, meshRenderer);
                    break;
                }

            //未碰撞检测是否碰撞成功，没有回到初始位置
            if (!isCollider)
            {
                // On a miss the piece shakes first. BackOriPos then returns it to its "起点" pose
                // and re-enables its collider.
                _errorCount++;
                AnswerWrong(meshCollider,obj);
            }
        }

        private void MoveToTarget(Transform moveTf, MeshRenderer meshRenderer)
        {
            _errorCount = 0;
            _succeedCount++;
            if (meshRenderer == null || moveTf == null)
            {
                return;
            }

            PlayCharacterEffect();

            // Both lists drop the pair, so later random hints and TV unbinding skip pieces that
            // are already placed.
            _tangrams.Remove(moveTf);
            _showTangrams.Remove(meshRenderer);
            var tf = meshRenderer.transform;

            // Snaps the piece to the outline's world position in 0.2 s. It then rises to its local
            // Y from before the snap plus 0.5, since that value is read when the sequence is
            // built, and drops to the outline's local Y while scaling back to 1, each step taking
            // 0.1 s. Success runs only after the landing.
            DOTween.Sequence()
                .Append(moveTf.transform.DOMove(tf.position, 0.2f).SetLink(moveTf.gameObject))
                .Append(moveTf.transform.DOLocalMoveY(moveTf.localPosition.y + 0.5f, 0.1f).SetLink(moveTf.gameObject))
                .Append(moveTf.transform.DOLocalMoveY(tf.localPosition.y, 0.1f).SetLink(moveTf.gameObject))
                .Join(moveTf.transform.DOScale(1f, 0.1f).SetLink(moveTf.gameObject))
                .OnComplete(() =>
                {
                    Success();
                    ChineseCharacterUtility.ChangeLayer(moveTf, 0);
                    Audio.Sound.Play("z_0x4e03.seg/audio/sound/sfxcgxzqi02902.ogg");
                }).SetLink(moveTf.gameObject);
        }

        private void Success()
        {
            // Completion is keyed to seven counted placements, not to the number of children under
            // PuzzleParent. Calls before that do nothing.
            if (_succeedCount >= 7)
            {
                Over();
                UnbindTVButton();
                //展示结束动效
                EffectManager.ShowHolders(FinishEffect.name, FinishEffect);
                Audio.Sound.Play("z_0x4e03.seg/audio/sound/sfxcgxzqi02903.ogg");
                //播放旁白
                float length = Audio.Voice.Play("z_0x4e03.seg/audio/voice/vxzqi004.ogg").Length;
                // After the finish voice ends, the finish-effect notification is sent. One second
                // later the camera returns, and 0.5 s after that the finish callback runs.
                DOTween.Sequence()
                    .SetLink(gameObject)
                    .AppendInterval(length)
                    .AppendCallback(() =>
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    })
                    .AppendInterval(1f)
                    .AppendCallback(() => { AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point"); })
                    .AppendInterval(0.5f)
                    .AppendCallback(() => { _finishCallBack?.Invoke(); });
            }
        }

        private void AnswerWrong(Collider collider,GameObject obj)
        {
            Audio.Voice.Play("z_0x4e03.seg/audio/voice/vxzqi003.ogg");
            // BackOriPos runs from the shake's completion, so the piece starts travelling back
            // only after the 0.4 s wobble.
            Shake(obj, () => { BackOriPos(collider, obj); });
        }

        //返回原来位置
        private void BackOriPos(Collider collider, GameObject obj)
        {
            var localEulerAnglesInformation = obj.transform.GetLocalPositionEulerAnglesInformation("起点");

            obj.transform.DOScale(1f, 0.2f).SetLink(obj);
            obj.transform.DOLocalMove(localEulerAnglesInformation.localPosition, 0.2f)
                .SetLink(obj);
            obj.transform.DOLocalRotate(localEulerAnglesInformation.localEulerAngles, 0.2f)
                .OnComplete(() =>
                {
                    // Re-enabling the collider at the end of the 0.2 s return keeps the piece from
                    // being grabbed while it is still moving back.
                    if (collider != null)
                        collider.enabled = true;

                    ChineseCharacterUtility.ChangeLayer(obj.transform, 0);
                })
                .SetLink(obj);
        }

        //播放特效和字的发音
        private void PlayCharacterEffect()
        {
            // Turning the effect off and then on again re-activates it, so it replays on every
            // placement even when it is already active.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        private void ShowGuide(Transform tf1, Transform tf2)
        {
            // The drag guide runs from the piece's world position to the outline's. On TV no guide
            // is shown.
            if (!ChineseCharacterUtility.IsTV())
                //出新手引导
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", tf1.position, tf2.position);
        }

        private IEnumerator LoopTips(float waitTime = 7f)
        {
            // Waits waitTime seconds first, so a hint appears only after 7 s with no press or drop
            // restarting the guide.
            yield return Coro.Wait(waitTime);

            // Stops when no pieces remain. Otherwise the outline for a random piece is found by
            // name and flashed.
            if (_tangrams.Count == 0)
                yield break;
            var tf1 = Utils_0x540e.GetRandom(_tangrams);
            var tf2 = _showTangrams.Find(x => x.name == tf1.name).transform;
            DoTips(_showTangrams.Find(x => x.name == tf2.name));
            ShowGuide(tf1, tf2);

            // After the single hint, this loop replays the prompt voice every voice length plus 5
            // s until StopGuide removes the coroutine. The hint itself is not shown again.
            while (true)
            {
                yield return Coro.Wait(Audio.Voice.Play("z_0x4e03.seg/audio/voice/vxzqi002.ogg").Length + 5f);
            }
        }

        private void Shake(GameObject obj, Action action = null)
        {
            // Swings the piece ±30 degrees about local Y from its current angles. The steps take
            // 0.05 + 0.1 + 0.1 + 0.1 + 0.05 = 0.4 s and end exactly on the starting rotation
            // before action runs.
            var angles = obj.transform.localEulerAngles;
            var angles1 = new Vector3(angles.x,
                angles.y + 30f,
                angles.z);
            var angles2 = new Vector3(angles.x,
                angles.y - 30f,
                angles.z);
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgty01010.ogg");

            DOTween.Sequence()
                .Append(obj.transform.DOLocalRotate(angles1, 0.05f).SetLink(obj))
                .Append(obj.transform.DOLocalRotate(angles2, 0.1f).SetLink(obj))
                .Append(obj.transform.DOLocalRotate(angles1, 0.1f).SetLink(obj))
                .Append(obj.transform.DOLocalRotate(angles2, 0.1f).SetLink(obj))
                .Append(obj.transform.DOLocalRotate(angles, 0.05f).SetLink(obj))
                .OnComplete(() => { action?.Invoke(); })
                .SetLink(obj);
        }

        public void Over()
        {
            // Public so the owner can stop hints early. Success also calls it when the puzzle
            // completes.
            StopGuide();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the remaining piece buttons and the item config from the remote manifest
            // when the widget is disposed.
            UnbindTVButton();
        }

        //TV端拼图点击时调用
        private void OnTVClick(GameObject obj)
        {
            // On TV there is no drop test. Every click unbinds that piece's button, restarts the
            // guide, turns the piece to its "终点" rotation and sends it straight to its outline
            // through MoveToTarget.
            UnbindTVButton(obj);
            StopGuide();
            StartGuide();

            var tf = obj.transform;
            ChineseCharacterUtility.ChangeLayer(tf, 12);
            tf.DOLocalRotate(obj.transform.GetLocalPositionEulerAnglesInformation("终点").localEulerAngles, 0.2f)
                .SetLink(obj);
            var meshRenderer = _showTangrams.Find(x => x.name == obj.name);
            var meshCollider = obj.GetComponent<MeshCollider>();
            if (meshCollider != null)
                meshCollider.enabled = false;

            MoveToTarget(tf, meshRenderer);
        }

        //将按钮绑定进RemoteControlManager
        private void BindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Only one RemoteControlItemConfig is ever added to this GameObject. Each piece
                // appends its own entry, using the piece's "Anchor" child when it has one, and the
                // whole config is sent again on every call.
                if(_itemConfig == null)
                    _itemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
                var info = new RemoteControlItemConfigInfo();
                var anchor = buttonObj.transform.Find("Anchor");
                if (anchor != null)
                    info.anchor = anchor.gameObject;
                info.item = buttonObj;
                
                _itemConfig.configs.Add(info);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",
                    TVRemoteProxy.DefaultManifestName, _itemConfig);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName,
                    buttonObj);
            }
        }
        
        //使button按钮为默认选中button
        public void SetDefaultTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                    buttonObj);
        }

        //将未使用的按钮解绑
        private void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName,
                    buttonObj);
        }

        //将按钮解绑
        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // Only pieces still in _tangrams are removed here. Placed pieces were taken off
                // the list and, on TV, were already unbound in OnTVClick.
                for (var i = 0; i < _tangrams.Count; i++)
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName,
                        _tangrams[i].gameObject);
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", TVRemoteProxy.DefaultManifestName);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Finds the effect holder, the piece container and the finish effect by child name
            // under this transform. CametaPoint is looked up under the parent instead.
            CharacterEffect = BaseView.FindObject("字", transform);
            PuzzleParent = BaseView.FindObject("四散的拼图", transform).transform;
            FinishEffect = BaseView.FindObject("结算展示特效", transform);
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            CametaPoint = BaseView.FindObject("CameraPoint", outParent).transform;
        }
    }
}
