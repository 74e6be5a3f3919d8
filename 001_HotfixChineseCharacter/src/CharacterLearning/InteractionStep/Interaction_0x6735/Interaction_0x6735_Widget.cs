/*
 * Runs a flower-throwing round: each of six flowers drops onto a swaying branch, is aimed along a
 * parabola whose horizontal speed sweeps back and forth, and is launched into a cloud hole by a
 * tap or a TV remote OK press. Init builds the flower, hole, parabola and character-effect
 * widgets, and it must run before ShowFlower and StartInteraction. After that, ShowParabola,
 * UpdateParabolaAndTree, OnDown, PlayJump and GetFlowerIn form a loop driven by one looping tween
 * and by coroutines. They share the current flower index, the hole row, the touch gate and the
 * hint hole index. A hit fills the hole and moves on to the next flower, while a miss hides the
 * flower and throws the same one again; the finish callback runs after the sixth hit.
 */
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class Interaction_0x6735_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Prefix for this step's asset paths; every texture and voice path here is built from it,
        /// but the character-effect prefab and the miss sound are not.
        /// </summary>
        public const string AB = "z_0x6735.seg/";

        [FindProperty] public GameObject TreeRotatePoint { get; private set; }
        [FindProperty] public GameObject TreeFlowerPoint { get; private set; }
        [FindProperty] public GameObject GetHoleList0 { get; private set; }
        [FindProperty] public GameObject GetHoleList1 { get; private set; }
        [FindProperty] public GameObject GetHoleList2 { get; private set; }
        [FindProperty] public GameObject GetHoleList3 { get; private set; }
        [FindProperty] public GameObject GetHoleList4 { get; private set; }
        [FindProperty] public GameObject GetHoleList5 { get; private set; }
        [FindProperty] public GameObject CameraPoint { get; private set; }
        [FindProperty] public GameObject Parabola { get; private set; }
        [FindProperty] public GameObject FlowerParent { get; private set; }
        [FindProperty] public GameObject GetFlowerList0 { get; private set; }
        [FindProperty] public GameObject GetFlowerList1 { get; private set; }
        [FindProperty] public GameObject GetFlowerList2 { get; private set; }
        [FindProperty] public GameObject GetFlowerList3 { get; private set; }
        [FindProperty] public GameObject GetFlowerList4 { get; private set; }
        [FindProperty] public GameObject GetFlowerList5 { get; private set; }
        [FindProperty] public GameObject CharacterEffect { get; private set; }
        [FindProperty] public GameObject FlyEffect { get; private set; }
        [FindProperty] public GameObject PlantEffect { get; private set; }
        [FindProperty] public GameObject DisappearEffect { get; private set; }
        [FindProperty] public GameObject HoleHintEffect { get; private set; }
        [FindProperty] public GameObject HappyEffect { get; private set; }

        /// <summary>
        /// Rebuilt in InitializeWord. Its order after OutOfOrder decides which flower appears on
        /// each turn, and the index into it also picks the landing voice line.
        /// </summary>
        public List<FlowerDuoItem> flowerList = new List<FlowerDuoItem>();

        /// <summary>
        /// Six holes in two rows of three. Indices 0–2 serve turns 0–2 and indices 3–5 serve turns
        /// 3–5, reached through _row * 3 + i.
        /// </summary>
        public List<HoleForFlowerItem> holeList = new List<HoleForFlowerItem>();

        public ParabolaControl parabola;

        /// <summary>
        /// The aim speed sweeps from x to y and back, and the branch tilt is scaled by where the
        /// current speed sits inside this range.
        /// </summary>
        public Vector2 parabolaMoveRange = new Vector2(0.2f, 0.96f); //抛物线速度范围

        public float parabolaMoveDuration = 3f;

        /// <summary>
        /// While true, the first sweep pauses at guideParabolaMoveRange and shows a click guide;
        /// the first accepted press clears it for the rest of the round.
        /// </summary>
        public bool isNeedGuide = true;

        /// <summary>
        /// With the default 0.2–0.96 sweep over 3 s, the speed 0.8 is reached after about (0.6 /
        /// 0.76) * 3 ≈ 2.37 s of linear tween.
        /// </summary>
        public float guideParabolaMoveRange = 0.8f;

        public Vector3[] parabolaPointerEndPoses; //抛物线箭头需要移动到的地方

        /// <summary>
        /// Advances only after a hit. A miss keeps it, so the same flower is thrown again.
        /// </summary>
        private int _currentFlowerIndex; //当前是第几朵花

        /// <summary>
        /// Invoked once, after the hit on the last flower.
        /// </summary>
        private System.Action _finish;

        private Tween _parabolaTween;

        /// <summary>
        /// Read once before any tween moves the branch; every later tilt is an absolute angle
        /// around it or a relative turn from it.
        /// </summary>
        private float _oriTreeRot; //树初始的角度

        /// <summary>
        /// Set to 1 once the fourth flower is up, which switches both aiming and hole checks to
        /// holes 3–5; it is never set back within the round.
        /// </summary>
        private int _row; //树干长了几个花了，之后需要改位子

        /// <summary>
        /// -1 while no hint is shown. Otherwise it holds the hole the hint effect sits on, so the
        /// effect is only moved when the target hole changes.
        /// </summary>
        private int _currentHintHoleIndex = -1;

        private bool _isFindHint;

        private AudioHintManagerWidget _audioHintManagerWidget;

        /// <summary>
        /// Gate for OnDown. It is set when aiming starts or at the guide pause, and cleared on
        /// every press and while a new flower arrives, so presses during a throw are ignored.
        /// </summary>
        private bool _isTouchCheck;

        /// <summary>
        /// Decides whether the remote OK handler is added in StartInteraction and removed at the
        /// end or on dispose.
        /// </summary>
        private bool _isTv;

        protected Interaction_0x6735_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Looks up every scene object by a fixed hierarchy path under this widget's transform, so
        /// renaming those nodes in the prefab breaks the matching property.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            TreeRotatePoint = BaseView.FindObject("PageItems/新汉字-新字教学-第35课场景_树枝_NOani_0/树干06/树干05/树干01/树干02/树干03/程序_0", transform);
            TreeFlowerPoint = BaseView.FindObject("PageItems/新汉字-新字教学-第35课场景_树枝_NOani_0/树干06/树干05/树干01/树干02/树干03/程序_0/程序_1/程序_2/程序_3/程序_4/程序_5/程序_6/程序_末/站点", transform);
            GetHoleList0 = BaseView.FindObject("PageItems/云朵坑", transform);
            GetHoleList1 = BaseView.FindObject("PageItems/云朵坑 (1)", transform);
            GetHoleList2 = BaseView.FindObject("PageItems/云朵坑 (2)", transform);
            GetHoleList3 = BaseView.FindObject("PageItems/云朵坑 (3)", transform);
            GetHoleList4 = BaseView.FindObject("PageItems/云朵坑 (4)", transform);
            GetHoleList5 = BaseView.FindObject("PageItems/云朵坑 (5)", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            Parabola = BaseView.FindObject("[抛花]/抛物线控制", transform);
            FlowerParent = BaseView.FindObject("[抛花]/花", transform);
            GetFlowerList0 = BaseView.FindObject("[抛花]/花/黄花", transform);
            GetFlowerList1 = BaseView.FindObject("[抛花]/花/豌豆射手", transform);
            GetFlowerList2 = BaseView.FindObject("[抛花]/花/喇叭花", transform);
            GetFlowerList3 = BaseView.FindObject("[抛花]/花/食人花", transform);
            GetFlowerList4 = BaseView.FindObject("[抛花]/花/仙人掌", transform);
            GetFlowerList5 = BaseView.FindObject("[抛花]/花/绿花", transform);
            CharacterEffect = BaseView.FindObject("[抛花]/字特效", transform);
            FlyEffect = BaseView.FindObject("[抛花]/拖尾特效", transform);
            PlantEffect = BaseView.FindObject("[抛花]/种花特效", transform);
            DisappearEffect = BaseView.FindObject("[抛花]/消失特效", transform);
            HoleHintEffect = BaseView.FindObject("[抛花]/放置提示", transform);
            HappyEffect = BaseView.FindObject("[抛花]/开心特效", transform);
        }

        protected void InitializeWord(string word)
        {
            base.Initialize();

            // The resting angle is recorded before any tween runs, so all later tilts are computed
            // around the untouched pose.
            _oriTreeRot = TreeRotatePoint.transform.localEulerAngles.z;

            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);

            // Each scene flower gets its widget, a face texture and a per-flower value, in scene
            // order; Init reorders this list afterwards.
            flowerList = new List<FlowerDuoItem>
            {
                AddWidget<FlowerDuoItem>(GetFlowerList0.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵1和2-笑.jpg").Result,0.6f),
                AddWidget<FlowerDuoItem>(GetFlowerList1.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵1和2-笑.jpg").Result,0.4f),
                AddWidget<FlowerDuoItem>(GetFlowerList2.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵3和4.jpg").Result,0.33f),
                AddWidget<FlowerDuoItem>(GetFlowerList3.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵3和4.jpg").Result,0.33f),
                AddWidget<FlowerDuoItem>(GetFlowerList4.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵5和6.jpg").Result,0.5f),
                AddWidget<FlowerDuoItem>(GetFlowerList5.transform).SetData(this, Res.Load<Texture>(AB + "texture/花朵精灵5和6.jpg").Result,0.7f),
            };

            // Holes 0–2 form the first row and holes 3–5 the second; the per-hole values repeat in
            // the same pattern across both rows.
            holeList = new List<HoleForFlowerItem>
            {
                AddWidget<HoleForFlowerItem>(GetHoleList0.transform).SetData(0.5f),
                AddWidget<HoleForFlowerItem>(GetHoleList1.transform).SetData(0.65f),
                AddWidget<HoleForFlowerItem>(GetHoleList2.transform).SetData(0.85f),
                AddWidget<HoleForFlowerItem>(GetHoleList3.transform).SetData(0.5f),
                AddWidget<HoleForFlowerItem>(GetHoleList4.transform).SetData(0.65f),
                AddWidget<HoleForFlowerItem>(GetHoleList5.transform).SetData(0.85f),
            };

            parabola = AddWidget<ParabolaControl>(Parabola.transform);

            parabolaPointerEndPoses = new Vector3[]
            {
                new Vector3(-0.22f, 1.2f, 1.094f), new Vector3(-0.223f, 0.526f, 1.094f)
            };

            // The character effect is built once for the word and left hidden, so PlayJump only
            // has to move it and show it again on each hit.
            LoadCharacter(word, CharacterEffect.transform, "#89BCF6");

            _isTv = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Instantiates the shared character-effect prefab under parent while parent is active,
        /// sets it to the word with the face colour from the hex string outname and a white
        /// outline, then hides parent until a flower lands.
        /// </summary>
        private void LoadCharacter(string name, Transform parent, string outname)
        {
            parent.gameObject.SetActive(true);

            Facade.SendNotification("scenecameracmds_enable_prop_camera");

            var characterEffect = UnityEngine.Object
                .Instantiate(Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, parent);
            var characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(name, CharacterEffectType.少位移字);

            Color faceColor = Color.white;
            Color outlineColor = Color.white;
            ColorUtility.TryParseHtmlString(outname, out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out outlineColor);

            characterEffectWidget.SetFaceColor(faceColor);
            characterEffectWidget.SetOutLineColor(outlineColor);

            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Entry point. Both ShowFlower and StartInteraction index flowerList and holeList, and
        /// those lists are only filled through InitializeWord here.
        /// </summary>
        public void Init(System.Action finish, string word)
        {
            InitializeWord(word);

            Facade.SendNotification("screendowncmds_register_drag_screen_event_2d");

            _isTouchCheck = false;

            // Applied before the index is reset, so turn 0 uses whichever flower ends up first in
            // the list.
            flowerList.OutOfOrder();

            _currentFlowerIndex = 0;

            _finish = finish;
        }

        /// <summary>
        /// Brings the current flower onto the branch without starting the aim line;
        /// StartInteraction starts aiming separately.
        /// </summary>
        public void ShowFlower()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetFlowerIn());
        }

        /// <summary>
        /// Starts aiming for the first flower; later flowers restart aiming through
        /// GetFlowerIn(true).
        /// </summary>
        public void StartInteraction()
        {
            ShowParabola();

            if (_isTv)
                RemoteControlManager.Caster.Add("HandlePress", OnPress);
        }

        /// <summary>
        /// Reacts only while the remote is on its default manifest, so OK presses meant for other
        /// remote layouts do not launch a flower.
        /// </summary>
        private void OnPress(object buttonObj)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton)buttonObj;
            if (button == RemoteControlButton.OK)
            {
                OnDown();
            }
        }

        /// <summary>
        /// Removes the remote handler here as well, for a round disposed before its last flower.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
                RemoteControlManager.Caster.Remove("HandlePress", OnPress);
        }

        /// <summary>
        /// Drops the current flower from 1.2 units above the branch tip onto it in 0.13 s, then
        /// wobbles the branch. The wobble ends at _oriTreeRot - 5 (+3, then -10 + 5 - 3). With
        /// isShowParabola it waits 0.5 s more and restarts aiming.
        /// </summary>
        private IEnumerator GetFlowerIn(bool isShowParabola = false)
        {
            // Blocks presses while the flower arrives; ShowParabola or the guide pause arms the
            // gate again.
            _isTouchCheck = false;

            flowerList[_currentFlowerIndex].PlayIdle();
            flowerList[_currentFlowerIndex].SetPosAndRot(
                TreeFlowerPoint.transform.position + Vector3.up * 1.2f, TreeFlowerPoint.transform.eulerAngles);
            flowerList[_currentFlowerIndex].MoveToPoint(TreeFlowerPoint.transform, 0.13f);

            yield return Coro.Wait(0.13f);

            DOTween.Sequence().SetLink(gameObject)
                .Append(
                    TreeRotatePoint.transform.DOLocalRotate(Vector3.forward * (_oriTreeRot + 3f), 0.15f)
                        .SetEase(Ease.OutSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * -10f, 0.15f)
                        .SetEase(Ease.InSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * 5f, 0.1f)
                        .SetEase(Ease.OutSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * -3f, 0.08f)
                        .SetEase(Ease.InSine).SetLink(gameObject));

            if (isShowParabola)
            {
                yield return Coro.Wait(0.5f);
                ShowParabola();
            }
        }

        /// <summary>
        /// Aims from just right of and below the branch tip toward the first hole of the current
        /// row. ParabolaControl reads only the end point's height, and the start borrows the hole's
        /// z, so the dots and pointer lie in that hole's depth plane.
        /// </summary>
        private void ShowParabola()
        {
            Vector3 s = new Vector3(TreeFlowerPoint.transform.position.x + 0.3f,
                TreeFlowerPoint.transform.position.y - 0.2f, holeList[_row * 3].FlowerPoint.position.z);
            Vector3 e = holeList[_row * 3].FlowerPoint.position + Vector3.up * 0.2f;
            parabola.InitParabola(s, e);
            parabola.SetVelocity(parabolaMoveRange.x);
            parabola.isStartUpdate = true;

            // Any previous sweep is killed so two tweens never drive the speed at once.
            if (_parabolaTween != null)
            {
                _parabolaTween.Kill();
            }

            // Sweeps the speed from range x to y and back forever at a constant rate, calling
            // UpdateParabolaAndTree on each step; PlayJump kills the tween and the guide pauses
            // it.
            _parabolaTween = DOTween.To(() => parabolaMoveRange.x, UpdateParabolaAndTree,
                parabolaMoveRange.y, parabolaMoveDuration).SetLink(gameObject).SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.Linear);

            // With the guide on, presses stay blocked until UpdateParabolaAndTree pauses at the
            // guide speed.
            if (!isNeedGuide)
            {
                _isTouchCheck = true;
                _audioHintManagerWidget.StartHint();
            }
        }

        /// <summary>
        /// Per-step handler for the sweep. It sets the speed, tilts the branch with it, moves the
        /// hole hint, and on a guided sweep pauses once the guide speed is reached.
        /// </summary>
        private void UpdateParabolaAndTree(float x)
        {
            parabola.SetVelocity(x);
            // Tilt is the normalized speed times 10°. For example, x = 0.58 gives (0.58 - 0.2) /
            // (0.96 - 0.2) = 0.5, so the branch turns toward _oriTreeRot + 5.
            TreeRotatePoint.transform.DOLocalRotate(Vector3.forward *
                                                    (_oriTreeRot + ((x - parabolaMoveRange.x) /
                                                                    (parabolaMoveRange.y - parabolaMoveRange.x)) * 10f),
                Time.deltaTime);

            _isFindHint = false;
            // Only the current row's three holes are checked against the pointer's x. A filled
            // hole whose range contains it ends the search with no hint, even if a later hole's
            // range also overlaps.
            for (int i = 0; i < 3; i++)
            {
                if (holeList[_row * 3 + i].holeRange.x <= parabola.Pointer.position.x &&
                    holeList[_row * 3 + i].holeRange.y >= parabola.Pointer.position.x)
                {
                    if (holeList[_row * 3 + i].isGetFlower)
                        break;

                    if (_currentHintHoleIndex != _row * 3 + i)
                    {
                        _currentHintHoleIndex = _row * 3 + i;
                        HoleHintEffect.transform.position = holeList[_currentHintHoleIndex].Hole.position;
                        HoleHintEffect.SetActive(true);
                    }

                    _isFindHint = true;

                    break;
                }
            }

            // Clearing the index here makes the next match in range move and show the hint again.
            if (!_isFindHint)
            {
                _currentHintHoleIndex = -1;
                HoleHintEffect.SetActive(false);
            }

            // After Pause the tween stops calling this method, so this block runs once per guide
            // pause. The voice starts playing now, and its length is passed to the hint manager.
            if (isNeedGuide && x >= guideParabolaMoveRange)
            {
                _parabolaTween.Pause();

                // The guide points at hole 2, the third hole of the first row.
                Facade.SendNotification("guidecmds_show_click_guide", holeList[2].FlowerPoint.position);

                _isTouchCheck = true;

                _audioHintManagerWidget.StartHint(AB + "audio/voice/vxzduo003.ogg",
                    Audio.Voice.Play(AB + "audio/voice/vxzduo003.ogg").Length);
            }
        }

        /// <summary>
        /// Shared by touch and by the remote OK button. It is ignored unless armed; it clears the
        /// guide, hint audio and hole hint, then disarms before launching so a repeated press
        /// cannot start a second jump.
        /// </summary>
        public void OnDown()
        {
            if (!_isTouchCheck)
            {
                return;
            }

            if (isNeedGuide)
            {
                isNeedGuide = false;
                Facade.SendNotification("guidecmds_hide_guide");
            }

            _audioHintManagerWidget.StopHint();

            _isTouchCheck = false;

            _currentHintHoleIndex = -1;

            HoleHintEffect.SetActive(false);

            ChineseCharacterUtility.StartCor(RefSObject, PlayJump());
        }

        /// <summary>
        /// Picks the first unfilled hole in the current row whose range contains the pointer x,
        /// freezes the aim and snaps the branch, then either plants the flower on a hit or drops
        /// and hides it on a miss.
        /// </summary>
        private IEnumerator PlayJump()
        {
            int holeIndex = -1;
            for (int i = 0; i < 3; i++)
            {
                if (!holeList[3 * _row + i].isGetFlower &&
                    parabola.Pointer.position.x >= holeList[3 * _row + i].holeRange.x &&
                    parabola.Pointer.position.x <= holeList[3 * _row + i].holeRange.y)
                {
                    holeIndex = (3 * _row + i);
                    break;
                }
            }

            // The pointer position is captured before HideLine moves the pointer off screen; on a
            // miss the flower jumps to this spot.
            var p = parabola.Pointer.position;
            parabola.HideLine();
            flowerList[_currentFlowerIndex].PlayJump();

            if (_parabolaTween != null)
            {
                // Kill(false) stops the sweep where it is, without jumping the speed to an end
                // value.
                _parabolaTween.Kill(false);
            }

            //播完成动画
            DOTween.Sequence().SetLink(gameObject)
                .Append(TreeRotatePoint.transform.DOLocalRotate(
                        Vector3.forward * _oriTreeRot,
                        Mathf.Abs(TreeRotatePoint.transform.localEulerAngles.z - _oriTreeRot) / 60f)
                    .SetEase(Ease.Linear))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * 8f, 0.15f)
                        .SetEase(Ease.OutSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * -12f, 0.15f)
                        .SetEase(Ease.InSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * 7f, 0.1f)
                        .SetEase(Ease.OutSine).SetLink(gameObject))
                .Append(
                    TreeRotatePoint.transform.DOBlendableLocalRotateBy(Vector3.forward * -3f, 0.12f)
                        .SetEase(Ease.OutBack).SetLink(gameObject));

            // Waits 0.3 s into the branch snap. The snap returns the branch to rest at 60°/s (10°
            // away takes 1/6 s), then turns +8, -12, +7 and -3, a net zero.
            yield return Coro.Wait(0.3f);

            // The trail and plant effects are shared across turns, so they are moved under this
            // turn's flower and reset; a miss detaches the plant effect, which is why it is moved
            // back here.
            FlyEffect.SetActive(false);
            FlyEffect.transform.SetParent(flowerList[_currentFlowerIndex].Flower);
            FlyEffect.transform.localPosition = Vector3.zero;

            PlantEffect.SetActive(false);
            PlantEffect.transform.SetParent(flowerList[_currentFlowerIndex].Flower);
            PlantEffect.transform.localPosition = Vector3.zero;
            PlantEffect.transform.localEulerAngles = Vector3.zero;
            PlantEffect.transform.localScale = new Vector3(2, 2, 2);

            //掉到坑里
            if (holeIndex >= 0)
            {
                flowerList[_currentFlowerIndex].SetIsInHole(true);

                flowerList[_currentFlowerIndex].JumpToHole(FlowerParent.transform,
                    holeList[holeIndex].FlowerPoint.position, holeList[holeIndex].flowerJumpDuration);

                FlyEffect.SetActive(true);

                // Waits until 0.1 s before landing, so the landing animation overlaps the end of
                // the jump.
                yield return Coro.Wait(holeList[holeIndex].flowerJumpDuration - 0.1f);

                flowerList[_currentFlowerIndex].PlayDown(true);
                flowerList[_currentFlowerIndex].ChangeMat(); //改材质
                // Marks the hole so later hints and target picks skip it.
                holeList[holeIndex].isGetFlower = true;

                yield return Coro.Wait(0.5f);

                // Toggled off and then on, so it is shown again at the new spot even when it is
                // already active.
                CharacterEffect.SetActive(false);
                CharacterEffect.transform.position = holeList[holeIndex].FlowerPoint.position + Vector3.up * 1.2f;
                CharacterEffect.SetActive(true);

                PlantEffect.SetActive(true);

                //语音加音效
                yield return Coro.Wait(0.2f);

                FlyEffect.SetActive(false);

                // The voice is chosen by turn index, not by which flower was reordered into this
                // turn.
                switch (_currentFlowerIndex)
                {
                    case 0:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo004.ogg");
                        break;
                    case 1:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo009.ogg");
                        break;
                    case 2:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo008.ogg");
                        break;
                    case 3:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo007.ogg");
                        break;
                    case 4:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo006.ogg");
                        break;
                    case 5:
                        Audio.Voice.Play(AB + "audio/voice/vxzduo005.ogg");
                        break;
                }

                Audio.Sound.Play(AB + "audio/sound/sfxcgxzduo11501.ogg");

                yield return Coro.Wait(2.8f);

                // With six flowers, index 5 is the last turn, so finish runs once the sixth hole
                // is filled.
                if (_currentFlowerIndex >= flowerList.Count - 1)
                {
                    _finish();

                    if (_isTv)
                        RemoteControlManager.Caster.Remove("HandlePress", OnPress);
                }
                else
                {
                    _currentFlowerIndex++;
                    // Turns 3–5 use the second row of holes.
                    if (_currentFlowerIndex >= 3)
                    {
                        _row = 1;
                    }

                    // Brings the next flower in and restarts aiming 0.5 s after its branch wobble
                    // begins.
                    ChineseCharacterUtility.StartCor(RefSObject, GetFlowerIn(true));
                }
            }
            else //掉在地上
            {
                // On a miss the index stays unchanged, so the same flower comes back after it is
                // hidden.
                flowerList[_currentFlowerIndex].SetIsInHole(false);

                flowerList[_currentFlowerIndex].JumpToHole(FlowerParent.transform, p, 0.65f);

                FlyEffect.SetActive(true);

                yield return Coro.Wait(0.55f);

                flowerList[_currentFlowerIndex].PlayDown(false);

                yield return Coro.Wait(0.1f);

                PlantEffect.SetActive(true);
                // Detached so the effect stays in place while the flower is hidden.
                PlantEffect.transform.parent = null;
                DisappearEffect.SetActive(false);
                DisappearEffect.transform.position = flowerList[_currentFlowerIndex].Flower.position;
                DisappearEffect.SetActive(true);

                Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");

                flowerList[_currentFlowerIndex].Hide();

                // Started before the 0.2 s wait, so the next drop begins while the trail is still
                // shown.
                ChineseCharacterUtility.StartCor(RefSObject, GetFlowerIn(true));

                yield return Coro.Wait(0.2f);

                FlyEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Calls StopAnimation on every flower, planted or not.
        /// </summary>
        public void StopFlowerAnimation()
        {
            for (int i = 0; i < flowerList.Count; i++)
            {
                flowerList[i].StopAnimation();
            }
        }
    }
}
