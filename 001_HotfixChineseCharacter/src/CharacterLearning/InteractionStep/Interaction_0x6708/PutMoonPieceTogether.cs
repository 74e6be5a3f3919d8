/*
 * Runs a step in which scattered moon pieces are dragged back into place until none remain, then
 * swaps them for the full moon and calls Finish. Initialize pairs each child of 碎块月 with the child
 * of 月碰撞 at the same index, whose material pulses while that piece is held; Init collects the
 * scatter points. StartInteraction's coroutine lays out and reveals the pieces, then makes them
 * draggable and hints the first one. Each release goes through OnUpPiece to PlayHit, which seats
 * the piece, drops it from moonPieceList and hints the next unplaced one. On TV the pieces are
 * also registered as remote buttons and removed as they are placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class PutMoonPieceTogether : MoonInteractionBase
    {
        public Transform HintCircle { get; private set; }
        public GameObject FullMoon { get; private set; }
        public GameObject PieceParantObj { get; private set; }
        public GameObject FinishEffect { get; private set; }
        
        /// <summary>
        /// Holds only the pieces not yet placed, because PlayHit removes each seated piece;
        /// positions in this list shift, while each piece's index keeps its original slot.
        /// </summary>
        public List<DragMoonPiece> moonPieceList = new List<DragMoonPiece>();
        public List<Transform> generatePointList = new List<Transform>();
        /// <summary>
        /// Entry i is the hint renderer for the piece whose index is i. Neither this list nor
        /// _hintMatList ever shrinks, so piece.index stays valid here after moonPieceList loses
        /// items.
        /// </summary>
        public List<Renderer> hintRendererList = new List<Renderer>();
        /// <summary>
        /// Material instances taken from Renderer.material, so fading one affects only its own hint
        /// shape.
        /// </summary>
        private List<Material> _hintMatList = new List<Material>();

        private Camera _cam;

        /// <summary>
        /// A position in moonPieceList, not a piece index, marking the piece currently being
        /// hinted.
        /// </summary>
        private int _hintIndex;
        private int _dragIndex;

        private Tween _shineTween;

        /// <summary>
        /// Keeps ShowGuide from sending a second show notification until HideGuide clears it.
        /// </summary>
        private bool _isShowingGuide;
        private bool _isTV;
        /// <summary>
        /// True while the pieces are registered with the TV remote, so that BindTVButton and the
        /// full UnbindTVButton each act at most once per binding.
        /// </summary>
        private bool _isBindTVButton;
        /// <summary>
        /// Counts releases, not distinct pieces; PlayHit uses it to pick the first-placement sound
        /// and to decide whether to move the TV default button.
        /// </summary>
        private int _putPieceCount;

        /// <summary>
        /// Requires 月碰撞 to have at least as many children as 碎块月, because child i of each is
        /// paired. Hint materials start as white with zero alpha, so the hint shapes stay invisible
        /// until ShinePiece fades one in.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _isTV = ChineseCharacterUtility.IsTV();
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).SceneCamera;
            _hintMatList.Clear();
            Transform pieceParant = BaseView.FindObject("碎块月", transform).transform;
            Transform hintParant = BaseView.FindObject("月碰撞", transform).transform;
            for (int i = 0; i < pieceParant.childCount; i++)
            {
                moonPieceList.Add(AddWidget<DragMoonPiece>(pieceParant.GetChild(i)));
                moonPieceList[i].InitPiece(_cam, OnDownPiece, OnUpPiece);
                moonPieceList[i].SetHintCallback(OnHintPiece);
                // The piece's original slot, later used to look up its hint material even after
                // list removals.
                moonPieceList[i].index = i;
                hintRendererList.Add(hintParant.GetChild(i).GetComponent<Renderer>());
                _hintMatList.Add(hintRendererList[i].material);
                _hintMatList[i].SetColor("_Color", new Color(1, 1, 1, 0));
            }
        }

        public override void Init(Action finishCallback)
        {
            base.Init(finishCallback);
            // Scatter points are read in child order, and point i is used for piece i.
            Transform generateParent = BaseView.FindObject("分散点", transform).transform;
            for (int i = 0; i < generateParent.childCount; i++)
            {
                generatePointList.Add(generateParent.GetChild(i));
            }
        }

        public override void StartInteraction()
        {
            // The outline is shown before the base start runs and stays up until GetFinish hides
            // it.
            HintCircle.gameObject.SetActive(true);
            base.StartInteraction();
            ILRSCoroutine.CoroutineID id = ChineseCharacterUtility.StartCor(RefSObject, ShowPieceOneByOne());
        }

        /// <summary>
        /// Loops over the scatter points but indexes pieces by the same i, so there must be at
        /// least as many pieces as points. With three points, the pieces appear at 0, 0.2 and 0.4 s
        /// and become draggable at 0.9 s.
        /// </summary>
        private IEnumerator ShowPieceOneByOne()
        {
            for (int i = 0; i < generatePointList.Count; i++)
            {
                moonPieceList[i].Piece.gameObject.SetActive(true);
                moonPieceList[i].Piece.position = generatePointList[i].position;
                moonPieceList[i].Show();
                yield return Coro.Wait(0.2f);
            }
            yield return Coro.Wait(0.3f);
            for (int i = 0; i < generatePointList.Count; i++)
            {
                // The return position is captured only after every piece sits at its scatter
                // point, and before dragging is allowed.
                moonPieceList[i].SetMoveBackPos();
                moonPieceList[i].SetDragable(true);
            }
            for (int i = 0; i < hintRendererList.Count; i++)
            {
                hintRendererList[i].gameObject.SetActive(true);
            }
            // Hinting always begins with the first piece; off TV, the drag guide and the voice
            // prompt go with it.
            _hintIndex = 0;
            moonPieceList[_hintIndex].StartHint();
            moonPieceList[_hintIndex].HintOnce();
            if (!_isTV)
            {
                ShowGuide(moonPieceList[_hintIndex].ScalePoint.position);
                Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue003.ogg");
            }
            // On TV the pieces become remote buttons, and the first piece is made the default
            // selection.
            BindTVButton();
            SetDefaultButton(moonPieceList[0].gameObject);
        }

        /// <summary>
        /// Pressing a piece pulses the hint shape for that piece's original index, stops the hint
        /// on every remaining piece and clears the drag guide.
        /// </summary>
        private void OnDownPiece(DragMoonPiece piece)
        {
            _dragIndex = piece.index;
            ShinePiece(_hintMatList[_dragIndex]);
            for (int i = 0; i < moonPieceList.Count; i++)
            {
                moonPieceList[i].StopHint();
            }
            HideGuide();
        }

        /// <summary>
        /// Casts a ray up to 50 units from the release point and checks every hit, not just the
        /// nearest, for a name containing 月碰撞; any such collider counts. In both cases the count
        /// rises, dragging is disabled and the piece ends in PlayHit: straight away on a hit, or
        /// after MoveToOriPos completes on a miss.
        /// </summary>
        private void OnUpPiece(Vector2 screenPos, DragMoonPiece piece)
        {
            StopShinePiece();
            RaycastHit[] hits = Physics.RaycastAll(_cam.ScreenPointToRay(screenPos), 50f);
            for (int i = 0; i < hits.Length; i++)
            {
                if(hits[i].transform.name.Contains("月碰撞"))
                {
                    _putPieceCount++;
                    StopShinePiece();
                    piece.SetDragable(false);
                    if (_isTV)
                    {
                        // Only this piece leaves the remote's button set, and the cursor is then
                        // hidden.
                        UnbindTVButton(piece.gameObject);
                        RemoteControlManager.IsShowCursor = false;
                    }
                    PlayHit(piece);
                    return;
                }
            }
            _putPieceCount++;
            StopShinePiece();
            piece.SetDragable(false);
            piece.MoveToOriPos(() =>
            {
                PlayHit(piece);
            });
            if (_isTV)
            {
                UnbindTVButton(piece.gameObject);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// The first release plays one sound and every later release another. The piece is removed
        /// from moonPieceList before the scan below, so a seated piece cannot be picked for the
        /// next hint.
        /// </summary>
        private void PlayHit(DragMoonPiece piece)
        {
            if (_putPieceCount == 1)
            {
                Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00811.ogg");
            }
            else
            {
                Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00812.ogg");
            }
            piece.PutInPos();
            AppCore.Facade.SendNotification(InteractionStepCmds.PLAY_INTERACTION_CHARACTER);
            for (int i = 0; i < moonPieceList.Count; i++)
            {
                moonPieceList[i].StopHint();
            }
            moonPieceList.Remove(piece);
            if (moonPieceList.Count > 0)
            {
                // Picks the first remaining piece that is not in position. If that piece is
                // currently held (isDowning), its index is still recorded but no hint starts.
                for (int i = 0; i < moonPieceList.Count; i++)
                {
                    if(!moonPieceList[i].isInPosition)
                    {
                        _hintIndex = i;
                        if (moonPieceList[_hintIndex].isDowning)
                        {
                            break;
                        }
                        moonPieceList[_hintIndex].StartHint();
                        break;
                    }
                }
            }
            else
            {
                // Once no pieces are left, the finish sequence starts on its own coroutine.
                ILRSCoroutine.CoroutineID id = ChineseCharacterUtility.StartCor(RefSObject, GetFinish());
            }

            // Only after the first release does the TV default move to the new first remaining
            // piece.
            if (_putPieceCount < 2)
            {
                SetDefaultButton(moonPieceList[0].gameObject);
            }
        }

        /// <summary>
        /// Called from a piece's hint. Off TV it shows the drag guide from that piece toward the
        /// full moon and repeats the prompt voice.
        /// </summary>
        private void OnHintPiece(DragMoonPiece piece)
        {
            if (!_isTV)
            {
                ShowGuide(piece.ScalePoint.position);
                Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue003.ogg");
            }
        }
        
        /// <summary>
        /// Sends a guide from p to the full moon's position; while a guide is showing, further
        /// calls do nothing.
        /// </summary>
        private void ShowGuide(Vector3 p)
        {
            if (!_isShowingGuide)
            {
                AppCore.Facade.SendNotification(GuideCmds.SHOW_DRAG_GUIDE,new object[]{ p,FullMoon.transform.position });
                _isShowingGuide = true;
            }
        }

        void HideGuide()
        {
            _isShowingGuide = false;
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
        }

        /// <summary>
        /// Replaces any earlier pulse, so only one hint material animates at a time. One cycle
        /// fades alpha to 0.6 in 0.5 s, holds 0.15 s, fades back to 0 in 0.5 s and holds 0.15 s,
        /// 1.3 s in all, and it repeats without end. The sequence is built paused and is not
        /// auto-killed; Goto(0, true) then plays it from the start, and SetLink ties it to this
        /// object.
        /// </summary>
        public void ShinePiece(Material mat)
        {
            if (_shineTween != null)
            {
                _shineTween.Kill(true);
            }
            _shineTween = DOTween.Sequence().SetLink(gameObject)
                .Append(mat.DOFade(0.6f, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .Append(mat.DOFade(0f, 0.5f).SetEase(Ease.Linear))
                .AppendInterval(0.15f)
                .SetLoops(-1)
                .SetAutoKill(false)
                .Pause();
            _shineTween.Goto(0, true);
        }

        /// <summary>
        /// The pulse is rewound to its start before it is killed, which leaves the hint material at
        /// the alpha the pulse began from.
        /// </summary>
        public void StopShinePiece()
        {
            _shineTween.Goto( 0, false);
            if (_shineTween != null)
            {
                _shineTween.Kill(true);
            }
        }

        /// <summary>
        /// Waits 1.5 s after the last placement, then replaces the outline and the pieces with the
        /// complete moon and plays the finish sound, voice and effect. Finish is called 1.4 s
        /// later, 2.9 s after the last piece was seated.
        /// </summary>
        private IEnumerator GetFinish()
        {
            yield return Coro.Wait(1.5f);
            HintCircle.gameObject.SetActive(false);
            PieceParantObj.SetActive(false);
            FullMoon.SetActive(true);
            Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00807.ogg");
            Audio.Voice.Play("z_0x6708.seg/audio/voice/vxzyue008.ogg");
            FinishEffect.SetActive(true);
            yield return Coro.Wait(1.4f);
            Finish();
        }

        /// <summary>
        /// Registers every remaining piece with the default TV manifest in one notification; it
        /// does nothing off TV or when already bound.
        /// </summary>
        private void BindTVButton()
        {
            if (!_isTV || _isBindTVButton)
            {
                return;
            }
            _isBindTVButton = true;
            List<GameObject> objList = new List<GameObject>();
            for (int i = 0; i < moonPieceList.Count; i++)
            {
                objList.Add(moonPieceList[i].gameObject);
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, objList.ToArray());
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (!_isTV)
            {
                return;
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.SET_DEFAULT_ITEM, TVRemoteProxy.DefaultManifestName,
                itemObj);
        }

        /// <summary>
        /// Removes whatever pieces remain from the remote in one notification and clears the flag.
        /// Placed pieces have already been removed one at a time.
        /// </summary>
        private void UnbindTVButton()
        {
            if (!_isTV || !_isBindTVButton)
            {
                return;
            }
            _isBindTVButton = false;
            List<GameObject> objList = new List<GameObject>();
            for (int i = 0; i < moonPieceList.Count; i++)
            {
                objList.Add(moonPieceList[i].gameObject);
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS, TVRemoteProxy.DefaultManifestName, objList.ToArray());
        }
        
        /// <summary>
        /// Removes a single button but leaves _isBindTVButton set, so the full unbind at dispose
        /// still runs for the pieces that remain.
        /// </summary>
        private void UnbindTVButton(GameObject itemObj)
        {
            if (!_isTV || !_isBindTVButton)
            {
                return;
            }
            AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName, itemObj);
        }
        
        /// <summary>
        /// Disposing unregisters any pieces still bound to the remote.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
        }

        protected PutMoonPieceTogether(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// These lookups run under this step's own transform; 碎块月 is the same parent that
        /// Initialize walks to collect the pieces.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            HintCircle = BaseView.FindObject("新汉字-新字教学-第2课道具-月字魔法阵虚线月", transform).transform;
            FullMoon = BaseView.FindObject("完整月", transform);
            PieceParantObj = BaseView.FindObject("碎块月", transform);
        }

        /// <summary>
        /// The finish effect lives outside this step's hierarchy, under outParent.
        /// </summary>
        public override void FindOutside(Transform outParent)
        {
            FinishEffect = BaseView.FindObject("[月亮变身]/月牙法阵施法", outParent);
        }
    }
}
