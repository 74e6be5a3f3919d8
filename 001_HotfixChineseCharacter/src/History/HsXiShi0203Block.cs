/*
 * Runs a two-phase answer game: the first six correct answers play a scissors cut, and later ones
 * paint a piece of cloth with a brush. HsXiShi0203Block gives each HsXiShi0203ItemWidget its own
 * copies of the UI scissors and brush and registers Brush as the show callback, so brush-phase
 * items take the colour of the current cloth. OnAnswerRight picks the phase from
 * _currentRoundCount, and after the sixth answer switches every widget to its brush and sets
 * _isBrush, which also changes the depth GetWorldPosition uses. The base answer handling runs only
 * when each animation ends.
 */
using System;
using System.Collections;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0203Block : HsGameBaseBlock
    {
        /// <summary>
        /// Distances added to the scene camera's z when mapping UI positions into the scene:
        /// _deapth for scissors, _brushDeapth once _isBrush is set.
        /// </summary>
        private readonly float _deapth = 11.7f;
        private readonly float _brushDeapth = 9f;

        public const string NAME = "HsXiShi0203Block";
        private Camera _sceneCamera;
        private Animator _cutAnim;
        private Transform _scissors;
        private GameObject _cutEffect;
        private Vector3 _targetRot;
        private GameObject _animScissors;
        private Transform _animScissorsPoint;
        private Transform _scissorsTargetPoint;
        private Transform _colorfulCloth;
        private Transform _cameraEndPoint;
        private GameObject _uiScissors;
        private GameObject _uiBrush;
        private Transform[] _brushList;
        private Material[] _brushMatList;
        private GameObject[] _brushEffectList;
        private Transform _brushStartPoint;
        private Transform[] _clothList;
        /// <summary>
        /// Set at the sixth answer; enables brush colouring in Brush and selects the brush depth in
        /// GetWorldPosition.
        /// </summary>
        private bool _isBrush;
        private Transform _currentBrush;
        private GameObject _currentBrushEffect;
        private Animator _currentBrushAnim;
        /// <summary>
        /// Cloth for the current brush round; its children are the points painted in order.
        /// </summary>
        private Transform _currentPointParent;

        protected override void InitData()
        {
            base.InitData();
            // Templates that AddItemWidget copies under each item.
            _uiScissors = FindObjectInGame<Transform>("剪刀旋转对点/新汉字-螺祖关卡2-剪刀 (2)").gameObject;
            _uiBrush = FindObjectInGame<Transform>("汉字@刷子_互动_刷颜色").gameObject;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _colorfulCloth = FindObjectInGame<Transform>("新汉字-西施关卡2-彩色衣服");
            // Cloth children are indexed by round minus six, so round 6 uses child 0 and round 7
            // child 1; each child's name is parsed as an integer index into the brush lists.
            var count = _colorfulCloth.childCount;
            _clothList = new Transform[count];
            for (var i = 0; i < count; i++)
            {
                _clothList[i] = _colorfulCloth.GetChild(i);
            }

            var brushParent = FindObjectInGame<Transform>("刷子");
            count = brushParent.childCount;
            _brushList = new Transform[count];
            _brushMatList = new Material[count];
            _brushEffectList = new GameObject[count];
            for (var i = 0; i < count; i++)
            {
                var child = brushParent.GetChild(i);
                _brushList[i] = child;
                // Each brush child must hold this nested effect object and a SkinnedMeshRenderer
                // on its second child with at least two materials; material 1 is the paint colour
                // handed to the UI brushes.
                _brushEffectList[i] = child.Find("shuazi_00/shuazi_01/shuazi_02/shuazi_03/shuazi_04/shuazi_05/shuazi_06/上色特效")
                    .gameObject;
                _brushMatList[i] = ((SkinnedMeshRenderer)child.GetChild(1).GetComponent("SkinnedMeshRenderer"))
                    .materials[1];
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = AddWidget<HsXiShi0203ItemWidget>(tran);
            Items[index] = item;
            // Each item gets its own instances, so SwitchTool and colour changes affect that item
            // only.
            item.SetScissors(GameObject.Instantiate(_uiScissors, tran).transform);
            item.SetBrush(GameObject.Instantiate(_uiBrush, tran).transform);
            // ShowItem invokes this callback every time the item is shown.
            item.SetShowCallBack(Brush);
        }

        private void Brush(HsXiShi0203ItemWidget item)
        {
            // Before the brush phase this does nothing; afterwards the current round's cloth name
            // picks the material. Example: in round 7 a cloth at index 1 named "2" selects
            // _brushMatList[2].
            if (_isBrush)
            {
                item.SetBrushColor(_brushMatList[int.Parse(_clothList[_currentRoundCount - 6].name)]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            var i = (HsXiShi0203ItemWidget)item;
            // Hides the tool on the tapped item, since the scene copy now plays the animation.
            i.CurrentProp.gameObject.SetActive(false);
            if (_currentRoundCount < 6)
            {
                // With the animator off, the From tweens start the scissors rig at the item's tool
                // position and bring it back to its own pose; the animator is turned on again when
                // they finish.
                _cutAnim.enabled = false;
                _scissors.gameObject.SetActive(true);
                _animScissorsPoint.DORotate(_scissorsTargetPoint.eulerAngles, 0.6f).From()
                    .SetLink(_animScissorsPoint.gameObject);
                _animScissorsPoint.DOMove(GetWorldPosition(i.Scissors.position), 0.6f).From().OnComplete(() =>
                {
                    _cutAnim.enabled = true;
                    _animScissors.SetActive(true);
                    _scissors.gameObject.SetActive(false);
                    _cutAnim.SetTrigger("Cut");
                    Audio.Sound.Play("hscharacterxishi.seg/audio/sound/xs0203001.ogg", true);
                    // Example: a 2 s clip gives a wait of dur + 0.6 s, that is 2.6 s, or 2.1 s
                    // when the 0.5 s cut applies.
                    var dur = _cutAnim.GetCurrentAnimatorStateInfo(0).length;
                    if (_currentRoundCount != 0)
                    {
                        dur -= 0.5f;
                    }

                    // This callback runs 0.6 s after the increment below, so it sees the advanced
                    // count: it is true for the sixth cut, whose looping sound is stopped after 1
                    // s.
                    if (6 == _currentRoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            Audio.Sound.GetInfo("hscharacterxishi.seg/audio/sound/xs0203001.ogg")?.Stop(false, true);
                        },1f);

                    }

                    // After the wait the looping sound stops, the animated scissors hide and the
                    // base handling completes the round.
                    AddTimeOut(() =>
                    {
                        Audio.Sound.GetInfo("hscharacterxishi.seg/audio/sound/xs0203001.ogg")?.Stop(false, true);
                        _animScissors.SetActive(false);
                        base.OnAnswerRight(item);
                    }, dur + 0.6f);
                }).SetLink(_animScissorsPoint.gameObject);
            }
            else
            {
                // Round 6 maps to cloth child 0; the cloth's name gives the index into the brush,
                // effect and material lists.
                _currentPointParent = _clothList[_currentRoundCount - 6];
                var index = int.Parse(_currentPointParent.name);
                _currentBrush = _brushList[index];
                _currentBrushEffect = _brushEffectList[index];
                _currentBrushAnim = _currentBrush.GetComponent<Animator>();
                AddCoroutine(BrushPoints(i));
            }

            // Incremented at once, before the cut or brush animation ends, so the callbacks and
            // BrushPoints see the next round's value.
            _currentRoundCount++;
            // After the sixth answer every widget swaps its scissors for the brush and _isBrush
            // turns on.
            if (6 == _currentRoundCount)
            {
                for (var j = 0; j < Items.Length; j++)
                {
                    ((HsXiShi0203ItemWidget)Items[j]).SwitchTool();
                    _isBrush = true;
                }
            }
        }

        private IEnumerator BrushPoints(HsXiShi0203ItemWidget item)
        {
            // Starts the scene brush at the tapped item's UI brush position with the start point's
            // rotation and scale.
            _currentBrush.eulerAngles = _brushStartPoint.eulerAngles;
            _currentBrush.localScale = _brushStartPoint.localScale;
            _currentBrush.position = GetWorldPosition(item.Brush.position);
            _currentBrush.gameObject.SetActive(true);
            var dur = 1.3f;
            // Visits the points in order: the first move takes 1.3 s while the brush scales to 1
            // and turns, later moves 0.3 s; each waits its duration plus 0.7 s so the 0.6 s paint
            // step ends first. Example: three points take 2.0 + 1.0 + 1.0 s, then 0.5 s more
            // before the brush hides.
            for (int j = 0; j < _currentPointParent.childCount; j++)
            {
                _currentBrush.gameObject.SetLayer(2);
                var point = _currentPointParent.GetChild(j);
                var rend = point.GetComponentInChildren<Renderer>();
                if (j == 0)
                {
                    dur = 1.3f;
                    _currentBrush.DOScale(1f, 1);
                    _currentBrush.DORotate(Vector3.up * 90, 1);
                }
                else
                {
                    dur = 0.3f;
                }

                _currentBrush.DOMove(point.position, dur).OnComplete(() =>
                {
                    _currentBrushAnim.SetTrigger("Play");
                    _currentBrushEffect.SetActive(true);
                    point.gameObject.SetActive(true);
                    // Each point is revealed by fading its material in from transparent over 0.6
                    // s.
                    rend.material.DOFade(0, 0.6f).From().SetLink(rend.gameObject);
                    AddTimeOut(()=>
                    {
                        _currentBrushAnim.SetTrigger("End");
                        _currentBrushEffect.SetActive(false);
                    }, 0.6f);
                }).SetLink(_currentBrush.gameObject);
                yield return Coro.Wait(dur+0.7f);
            }
            yield return Coro.Wait(0.5f);
            _currentBrush.gameObject.SetActive(false);

            // The count was advanced in OnAnswerRight, so this is true after the final answer; the
            // camera then moves to the end point before base handling runs.
            if (RoundCount == _currentRoundCount)
            {
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_sceneCamera.gameObject);
                yield break;
            }
            
            base.OnAnswerRight(item);
        }

        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // Converts a UI position to screen space with the UI camera, sets its z to the scene
            // camera's z plus the phase depth, and projects it back with the scene camera.
            var worldPos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            worldPos.z = _sceneCamera.transform.position.z + (_isBrush ? _brushDeapth : _deapth);
            return _sceneCamera.ScreenToWorldPoint(worldPos);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cutAnim = FindObjectInGame<Animator>("汉字@剪刀_互动_西施裁剪布_1");
            _scissors = FindObjectInGame<Transform>(
                "汉字@剪刀_互动_西施裁剪布_1/jiandao_ 00/jiandao_ 01/新汉字-螺祖关卡2-剪刀 (1)");
            _animScissors = FindObjectInGame("汉字@剪刀_互动_西施裁剪布_1/剪刀");
            _animScissorsPoint = FindObjectInGame<Transform>("汉字@剪刀_互动_西施裁剪布_1/jiandao_ 00/jiandao_ 01");
            _scissorsTargetPoint = FindObjectInGame<Transform>("剪刀旋转对点");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _brushStartPoint = FindObjectInGame<Transform>("橘色 (1)");
        }
    }

    /// <summary>
    /// Item widget holding two tool copies placed under it; CurrentProp is the one shown and
    /// shaken, the scissors until SwitchTool makes it the brush.
    /// </summary>
    public class HsXiShi0203ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriBrushScale;
        private Vector3 _oriBrushPos;
        public Transform Brush { get; private set; }

        private Vector3 _oriScissorsScale;
        private Vector3 _oriScissorsPos;
        public Transform Scissors { get; private set; }
        public Transform CurrentProp { get; private set; }
        private SkinnedMeshRenderer _brushRenderer;
        private Action<HsXiShi0203ItemWidget> _showCallBack;

        protected HsXiShi0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetBrush(Transform brush)
        {
            Brush = brush;
            // Fixed local pose and scale for the copy under the item; they are saved so ShowItem
            // can restore them after tweens move it.
            brush.localPosition = new Vector3(-67f, 112f, 65.7f);
            brush.localEulerAngles = new Vector3(-209f, -267.4f, -349f);
            brush.localScale = Vector3.one * 368;
            brush.gameObject.SetLayer(gameObject.layer);
            _brushRenderer =
                (SkinnedMeshRenderer)brush.GetChild(1).GetComponent<SkinnedMeshRenderer>();
            _oriBrushScale = brush.localScale;
            _oriBrushPos = brush.localPosition;
        }

        public void SetScissors(Transform scissors)
        {
            Scissors = scissors;
            scissors.localPosition = new Vector3(32, -100, 24.6f);
            scissors.localEulerAngles = new Vector3(-125, 147.6f, -161.7f);
            scissors.localScale = Vector3.one * 230;
            scissors.gameObject.SetLayer(gameObject.layer);
            _oriScissorsScale = scissors.localScale;
            _oriScissorsPos = scissors.localPosition;
            CurrentProp = scissors;
        }

        public override void ShowItem()
        {
            // Resets both tools, then shows only CurrentProp and makes it the shake target before
            // base.ShowItem runs.
            Brush.localScale = _oriBrushScale;
            Brush.localPosition = _oriBrushPos;
            Scissors.localScale = _oriScissorsScale;
            Scissors.localPosition = _oriScissorsPos;
            CurrentProp.gameObject.SetActive(true);
            _shakeTran = CurrentProp;
            base.ShowItem();
            // Throws if SetShowCallBack was never called, since the delegate is invoked without a
            // null check.
            _showCallBack.Invoke(this);
        }

        public void SetShowCallBack(Action<HsXiShi0203ItemWidget> showCallBack)
        {
            _showCallBack = showCallBack;
        }

        public void SetBrushColor(Material mat)
        {
            // Renderer.materials returns a copy of the array, so the whole array is reassigned for
            // the change to apply.
            var mats = _brushRenderer.materials;
            mats[1] = mat;
            _brushRenderer.materials = mats;
        }

        public void SwitchTool()
        {
            // Hides the scissors; the brush appears on the next ShowItem, which activates
            // CurrentProp.
            Scissors.gameObject.SetActive(false);
            CurrentProp = Brush;
        }
    }
}
