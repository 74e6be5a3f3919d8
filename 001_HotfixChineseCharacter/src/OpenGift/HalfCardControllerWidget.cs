/*
 * Drives one pooled, bubble-wrapped half character card. Initialize finds the child objects,
 * caches components and starts loading six materials in the background. Init prepares the card for
 * one use: its character, side, texture and pointer callbacks. Generate then flies the card in and
 * sends it along a path, while Shake and GetCouple fly it to fixed world points. SetSide writes
 * sideMark, which Generate reads, so Init must run before Generate, and every ending path calls
 * Recycle to reset the card for its next use.
 */
using System;
using Babybus;
using UnityEngine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using TMPro;
using XPI;
using static XPI.Res;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class HalfCardControllerWidget : ItemInPoolBaseWidget
    {
        public string character;
        public int halfCIndex;

        public Animator bubbleAnim;
        Collider _coll;

        MeshRenderer _mRenderer0;
        MeshRenderer _mRenderer1;

        Material _sMat0, _sMat1, _sMat2, _sMat3, _sMat4, _sMat5;  //0左 1左后 2左前 3右 4右后 5右前

        private Material[] _sMat1s = new Material[2];
        private Material[] _sMat2s = new Material[2];
        /// <summary>
        /// Stays -1 until SetSide runs, then holds 0 or 1; Generate uses it to pick the sign of the
        /// "_length" shader value.
        /// </summary>
        public int sideMark = -1;

        /// <summary>
        /// Set to true when the fly-in finishes and the path tween starts, and back to false by
        /// Recycle.
        /// </summary>
        public bool isGenerate;
        /// <summary>
        /// Set by Generate: false for the text-only question types, true for the two types that
        /// show the textured half.
        /// </summary>
        public bool isHalf = true;

        TextMeshPro _textMesh;

        OpenGiftProxy _openGiftProxy;

        ParticleSystem _breakEF;
        Vector3 _oriEFVec;
        Vector3 _oriVec;

        /// <summary>
        /// Holds only the path tween started in Generate, so PauseTween, ContinueTween and
        /// KillTweens affect that tween and not the fly tweens in Shake or GetCouple.
        /// </summary>
        Tween _t;
        ClickOrDragEventWidget _clickOrDragManager;
        Action<HalfCardControllerWidget> _onPointerDown;
        Action<HalfCardControllerWidget> _onPointerUp;
        Action<HalfCardControllerWidget> _onDrag;
        public GameObject BubbleAnimObj { get; private set; }
        public Transform HalfCSelfTrans { get; private set; }
        public Transform LeftCardTrans { get; private set; }
        public Transform RightCardTrans { get; private set; }
        public GameObject Bubble { get; private set; }
        public GameObject BreakEFObj { get; private set; }

        /// <summary>
        /// Takes the pooled root transform; InitFinder and Initialize, not the constructor, set up
        /// the cached objects.
        /// </summary>
        protected HalfCardControllerWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            BubbleAnimObj = BaseView.FindObject(@"半个字卡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡", transform);
            HalfCSelfTrans = BaseView.FindObject(@"半个字卡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡/字卡完整", transform).transform;
            LeftCardTrans = BaseView.FindObject(@"半个字卡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡/LeftCardTrans", transform).transform;
            RightCardTrans = BaseView.FindObject(@"半个字卡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡/RightCardTrans", transform).transform;
            Bubble = BaseView.FindObject(@"半个字卡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡/新汉字-新字教学-汉字天-竹蜻蜓-泡泡 (1)", transform);
            BreakEFObj = BaseView.FindObject(@"半个字卡/通用泡泡破裂", transform);
        }

        /// <summary>
        /// Components are read from the objects that InitFinder found, so base.Initialize must have
        /// run InitFinder first.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _openGiftProxy = AppCore.Facade.GetProxy<OpenGiftProxy>("OpenGiftProxy");
            _coll = transform.GetComponent<Collider>();
            bubbleAnim = BubbleAnimObj.GetComponent<Animator>();
            // Child 0 of the card is the textured half and child 1 is the text; the card's own
            // renderer carries the two-slot material array that SetSide fills.
            _mRenderer0 = HalfCSelfTrans.GetChild(0).GetComponent<MeshRenderer>();
            _textMesh = HalfCSelfTrans.GetChild(1).GetComponent<TextMeshPro>();
            _mRenderer1 = HalfCSelfTrans.GetComponent<MeshRenderer>();
            _breakEF = BreakEFObj.GetComponent<ParticleSystem>();
            LoadMat();
        }

        /// <summary>
        /// Runs fire-and-forget from Initialize, so Init can run before the materials exist;
        /// SetSide then rebuilds the arrays from whatever fields are set at that moment.
        /// </summary>
        private async void LoadMat()
        {
            // Loads all six materials in parallel on the widget's Token; SuppressCancellationThrow
            // turns a cancel into a flag instead of an exception, and the flag is discarded here.
            var (_, matList) = await UniTask.WhenAll(new UniTask<IRes<Material>>[]
            {
                 AppCore.Res.LoadAsync<Material>(GetMatPath(0),Token,ReleasePolicy.Auto).AsUniTask(),
                 AppCore.Res.LoadAsync<Material>(GetMatPath(1),Token,ReleasePolicy.Auto).AsUniTask(),
                 AppCore.Res.LoadAsync<Material>(GetMatPath(2),Token,ReleasePolicy.Auto).AsUniTask(),
                 AppCore.Res.LoadAsync<Material>(GetMatPath(3),Token,ReleasePolicy.Auto).AsUniTask(),
                 AppCore.Res.LoadAsync<Material>(GetMatPath(4),Token,ReleasePolicy.Auto).AsUniTask(),
                 AppCore.Res.LoadAsync<Material>(GetMatPath(5),Token,ReleasePolicy.Auto).AsUniTask(),
            }).SuppressCancellationThrow();
            // Stops before any field is written if the widget was disposed while the loads were
            // pending.
            if (IsDisposed)
            {
                return;
            }
            // The result index matches the GetMatPath index, so matList[3] is the material loaded
            // from case 3.
            _sMat0 = matList[0].Result;
            _sMat1 = matList[1].Result;
            _sMat2 = matList[2].Result;
            _sMat3 = matList[3].Result;
            _sMat4 = matList[4].Result;
            _sMat5 = matList[5].Result;
            SetMats();
        }

        /// <summary>
        /// Maps a material index from 0 to 5 to its asset path; any other index returns null.
        /// </summary>
        private string GetMatPath(int i)
        {
            string path = null;
            switch (i)
            {
                case 0:
                    path = "opengiftsplicecard.seg/material/halfcardl.mat";
                    break;
                case 1:
                    path = "opengiftsplicecard.seg/material/halfcardbackl.mat";
                    break;
                case 2:
                    path = "opengiftsplicecard.seg/material/halfcardfrontl.mat";
                    break;
                case 3:
                    path = "opengiftsplicecard.seg/material/halfcardr.mat";
                    break;
                case 4:
                    path = "opengiftsplicecard.seg/material/halfcardbackr.mat";
                    break;
                case 5:
                    path = "opengiftsplicecard.seg/material/halfcardfrontr.mat";
                    break;
            }

            return path;
        }

        /// <summary>
        /// The click-or-drag widget is created only on the first Init, so later calls on a reused
        /// card keep the first camera, and only the three outer callbacks are replaced.
        /// </summary>
        public void Init(int side, Texture tex, int halfCIndex, string character, Camera cam, Action<HalfCardControllerWidget> onPointerDown, Action<HalfCardControllerWidget> onPointerUp, Action<HalfCardControllerWidget> onDrag)
        {
            gameObject.SetActive(true);
            BreakEFObj.SetActive(false);

            this.character = character;
            _textMesh.text = this.character;
            SetSide(side,tex);
            this.halfCIndex = halfCIndex;

            // Starts at zero scale so the card stays hidden until Generate scales it up.
            transform.localScale = Vector3.zero;
            if (_clickOrDragManager == null)
            {
                _clickOrDragManager = this.AddWidget<ClickOrDragEventWidget>(transform);
                _clickOrDragManager.Init(cam);
                _clickOrDragManager.SetDownUpCallback(OnPointerDown, OnPointerUp, OnDrag);
            }
            // Captures the card's rest position before moving it, and Recycle restores it; side 0
            // puts the card at the right anchor and any other value at the left one.
            _oriVec = HalfCSelfTrans.localPosition;
            if (side == 0)
            {
                HalfCSelfTrans.localPosition = RightCardTrans.localPosition;
            }
            else
            {
                HalfCSelfTrans.localPosition = LeftCardTrans.localPosition;
            }

            _onPointerDown = onPointerDown;
            _onPointerUp = onPointerUp;
            _onDrag = onDrag;

            // Saved so Recycle can return the break effect to this spot.
            _oriEFVec = BreakEFObj.transform.localPosition;
        }

        /// <summary>
        /// Groups the back and front materials per side: slots 1 and 2 for one side, 4 and 5 for
        /// the other.
        /// </summary>
        public void SetMats()
        {
            _sMat1s = new Material[2] { _sMat1, _sMat2 };
            _sMat2s = new Material[2] { _sMat4, _sMat5 };
        }

        /// <summary>
        /// Side 0 takes the second group and material 3; any other value is treated as side 1 and
        /// takes the first group and material 0. The texture is then set on the material of the
        /// textured half.
        /// </summary>
        private void SetSide(int side,Texture tex)
        {
            // Rebuilds the arrays when they are still empty, which happens whenever Init runs
            // before LoadMat has finished.
            if (_sMat1s[0] == null || _sMat2s[0] == null) 
            {
                SetMats();
            }
            if (side == 0)
            {
                sideMark = 0;
                _mRenderer1.materials = _sMat2s;
                _mRenderer0.material = _sMat3;
            }
            else
            {
                sideMark = 1;
                _mRenderer1.materials = _sMat1s;
                _mRenderer0.material = _sMat0;
            }
            _mRenderer0.material.mainTexture = tex;
        }

        /// <summary>
        /// Turns off clicking, stops the path tween, then flies to a fixed world point with
        /// duration equal to one tenth of the distance, so 4 units take 0.4 s. The wobble rotates
        /// by +10, -20, +20 and -10 degrees in 0.36 s, which nets to zero, and then the card is
        /// recycled.
        /// </summary>
        public void Shake()
        {
            SetClickable(false);
            KillTweens();
            HalfCSelfTrans.localScale = Vector3.one * 0.35f;
            float distance = Vector3.Distance(HalfCSelfTrans.position, new Vector3(0.0009f, 0.68f, -3f));
            HalfCSelfTrans.DOMove(new Vector3(0.0009f, 0.68f, -3f), distance * 0.1f).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject).OnComplete(() =>
            {
                DOTween.Sequence().SetLink(HalfCSelfTrans.gameObject).Append(HalfCSelfTrans.DOBlendableLocalRotateBy(Vector3.forward * 10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject))
                .Append(HalfCSelfTrans.DOBlendableLocalRotateBy(Vector3.forward * -20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject))
                .Append(HalfCSelfTrans.DOBlendableLocalRotateBy(Vector3.forward * 20f, 0.12f, RotateMode.Fast).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject))
                .Append(HalfCSelfTrans.DOBlendableLocalRotateBy(Vector3.forward * -10f, 0.06f, RotateMode.Fast).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject))
                .OnComplete(() =>
                {
                    Recycle();
                });
            });
        }

        /// <summary>
        /// Same timing rule as Shake, but the distance is measured from the card renderer's
        /// position. The callback runs after the sound starts, and the card is not recycled here,
        /// so the caller decides when that happens.
        /// </summary>
        public void GetCouple(Action<HalfCardControllerWidget> callback)
        {
            SetClickable(false);
            KillTweens();
            HalfCSelfTrans.localScale = Vector3.one * 0.375f;
            float distance = Vector3.Distance(_mRenderer1.transform.position, new Vector3(0.0009f, 0.5515f, -2.6512f));
            HalfCSelfTrans.DOMove(new Vector3(0.0009f, 0.5515f, -2.6512f), distance * 0.1f).SetEase(Ease.Linear).SetLink(HalfCSelfTrans.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("opengiftsplicecard.seg/audio/sound/sfxcggg01106.ogg", Token, false);
                callback?.Invoke(this);
            });
        }

        /// <summary>
        /// Only the question types named in the switch change the card's look; any other type skips
        /// straight to the shared fly-in. The root starts at firstPoint at scale 0.2 and grows to 1
        /// over duration plus 0.2 s, while it moves linearly to endPoint in exactly duration.
        /// </summary>
        public void Generate(Transform firstPoint, Vector3 endPoint, Vector3[] path, float duration, Action<HalfCardControllerWidget> callback, Action<HalfCardControllerWidget> callback2)
        {
            gameObject.SetActive(true);
            switch (_openGiftProxy.GetCurrentQuestionType())
            {
                case AnswerQuestionType.听音辨字:
                case AnswerQuestionType.听音组词:
                case AnswerQuestionType.看图填词:
                case AnswerQuestionType.听音填词:
                    isHalf = false;
                    _textMesh.gameObject.SetActive(true);
                    _mRenderer0.gameObject.SetActive(false);
                    Transform t = _mRenderer1.transform;
                    // Zero-duration tweens snap the card's local X and Z to 0 so the whole card
                    // sits centered.
                    t.DOLocalMoveX(0f,0f).SetLink(t.gameObject);
                    t.DOLocalMoveZ(0f,0f).SetLink(t.gameObject);
                    // sideMark from SetSide picks +2 or -2 for every material on the card, so Init
                    // must have set the side before this runs.
                    if (sideMark == 0)
                    {
                        _mRenderer0.material.SetFloat("_length", 2f);
                        _mRenderer1.materials[0].SetFloat("_length", 2f);
                        _mRenderer1.materials[1].SetFloat("_length", 2f);
                    }
                    else
                    {
                        _mRenderer0.material.SetFloat("_length", -2f);
                        _mRenderer1.materials[0].SetFloat("_length", -2f);
                        _mRenderer1.materials[1].SetFloat("_length", -2f);
                    }
                    t.localScale = Vector3.one * 0.25f;
                    break;
                case AnswerQuestionType.看图识字:
                case AnswerQuestionType.象形字:
                    isHalf = true;
                    _textMesh.gameObject.SetActive(false);
                    _mRenderer0.gameObject.SetActive(true);
                    // Resets the shader value to 0 on all three materials, so a card reused after
                    // a text-only question looks right again.
                    _mRenderer0.material.SetFloat("_length", 0f);
                    _mRenderer1.materials[0].SetFloat("_length", 0f);
                    _mRenderer1.materials[1].SetFloat("_length", 0f);
                    _mRenderer1.transform.localScale = Vector3.one * 0.33f;
                    break;
            }

            transform.position = firstPoint.position;
            transform.localScale = Vector3.one * 0.2f;
            transform.DOScale(Vector3.one, duration + 0.2f).SetLink(gameObject);

            transform.DOMove(endPoint, duration).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                isGenerate = true;
                // SetSpeedBased makes 0.28 a speed in units per second instead of a duration. When
                // the path ends, the card is recycled before callback runs, so the callback sees
                // the reset card.
                _t = transform.DOPath(path, 0.28f, PathType.CatmullRom).SetSpeedBased().SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    Recycle();
                    callback?.Invoke(this);
                });
                // callback2 fires as soon as the path begins, which is the moment the fly-in ends.
                callback2?.Invoke(this);
            });
        }

        public void PauseTween()
        {
            // Turns the bubble animator on as well; ContinueTween resumes the path but leaves the
            // animator as it is.
            _t?.Pause();
            bubbleAnim.enabled = true;
        }

        public void ContinueTween()
        {
            _t?.Play();
        }

        /// <summary>
        /// Does something only while the bubble is visible, so repeated calls don't replay the
        /// effect. Stop then Play restarts the particles from the beginning.
        /// </summary>
        public void BubbleBroken()
        {
            if (Bubble.activeSelf)
            {
                Bubble.SetActive(false);
                if (!BreakEFObj.activeSelf)
                {
                    BreakEFObj.SetActive(true);
                }
                _breakEF.Stop();
                _breakEF.Play();
            }
        }

        public void SetClickable(bool isClick)
        {
            // Writes the collider only when the state changes; with no collider this does nothing.
            if (_coll != null && _coll.enabled != isClick)
            {
                _coll.enabled = isClick;
            }
        }

        public void KillTweens()
        {
            _t?.Kill();
            _t = null;
        }

        /// <summary>
        /// The three gesture handlers ignore the event data and pass this card to whichever
        /// callbacks the latest Init stored.
        /// </summary>
        void OnPointerDown(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            _onPointerDown?.Invoke(this);
        }

        void OnPointerUp(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            _onPointerUp?.Invoke(this);
        }

        void OnDrag(Babybus.Evo.Gestures.DragEvent3D eventData)
        {
            _onDrag?.Invoke(this);
        }

        /// <summary>
        /// Reads the screen position tracked by the click-or-drag widget, which exists only after
        /// the first Init.
        /// </summary>
        public Vector3 GetCurPos()
        {
            return _clickOrDragManager.curPosScreen;
        }

        /// <summary>
        /// Undoes every per-use change: it turns clicking back on, kills the path tween, sets the
        /// card's rest position, scale and rotation, passes layer 0 to ChangeLayer, moves the root
        /// to (0, -9, 0), resets the break effect position and shows the bubble again.
        /// </summary>
        public override void Recycle()
        {
            base.Recycle();
            SetClickable(true);
            _t?.Kill();
            _t = null;
            gameObject.SetActive(false);
            isGenerate = false;
            ChineseCharacterUtility.ChangeLayer(HalfCSelfTrans, 0);
            HalfCSelfTrans.localPosition = _oriVec;
            HalfCSelfTrans.localScale = Vector3.one * 0.33f;
            HalfCSelfTrans.localEulerAngles = new Vector3(-90f, 0f, -180f);
            transform.position = new Vector3(0f, -9f, 0f);
            BreakEFObj.transform.localPosition = _oriEFVec;
            Bubble.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
