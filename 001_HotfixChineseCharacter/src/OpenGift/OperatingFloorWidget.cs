/*
 * Runs a quiz panel where the player drags a joystick knob along one of several paths to pick one
 * of three answer words. Init caches nodes, registers the drag callbacks, picks how densely paths
 * are sampled and hooks TV buttons. SetPath then runs once per question: it fills the labels,
 * picks a random correct slot, shows the question view, and after the panel scales in builds
 * frozen path tweens through AddPath and enables control. While the knob is dragged, GetNearPoint
 * snaps it to sampled path points; OnPointerUp grades the answer once the knob nears the end of
 * path 0, 1 or 2. GetGuidePath gives the hint route, and _currentPathIndex, _isCanCtrl and
 * _pathTweenerArray are shared by all of these.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using XPI;
using static XPI.Res;
using static XPI.Sys;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.OpenGift
{
    /// <summary>
    /// Init must run before SetPath, because SetPath uses _mask, _lightEffect and _textMeshPros,
    /// which are created there; InitFinder fills the four public nodes first.
    /// </summary>
    public class OperatingFloorWidget : BaseWidget
    {
        /// <summary>
        /// Its first material's alpha is faded up while a question is open and back to zero after a
        /// correct answer.
        /// </summary>
        public GameObject Mask { get; private set; }

        /// <summary>
        /// Kept at zero scale between questions; child 1 holds the light effects and child 0 is not
        /// read here.
        /// </summary>
        public GameObject ControlPanel { get; private set; }

        public GameObject Mian_ban { get; private set; }

        /// <summary>
        /// Its transform is the draggable knob, cached as _joystickTF.
        /// </summary>
        public GameObject Joystick { get; private set; }
        
        /// <summary>
        /// 蒙版材质
        /// </summary>
        Material _mask;

        /// <summary>
        /// 初始位置
        /// </summary>
        Transform _joystickTF;

        /// <summary>
        /// 所属相机
        /// </summary>
        Camera _camera;

        /// <summary>
        /// 路径顶点索引集合
        /// </summary>
        int[] _index;

        /// <summary>
        /// 路径动画
        /// </summary>
        DG.Tweening.Tween[] _pathTweenerArray;

        /// <summary>
        /// 正确的词语路径
        /// </summary>
        int _rightPathIndex;

        /// <summary>
        /// 当前控制杆图片
        /// </summary>
        MeshRenderer _wordRenderer;
        
        /// <summary>
        /// 当前正确的词语
        /// </summary>
        string _rightWord;

        /// <summary>
        /// Answer labels taken from children 1 to 3 of the panel parent; slot i sits on path i,
        /// which is why comparing _currentPathIndex with _rightPathIndex grades the answer.
        /// </summary>
        TextMeshPro[] _textMeshPros;

        /// <summary>
        /// 控制杆上的喇叭
        /// </summary>
        Transform _speakerParent;

        /// <summary>
        /// 开合喇叭绘制
        /// </summary>
        GameObject[] _speakerObjs;

        /// <summary>
        /// 词语节点
        /// </summary>
        GameObject _termObj;

        /// <summary>
        /// 词语文本
        /// </summary>
        TextMeshPro _termText;

        /// <summary>
        /// 路径节点
        /// </summary>
        Transform _pathParent;

        /// <summary>
        /// 路径亮颜色
        /// </summary>
        GameObject[] _lightEffect;

        /// <summary>
        /// 答对增加题数
        /// </summary>
        Action _addCount;

        /// <summary>
        /// 显示帮助
        /// </summary>
        Action _showGuide;

        /// <summary>
        /// Invoked on every accepted press so the guide hint stops once the player takes over.
        /// </summary>
        Action _stopGuide;

        /// <summary>
        /// 是否可以操作
        /// </summary>
        bool _isCanCtrl;

        /// <summary>
        /// 是否按下
        /// </summary>
        bool _isDown;

        /// <summary>
        /// 当前是否玩家低性能
        /// </summary>
        bool _isPoor;

        /// <summary>
        /// 当前路径下标
        /// </summary>
        int _currentPathIndex;

        /// <summary>
        /// 已经初始化过了
        /// </summary>
        bool _isFirst;

        /// <summary>
        /// 是否播放过词语音频
        /// </summary>
        bool _isPlayWordAudio;

        /// <summary>
        /// 路径检查长度
        /// </summary>
        int _pathPointLength;

        /// <summary>
        /// 路径检查步长
        /// </summary>
        float _pathPointStepLength;

        /// <summary>
        /// Supplies, per panel, the lists of chained path indices that GetGuidePath walks when
        /// there are more than three paths.
        /// </summary>
        OpenGiftMapProxy _openGiftMapProxy;

        /// <summary>
        /// Gives the question type, records answers, plays word and term audio and keeps the streak
        /// counter.
        /// </summary>
        OpenGiftProxy _openGiftProxy;

        /// <summary>
        /// 当前路径面板下标
        /// </summary>
        int _panelIndex;

        /// <summary>
        /// 在同一个点上罚站检查
        /// </summary>
        int _samePlaceCount;

        /// <summary>
        /// Root of the pictograph view; _pictographSp below shows its hint texture once it is
        /// loaded.
        /// </summary>
        Transform _pictographTr;

        MeshRenderer _pictographSp;

        /// <summary>
        /// Root of the look-and-fill view, with a phrase text and a hint sprite below it.
        /// </summary>
        Transform _lookAndFillPharse;

        TextMeshPro _lookAndFillPharseText;

        SpriteRenderer _lookFillPharseImage;

        /// <summary>
        /// Root of the listen-and-fill view, which shows the pinyin placeholder text.
        /// </summary>
        Transform _listenAndFillPharse;

        TextMeshPro _listenAndFillPharseText;

        /// <summary>
        /// Loads the hint texture for the pictograph question.
        /// </summary>
        ResourceUtilityProxy _resUtiProxy;

        /// <summary>
        /// 听音辨字
        /// </summary>
        Transform _listenCharacter;

        /// <summary>
        /// 听音辨字题的拼音
        /// </summary>
        TMP_Text _listenText;

        /// <summary>
        /// The full term that ShowFinishContent writes over the pinyin placeholder after a correct
        /// answer; null or empty leaves the text as it is.
        /// </summary>
        string _finishContent;

        /// <summary>
        /// 当前的文本框
        /// </summary>
        TMP_Text _currentText;
        
        /// <summary>
        /// 当前题目类型
        /// </summary>
        AnswerQuestionType _currentQuest;
        
        /// <summary>
        /// One-slot buffer reused by every raycast so dragging allocates nothing; only slot 0 is
        /// read.
        /// </summary>
        readonly RaycastHit[] _hits = new RaycastHit[1];
        Vector2 _screenPos;
        
        // 射线
        private Ray _ray;
        
        // 临时路径目标点
        private Vector3 _temptarget;
        
        // 临时路径检测点
        private Vector3 _tempNow;
        
        // 当前距离
        private float _disSqr;
        
        // 卫检测距离
        private float _tempNowdisSqr;

        /// <summary>
        /// 操作杆上的喇叭动画
        /// </summary>
        private DG.Tweening.Tween _speakerTween;
        /// <summary>
        /// Shake sequence; it is killed on press and release so it cannot fight the knob placement.
        /// </summary>
        private DG.Tweening.Sequence _seq;

        /// <summary>
        /// TV按钮逻辑控制
        /// </summary>
        PlayerInputProxy _playerInputProxy;
        
        /// <summary>
        /// TV按钮UI部分
        /// </summary>
        PlayerInputWidget _playerInputWidget;

        /// <summary>
        /// 触发松开计时器
        /// </summary>
        float _timer;
        
        /// <summary>
        /// 触发按下计时器
        /// </summary>
        float _holdTimer;

        public void Init(Camera cam, Action addCount, Action showGuide, Action stopGuide)
        {
            // Proxies are fetched once here, and every later method reads these fields without
            // null checks.
            _openGiftMapProxy = Facade.GetProxy<OpenGiftMapProxy>();
            _openGiftProxy = Facade.GetProxy<OpenGiftProxy>();
            _resUtiProxy = Facade.GetProxy<ResourceUtilityProxy>();
            _camera = cam;
            _stopGuide = stopGuide;

            _showGuide = showGuide;
            _addCount = addCount;
            // Must be set before GetQuestionInfo, which searches under the knob's transform.
            _joystickTF = Joystick.transform;
            // Registers press, drag and release handlers; the handlers place the knob themselves
            // through GetNearPoint.
            _joystickTF.OnDrag3D(_camera, OnPointerDown, OnDrag, OnPointerUp).SetUpdatePositionState(false);
                
            GetQuestionInfo();
            // Renderer.materials hands back this renderer's own material instances, so fading
            // affects only this mask.
            _mask = Mask.GetComponent<MeshRenderer>().materials[0];
            // Zero duration makes the mask transparent at once.
            _mask.DOFade(0.0f, 0.0f).SetLink(gameObject);

            ControlPanel.transform.localScale = Vector3.zero;
            cam.enabled = true;

            // Effect 0 is shown for a right answer and effect 1 for a wrong one in OnPointerUp.
            Transform lightEffect = ControlPanel.transform.GetChild(1);
            int count = lightEffect.childCount;
            _lightEffect = new GameObject[count];

            for (int i = 0; i < count; i++)
            {
                _lightEffect[i] = lightEffect.GetChild(i).gameObject;
            }

            // Poor devices sample 6 points per path and the rest 11, so each GetNearPoint call
            // checks 24 or 44 points on a four-path panel.
            if (Sys.Perf.Overall is PerfLevel.Poor)
            {
                _isPoor = true;
                SetPoorPathStep();
            }
            else
            {
                SetDefaultPathStep();
            }

            // Filled per question in SetPath.
            _textMeshPros = new TextMeshPro[3];
            
            // Fire-and-forget; off TV it returns at once.
            AddTVInput();
        }

        void SetPoorPathStep()
        {
            // Percentages 0, 0.185 … 0.925, so the path end at 1.0 is never sampled; GetNearPoint
            // falls back to this after each accepted move on poor devices.
            _pathPointLength = 6;
            _pathPointStepLength = 0.185f;
        }

        void SetDefaultPathStep()
        {
            // Percentages 0, 0.1 … 1.0, covering both path ends; used by default and when a poor
            // device keeps rejecting moves.
            _pathPointStepLength = 0.1f;
            _pathPointLength = 11;
        }

        private void GetQuestionInfo()
        {
            // Each Find below must succeed, since its result is used directly by the next call.
            Transform tempTransform = _joystickTF.Find("汉字主版本-开礼物6-操作杆");

            _wordRenderer = tempTransform.Find("图像").GetComponent<MeshRenderer>();
            _termObj = tempTransform.Find("组词").gameObject;
            _termText = _termObj.transform.Find("Term").GetComponent<TextMeshPro>();
            _speakerParent = tempTransform.Find("喇叭");
            // Children 1 and 2 of the speaker are the two pieces toggled on and off by
            // PlaySpeakerAnimation.
            _speakerObjs = new[]
            {
                _speakerParent.GetChild(1).gameObject,
                _speakerParent.GetChild(2).gameObject
            };

            _listenCharacter = tempTransform.Find("听音辨字");
            _listenText = _listenCharacter.Find("拼音").GetComponent<TextMeshPro>();

            _pictographTr = tempTransform.Find("象形字");
            _pictographSp = _pictographTr.Find("题目/示意图").GetComponent<MeshRenderer>();

            _lookAndFillPharse = tempTransform.Find("看图填词");
            _lookAndFillPharseText = _lookAndFillPharse.Find("题目/词组").GetComponent<TextMeshPro>();
            _lookFillPharseImage = _lookAndFillPharse.Find("题目/示意图").GetComponent<SpriteRenderer>();

            _listenAndFillPharse = tempTransform.Find("听音填词");
            _listenAndFillPharseText = _listenAndFillPharse.Find("题目/词组").GetComponent<TextMeshPro>();
        }

        public void SetPath(string rightWord, string[] wrongWords, Transform panelParent, Texture texture,
            bool isFirst)
        {
            // Clears the right or wrong light left over from the previous question.
            HideLightEffect();
            // Perspective while the panel is open; set back to orthographic after a correct
            // answer.
            _camera.orthographic = false;
            // Old path tweens are killed before AddPath builds a new array in the scale-in
            // callback.
            KillPathTween();
            _textMeshPros[0] = panelParent.GetChild(1).GetComponent<TextMeshPro>();
            _textMeshPros[1] = panelParent.GetChild(2).GetComponent<TextMeshPro>();
            _textMeshPros[2] = panelParent.GetChild(3).GetComponent<TextMeshPro>();
            // Child 0 holds one child per path, and each path child holds its vertices.
            Transform pathParent = panelParent.GetChild(0);

            // Scale is briefly one so the world positions read below are real; at zero scale every
            // child collapses onto the panel origin.
            ControlPanel.transform.localScale = Vector3.one;
            _joystickTF.localScale = Vector3.one;

            // Panels with more than three paths start the knob on path 3, a connecting path beyond
            // the three answer paths; otherwise it starts on path 2.
            if (pathParent.childCount > 3)
            {
                _currentPathIndex = 3;
            }
            else
            {
                _currentPathIndex = 2;
            }

            Vector3 targetPosition = pathParent.GetChild(_currentPathIndex).GetChild(0).position;
            _joystickTF.position = targetPosition;

            // Hidden again so the DOScale below can grow it from zero.
            ControlPanel.transform.localScale = Vector3.zero;
            _rightWord = rightWord;
            // Random.Range with ints excludes the maximum, so the correct slot is 0, 1 or 2.
            _rightPathIndex = UnityEngine.Random.Range(0, 3);
            ShowQuestionType(rightWord, texture);

            // For example, with _rightPathIndex 1, label 1 gets the right word and labels 0 and 2
            // get wrongWords[0] and wrongWords[1]; wrongWords needs at least two entries.
            switch (_rightPathIndex)
            {
                case 0:
                    _textMeshPros[0].text = rightWord;
                    _textMeshPros[1].text = wrongWords[0];
                    _textMeshPros[2].text = wrongWords[1];
                    break;
                case 1:
                    _textMeshPros[1].text = rightWord;
                    _textMeshPros[0].text = wrongWords[0];
                    _textMeshPros[2].text = wrongWords[1];
                    break;
                case 2:
                    _textMeshPros[2].text = rightWord;
                    _textMeshPros[0].text = wrongWords[0];
                    _textMeshPros[1].text = wrongWords[1];
                    break;
            }

            // 1.2 is the idle knob scale; a press raises it to 1.35 and a release restores it.
            _joystickTF.localScale = Vector3.one * 1.2f;
            panelParent.gameObject.SetActive(true);

            _mask.DOFade(0.5019608f, 0.5f).SetEase(Ease.Linear).SetLink(Mask);
            // Background music drops to 0.6 over 0.5 s and returns to 1 after a correct answer.
            Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 0.6f, 0.5f);
            // Control, speaker audio and path building wait for the 0.5 s scale-in, so the knob
            // cannot be dragged during it.
            ControlPanel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                if (isFirst)
                {
                    // On the first question each label shows a star effect for 3 s, and the sound
                    // is started once per label in the same frame.
                    for (int i = 0; i < _textMeshPros.Length; i++)
                    {
                        GameObject starAnimation = _textMeshPros[i].transform.GetChild(0).gameObject;
                        EffectManager.ShowHolders(starAnimation.name, starAnimation);
                        Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01128.ogg");

                        DOTween.Sequence()
                            .AppendInterval(3)
                            .AppendCallback(() => { EffectManager.HideHolders(starAnimation.name, starAnimation); })
                            .SetLink(starAnimation);
                    }
                }

                PlaySpeakerAnimation();
                _isCanCtrl = true;
                TVButtonListenSwitch(true);

                // Runs after _isCanCtrl is set but in the same callback, so the path tweens exist
                // before any drag event can arrive.
                AddPath(pathParent);
            }).SetLink(ControlPanel);
        }

        private void ShowQuestionType(string word, Texture texture)
        {
            // The type is recorded in the proxy, so PlaySpeakerAnimation can read it again later.
            _currentQuest = _openGiftProxy.GetCurrentQuestionType();
            _openGiftProxy.OpenGiftMainReviewEnter(_currentQuest);
            _openGiftProxy.SetCurrentQuest(_currentQuest);

            switch (_currentQuest)
            {
                case AnswerQuestionType.听音组词:
                    // The character inside the term is swapped for its pinyin in orange with font
                    // 0. For a two-character term with the word at index 1, character 1 is removed
                    // and "(pinyin)" is inserted there. The word must occur in the term; otherwise
                    // IndexOf gives -1 and Remove throws.
                    var showWord = _openGiftProxy.GetTerm(word);
                    string[] pinyins = _openGiftProxy.GetTermPinyins(word, showWord);
                    //字词
                    int index = showWord.IndexOf(word);
                    string changgeStr = "(<color=#FB9532><font=0>" + pinyins[index] + "</font></color>)";
                    string str = showWord.Remove(index, 1);
                    str = str.Insert(index, changgeStr);
                    _termText.text = str;
                    // Font size: 1.8 for a term longer than two characters with pinyin over four
                    // letters, 2 when only one of these holds, and 2.5 when neither does.
                    if (showWord.Length > 2)
                    {
                        if (pinyins[index].Length > 4)
                        {
                            _termText.fontSize = 1.8f;
                        }
                        else
                        {
                            _termText.fontSize = 2f;
                        }
                    }
                    else if (pinyins[index].Length > 4)
                    {
                        _termText.fontSize = 2f;
                    }
                    else
                    {
                        _termText.fontSize = 2.5f;
                    }

                    // These let ShowFinishContent reveal the whole term after a correct answer.
                    _currentText = _termText;
                    _finishContent = showWord;

                    // The speaker's local z differs by type: -0.28 here, -0.13 for 听音辨字 and -0.23
                    // for 听音填词.
                    _speakerParent.DOLocalMoveZ(-0.28f, 0).SetLink(_speakerParent.gameObject);
                    _wordRenderer.gameObject.SetActive(false);
                    _speakerParent.gameObject.SetActive(true);
                    _termObj.SetActive(true);
                    _pictographTr.gameObject.SetActive(false);
                    _lookAndFillPharse.gameObject.SetActive(false);
                    _listenAndFillPharse.gameObject.SetActive(false);
                    _listenCharacter.gameObject.SetActive(false);

                    break;
                // Shows the single character's pinyin beside the speaker; _currentText and
                // _finishContent are not set in this branch.
                case AnswerQuestionType.听音辨字:
                    _speakerParent.DOLocalMoveZ(-0.13f, 0).SetLink(_speakerParent.gameObject);
                    _termObj.SetActive(false);

                    _wordRenderer.gameObject.SetActive(false);
                    _speakerParent.gameObject.SetActive(true);
                    _listenCharacter.gameObject.SetActive(true);
                    _listenText.text = _openGiftProxy.GetCurrentWordPinYin(word);
                    _pictographTr.gameObject.SetActive(false);
                    _lookAndFillPharse.gameObject.SetActive(false);
                    _listenAndFillPharse.gameObject.SetActive(false);
                    break;

                case AnswerQuestionType.看图识字:
                    _termObj.SetActive(false);
                    _speakerParent.gameObject.SetActive(false);
                    _wordRenderer.gameObject.SetActive(true);
                    // The picture for 看图识字 comes straight from SetPath's texture argument.
                    _wordRenderer.materials[0].mainTexture = texture;
                    _pictographTr.gameObject.SetActive(false);
                    _lookAndFillPharse.gameObject.SetActive(false);
                    _listenAndFillPharse.gameObject.SetActive(false);
                    _listenCharacter.gameObject.SetActive(false);

                    break;

                // The two async handlers below reveal their views only after loading finishes,
                // while SetPath carries on.
                case AnswerQuestionType.看图填词:
                    LookAndFillPharse(word);
                    break;

                case AnswerQuestionType.听音填词:
                    ListenAndFillPharse(word);
                    break;

                case AnswerQuestionType.象形字:
                    Pictograph(word);
                    break;
            }
        }

        void GetPanelIndex()
        {
            // The first digit found, checked in the order 1, 2, 3, decides the index; a name with
            // none gives 4. A name holding both "1" and "3" gives 1.
            if (_pathParent.name.Contains("1"))
            {
                _panelIndex = 1;
            }
            else if (_pathParent.name.Contains("2"))
            {
                _panelIndex = 2;
            }
            else if (_pathParent.name.Contains("3"))
            {
                _panelIndex = 3;
            }
            else
            {
                _panelIndex = 4;
            }
        }

        private void AddPath(Transform pathParent)
        {
            _pathParent = pathParent;
            GetPanelIndex();

            // One frozen tween per path child; _index and _pathTweenerArray share this length.
            int length = pathParent.childCount;
            int childCount;
            Transform pathChild;
            Vector3[] vector3S;
            _index = new int[length];
            _pathTweenerArray = new Tween[length];

            for (int i = 0; i < length; i++)
            {
                pathChild = pathParent.GetChild(i);
                childCount = pathChild.childCount;
                vector3S = new Vector3[childCount];

                // 获取所有的子节点
                for (int j = 0; j < childCount; j++)
                {
                    vector3S[j] = pathChild.GetChild(j).position;
                }

                // The tween targets the path's own first vertex transform.
                Transform tweenTransform = pathChild.GetChild(0);

                // 顶点数越多结果就越准确
                _pathTweenerArray[i] = tweenTransform.DOPath(vector3S, 1.0f,
                        PathType.Linear, PathMode.Sidescroller2D, 10)
                    .SetEase(Ease.Linear)
                    .SetLookAt(0.01f)
                    .SetLink(tweenTransform.gameObject);

                Tween tempTween = _pathTweenerArray[i];
                // timeScale 0 keeps the tween from ever playing; it serves only as geometry for
                // PathGetPoint. ForceInit builds the path now so those queries work immediately.
                tempTween.timeScale = 0;
                tempTween.ForceInit();
                tempTween.PathGetDrawPoints();
                _index[i] = 0;
            }


            // The first call only sets the flag; every later question shows the guide as soon as
            // its paths are built.
            if (_isFirst)
            {
                _showGuide();
            }
            else
            {
                _isFirst = true;
            }
        }

        /// <summary>
        /// Returns the world points the guide follows from the knob to the end of the target path;
        /// -1 means the correct path.
        /// </summary>
        public Vector3[] GetGuidePath(int index = -1)
        {
            if (index == -1)
            {
                index = _rightPathIndex;
            }

            // If the knob is already on the target path, the route is just the knob and that
            // path's end at percentage 1.
            if (_currentPathIndex == index)
            {
                return new[]
                {
                    _joystickTF.position, _pathTweenerArray[index].PathGetPoint(1),
                };
            }

            // With three or fewer paths each answer path starts where the knob can reach it, so
            // the route is knob, path start, path end.
            if (_pathParent.childCount <= 3)
            {
                return new[]
                {
                    _joystickTF.position, _pathTweenerArray[index].PathGetPoint(0),
                    _pathTweenerArray[index].PathGetPoint(1),
                };
            }

            var pathList = _openGiftMapProxy.GetPanelPaths(_panelIndex);

            // Gives the chain of path indices from the current path to the target; the code below
            // reads entries 0 and 1, so the chain needs at least two.
            var output = GetPathTweenIndex(pathList, index);
            var tempTweenCount = output.Count;
            var tempTween = new Tween[tempTweenCount];
            var list = new List<Vector3>();

            Vector3 target;
            Vector3 point1Start;
            Vector3 point1End;
            Vector3 point2Start;
            Vector3 point2End;

            for (int i = 0; i < tempTweenCount; i++)
            {
                tempTween[i] = _pathTweenerArray[output[i]];
            }

            list.Add(_joystickTF.position);

            point1Start = tempTween[0].PathGetPoint(0);
            point1End = tempTween[0].PathGetPoint(1);
            point2Start = tempTween[1].PathGetPoint(0);
            point2End = tempTween[1].PathGetPoint(1);

            // Endpoints within a squared distance of 0.1, about 0.32 units, count as joined. If
            // the first path's start meets the second path, the route heads to that start;
            // otherwise it heads to the first path's end.
            if ((point1Start - point2Start).sqrMagnitude < 0.1)
            {
                target = point1Start;
            }
            else if ((point1Start - point2End).sqrMagnitude < 0.1)
            {
                target = point1Start;
            }
            else if ((point1End - point2Start).sqrMagnitude < 0.1)
            {
                target = point1End;
            }
            else
            {
                target = point1End;
            }

            list.Add(target);

            // Each later path that touches the current target adds its far end. For example, with
            // chain [3, 1], the target is the joint of paths 3 and 1, and path 1's other end is
            // appended. A path touching neither end is skipped.
            for (int i = 1; i < tempTweenCount; i++)
            {
                var child = tempTween[i];
                var childPoint1Start = child.PathGetPoint(0);
                var childPoint1End = child.PathGetPoint(1);
                if ((target - childPoint1Start).sqrMagnitude < 0.1)
                {
                    target = childPoint1End;
                    list.Add(target);
                }
                else if ((target - childPoint1End).sqrMagnitude < 0.1)
                {
                    target = childPoint1Start;
                    list.Add(target);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 通过两个点反推重合的路径，找出手指路径的路径
        /// </summary>
        /// <param name="pathList"></param>
        /// <param name="targetIndex"></param>
        /// <param name="index"></param>
        private List<int> GetPathTweenIndex(List<List<int>> pathList, int targetIndex, int index = 0)
        {
            // Searches the panel's chains for one that runs from the current path to targetIndex,
            // either forwards or backwards, starting the match at position index.
            List<int> children;

            for (int i = 0; i < pathList.Count; i++)
            {
                children = pathList[i];

                // Chains too short to have an entry after position index are skipped at this
                // depth.
                if (index + 1 < children.Count)
                {
                    // Forward match: for example, chain [3, 4, 1] with current 3, target 1 and
                    // index 0 returns [3, 4, 1]; a deeper index drops the entries before the
                    // current path.
                    if (children[index] == _currentPathIndex && children[children.Count - 1] == targetIndex)
                    {
                        int count = children.Count - index;
                        var outputList = new List<int>();
                        for (int j = 0; j < count; j++)
                        {
                            outputList.Add(children[index++]);
                        }

                        return outputList;
                    }

                    // Backward match: the chain is read from its last entry down to position
                    // index. For example, [1, 4, 3] with current 3 and target 1 gives [3, 4, 1].
                    if (children[children.Count - 1] == _currentPathIndex && children[index] == targetIndex)
                    {
                        int count = children.Count;
                        int diff = count - index;
                        count--;
                        var outputList = new List<int>();
                        for (int j = 0; j < diff; j++)
                        {
                            outputList.Add(children[count--]);
                        }

                        return outputList;
                    }
                }
            }

            // With no match at this depth the search retries one position further in. If no chain
            // holds the pair at any depth, the recursion never ends, so the proxy must list a
            // route for every pair asked.
            return GetPathTweenIndex(pathList, targetIndex, index + 1);
        }

        void KillPathTween()
        {
            // Null before the first AddPath.
            if (_pathTweenerArray == null)
            {
                return;
            }

            for (int i = 0; i < _pathTweenerArray.Length; i++)
            {
                _pathTweenerArray[i].Kill();
            }
        }

        void OnDrag(DragEvent3D eventData)
        {
            if (!_isCanCtrl)
            {
                return;
            }

            // Rays reach 50 units, and the hit point is snapped onto the paths instead of being
            // used directly.
            _screenPos = Input.mousePosition;
            _ray = _camera.ScreenPointToRay(_screenPos);
            Physics.RaycastNonAlloc(_ray, _hits, 50);
            _joystickTF.position = GetNearPoint(_hits[0].point);
        }

        /// <summary>
        /// Returns the knob's next world position. The start of the current path is the first
        /// candidate, then every sampled point of every path is tested, and the closest one sets
        /// the target and possibly a new _currentPathIndex.
        /// </summary>
        Vector3 GetNearPoint(Vector3 point)
        {
            _temptarget = _pathTweenerArray[_currentPathIndex].PathGetPoint(0);
            _disSqr = (point - _temptarget).sqrMagnitude;
            int tempIndex = _currentPathIndex;
            for (int i = 0; i < _pathTweenerArray.Length; i++)
            {
                for (int index = 0; index < _pathPointLength; index++)
                {
                    _tempNow = _pathTweenerArray[i].PathGetPoint(index * _pathPointStepLength);
                    _tempNowdisSqr = ((point - _tempNow)).sqrMagnitude;
                    if (_tempNowdisSqr < _disSqr)
                    {
                        _temptarget = _tempNow;
                        _disSqr = _tempNowdisSqr;
                        _currentPathIndex = i;
                    }
                }
            }

            // A switch to another path is accepted only if the two paths share an endpoint within
            // a squared distance of 0.1, so the knob cannot jump across the panel between paths
            // that do not touch.
            if (_currentPathIndex != tempIndex)
            {
                var tempStart1 = _pathTweenerArray[tempIndex].PathGetPoint(0);
                var tempEnd1 = _pathTweenerArray[tempIndex].PathGetPoint(1);

                var tempStart2 = _pathTweenerArray[_currentPathIndex].PathGetPoint(0);
                var tempEnd2 = _pathTweenerArray[_currentPathIndex].PathGetPoint(1);

                float dis1 = (tempStart1 - tempStart2).sqrMagnitude;
                float dis2 = (tempStart1 - tempEnd2).sqrMagnitude;
                float dis3 = (tempEnd1 - tempStart2).sqrMagnitude;
                float dis4 = (tempEnd1 - tempEnd2).sqrMagnitude;

                if (dis1 < 0.1f || dis2 < 0.1f || dis3 < 0.1f || dis4 < 0.1f)
                {
                    if (_isPoor)
                    {
                        SetPoorPathStep();
                    }

                    // The knob is lifted 0.1 above the path point.
                    _temptarget.y += 0.1f;
                    return _temptarget;
                }
                else
                {
                    // A rejected switch restores the old path and leaves the knob where it is.
                    _currentPathIndex = tempIndex;

                    if (_isPoor)
                    {
                        // Rejections are counted across calls and reset only here: on the fourth,
                        // a poor device switches to the finer 11-point sampling so the knob can
                        // find a joint.
                        _samePlaceCount++;
                        if (_samePlaceCount > 3)
                        {
                            XPI.Log.Info("原地罚站，设置为默认步长检查", Color.yellow);
                            _samePlaceCount = 0;
                            SetDefaultPathStep();
                        }
                    }

                    return _joystickTF.position;
                }
            }
            else
            {
                // A move along the same path also returns poor devices to coarse sampling.
                if (_isPoor)
                {
                    SetPoorPathStep();
                }

                _temptarget.y += 0.1f;
                return _temptarget;
            }
        }

        void OnPointerDown(DragEvent3D eventData)
        {
            // Ignored for multi-touch, while control is locked or while a press is already held.
            if (Input.touchCount > 1 || !_isCanCtrl || _isDown)
            {
                return;
            }

            _isDown = true;
            PlaySpeakerAnimation();
            _stopGuide?.Invoke();

            if (Voice.GetInfo("opengiftmap.seg/audio/voice/vgg08003.ogg") == null && !_isPlayWordAudio)
            {
                _isPlayWordAudio = true;

                DOTween.Sequence()
                    .AppendInterval(1)
                    .AppendCallback(() => { _isPlayWordAudio = false; })
                    .SetLink(gameObject);
            }

            // Stops the shake and any knob tweens so they do not override the position set below.
            _seq?.Kill(false);
            _joystickTF.DOKill(false);
            _screenPos = Input.mousePosition;
            _ray = _camera.ScreenPointToRay(_screenPos);
            Physics.RaycastNonAlloc(_ray, _hits, 50);
            // 手柄类不更新位置
            if (!ChineseCharacterUtility.IsTV())
            {
                _joystickTF.position = GetNearPoint(_hits[0].point);
            }

            _joystickTF.localScale = Vector3.one * 1.35f;
            // Hides the right or wrong light from the last release.
            HideLightEffect();
        }

        /// <summary>
        /// 隐藏路径亮灯
        /// </summary>
        void HideLightEffect()
        {
            for (int i = 0; i < _lightEffect.Length; i++)
            {
                GameObject go = _lightEffect[i];
                EffectManager.HideHolders(go.name, go);
            }
        }

        void OnPointerUp(DragEvent3D eventData)
        {
            if (!_isCanCtrl)
            {
                return;
            }

            _isDown = false;
            _seq?.Kill(false);
            _joystickTF.DOKill(false);
            _joystickTF.localScale = Vector3.one * 1.2f;

            // Only answer paths 0 to 2 can be graded; releasing on path 3 or higher just shows the
            // guide again.
            if (_currentPathIndex <= 2)
            {
                // The answer counts as chosen when the knob is within a squared distance of 0.1 of
                // the path end or 0.3 of its 80 % point.
                var pathStart = _pathTweenerArray[_currentPathIndex].PathGetPoint(1);
                var pathMiddle = _pathTweenerArray[_currentPathIndex].PathGetPoint(0.8f);

                // 判断当前位置是否在start点，开始答题
                if ((_joystickTF.position - pathStart).sqrMagnitude < 0.1f ||
                    (_joystickTF.position - pathMiddle).sqrMagnitude < 0.3f)
                {
                    // Input is locked first so no second answer can be given during the feedback
                    // animations.
                    TVButtonListenSwitch(false);
                    
                    _isCanCtrl = false;

                    // 做题
                    if (_currentPathIndex == _rightPathIndex)
                    {
                        _openGiftProxy.StreakOfCorrectAnswers += 1;
                        _openGiftProxy.OpenGiftAnswerData(AnswerResultType.答对);
                        _openGiftProxy.TipsImageSwitch(false);

                        _joystickTF.DOScale(Vector3.one, 0.2f).SetLink(_joystickTF.gameObject);
                        // Snaps to the path end in 0.2 s, then reveals the full term, advances the
                        // progress bar and drops the knob 1.16 in local y.
                        _joystickTF.DOMove(pathStart, 0.2f).SetEase(Ease.Linear).SetLink(_joystickTF.gameObject)
                            .OnComplete(() =>
                            {
                                ShowFinishContent();
                                Facade.SendNotification("opengiftcommoncmds_up_progress_bar");
                                Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01114.ogg");

                                _joystickTF.DOLocalMoveY(-1.16f, 0.5f).SetEase(Ease.Linear)
                                    .SetLink(_joystickTF.gameObject);

                                _openGiftProxy.PlayWordAudio(_rightWord);
                                GameObject lightEffect = _lightEffect[0];
                                // Hiding before showing restarts the effect if it is still
                                // running.
                                EffectManager.HideHolders(lightEffect.name, lightEffect);
                                EffectManager.ShowHolders(lightEffect.name, lightEffect);

                                _mask.DOFade(0.0f, 0.5f).SetEase(Ease.Linear).SetDelay(1.5f).SetLink(Mask);
                                Facade.SendNotification("audioplaymanagercmds_set_bgm_volume", 1f, 0.5f);

                                // After a 1.5 s delay the mask fades and the panel shrinks;
                                // _addCount runs only when the shrink completes, which moves on to
                                // the next question.
                                ControlPanel.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack)
                                    .SetDelay(1.5f).OnComplete(() =>
                                    {
                                        // The streak notice fires at every multiple of 3, and from
                                        // 6 upward the streak resets. So a streak of 3 gets the
                                        // notice and is kept, while 6 gets the notice and drops to
                                        // 0.
                                        if (_openGiftProxy.StreakOfCorrectAnswers > 0 &&
                                            _openGiftProxy.StreakOfCorrectAnswers % 3 == 0)
                                        {
                                            Facade.SendNotification("settlementcmds_show_continuous_likes",
                                                _openGiftProxy.StreakOfCorrectAnswers);
                                            if (_openGiftProxy.StreakOfCorrectAnswers >= 6)
                                            {
                                                _openGiftProxy.StreakOfCorrectAnswers = 0;
                                            }
                                        }

                                        _camera.orthographic = true;
                                        _addCount();
                                    }).SetLink(ControlPanel);
                            });
                    }
                    else
                    {
                        // A wrong answer breaks the streak, shows the tip with the right word and
                        // stores the word as wrong.
                        _openGiftProxy.StreakOfCorrectAnswers = 0;
                        _openGiftProxy.OpenGiftAnswerData(AnswerResultType.答错);
                        _openGiftProxy.TipsImageSwitch(true, _rightWord);
                        _openGiftProxy.isAllRight = false;

                        _joystickTF.DOMove(pathStart, 0.2f).SetEase(Ease.Linear).SetLink(_joystickTF.gameObject)
                            .OnComplete(() =>
                            {
                                Voice.Play("opengiftmap.seg/audio/voice/vgg08004.ogg");
                                Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01116.ogg");
                                GameObject lightEffect = _lightEffect[1];
                                EffectManager.HideHolders(lightEffect.name, lightEffect);
                                EffectManager.ShowHolders(lightEffect.name, lightEffect);
                                Facade.GetProxy<StorageLearningDataProxy>().SetCourseWrongWord(_rightWord);

                                ShakeJoystick();

                                // The 0.43 s delay equals the shake length
                                // (0.05+0.05+0.05+0.08+0.1+0.1); the knob then returns to the
                                // path's midpoint and control comes back.
                                _joystickTF.DOMove(_pathTweenerArray[_currentPathIndex].PathGetPoint(0.5f), 0.3f)
                                    .SetLink(_joystickTF.gameObject).SetDelay(0.43f).OnComplete(
                                        () =>
                                        {
                                            _isCanCtrl = true;
                                            _showGuide?.Invoke();
                                            TVButtonListenSwitch(true);

                                        });
                            });
                    }
                }
                else
                {
                    _showGuide?.Invoke();
                }
            }
            else
            {
                _showGuide?.Invoke();
            }
        }
        
        /// <summary>
        /// Plays the question audio and animates the speaker pieces. Single-character types play
        /// the word once with one loop; term types play the term audio with two loops. 看图识字 matches
        /// no case and does nothing.
        /// </summary>
        public void PlaySpeakerAnimation()
        {
            // An earlier animation still running blocks a new start; the field is cleared in the
            // sequence's final callback.
            if (_speakerTween != null)
            {
                return;
            }

            int loopNum = 0;

            switch (_openGiftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.象形字:
                    loopNum = 1;
                    _openGiftProxy.PlayWordAudio(_rightWord);
                    break;

                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    loopNum = 2;
                    _openGiftProxy.PlayTermCombineAudio(_rightWord);
                    break;
            }

            if (loopNum <= 0)
            {
                return;
            }

            // One loop lasts 0.8 s: both pieces hide, the first appears, the second appears, both
            // hide, then both show.
            _speakerTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[0].SetActive(true); })
                .AppendInterval(0.2f)
                .AppendCallback(() => { _speakerObjs[1].SetActive(true); })
                .AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(false);
                    _speakerObjs[1].SetActive(false);
                }).AppendInterval(0.2f)
                .AppendCallback(() =>
                {
                    _speakerObjs[0].SetActive(true);
                    _speakerObjs[1].SetActive(true);
                    _speakerTween = null;
                })
                .SetLoops(loopNum).SetLink(_speakerObjs[0]).SetLink(_speakerObjs[1]);
        }

        /// <summary>
        /// 答错使控制杆手柄左右晃动
        /// </summary>
        void ShakeJoystick()
        {
            // Offsets are relative to the local x captured at the start: +0.05, back, -0.05, back,
            // +0.05, back, 0.43 s in total.
            var pos = _joystickTF.localPosition.x;
            _seq?.Kill(false);
            Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01115.ogg");
            // This local shadows the component's own gameObject, so every link below binds to the
            // knob.
            var gameObject = _joystickTF.gameObject;
            _seq = DOTween.Sequence()
                .SetLink(gameObject)
                .Append(_joystickTF.DOLocalMoveX(pos + 0.05f, 0.05f)
                    .SetLink(gameObject))
                .Append(_joystickTF.DOLocalMoveX(pos, 0.05f)
                    .SetLink(gameObject))
                .Append(_joystickTF.DOLocalMoveX(pos - 0.05f, 0.05f)
                    .SetLink(gameObject))
                .Append(_joystickTF.DOLocalMoveX(pos, 0.08f)
                    .SetLink(gameObject))
                .Append(_joystickTF.DOLocalMoveX(pos + 0.05f, 0.1f)
                    .SetLink(gameObject))
                .Append(_joystickTF.DOLocalMoveX(pos, 0.1f)
                    .SetLink(gameObject));
        }

        async void Pictograph(string word)
        {
            // Runs after SetPath has moved on; if the widget is disposed or no texture loads, the
            // views are left as they are.
            var (success, texture) = await _resUtiProxy.LoadWordHintTexture(word).SuppressCancellationThrow();
            if (IsDisposed || texture == null)
            {
                return;
            }

            _pictographTr.gameObject.SetActive(true);
            _pictographSp.materials[0].mainTexture = texture;
            _termObj.SetActive(false);
            _speakerParent.gameObject.SetActive(false);
            _wordRenderer.gameObject.SetActive(false);
            _lookAndFillPharse.gameObject.SetActive(false);
            _listenAndFillPharse.gameObject.SetActive(false);
            _listenCharacter.gameObject.SetActive(false);
            // Audio starts only once the hint image is showing.
            PlaySpeakerAnimation();
        }

        private void ListenAndFillPharse(string word)
        {
            // Builds the same pinyin placeholder and font sizes as the 听音组词 branch, then shows
            // this view and plays the term audio at once, before the panel scale-in ends.
            _speakerParent.DOLocalMoveZ(-0.23f, 0).SetLink(_speakerParent.gameObject);

            var showWord = _openGiftProxy.GetTerm(word);
            string[] pinyins = _openGiftProxy.GetTermPinyins(word, showWord);
            //字词
            int index = showWord.IndexOf(word);
            string changgeStr = "(<color=#FB9532><font=0>" + pinyins[index] + "</font></color>)";
            string str = showWord.Remove(index, 1);
            str = str.Insert(index, changgeStr);

            _listenAndFillPharseText.text = str;

            if (showWord.Length > 2)
            {
                if (pinyins[index].Length > 4)
                {
                    _listenAndFillPharseText.fontSize = 1.8f;
                }
                else
                {
                    _listenAndFillPharseText.fontSize = 2f;
                }
            }
            else if (pinyins[index].Length > 4)
            {
                _listenAndFillPharseText.fontSize = 2f;
            }
            else
            {
                _listenAndFillPharseText.fontSize = 2.5f;
            }

            _currentText = _listenAndFillPharseText;

            _finishContent = showWord;

            _pictographTr.gameObject.SetActive(false);
            _termObj.SetActive(false);
            _speakerParent.gameObject.SetActive(true);
            _wordRenderer.gameObject.SetActive(false);
            _lookAndFillPharse.gameObject.SetActive(false);
            _listenAndFillPharse.gameObject.SetActive(true);
            _listenCharacter.gameObject.SetActive(false);
            PlaySpeakerAnimation();
        }

        private async void LookAndFillPharse(string word)
        {
            var showWord = _openGiftProxy.GetTerm(word);
            string[] pinyins = _openGiftProxy.GetTermPinyins(word, showWord);
            //字词
            int index = showWord.IndexOf(word);
            string changgeStr = "(<color=#FB9532><font=0>" + pinyins[index] + "</font></color>)";
            string str = showWord.Remove(index, 1);
            str = str.Insert(index, changgeStr);
            // The placeholder text is set before the await, but the view is switched on only after
            // the sprite has loaded.
            _lookAndFillPharseText.text = str;

            var (success, sprite) = await _openGiftProxy.GetTermSprite(word, showWord).SuppressCancellationThrow();

            if (IsDisposed)
            {
                return;
            }

            // A null sprite keeps whatever sprite the image already had.
            if (sprite != null)
            {
                _lookFillPharseImage.sprite = sprite;
            }

            if (showWord.Length > 2)
            {
                if (pinyins[index].Length > 4)
                {
                    _lookAndFillPharseText.fontSize = 1.8f;
                }
                else
                {
                    _lookAndFillPharseText.fontSize = 2f;
                }
            }
            else if (pinyins[index].Length > 4)
            {
                _lookAndFillPharseText.fontSize = 2f;
            }
            else
            {
                _lookAndFillPharseText.fontSize = 2.5f;
            }

            _currentText = _lookAndFillPharseText;

            _finishContent = showWord;

            _pictographTr.gameObject.SetActive(false);
            _termObj.SetActive(false);
            _speakerParent.gameObject.SetActive(false);
            _wordRenderer.gameObject.SetActive(false);
            _lookAndFillPharse.gameObject.SetActive(true);
            _listenAndFillPharse.gameObject.SetActive(false);
            _listenCharacter.gameObject.SetActive(false);
        }

        public void ShowFinishContent()
        {
            // Runs after a correct answer; the text box and content are those set by the latest
            // question that filled them.
            if (_currentText != null)
            {
                if (!string.IsNullOrEmpty(_finishContent))
                {
                   _currentText.text = _finishContent;
                }
            }
        }

        /// <summary>
        /// 添加TV按钮监听
        /// </summary>
        async void AddTVInput()
        {
            // 编辑器不需要显示
            if (!ChineseCharacterUtility.IsTV())
            {
                // Off TV no button UI is shown or hooked.
                return;
            }
            
            // Waits for the player input window; the widget may be disposed by then, hence the
            // check.
            await AppCore.UI.ShowAsync(Main.UIs.WndPlayerInput, true);
            if (IsDisposed)
            {
                return;
            }

            _playerInputProxy = Facade.GetProxy<PlayerInputProxy>();
            _playerInputWidget = _playerInputProxy.PlayerInputWidget;
            // Press and release of the move button map to OnPressTVButton and OnReleaseTVButton.
            _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
        }
        
        /// <summary>
        /// TV只能是单点，未制作每步路径点滑动。
        /// </summary>
        void OnPressTVButton()
        {
            if (!_isCanCtrl)
            {
                return;
            }
            
            // Reuses the press handler with a null event, which skips the raycast on TV.
            OnPointerDown(null);
            // The direction, scaled by 0.75, is read once per press and reused by every hold tick.
            Vector3 direction = _playerInputProxy.GetMoveDirection3D(0.75f);
            // Starting at 0.3 makes the first hold tick move at once; after that it moves every
            // 0.3 s until the hold passes 0.3 s, then every frame.
            _timer = 0.3f;
            // 长按直接移动
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                _timer += Time.deltaTime;
                _holdTimer += Time.deltaTime;
                if (_timer >= 0.3f || _holdTimer > 0.3f)
                {
                    _timer = 0;
                    // Each step aims one direction offset ahead and lets GetNearPoint snap it onto
                    // a path.
                    _joystickTF.position = GetNearPoint(_joystickTF.position + direction);
                }
            });
        }

        void OnReleaseTVButton()
        {
            // Resetting the hold timer makes the next press start with the slower stepping.
            _holdTimer = 0;
            OnPointerUp(null);
        }

        public void TVButtonListenSwitch(bool enable)
        {
            // 在编辑器打开，避免影响满屏按钮功能
            if (ChineseCharacterUtility.IsTV())
            {
                // Only TV builds send the notice; elsewhere full-screen buttons are left alone.
                Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
            }
        }

        /// <summary>
        /// 销毁时禁用Input
        /// </summary>
        protected override void OnDispose()
        {
            // Stops TV button listening when the widget goes away.
            TVButtonListenSwitch(false);
        }

        protected OperatingFloorWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// Paths are relative to the widget's transform; the knob sits under the control panel, so
        /// the panel's scale also scales it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Mask = BaseView.FindObject("Quad", transform);
            ControlPanel = BaseView.FindObject("汉字主版本-开礼物6-控制面板", transform);
            Mian_ban = BaseView.FindObject("汉字主版本-开礼物6-控制面板/面板", transform);
            Joystick = BaseView.FindObject("汉字主版本-开礼物6-控制面板/操作杆", transform);
        }
    }
}
