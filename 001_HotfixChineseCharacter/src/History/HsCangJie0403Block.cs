/*
 * Runs one character-history answer round in which each correct choice digs an object out of the
 * ground and carries it into a bag. Load fetches a tool prefab and a dig effect before base
 * loading, and AddItemWidget attaches one tool with its effect to each item widget. On a right
 * answer, OnAnswerRight starts PlayItemEffect. That coroutine moves the tool to a fixed landing
 * transform, raises _boneTrans in three steps and flies it along a curve built by GetPath into the
 * bag. _currentRoundCount decides whether the bone is reset for the next round or the bag plays
 * its final display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0403Block : HsGameBaseBlock
    {
        private UnityEngine.GameObject _itemPre;
        private UnityEngine.GameObject _itemEffect;
        public const string NAME = "HsCangJie0403Block";
        private Transform _boneTrans;
        private Vector3 _oriBonePos;
        private Vector3 _oriScale;
        private Animator _bagAnima;

        private Transform _endPoint;
        private Transform _toolEndPoint;

        /// <summary>
        /// Target local Y heights for the three lifting steps in PlayItemEffect, one per dig.
        /// </summary>
        private float[] _bonePosY = { -0.531f, -0.124f, 1.298f };
        /// <summary>
        /// Fraction of the start-to-end distance where the curve's middle control point sits; 0.75
        /// puts it three quarters of the way along.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// Raises the middle control point along _endPoint.up so the flight arcs upward instead of
        /// going straight.
        /// </summary>
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// One buffer that GetPath overwrites on every call and DOPath reads, so each round's path
        /// replaces the previous one.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("historystory.seg/prefab/item/铲子.prefab", this.Token);
            // The block may be destroyed while the load is pending; returning here stops later
            // lines from touching its fields.
            if (this.Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            var res1 = await AppCore.Res.LoadAsync<UnityEngine.GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", this.Token);
            if (this.Destroyed) return;
            if (res1 != null && res1.Result != null)
            {
                _itemEffect = res1.Result;
            }

            // SuppressCancellationThrow lets a cancelled base load end Load normally instead of
            // throwing.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            this.Items[index] = this.AddWidget<HsCangJie0403ItemWidget>(tran);
            // If the tool prefab failed to load, the widget is still created, but SetItem is not
            // called and its ToolAnim and Effect stay unset.
            if (_itemPre != null)
            {
                var obj = UnityEngine.Object.Instantiate(_itemPre, tran);
                // The effect is parented under the tool instance so it follows the tool while it
                // moves.
                var effect = UnityEngine.Object.Instantiate(_itemEffect, obj.transform);
                (Items[index] as HsCangJie0403ItemWidget).SetItem(obj.transform, effect);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Places the parents of the four item slots at fixed x positions, so at least four
            // items are expected.
            Items[0].transform.parent.localPosition = new Vector3(-560, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-275, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(5, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(290, 0, 0);

            // Reparents the landing point under the UI root so that the local values below are in
            // UI space; PlayItemEffect reads its world position and rotation and its local scale.
            _toolEndPoint.SetParent(_uiProfile.uiObj.transform);
            _toolEndPoint.localPosition = new Vector3(103, -18, -7);
            _toolEndPoint.localEulerAngles = new Vector3(17.2f, -139.5f, 7f);
            _toolEndPoint.localScale = Vector3.one * 490;

            // Captured once so that rounds which are not the last can put the bone back before the
            // next answer.
            _oriBonePos = _boneTrans.localPosition;
            _oriScale = _boneTrans.localScale;
            var forest1 = this.AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform);
            forest1.HideHole();

            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<UnityEngine.RuntimeAnimatorController>("historystory.seg/animator/背包.controller", this.Token);
            if (this.Destroyed) return;
            // If the controller fails to load, the bag keeps whatever controller it already had.
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = overrideController;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsCangJie0403ItemWidget;
            item.SpecialHide();
            // The count is raised before the coroutine starts, so the final-round check inside it
            // already includes this answer.
            _currentRoundCount++;
            AddCoroutine(PlayItemEffect(item));
        }

        private IEnumerator PlayItemEffect(HsCangJie0403ItemWidget item)
        {
            item.ToolAnim.transform.DOScale(_toolEndPoint.localScale, 1).SetLink(item.ToolAnim.gameObject);
            item.ToolAnim.transform.DORotate(_toolEndPoint.eulerAngles, 1).SetLink(item.ToolAnim.gameObject);
            item.ToolAnim.transform.DOMove(_toolEndPoint.position, 1).SetLink(item.ToolAnim.gameObject);
            yield return Coro.Wait(1);
            Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0403001.ogg", this.Token);
            item.ToolAnim.SetTrigger("挖土三次");
            item.Effect.SetActive(true);
            // The first lift starts at once. The next two each wait 0.3 s and then run 0.5 s,
            // which matches the 0.8 s waits after them.
            _boneTrans.DOLocalMoveY(_bonePosY[0], 0.5f).SetLink(_boneTrans.gameObject);
            yield return Coro.Wait(0.5f);
            _boneTrans.DOLocalMoveY(_bonePosY[1], 0.5f).SetDelay(0.3f).SetLink(_boneTrans.gameObject);
            yield return Coro.Wait(0.8f);
            _boneTrans.DOLocalMoveY(_bonePosY[2], 0.5f).SetDelay(0.3f).SetLink(_boneTrans.gameObject);
            yield return Coro.Wait(0.8f);

            PlayOpenBagSound();
            _bagAnima.SetTrigger("Open");

            // Fills _paths with the current bone and bag points for the DOPath call below.
            GetPath(_boneTrans.position, _endPoint.position);
            // Fires 1.8 s after the Open trigger on its own timer, separate from the coroutine's
            // waits.
            this.AddTimeOut(() =>
            {
                PlayPutBagSound();
                _bagAnima.SetTrigger("Put");
            }, 1.8f);

            // SetRelative slides the tool 850 units further along local X from where it is now.
            item.ToolAnim.transform.DOLocalMoveX(850, 0.5f).SetRelative().SetLink(item.ToolAnim.gameObject);

            yield return Coro.Wait(0.5f);
            item.ToolAnim.gameObject.SetActive(false);
            item.Effect.SetActive(false);
            // The shrink runs from 1.0 s to 1.7 s, and the path runs from 0.5 s to 1.7 s, so both
            // finish together with the 1.7 s wait.
            _boneTrans.DOScale(0, 0.7f).SetDelay(1).SetLink(_boneTrans.gameObject);
            _boneTrans.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.5f).SetLink(_boneTrans.gameObject);
            yield return Coro.Wait(1.7f);
            if (_currentRoundCount == RoundCount)
            {
                // After the last answer, the bag grows, turns and moves over 1 s of delay plus a
                // 1.5 s tween, which equals the 2.5 s wait, before the Shake trigger.
                _bagAnima.transform.DOScale(4, 1.5f).SetDelay(1).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOLocalRotate(new Vector3(0, 225, 0), 1.5f).SetDelay(1).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOLocalMove(new Vector3(0.04f, -0.78f, 11.19f), 1.5f).SetDelay(1).SetLink(_bagAnima.gameObject);
                yield return Coro.Wait(2.5f);
                _bagAnima.SetTrigger("Shake");
                base.OnAnswerRight(item);
            }
            else
            {
                // Restores the position and scale from InitGameData, because the path and shrink
                // tweens left the bone inside the bag at zero scale.
                _boneTrans.localPosition = _oriBonePos;
                _boneTrans.localScale = _oriScale;
                base.OnAnswerRight(item);
            }

        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: a start at (0,0,0) and an end at (4,0,0) give a middle of (3,0,0), which is
            // then lifted 2 along _endPoint.up and pushed 0.5 along _endPoint.forward.
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // These objects are found by path and name; InitGameData and PlayItemEffect use them
            // without null checks.
            this._boneTrans = this.FindObjectInGame<Transform>("骨甲");
            this._bagAnima = this.FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            this._endPoint = this.FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            this._toolEndPoint = this.FindObjectInGame<Transform>("铲子落点");
        }
    }
}
