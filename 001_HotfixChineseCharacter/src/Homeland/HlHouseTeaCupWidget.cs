/*
 * Drives a draggable living-room cup whose water is a material float "_high" and a material color.
 * TopFlowerToCup or SetTeaCup tween these to full and mark the cup full. Dragging a full cup onto
 * an eligible sprite detector hands the cup over through a notification; any other release, or a
 * plain click, tweens it home. HouseProxy's three pouring flags act as a shared busy state: the
 * cup sets its own flag when a drag begins and clears it when the return tween finishes or
 * CompleteTeaCup runs. CompleteTeaCup empties the water and resets position, rotation and the
 * shadow, either animated or at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using XPI;
using App.Main;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseTeaCupWidget : HlHouseToolBaseWidget
    {
        /// <summary>
        /// Value of "_high" that counts as a full cup; every fill tween targets it.
        /// </summary>
        private float _fullHight = 1.5f;
        /// <summary>
        /// The last drink poured in; SetTeaCup checks whether it is already tea.
        /// </summary>
        private TeaTableDrinkEffectType _currentEffectType;
        private GameObject _shadow;
        private Material _waterMat;
        /// <summary>
        /// Set only in fill tween OnComplete callbacks and cleared in CompleteTeaCup; EndDrag hands
        /// the cup to a sprite only while this is true.
        /// </summary>
        private bool _isFull;
        /// <summary>
        /// Level written to "_high" at init and whenever CompleteTeaCup empties the cup.
        /// </summary>
        private float _emptyHight;
        /// <summary>
        /// Filled by SetColor just before each color tween reads it.
        /// </summary>
        private Color _targetColor;

        /// <summary>
        /// Effect holders are found on first use and cached; a null field means not yet looked up,
        /// and StopEffect skips nulls.
        /// </summary>
        private GameObject _cupShowEffect_Kele;
        private GameObject _cupShowEffect_Cheng;
        private GameObject _cupShowEffect_Xuebi;
        private GameObject _cupShowEffect_Tea;

        protected HlHouseTeaCupWidget(Transform transform) : base(transform)
        {
        }

        public void InitTeaCup()
        {
            _dragTrans = transform;
            // Local position at init; every return tween and the non-animated reset move back to
            // it.
            _oriLocalPos = _dragTrans.localPosition;

            // Requires child 0 to be the shadow and child 1 the water mesh.
            _shadow = transform.GetChild(0).gameObject;

            // The renderer is given a new Material built from its current one, and later level and
            // color changes all go through _waterMat.
            _waterMat = new Material(transform.GetChild(1).GetComponent<MeshRenderer>().material);
            transform.GetChild(1).GetComponent<MeshRenderer>().material = _waterMat;
            _waterMat.SetFloat("_high", _emptyHight);

            InitNormalData();
            SetInputLimit(HouseLimitAreaType.客厅限制区);

            _dragOffset = new Vector3(-0.1f, 0.1f, 0);

            Log.Info("初始化茶杯");
        }

        /// <summary>
        /// 拖动开始调用
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            // Any active pouring flag blocks the drag, including the cup's own, so a second drag
            // cannot start until the cup is back home.
            if (!CheckIsCanInteractive() || CheckIsCupUsing())
                return;
            // When ClickDown already applied the drag look, it is not applied again; clearing
            // _isClicking stops the following ClickUp from sending the cup home.
            if (!_isClicking)
                SetDragState();
            else
                _isClicking = false;

            _isDraging = true;
            _shadow.SetActive(false);

            // Cleared only by the return tween's OnComplete or by CompleteTeaCup.
            HouseProxy.UpdateTeaCupPouring(true);
        }

        protected override void OnDrag(PointerEventData data)
        {
            if (!_isDraging)
                return;
            _dragTrans.position = GetPosition(data.position);
        }

        /// <summary>
        /// 拖动结束
        /// </summary>
        protected override void EndDrag(PointerEventData data)
        {
            if (!_isDraging)
                return;
            _isDraging = false;

            _ray = _mainCamera.ScreenPointToRay(data.position);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                //如果水杯是满的，则检测成功，否则继续检测，以便检测到后面的碰撞器
                if (_isFull && _hits[i].transform.name.Contains("场景精灵检测") && !HouseProxy.CheckIsSpriteEat(_hits[i].transform.name) && !HouseProxy.CheckIsSpriteInBalloon(_hits[i].transform.name))
                {
                    // Success leaves the cup where it was dropped; its pouring flag stays set
                    // until CompleteTeaCup runs.
                    RemoveDragState(true);
                    AppCore.Facade.SendNotification("hlhousespritecmds_put_tea_cup_to_sprite", new object[] { _hits[i].transform.name, _dragTrans });
                    return;
                }
            }

            // Reached when the cup is not full or no hit was an eligible sprite detector.
            RemoveDragState(false);
        }

        /// <summary>
        /// 点击按下调用
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || CheckIsCupUsing())
                return;

            // The press shows the drag look at once; if a drag follows, BeginDrag continues from
            // it.
            _isClicking = true;
            SetDragState();
        }

        /// <summary>
        /// 点击抬起调用
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            // Ignored when BeginDrag has already taken over the press.
            if (!_isClicking)
                return;
            _isClicking = false;
            RemoveDragState(false);
        }

        /// <summary>
        /// 是否右其他道具正在其他道具数据
        /// </summary>
        /// <returns></returns>
        private bool CheckIsCupUsing()
        {
            // True if the top flower, the cup or the teapot is pouring.
            if (HouseProxy.IsTopFlowerPouring || HouseProxy.IsTeaCupPouring || HouseProxy.IsTeaPotPouring)
                return true;
            return false;
        }

        /// <summary>
        /// 设置拖动状态外观
        /// </summary>
        protected override void SetDragState()
        {
            _shadow.SetActive(false);
            base.SetDragState();
            Audio.Voice.Play("homelandaudio.seg/homelandspritehouse/audio/voice/vjld01093.ogg", false);
        }

        /// <summary>
        /// 去除拖动状态外观
        /// </summary>
        protected override void RemoveDragState(bool isSuccess)
        {
            base.RemoveDragState(isSuccess);

            // Scale is reset in both outcomes, before branching.
            _dragTrans.localScale = Vector3.one;

            if (isSuccess)
            {
                // On success the cup keeps the drag layer; ResetDragLayer runs only on a return
                // home.
                SetDragLayer();
            }
            else
            {
                // The collider is off while the cup flies home, so it cannot be grabbed mid-tween,
                // and it is turned back on in OnComplete.
                CloseBoxCollider();
                _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).OnComplete(() =>
                {
                    _shadow.SetActive(true);
                    OpenBoxCollider();
                    HouseProxy.UpdateTeaCupPouring(false);
                    ResetDragLayer();
                }).SetLink(_dragTrans.gameObject);
            }
        }

        /// <summary>
        /// 顶壶倒出水倒入
        /// </summary>
        public void TopFlowerToCup(TeaTableDrinkEffectType drinkEffectType, float delayTime, float allDurationTime, System.Action endCallback)
        {
            // Hides every earlier drink effect before the new pour.
            StopEffect();
            _currentEffectType = drinkEffectType;
            SetColor(drinkEffectType);
            // Color and level tweens both wait delayTime, then run for allDurationTime -
            // delayTime; delay 0.5 with total 2 starts at 0.5 s, runs 1.5 s and ends at 2 s.
            _waterMat.DOColor(_targetColor, allDurationTime - delayTime).SetDelay(delayTime).SetLink(gameObject);
            _waterMat.DOFloat(_fullHight, "_high", allDurationTime - delayTime).SetDelay(delayTime).OnStart(() =>
            {
                // The drink effect starts when the level tween starts, so after the delay.
                PlayEffect(drinkEffectType);
            }).OnComplete(() =>
            {
                // endCallback runs before _isFull becomes true.
                endCallback?.Invoke();
                _isFull = true;
            }).SetLink(gameObject);
        }

        /// <summary>
        /// 设置水杯状态
        /// </summary>
        public void SetTeaCup(bool isPlayEffect)
        {
            StopEffect();

            // The tea holder is shared with PlayEffect's tea case; whichever runs first looks it
            // up.
            if (_cupShowEffect_Tea == null)
            {
                _cupShowEffect_Tea = BaseView.FindObject("茶壶倒茶特效反馈_Holder", transform);
                App.Main.EffectManager.ShowHolders("茶壶倒茶特效反馈_Holder", _cupShowEffect_Tea);
            }
            // With isPlayEffect false the tea effect is hidden and the water is left unchanged.
            if (isPlayEffect)
                _cupShowEffect_Tea.SetActive(true);
            else
            {
                _cupShowEffect_Tea.SetActive(false);
                return;
            }

            // If the drink is already tea, only the level rises, and only when not full. Any other
            // drink is first recolored to tea, both over 0.25 s.
            if (_currentEffectType == TeaTableDrinkEffectType.茶)
            {
                if (_isFull)
                    return;
                _waterMat.DOFloat(_fullHight, "_high", 0.25f).OnComplete(() =>
                {
                    _isFull = true;
                }).SetLink(gameObject);
            }
            else
            {
                _currentEffectType = TeaTableDrinkEffectType.茶;
                SetColor(_currentEffectType);
                _waterMat.DOColor(_targetColor, 0.25f).SetLink(gameObject);
                _waterMat.DOFloat(_fullHight, "_high", 0.25f).OnComplete(() =>
                {
                    _isFull = true;
                }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        private void SetColor(TeaTableDrinkEffectType drinkEffectType)
        {
            Log.Info($"SetColor生成饮料：{drinkEffectType}");
            // Colors are RGBA; any value other than the three named cases gets the tea color.
            switch (drinkEffectType)
            {
                case TeaTableDrinkEffectType.可乐:
                    _targetColor = new Color(0.33f, 0.137f, 0.099f, 0.561f);
                    break;
                case TeaTableDrinkEffectType.橙:
                    _targetColor = new Color(1f, 0.646f, 0.137f, 0.792f);
                    break;
                case TeaTableDrinkEffectType.雪碧:
                    _targetColor = new Color(0.427f, 0.934f, 0.776f, 0.561f);
                    break;
                case TeaTableDrinkEffectType.茶:
                default:
                    _targetColor = new Color(0.509f, 0.339f, 0.19f, 0.561f);
                    break;
            }
        }

        #region 瓶子颜色效果
        /// <summary>
        /// 特效反馈
        /// </summary>
        private void PlayEffect(TeaTableDrinkEffectType drinkEffectType)
        {
            Log.Info($"PlayEffect生成饮料：{drinkEffectType}");
            switch (drinkEffectType)
            {
                case TeaTableDrinkEffectType.可乐:
                    if (_cupShowEffect_Kele == null)
                    {
                        _cupShowEffect_Kele = BaseView.FindObject("吊灯滋饮料特效反馈_可乐_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效反馈_可乐_Holder", _cupShowEffect_Kele);
                    }
                    // Turning the holder off and then on re-enables it even when it is already
                    // active.
                    _cupShowEffect_Kele.SetActive(false);
                    _cupShowEffect_Kele.SetActive(true);
                    break;
                case TeaTableDrinkEffectType.橙:
                    if (_cupShowEffect_Cheng == null)
                    {
                        _cupShowEffect_Cheng = BaseView.FindObject("吊灯滋饮料特效反馈_橙_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效反馈_橙_Holder", _cupShowEffect_Cheng);
                    }
                    _cupShowEffect_Cheng.SetActive(false);
                    _cupShowEffect_Cheng.SetActive(true);
                    break;
                case TeaTableDrinkEffectType.雪碧:
                    if (_cupShowEffect_Xuebi == null)
                    {
                        _cupShowEffect_Xuebi = BaseView.FindObject("吊灯滋饮料特效反馈_雪碧_Holder", transform);
                        App.Main.EffectManager.ShowHolders("吊灯滋饮料特效反馈_雪碧_Holder", _cupShowEffect_Xuebi);
                    }
                    _cupShowEffect_Xuebi.SetActive(false);
                    _cupShowEffect_Xuebi.SetActive(true);
                    break;
                case TeaTableDrinkEffectType.茶:
                default:
                    if (_cupShowEffect_Tea == null)
                    {
                        _cupShowEffect_Tea = BaseView.FindObject("茶壶倒茶特效反馈_Holder", transform);
                        App.Main.EffectManager.ShowHolders("茶壶倒茶特效反馈_Holder", _cupShowEffect_Tea);
                    }
                    _cupShowEffect_Tea.SetActive(false);
                    _cupShowEffect_Tea.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// 关闭特效
        /// </summary>
        public void StopEffect()
        {
            _cupShowEffect_Kele?.SetActive(false);
            _cupShowEffect_Cheng?.SetActive(false);
            _cupShowEffect_Xuebi?.SetActive(false);
            _cupShowEffect_Tea?.SetActive(false);
        }
        #endregion

        /// <summary>
        /// 饮料倒完后做的处理 : 停止移动,水位置为空,播放回原位动画
        /// </summary>
        public void CompleteTeaCup(bool isAni)
        {
            // Stops running tweens on the cup transform, such as a return move, before the reset.
            _dragTrans.DOKill();
            // The water empties at once, whether or not the move is animated.
            _waterMat.SetFloat("_high", _emptyHight);

            if (isAni)
            {
                // The animated path rotates and moves home over 0.2 s; the full, shadow,
                // pouring-flag and layer resets wait for OnComplete.
                _dragTrans.DOLocalRotate(Vector3.zero, 0.2f).SetLink(_dragTrans.gameObject);
                _dragTrans.DOLocalMove(_oriLocalPos, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    _isFull = false;
                    _shadow.SetActive(true);
                    HouseProxy.UpdateTeaCupPouring(false);
                    ResetDragLayer();
                }).SetLink(_dragTrans.gameObject);
            }
            else
            {
                // Without animation the same resets happen immediately.
                _dragTrans.localEulerAngles = Vector3.zero;
                _dragTrans.localPosition = _oriLocalPos;
                _isFull = false;
                _shadow.SetActive(true);
                HouseProxy.UpdateTeaCupPouring(false);
                ResetDragLayer();
            }
        }
    }
}
