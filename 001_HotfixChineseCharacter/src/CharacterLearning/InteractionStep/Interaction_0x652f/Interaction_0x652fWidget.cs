/*
 * Runs a two-phase drag game on a candy shelf: every stick is placed first, then every candy.
 * Initialize gathers the stick, candy, dotted-line and slot-anchor children. Init stores the
 * character, camera and finish callback and builds the character effect, and GetPutScreenPos must
 * then be called before the first drop to cache slot screen positions. Option press and release
 * arrive through DownMethod and UpMethod. A release over an object named "Candys" snaps to the
 * nearest free slot and instantiates the matching prefab there. When every placement animation has
 * finished, the phase advances, and after the candy phase the callback fires. Idle hints are
 * rescheduled after each action.
 */
using System;
using System.Linq;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x652f
{
	public class Interaction_0x652fWidget : InteractionBaseWidget
    {
        // 糖果架
        public GameObject CandyShelf { get; private set; }

        // 糖果架位置
        public GameObject CandysPos { get; private set; }

        // 糖果（未插入）
        public GameObject Candys { get; private set; }
        // 木棍（未插入）
        public GameObject Sticks { get; private set; }
        // 糖果虚线（插入位置）
        public GameObject DottedLines { get; private set; }
        // 交互摄像机定位
        public GameObject CameraPoint { get; private set; }
        // 窗户摄像机位置
        public GameObject CameraPos { get; private set; }
        // 角色特效(叠字)
        public GameObject CharacterEffect { get; private set; }
        // 需要放置糖果的数量
        private int _needPutNum = 5;

        private Camera _mainCam;
        private Action _finishCallBack;
        // 游戏角色字
        private string _character;

        private GameObject[] _candyObjs;
        private GameObject[] _stickObjs;
        // 糖果虚线物体列表
        private GameObject[] _dottedLineObjs;
        // 糖果虚线挂点
        private Transform[] _candyLineTFList;

        // 糖果摆设位屏幕坐标
        private Vector2[] _putPosScreenVecList;
        // 摆设步骤，0摆放木棒，1摆放糖果
        private int _putStep = 0;
        // 摆放数
        private int _putNum;
        // 已摆放数
        private int _finishPutNum;
        /// <summary>
        /// Chooses which praise clip plays next, and is reset at each phase change.
        /// </summary>
        private int _playVoiceNum;
        // 交互完成
        private bool _isFinish = false;
        private GameObject _characterEffect;
        private ITimeHandler _tipHandler;
        // 音效Hint
        private AudioHintManagerWidget _audioHintManager;
        public const string AB = "z_0x652f.seg/prefab/interaction_0x652f.prefab";

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _candyObjs = new GameObject[Candys.transform.childCount];
            for (int i = 0; i < _candyObjs.Length; i++)
            {
                _candyObjs[i] = Candys.transform.GetChild(i).gameObject;
            }
            _stickObjs = new GameObject[Sticks.transform.childCount];
            for (int i = 0; i < _stickObjs.Length; i++)
            {
                _stickObjs[i] = Sticks.transform.GetChild(i).gameObject;
            }
            _dottedLineObjs = new GameObject[DottedLines.transform.childCount];
            for (int i = 0; i < _dottedLineObjs.Length; i++)
            {
                _dottedLineObjs[i] = DottedLines.transform.GetChild(i).gameObject;
            }
            _candyLineTFList = new Transform[CandysPos.transform.childCount];
            for (int i = 0; i < _candyLineTFList.Length; i++)
            {
                // Each slot's first child holds three anchors: 0 for the stick, 1 for the candy
                // (see GetPutPosInfo) and 2 for dotted-line hints.
                _candyLineTFList[i] = CandysPos.transform.GetChild(i).GetChild(0).GetChild(2);
            }
            // The stick phase needs one drop per stick template.
            _needPutNum = _stickObjs.Length;
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
        }

        public void Init(string character, Camera camera, Action completeGame)
        {
            _character = character;
            LoadCharacterEffect(character);
            _mainCam = camera;
            _finishCallBack = completeGame;
        }

        /// <summary>
        /// 获取摆放点需展示位屏幕坐标
        /// </summary>
        public void GetPutScreenPos()
        {
            // Uses _mainCam, so Init must come first; the candy phase refreshes these same
            // entries.
            int max = CandysPos.transform.childCount;
            _putPosScreenVecList = new Vector2[max];
            for (int i = 0; i < max; i++)
            {
                Vector2 worldToScreenPoint = _mainCam.WorldToScreenPoint(CandysPos.transform.GetChild(i).position);
                _putPosScreenVecList[i] = worldToScreenPoint;
            }
        }

        #region OptionItemChange
        //↓选项物体拖拽预制体↓
        public void DownMethod(CandyStick_OptionItemWidget itemWidget)
        {
            CancelGuideTip();
            // Strips any suffix starting at '(' from the first child's name, e.g. "Heart(Clone)"
            // becomes "Heart", so it can be matched against dotted-line object names.
            string itemName = itemWidget.transform.GetChild(0).name.Split('(')[0];
            ShowCandyLineTip(itemName);
        }

        public void UpMethod(CandyStick_OptionItemWidget itemWidget, ScrollOptionItemWidget scrollOptionItem, int index, Vector2 screenPos)
        {
            HideCandyLineTip();

            // A release without a drag only reschedules the hint.
            if (scrollOptionItem.isDragItem)
            {
                // Takes the first hit whose name contains "Candys"; any other colliders under the
                // pointer are ignored.
                RaycastHit[] raycasts = Physics.RaycastAll(_mainCam.ScreenPointToRay(screenPos));
                Transform hitTF = null;
                foreach (var hit in raycasts)
                {
                    if (hit.transform.name.Contains("Candys"))
                    {
                        hitTF = hit.transform;
                        break;
                    }
                }
                if (hitTF)
                {
                    _putNum++;
                    // Once the last required drop of a phase is accepted, the option bar is
                    // hidden; the candy phase passes an extra false argument.
                    if (_putNum >= _needPutNum)
                    {
                        // 隐藏选项条
                        _putNum = 0;
                        if (_putStep == 1)
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_hide_scroll_option_bar", false);
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("interactionstepcmds_hide_scroll_option_bar");
                        }
                    }
                    PutMethod(itemWidget, scrollOptionItem, index, screenPos);
                }
                else
                {
                    // A miss sends the option back, and after 0.3 s arms a hint that fires 5 s
                    // later.
                    scrollOptionItem.MoveToOriPos(false);
                    ChineseCharacterUtility.Invoke(RefSObject, ()=> InvokeGuideTip(5f), 0.3f);
                }
            }
            else
            {
                ChineseCharacterUtility.Invoke(RefSObject, ()=> InvokeGuideTip(5f), 0.3f);
            }
        }

        // 物体放置
        private void PutMethod(CandyStick_OptionItemWidget itemWidget, ScrollOptionItemWidget scrollOptionItem, int index, Vector2 screenPos)
        {
            Transform putPosTF;
            Vector3 pos;
            // The slot is marked taken here, before any tween, so a quick second drop cannot pick
            // the same slot.
            GetPutPosInfo(screenPos, out putPosTF, out pos);

            scrollOptionItem.SetCanDragOptionItem(false);
            // 杀死DoTween
            scrollOptionItem.optionTran.DOKill();
            // Killing existing tweens stops the return move or other motion from fighting this 0.2
            // s move, and SetLink ties the tween to the object's lifetime.
            scrollOptionItem.optionTran.DOMove(pos, 0.2f).SetLink(scrollOptionItem.optionTran.gameObject).OnComplete(() =>
            {
                scrollOptionItem.MoveToOriPos(true);
                // The option index selects the template, so option order must match the child
                // order under Sticks and Candys.
                GameObject putPrefab = _stickObjs[index].gameObject;
                if (_putStep == 1)
                {
                    putPrefab = _candyObjs[index].gameObject;
                }
                PutToTarget(putPrefab, putPosTF);
            });
        }

        private void GetPutPosInfo(Vector2 screenPos, out Transform putPosTF, out Vector3 pos)
        {
            int putPosIndex = 0;
            float minMagnitude = float.MaxValue;
            // Picks the free slot nearest the drop by squared screen distance. For a drop at
            // (100,100) with free slots at (110,100) and (100,130), the distances are 100 and 900,
            // so slot 0 wins. If every slot is marked, index 0 is returned.
            for (int i = 0; i < _putPosScreenVecList.Length; i++)
            {
                if (_putPosScreenVecList[i].x != -100)
                {
                    float currentMagnitude = Vector3.SqrMagnitude(screenPos - _putPosScreenVecList[i]);
                    if (currentMagnitude < minMagnitude)
                    {
                        putPosIndex = i;
                        minMagnitude = currentMagnitude;
                    }
                }
            }
            // The stick anchor is used in phase 0 and the candy anchor in phase 1.
            putPosTF = CandysPos.transform.GetChild(putPosIndex).GetChild(0).GetChild(0);
            if (_putStep == 1)
            {
                putPosTF = CandysPos.transform.GetChild(putPosIndex).GetChild(0).GetChild(1);
            }
            // Converts to (-100,-100); only x is tested as the taken marker.
            _putPosScreenVecList[putPosIndex] = Vector3.one * -100f;
            // Projects the anchor to the screen with the scene camera, then back into the UI
            // camera's world, so the UI option can tween onto the slot's on-screen spot.
            pos = _mainCam.WorldToScreenPoint(putPosTF.position);
            pos = AppCore.UI.uiCamera.ScreenToWorldPoint(pos);
        }

        private void PutToTarget(GameObject prefab, Transform x)
        {
            GameObject targetObj = GameObject.Instantiate(prefab);
            targetObj.transform.SetParent(x.transform);
            targetObj.transform.gameObject.SetActive(true);

            PlayCharacterEFandAudio();
            if (_putStep == 1)
            {
                Audio.Sound.Play("z_0x652f.seg/audio/sound/sfxcgxzzhi15301.ogg");
                // In the candy phase this reaches the stick already placed in the same slot, and
                // the candy's offset is adjusted by that stick's name.
                Transform parentTF = x.transform.parent.GetChild(0).GetChild(0);
                if (parentTF.name.Contains("爱心"))
                {
                    // Same 0.05 x offset that GenerateLineTip applies to hints on a "Love" stick.
                    targetObj.transform.GetChild(0).localPosition += new Vector3(0.05f, 0, 0);
                }
                if ((parentTF.name.Contains("圆形") || parentTF.name.Contains("巧克力")) && targetObj.name.Contains("巧克力"))
                {
                    targetObj.transform.GetChild(0).localPosition = Vector3.zero;
                }
            }
            else
                Audio.Sound.Play("z_0x652f.seg/audio/sound/sfxcgxzzhi15302.ogg");
            if (_putStep == 0)
                targetObj.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            targetObj.transform.localEulerAngles = Vector3.zero;
            // The piece starts 0.5 above its anchor at 1.2 scale, then settles to zero and scale 1
            // over 0.3 s.
            targetObj.transform.localPosition = Vector3.zero + Vector3.up * 0.5f;
            targetObj.transform.localScale = Vector3.one * 1.2f;
            targetObj.transform.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutBack).SetLink(targetObj);
            // Progress is counted when the scale tween completes, not when the drop was accepted.
            targetObj.transform.DOScale(Vector3.one, 0.3f).SetLink(targetObj).OnComplete(() =>
            {
                if (_putStep == 1)
                {
                    targetObj.transform.GetChild(2).gameObject.SetActive(true);
                }
                _finishPutNum++;
                if (_finishPutNum >= _needPutNum)
                {
                    _playVoiceNum = 0;
                    _finishPutNum = 0;
                    _putStep++;
                    if (_putStep == 1)
                    {
                        // Entering the candy phase: the candy count becomes the target, and
                        // recomputing every slot position clears all taken markers.
                        _needPutNum = _candyObjs.Length;
                        for (int i = 0; i < _putPosScreenVecList.Length; i++)
                        {
                            Vector2 worldToScreenPoint = _mainCam.WorldToScreenPoint(CandysPos.transform.GetChild(i).position);
                            _putPosScreenVecList[i] = worldToScreenPoint;
                        }
						AppCore.Facade.SendNotification("interaction_0x652fcmds_enter_to_put_candy");
                    }
                    else
                    {
                        // Sets _isFinish so pending or later hints do nothing, and the return
                        // skips rescheduling the hint.
                        CancelGuideTip();
                        _isFinish = true;
                        _finishCallBack?.Invoke();
						return;
                    }
                }
                InvokeGuideTip(5f);
            });
        }

        public void PlayCharacterEFandAudio()
        {
            // A reused interaction plays the character pronunciation; otherwise clips 0 to 3 play
            // in turn, and every later placement repeats the last clip.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>(nameof(InteractionStepProxy)).CheckIsReuseInteraction(_character))
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            else
            {
                switch (_playVoiceNum)
                {
                    case 0:
                        Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi005.ogg");
                        break;
                    case 1:
                        Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi006.ogg");
                        break;
                    case 2:
                        Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi007.ogg");
                        break;
                    case 3:
                        Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi008.ogg");
                        break;
                    default:
                        Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi009.ogg");
                        break;
                }
            }
            _playVoiceNum++;
            // Turning the effect off and on again makes it re-enable even if it is still active
            // from the previous placement.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
        }

        #region CandyLine
        // 糖果线索显示
        private void ShowCandyLineTip(string hitObjName)
        {
            // Dotted-line hints exist only in the candy phase.
            if (_putStep != 1)
            {
                return;
            }
            for (int i = 0; i < _candyLineTFList.Length; i++)
            {
                Transform candyLineTF = _candyLineTFList[i];
                bool isLoveStick = _candyLineTFList[i].parent.GetChild(0).GetChild(0).name.Contains("Love");
                // 替换时不需创建线索
                if (_candyLineTFList[i].parent.GetChild(1).childCount > 0)
                {
                    continue;
                }
                // An existing hint whose name contains the item name is shown again; only when
                // none matches is a new one created.
                if (candyLineTF.childCount > 0)
                {
                    bool hasPre = false;
                    for (int j = 0; j < candyLineTF.childCount; j++)
                    {
                        XPI.Log.Info(candyLineTF.GetChild(j).name + ":" + hitObjName);
                        if (candyLineTF.GetChild(j).name.Contains(hitObjName))
                        {
                            candyLineTF.GetChild(j).gameObject.SetActive(true);
                            hasPre = true;
                            break;
                        }
                    }
                    if (!hasPre)
                    {
                        GenerateLineTip(hitObjName, candyLineTF, isLoveStick);
                    }
                }
                else
                {
                    GenerateLineTip(hitObjName, candyLineTF, isLoveStick);
                }
            }
        }

        // 生成糖果线索
        private void GenerateLineTip(string hitName, Transform parent, bool isLoveStick)
        {
            // Nothing is created when no dotted-line template matches the name.
            GameObject prefab = GetLinePrefab(hitName);
            if (prefab == null)
            {
                return;
            }
            GameObject generate = GameObject.Instantiate(prefab);
            generate.SetActive(true);
            generate.transform.SetParent(parent);
            generate.transform.localPosition = Vector3.zero;
            if (isLoveStick)
            {
                generate.transform.localPosition = new Vector3(0.05f, 0f, 0f);
            }
            generate.transform.localEulerAngles = Vector3.zero;
            generate.transform.localScale = Vector3.one;
        }

        // 获取糖果线索预制体
        private GameObject GetLinePrefab(string name)
        {
            GameObject result = null;
            for (int i = 0; i < _dottedLineObjs.Length; i++)
            {
                // Returns the first template, in child order, whose name contains the given text.
                if (_dottedLineObjs[i].name.Contains(name))
                {
                    return _dottedLineObjs[i].gameObject;
                }
            }
            return result;
        }

        // 隐藏糖果虚线
        private void HideCandyLineTip()
        {
            // Hints are only deactivated, not destroyed, so ShowCandyLineTip can show them again.
            if (_putStep < 1)
            {
                return;
            }
            for (int i = 0; i < _candyLineTFList.Length; i++)
            {
                for (int j = 0; j < _candyLineTFList[i].childCount; j++)
                {
                    GameObject candyLineObj = _candyLineTFList[i].GetChild(j).gameObject;
                    if (candyLineObj.activeInHierarchy)
                    {
                        candyLineObj.SetActive(false);
                    }
                }
            }
        }
        #endregion
        #endregion

        // 加载文字特效
        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            // Blocks on the load result before instantiating the effect.
            GameObject audioEffectPre = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = GameObject.Instantiate(audioEffectPre, CharacterEffect.transform);
            CharacterEffectWidget charEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            charEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            charEffectWidget.SetFaceColor(ColorType.粉色);
            charEffectWidget.SetOutLineColor(Color.white);
            // Built hidden; PlayCharacterEFandAudio shows it on each placement.
            _characterEffect.SetActive(false);
        }

        // 拖拽引导
        public void InvokeGuideTip(float time = 0f)
        {
            // Cancelling first ensures at most one hint timer is pending.
            CancelGuideTip();
            if (!_isFinish)
            {
                _tipHandler = ChineseCharacterUtility.Invoke(RefSObject, StartHint, time);
            }
        }

        private void StartHint()
        {
            // A timer scheduled before the game finished can still fire, so this guard stops a
            // late hint.
            if (_isFinish)
            {
                return;
            }
            AppCore.Facade.SendNotification("interaction_0x652fcmds_guide_gesture");

            if (_putStep == 0)
            {
                // The clip is played here, and its length is passed so the hint manager knows how
                // long it lasts; the stick-phase and candy-phase prompts differ.
                _audioHintManager.StartHint("z_0x652f.seg/audio/voice/vxzzhi002.ogg", Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi002.ogg").Length);
            }
            else
            {
                _audioHintManager.StartHint("z_0x652f.seg/audio/voice/vxzzhi003.ogg", Audio.Voice.Play("z_0x652f.seg/audio/voice/vxzzhi003.ogg").Length);
            }
        }

        public void CancelGuideTip()
        {
            // Clears the timer, the option-bar hint, the guide gesture and the audio hint
            // together.
            ChineseCharacterUtility.CancelInvoke(_tipHandler);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_scroll_option");
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_audioHintManager != null)
                _audioHintManager.StopHint(false);
        }

        protected Interaction_0x652fWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CandyShelf = BaseView.FindObject("PageItems/\uFEFF新汉字-新字教学-第40课道具-糖果架", transform);
            CandysPos = BaseView.FindObject("PageItems/\uFEFF新汉字-新字教学-第40课道具-糖果架/Candys", transform);
            Candys = BaseView.FindObject("PageItems/\uFEFF新汉字-新字教学-第40课道具-糖果架/糖果们", transform);
            Sticks = BaseView.FindObject("PageItems/\uFEFF新汉字-新字教学-第40课道具-糖果架/棍子们", transform);
            DottedLines = BaseView.FindObject("PageItems/\uFEFF新汉字-新字教学-第40课道具-糖果架/糖果虚线们", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CameraPos = BaseView.FindObject("GameMrg/CameraPos", transform);
            CharacterEffect = BaseView.FindObject("GameMrg/CameraPos/CharacterEffect", transform);
        }
    }
}
