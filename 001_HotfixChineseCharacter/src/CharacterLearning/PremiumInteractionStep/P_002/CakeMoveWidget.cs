/*
 * Lets the player drag or tap a cake to feed it to one of the characters. InitData wires drag
 * callbacks that work only after EnableTouch turns the collider on. A tap with no drag feeds the
 * nearest character. A drop feeds the closest character the cake overlaps, and a drop on nothing
 * jumps the cake back to its start and raises the shared fail count. While a drag is in progress,
 * an application pause event snaps the cake home and swallows the next release.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Debug = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class CakeMoveWidget : BaseWidget
    {
        /// <summary>
        /// World position captured at Initialize; PlayBack and BackEvent return the cake here.
        /// </summary>
        private Vector3 _orignPos;
        /// <summary>
        /// Its bounds are the area GetCollisionNode tests for overlaps, and its enabled state gates
        /// touch.
        /// </summary>
        private BoxCollider _boxCollider;
        private DragEvent3DWidget _dragEvent3DWidget;
        EatCakeGameWidget _eatCakeGameWidget;

        /// <summary>
        /// Candidate receivers shared with the game widget; GetCollisionNode matches overlapping
        /// colliders to these by transform name.
        /// </summary>
        private List<CharacterWidget> _characters = new List<CharacterWidget>();
        public bool isCanGuide = true;
        private List<CharacterWidget> _overlapBoxCharacters;
        /// <summary>
        /// Set by any drag callback, so OnUp can tell a plain tap from a drag.
        /// </summary>
        private bool _isMove;
        /// <summary>
        /// Set when a pause event arrives mid-drag; while set, OnUp ignores the release.
        /// </summary>
        private bool _isChange;

        protected override void Initialize()
        {
            base.Initialize();
            _orignPos = transform.position;
            _boxCollider = transform.GetComponent<BoxCollider>();
            // Starts untouchable, so nothing can be dragged until EnableTouch(true) is called.
            _boxCollider.enabled = false;
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        /// <summary>
        /// Must run before any touch, because OnDown, OnUp and PlayerEatCake all use the game
        /// widget and character list set here.
        /// </summary>
        public void InitData(Camera mainCam, List<CharacterWidget> characters,
            EatCakeGameWidget eatCakeGameWidget)
        {
            _characters = characters;
            _eatCakeGameWidget = eatCakeGameWidget;
            _dragEvent3DWidget = this.AddWidget<DragEvent3DWidget>(transform);
            _dragEvent3DWidget.SetDrag(mainCam, OnDown, OnDrag, OnUp);
            _overlapBoxCharacters = new List<CharacterWidget>();
        }

        public void EnableTouch(bool isCanTouch)
        {
            _boxCollider.enabled = isCanTouch;
        }
        
        public void OnDown(DragEvent3D dragEvent3D)
        {
            // Moves the cake onto layer 12 while it is held; PlayBack's completion puts it back on
            // layer 0.
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            _eatCakeGameWidget.CancelGestureTip();
            if (!_eatCakeGameWidget.isMoveCake)
            {
                _eatCakeGameWidget.isMoveCake = true;
            }
        }

        private void OnDrag(DragEvent3D dragEvent3D)
        {
            _isMove = true;
        }

        private void OnUp(DragEvent3D dragEvent3D)
        {
            Debug.Warning("触发松手");
            // Skips the release that follows a pause-triggered reset, since BackEvent has already
            // put the cake back.
            if (_isChange) return;
            if (!_isMove)
            {
                // A tap without dragging feeds the nearest character by full 3D distance to its
                // boxTr, even with no overlap.
                CharacterWidget node = GetTheNesarNode();
                PlayerEatCake(node).Forget();
                return;
            }

            _isMove = false;
            CharacterWidget characterWidget = GetCollisionNode();
            if (characterWidget != null)
            {
                _eatCakeGameWidget.isMoveCake = false;
                PlayerEatCake(characterWidget).Forget();
                return;
            }

            PlayBack();
        }

        /// <summary>
        /// Returns null when no character overlaps, which sends OnUp to PlayBack.
        /// </summary>
        private CharacterWidget GetCollisionNode()
        {
            var bounds = _boxCollider.bounds;
            Collider[] array = Physics.OverlapBox(bounds.center, bounds.extents, transform.rotation);
            _overlapBoxCharacters.Clear();
            foreach (var item in array)
            {
                for (int i = 0; i < _characters.Count; i++)
                {
                    // A collider counts only if its name equals a character's transform name,
                    // which matches the boxTr child that CharacterWidget looks up by that same
                    // name.
                    if (item.name.Equals(_characters[i].transform.name))
                    {
                        _overlapBoxCharacters.Add(_characters[i]);
                    }
                }
            }

            CharacterWidget characterWidget = null;
            float min = float.PositiveInfinity;
            for (int i = 0; i < _overlapBoxCharacters.Count; i++)
            {
                // Vector2.Distance uses only x and y, so depth does not affect which overlapping
                // character wins.
                float distance = Vector2.Distance(transform.position, _overlapBoxCharacters[i].boxTr.position);
                if (distance < min)
                {
                    characterWidget = _overlapBoxCharacters[i];
                    min = distance;
                }
            }

            return characterWidget;
        }

        private CharacterWidget GetTheNesarNode()
        {
            CharacterWidget characterWidget = null;
            float min = float.PositiveInfinity;
            for (int i = 0; i < _characters.Count; i++)
            {
                float distance = Vector3.Distance(transform.position, _characters[i].boxTr.position);
                if (distance < min)
                {
                    characterWidget = _characters[i];
                    min = distance;
                }
            }

            return characterWidget;
        }

        private async UniTaskVoid PlayerEatCake(CharacterWidget character)
        {
            // Turns off guidance and touch first, so the cake cannot be picked up again during the
            // eat animation.
            isCanGuide = false;
            EnableTouch(false);
            _eatCakeGameWidget.failTimes = 0;
            character.ResertAnim();
            // The hang point is the first grandchild of the character's PlaceAnim; any earlier
            // cake left under it is destroyed before this one is parented there.
            Transform ksTr = character.PlaceAnim.transform.GetChild(0).GetChild(0);
            if (ksTr.childCount > 0)
            {
                for (int i = 0; i < ksTr.childCount; i++)
                {
                    UnityEngine.Object.Destroy(ksTr.GetChild(i).gameObject);
                }
            }

            transform.SetParent(ksTr);
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            character.PlayerEatCake().Forget();
            // Waits the character's eat clip length, which is 0 if the clip is not found. After
            // the wait the cake destroys itself.
            await UniTask.DelaySeconds(character.GetEatAnimLength(), cancellationToken: Token);
            if (IsDisposed) return;
            _eatCakeGameWidget.StartGestureTip(5f, 7f);
            UnityEngine.Object.Destroy(gameObject);
        }

        private void PlayBack()
        {
            EnableTouch(false);
            _eatCakeGameWidget.isMoveCake = false;
            // Caps failTimes at 2. For example, a third miss leaves it at 2, and from then on the
            // guidance tip starts with no delay.
            if (_eatCakeGameWidget.failTimes < 2)
            {
                _eatCakeGameWidget.failTimes++;
            }

            // One 0.5-high hop back to the origin over 0.35 s. Touch returns only when the hop
            // completes, and SetLink ties the tween to this GameObject.
            transform.DOJump(_orignPos, 0.5f, 1, 0.35f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                    EnableTouch(true);
                    _eatCakeGameWidget.StartGestureTip(
                        _eatCakeGameWidget.failTimes == 2 ? 0f : 5f, 7f);
                }).SetLink(gameObject);
        }

        private void BackEvent()
        {
            Debug.Warning("切后台返回 ===== ");
            transform.position = _orignPos;
            _isMove = false;
            _isChange = true;
        }

        private void OnApplicationPause(object obj)
        {
            // Assumes the event payload is a bool. A true value during a drag resets the cake, and
            // a false value clears the ignore-next-release flag.
            bool isOpen = (bool)obj;
            if (isOpen && _isMove)
            {
                BackEvent();
            }
            else if (!isOpen && _isChange)
            {
                _isChange = false;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        protected CakeMoveWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
