/*
 * Runs a round-based stage where each correct answer flies the chosen item's bone along a
 * three-point path to a drop point. The bone is then replaced by a shared target bone, which rises
 * and flies into a bag animator, and on the last round the bag is enlarged and turned.
 * FindGameObject caches the scene objects, AddItemWidget pairs each item widget with the matching
 * child of the Camera object, and InitGameData starts loading the bag's controller. OnAnswerRight
 * starts a coroutine whose last step calls the base OnAnswerRight, so base round handling waits
 * for the whole sequence. The _paths array is shared: PlayItemEffect fills it for the item bone,
 * then GetPath overwrites it for the target bone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Misc;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0404Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsCangJie0404Block);
        private Animator _packageAnim;
        private GameObject _stepOneEffect;
        private GameObject _stepTwoEffect;
        /// <summary>
        /// One bone takes the chosen item's place every round. Its scale and local position are
        /// saved before each flight and restored after it shrinks into the bag, so it can be
        /// reused.
        /// </summary>
        private Transform _targetBone;
        private Transform _fallWaterPoint;
        private Transform _endPoint;
        private Vector3 _endPos;
        /// <summary>
        /// How far along the start-to-end line GetPath puts the middle waypoint; 0.8 places it four
        /// fifths of the way.
        /// </summary>
        private readonly float _scale = 0.8f;
        /// <summary>
        /// Lift and forward push added to that middle waypoint, along the end point's up and
        /// forward axes.
        /// </summary>
        private readonly float _offestY = 1.5f;
        private readonly float _offestZ = 1.5f;
        /// <summary>
        /// Three waypoints (start, middle, end), rewritten before each path tween.
        /// </summary>
        Vector3[] _paths = new Vector3[3];

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _packageAnim = FindObjectInGame<Animator>($"Camera/汉字@背包_剧情_NOani_0");
            _stepOneEffect = FindObjectInGame($"入水特效2");
            _stepTwoEffect = FindObjectInGame($"出水特效");
            _targetBone = FindObjectInGame<Transform>($"Camera/新汉字-仓颉关卡-骨头01 (1)");
            _fallWaterPoint = FindObjectInGame<Transform>($"Camera/骨头落点/落水点");
            _endPoint = FindObjectInGame<Transform>($"Camera/汉字@背包_剧情_NOani_0/落点");
        }

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCangJie0404ItemWidget>(tran);
            // Item index i takes child i of the Camera object as its bone, so the child order
            // under Camera must match the item order.
            Transform child = FindObjectInGame<Transform>("Camera").GetChild(index);
            (Items[index] as HsCangJie0404ItemWidget).SetItem(child);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller",
                Token);
            // The block can be destroyed while the load is awaited; returning here keeps the bag
            // animator from being touched afterwards.
            if (Destroyed) return;
            if (res != null)
            {
                // The loaded controller is wrapped in an override controller before it is assigned
                // to the bag animator.
                var overrideController = new AnimatorOverrideController(res.Result);
                _packageAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed x positions for the four item parents, set before the base lays out the words;
            // Items must hold at least four entries.
            Items[0].transform.parent.localPosition = new Vector3(-560, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-275, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(5, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(290, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayOpenBagSound();
            _packageAnim.SetTrigger("Open");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsCangJie0404ItemWidget;
            item.SpecialHide();
            // The round count is raised here, before the animation, so the last-round check in
            // PlayItemEffect sees the updated value.
            _currentRoundCount++;
            Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0404001.ogg", Token);
            AddTimeOut(() =>
            {
                // The water-entry effect starts 0.7 s after the answer, part way through the item
                // bone's 1 s path tween.
                EffectManager.PlayHolders(_stepOneEffect.name, _stepOneEffect);
            }, 0.7f);

            AddCoroutine(PlayItemEffect(item));
        }

        private IEnumerator PlayItemEffect(HsCangJie0404ItemWidget item)
        {
            _paths[0] = item.BoneTransform.localPosition;
            // Middle waypoint uses 70% of the drop point's x, a fixed height of 1.3, and the drop
            // point's z; a drop point at x = 2 gives a middle x of 1.4.
            _paths[1] = new Vector3(_fallWaterPoint.localPosition.x * 0.7f, 1.3f,
                _fallWaterPoint.localPosition.z);
            _paths[2] = _fallWaterPoint.localPosition;
            // The item bone shrinks toward 80% of the target bone's scale over 0.3 s while it
            // travels the 1 s local path.
            item.BoneTransform.DOScale(_targetBone.localScale * 0.8f, 0.3f).SetLink(item.BoneTransform.gameObject)
                .SetDelay(0);
            item.BoneTransform.DOLocalPath(_paths, 1, PathType.Linear, PathMode.Full3D, 10)
                .SetLink(item.BoneTransform.gameObject);
            // Two seconds cover the 1 s path plus time for the splash to play.
            yield return Coro.Wait(2f);
            Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0404002.ogg", Token);
            EffectManager.PlayHolders(_stepTwoEffect.name, _stepTwoEffect);
            // The item bone is hidden at zero scale, and the target bone rises in its place as the
            // water-exit effect plays.
            item.BoneTransform.localScale = Vector3.zero;
            var scale = _targetBone.localScale;
            var pos = _targetBone.localPosition;
            _targetBone.DOLocalMoveY(1.25f, 0.5f)
                .SetLink(_targetBone.gameObject);
            yield return Coro.Wait(0.5f);
            // Timing after the 0.5 s wait: the Put trigger fires at 1.3 s, the path runs from 0.5
            // s to 1.7 s, and the shrink runs from 1.1 s to 1.7 s, so the bone vanishes as it
            // reaches the bag.
            AddTimeOut(() =>
            {
                PlayPutBagSound();
                _packageAnim.SetTrigger("Put");
            }, 1.3f);

            // GetPath takes world positions, matching the world-space DOPath below, unlike the
            // local path used for the item bone.
            GetPath(_targetBone.position, _endPoint.position);
            _targetBone.DOScale(0, 0.6f).SetDelay(1.1f).SetLink(_targetBone.gameObject);
            _targetBone.DOPath(_paths, 1.2f, PathType.Linear, PathMode.Full3D, 10)
                .SetDelay(0.5f)
                .SetLink(_targetBone.gameObject);
            yield return Coro.Wait(1.7f);
            _targetBone.localScale = scale;
            _targetBone.localPosition = pos;
            // Only on the final round does the bag grow to scale 3.5, turn to 225° about y and
            // move forward, each over 1 s after a 1 s delay, before its Shake trigger.
            if (_currentRoundCount == RoundCount)
            {
                _packageAnim.transform.DOScale(3.5f, 1f).SetDelay(1f)
                    .SetLink(_packageAnim.gameObject);
                _packageAnim.transform.DOLocalRotate(new Vector3(0, 225, 0), 1f)
                    .SetDelay(1f).SetLink(_packageAnim.gameObject);
                _packageAnim.transform.DOLocalMove(new Vector3(0, -0.35f, 9), 1f)
                    .SetDelay(1f).SetLink(_packageAnim.gameObject);
                yield return Coro.Wait(2f);
                _packageAnim.SetTrigger("Shake");
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }


        /// <summary>
        /// Builds a start-to-end path whose middle point is 80% of the way along, raised 1.5 on the
        /// end point's up axis and pushed 1.5 on its forward axis. Start (0,0,0) and end (10,0,0),
        /// with up = y and forward = z, give a middle point of (8, 1.5, 1.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _endPoint.up * _offestY
                                     + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
