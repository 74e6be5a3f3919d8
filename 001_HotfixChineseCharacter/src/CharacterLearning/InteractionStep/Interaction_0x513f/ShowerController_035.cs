/*
 * Drives the shower-head drag tool of the bathing mini game. The player drags the head over ten
 * hit boxes attached to the character, and each hit shrinks and disables one box. The first hit
 * also tweens a shader value on the character's two skinned meshes. InitWidget, FindOutside and
 * InitFinder must run before Init, because Init reads the renderers, the found scene objects and
 * Box. While the head is dragged or gliding home, UpdateLine bends a chain of twelve hose points
 * along a quadratic Bezier curve. Once every box is disabled, the holder rises and the base finish
 * runs, and AutoFinish plays a similar sequence without input.
 */
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x513f
{
    public class ShowerController_035 : DragBase_035
    {
        /// <summary>
        /// Twelve hose points filled by InitWidget. Index 0 is the fixed start of the curve and the
        /// last index lands on the shower head.
        /// </summary>
        public List<Transform> linePointLists;
        /// <summary>
        /// Ten colliders under the first child of BubbleEffect. A hit object's name is parsed as
        /// its index here, and a disabled box counts as done.
        /// </summary>
        public BoxCollider[] hitGoBox;
        public SkinnedMeshRenderer[] skmrs;
        /// <summary>
        /// This object's own collider. It is switched off from release until the return tween
        /// completes.
        /// </summary>
        private Collider _col;
        private Tween _washT;
        /// <summary>
        /// Holds the return-home tween; OnDown kills it so a new grab is not pulled back by a
        /// return still running.
        /// </summary>
        private Tween _tempT;
        /// <summary>
        /// Local position captured in Init after base.Init, and used as home by every return tween.
        /// </summary>
        private Vector3 _oriPos;
        private CoroutineID _dragCor;
        private ITimeHandler _invoke;
        /// <summary>
        /// Waypoints for AutoFinish, one per hit box, in array order.
        /// </summary>
        private Vector3[] _pathVec;

        /// <summary>
        /// List order matters: renderer indexes are the ones TurnSkinToClean is called with, and
        /// hose point order sets the t value each point gets in UpdateLine.
        /// </summary>
        public override void InitWidget(Interaction_0x513f_Widget widget)
        {
            skmrs = new SkinnedMeshRenderer[2];
            skmrs[0] = widget.Shoskmrs0.GetComponent<SkinnedMeshRenderer>();
            skmrs[1] = widget.Shoskmrs1.GetComponent<SkinnedMeshRenderer>();
            linePointLists = new List<Transform>();
            linePointLists.Add(widget.Sho_linePointLists0.transform);
            linePointLists.Add(widget.Sho_linePointLists1.transform);
            linePointLists.Add(widget.Sho_linePointLists2.transform);
            linePointLists.Add(widget.Sho_linePointLists3.transform);
            linePointLists.Add(widget.Sho_linePointLists4.transform);
            linePointLists.Add(widget.Sho_linePointLists5.transform);
            linePointLists.Add(widget.Sho_linePointLists6.transform);
            linePointLists.Add(widget.Sho_linePointLists7.transform);
            linePointLists.Add(widget.Sho_linePointLists8.transform);
            linePointLists.Add(widget.Sho_linePointLists9.transform);
            linePointLists.Add(widget.Sho_linePointLists10.transform);
            linePointLists.Add(widget.Sho_linePointLists11.transform);
        }

        public override void Init(int hitNum, System.Action finishCallBack)
        {
            sonTrans = SonTrans;
            box = Box;
            // These are assigned ahead of base.Init. SonTrans comes from FindOutside and Box from
            // InitFinder, so both must already have run.
            limitPos = new Vector4(0.15f, 0.9f, 0.3f, 0.85f);
            oripos = new Vector3(9.53f, -1.95f, 8.745f);
            _audioKey = "z_0x513f.seg/audio/voice/vxzer002.ogg";
            base.Init(hitNum, finishCallBack);
            // Takes the first ten children of BubbleEffect's first child; with fewer children
            // GetChild throws here.
            hitGoBox = new BoxCollider[10];
            Transform tempTr = BubbleEffect.transform.GetChild(0);
            for (int i = 0; i < hitGoBox.Length; i++)
            {
                hitGoBox[i] = tempTr.GetChild(i).GetComponent<BoxCollider>();
            }

            _oriPos = transform.localPosition;

            App.Main.EffectManager.PlayHolders("喷头特效碰撞", WaterStopBox);

            // The holder is shown and lowered to world y -1.9 over 0.5 s. The hit boxes are
            // switched on and guidance is shown only once this drop completes.
            ParentTrans.gameObject.SetActive(true);
            ParentTrans.DOMoveY(-1.9f, 0.5f).SetEase(Ease.Linear).SetLink(ParentTrans.gameObject)
                .OnComplete(() =>
                {
                    for (int i = 0; i < hitGoBox.Length; i++)
                    {
                        hitGoBox[i].enabled = true;
                    }

                    Guidance(true);
                });
            _col = transform.GetComponent<Collider>();

            // Trigger enter goes to the inherited OnTriggerEnter handler, and trigger exit only
            // stops the drag coroutine.
            _boxTriggerWidget.Init(OnTriggerEnter, OnTriggerExit, null);
        }

        private void OnTriggerExit(Collider other)
        {
            if (_dragCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_dragCor);
            }
        }

        /// <summary>
        /// Receives the name of the box that was hit. A numeric name such as "3" disables box 3 and
        /// shrinks it to zero over 0.2 s, while a non-numeric name leaves the boxes alone. The
        /// first hit after Init also starts the shader tween on both renderers.
        /// </summary>
        protected override void HitAction(string hitGoName)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            int num = -1;
            if (int.TryParse(hitGoName, out num))
            {
                hitGoBox[num].enabled = false;
                hitGoBox[num].transform.DOScale(0, 0.2f).SetLink(hitGoBox[num].gameObject);
            }

            if (_isFirstClean)
            {
                _isFirstClean = false;
                for (int i = 0; i < skmrs.Length; i++)
                {
                    TurnSkinToClean(i, 1f);
                }
            }
        }

        /// <summary>
        /// Tweens the float _Transitions from initValue to 0 over 2.2 s through a new property
        /// block, pushing the block to the renderer on every update so the shared material itself
        /// is not modified.
        /// </summary>
        private void TurnSkinToClean(int index, float initValue)
        {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            DOTween.To(() => { return initValue; }, x => { block.SetFloat("_Transitions", x); }, 0f, 2.2f)
                .OnUpdate(() =>
                {
                    skmrs[index].SetPropertyBlock(block);
                }).SetLink(skmrs[index].gameObject);
        }

        /// <summary>
        /// Starts the looping spray sound and the water effect. Killing _tempT first stops a
        /// running return tween from fighting the drag.
        /// </summary>
        public override void OnDown(DragEvent3D data)
        {
            Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12703.ogg", true);
            _tempT?.Kill();
            base.OnDown(data);
            App.Main.EffectManager.PlayHolders("喷头水花", WaterEffect);
        }

        public override void OnDrag(DragEvent3D data)
        {
            base.OnDrag(data);
            // Redraws the hose after every drag step.
            UpdateLine();
        }

        /// <summary>
        /// On release, the loop sound is replaced by the release sound, the spray stops and the
        /// head glides home in 1 s with the hose redrawn each frame. The collider comes back when
        /// the glide ends.
        /// </summary>
        public override void OnUp(DragEvent3D data)
        {
            _col.enabled = false;
            Audio.Sound.GetInfo("z_0x513f.seg/audio/sound/sfxcgxzer12703.ogg")?.Dispose();
            Audio.Sound.Play("z_0x513f.seg/audio/sound/sfxcgxzer12702.ogg", false);
            _washT?.Pause();
            App.Main.EffectManager.StopHolders("喷头水花", WaterEffect);
            _tempT = transform.DOLocalMove(_oriPos, 1f).SetEase(Ease.OutQuart).OnUpdate(UpdateLine).OnComplete(() => { _col.enabled = true; })
                .SetLink(gameObject);
            transform.DOLocalRotate(new Vector3(-90, 0, 90), 1f).SetLink(gameObject);
            // Counts disabled boxes. Only when all ten are off does the finish run: drag input is
            // turned off except on TV, then after 1 s the holder rises to y -0.5 and
            // base.HitAction(null) is called.
            int count = 0;
            for (int index = 0; index < hitGoBox.Length; index++)
            {
                if (hitGoBox[index].enabled == false)
                {
                    count++;
                }
            }

            if (count == hitGoBox.Length)
            {
                if (!ChineseCharacterUtility.IsTV())
                {
                    dragEvent.enabled = false;
                }

                _invoke=ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                {
                    ParentTrans.DOMoveY(-0.5f, 0.5f).SetEase(Ease.InQuart).SetLink(ParentTrans.gameObject)
                        .OnComplete(() => { base.HitAction(null); });
                });
            }

            // base.OnUp runs now, before the finish, which is delayed by 1 s.
            base.OnUp(data);
            if (_dragCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_dragCor);
            }
        }

        /// <summary>
        /// Places hose point i at t = i / (Count - 1) on the curve from point 0 through
        /// ReferenceTrans to the head. With 12 points, point 0 gets t = 0 and stays where it is,
        /// and point 11 gets t = 1 and sits on the head. Each later point turns to face its
        /// predecessor so the segments line up. The head itself faces ReferenceTrans only while
        /// dragging.
        /// </summary>
        public void UpdateLine()
        {
            for (int i = 0; i < linePointLists.Count; i++)
            {
                linePointLists[i].position = CalculateBezierPoint(linePointLists[0].position,
                    ReferenceTrans.position, transform.position, i / (linePointLists.Count - 1f));
                if (i > 0)
                {
                    linePointLists[i].LookAt(linePointLists[i - 1]);
                }
            }

            if (_isDragging)
            {
                transform.LookAt(ReferenceTrans);
            }
        }

        /// <summary>
        /// Quadratic Bezier with weights (1-t)^2, 2(1-t)t and t^2. At t = 0.5 the weights are 0.25,
        /// 0.5 and 0.25, giving a quarter of p0 plus half of p1 plus a quarter of p2.
        /// </summary>
        public Vector3 CalculateBezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
        {
            float u = (1f - t) * (1f - t);
            float tu = 2f * (1f - t) * t;
            float tt = t * t;
            return u * p0 + tu * p1 + tt * p2;
        }

        /// <summary>
        /// Cancels the delayed finish and any drag coroutine so neither fires after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }

            if (_dragCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_dragCor);
            }
        }

        /// <summary>
        /// Automatic play: with the spray on, the head follows a linear 2 s path through every hit
        /// box position in array order, then returns home. Once home, it calls callBack, raises the
        /// holder and passes the same callBack to base.AutoFinish.
        /// </summary>
        public override void AutoFinish(System.Action callBack)
        {
            _pathVec = new Vector3[hitGoBox.Length];
            for (int i = 0; i < hitGoBox.Length; i++)
            {
                _pathVec[i] = hitGoBox[i].transform.position;
            }

            App.Main.EffectManager.PlayHolders("喷头水花", WaterEffect);
            transform.DOPath(_pathVec, 2f).SetEase(Ease.Linear).OnUpdate(UpdateLine).OnComplete(() =>
            {
                App.Main.EffectManager.StopHolders("喷头水花", WaterEffect);
                _tempT = transform.DOLocalMove(_oriPos, 1f).SetEase(Ease.OutQuart).OnUpdate(UpdateLine).OnComplete(()=>
                {
                    callBack?.Invoke();
                    ParentTrans.DOMoveY(-0.5f, 0.5f).SetEase(Ease.InQuart).SetLink(ParentTrans.gameObject);
                    base.AutoFinish(callBack);
                })
                    .SetLink(gameObject);
                transform.DOLocalRotate(new Vector3(-90, 0, 90), 1f).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        /// <summary>
        /// The guide finger runs in UI space. The head position, offset 0.1 to the left in world x,
        /// and the character root are projected through the main camera to the screen, then back
        /// into the UI camera's world space.
        /// </summary>
        protected override void Finger()
        {
            _startGuidePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(transform.position + new Vector3(-0.1f, 0, 0)));
            _endGuidePos = AppCore.UI.UICamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(sonTrans.position));
            base.Finger();
        }

        public GameObject WaterStopBox { get;private set; }

        public GameObject WaterEffect { get;private set; }

        public GameObject BubbleEffect { get;private set; }

        public Transform ParentTrans { get;private set; }

        public Transform ReferenceTrans { get;private set; }

        public Transform SonTrans { get;private set; }

        public Collider Box { get;private set; }

        /// <summary>
        /// Limits the shader tween to the first hit.
        /// </summary>
        private bool _isFirstClean = true;
        private bool _isFirstShow = true;

        protected ShowerController_035(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Box is this object's own collider, which Init copies into the base box field.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Box = gameObject.GetComponent<Collider>();
            WaterEffect = BaseView.FindObject("花洒特效节点/喷头水花", transform);
        }

        /// <summary>
        /// Resolves scene objects by path from outParent. BubbleEffect sits under the character's
        /// ribcage bone, so the hit boxes under it move with the character.
        /// </summary>
        public override void FindOutside(Transform outParent)
        {
            BubbleEffect =
                BaseView.FindObject(
                    "PageItems/小孩/汉字新字教学@儿子_NOani_0/pelvis/Spine1/Spine2/Spine3/ribcage/儿子泡泡特效",
                    outParent);
            WaterStopBox = BaseView.FindObject("儿_小游戏/道具s/喷头特效碰撞", outParent);
            ParentTrans = BaseView.FindObject("儿_小游戏/道具s/莲蓬头", outParent).transform;
            ReferenceTrans = BaseView.FindObject("儿_小游戏/道具s/参考点", outParent).transform;
            SonTrans = BaseView.FindObject("PageItems/小孩", outParent).transform;
        }
    }
}
