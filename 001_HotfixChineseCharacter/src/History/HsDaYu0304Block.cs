/*
 * Loads an item prefab and places a posed copy under every answer slot. On a right answer, the
 * copy flies to the first dust child of the round's pair. A brush rig with an Animator then
 * appears there and sweeps both children of the pair in turn through the SweepFloor coroutine.
 * Pairs are children 2r and 2r+1 of the "灰尘" container. The callback passed to SweepFloor moves
 * the round counter forward and runs the base right-answer handling, so a round takes about 0.5 s
 * of flight plus 4.3 s of sweeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0304Block";
        private Camera _sceneCamera;
        private Animator _saoBaAnima;
        private Transform _dirAll;
        private readonly List<Transform> _dirLists = new List<Transform>();
        private GameObject _itemPre;
        private Transform _effectBoom;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            this._saoBaAnima = this.FindObjectInGame<Animator>("扫把/汉字@扫把_互动_清扫");
            this._dirAll = this.FindObjectInGame<Transform>("灰尘");
            // A deep descendant of the animated object, passed by name to PlayHolders and
            // HideHolders around each sweep.
            this._effectBoom =
                this.FindObjectInGame<Transform>("扫把/汉字@扫把_互动_清扫/saoba_00/saoba_01/saoba_02/saoba_03/saoba_04/saoba_05/saoba_06/灰尘特效");
            // Kept in sibling order; round 1 sweeps children 2 and 3, so the container needs twice
            // as many children as rounds.
            foreach (Transform stone in _dirAll)
            {
                _dirLists.Add(stone);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }
        
        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterdayu.seg/prefab/item/扫把.prefab", this.Token);
            // If the block was torn down during the await, neither the prefab nor the base load is
            // used.
            if (this.Destroyed)
            {
                return;
            }

            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsDaYu0304ItemWidget>(tran);
            // If the prefab failed to load, Effect is never set on the widget.
            if (_itemPre != null)
            {
                var newObj = GameObject.Instantiate(_itemPre, tran);
                ((HsDaYu0304ItemWidget)Items[index]).SetItem(newObj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsDaYu0304ItemWidget)itemBase;
            item.Effect.DOMove(OnSetPos(_dirLists[_currentRoundCount * 2].position, _sceneCamera), 0.5f).SetLink(item.Effect.gameObject)
                .OnComplete(() =>
                {
                    // The Animator's parent is what gets placed and shown, so the rig keeps its
                    // own offset under that parent.
                    _saoBaAnima.transform.parent.position = _dirLists[_currentRoundCount * 2].position;
                    item.Effect.gameObject.SetActive(false);
                    _saoBaAnima.transform.parent.gameObject.SetActive(true);       
                    AddCoroutine(SweepFloor(() =>
                    {
                        // Moved forward only after SweepFloor finishes, because the coroutine
                        // indexes both children with the current round.
                        _currentRoundCount++;
                        base.OnAnswerRight(item);
                    }));
                });
        }

        /// <summary>
        /// Sweeps the first child for 2 s, moves the rig to the second child over 0.3 s, and sweeps
        /// that one for 2 s. Each sweep fires the trigger and the dust effect while the child
        /// shrinks to zero scale.
        /// </summary>
        private IEnumerator SweepFloor(Action callback)
        {
            Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0304001.ogg", Token, false);
            _saoBaAnima.SetTrigger("扫地");
            App.Main.EffectManager.PlayHolders(_effectBoom.name, _effectBoom.gameObject);
            _dirLists[_currentRoundCount * 2].DOScale(0f, 2f).SetLink(_dirLists[_currentRoundCount * 2+1].gameObject);
            yield return Coro.Wait(2f);
            App.Main.EffectManager.HideHolders(_effectBoom.name, _effectBoom.gameObject);
            _saoBaAnima.transform.parent.DOMove(_dirLists[_currentRoundCount * 2+1].position, 0.3f).SetLink(_saoBaAnima.transform.parent.gameObject);
            yield return Coro.Wait(0.3f);
            _saoBaAnima.SetTrigger("扫地");
            App.Main.EffectManager.PlayHolders(_effectBoom.name, _effectBoom.gameObject);
            _dirLists[_currentRoundCount * 2+1].DOScale(0f, 2f).SetLink(_dirLists[_currentRoundCount * 2+1].gameObject);
            yield return Coro.Wait(2f);
            // The rig is hidden before the callback; the next right answer places it and shows it
            // again.
            _saoBaAnima.transform.parent.gameObject.SetActive(false);
            App.Main.EffectManager.HideHolders(_effectBoom.name, _effectBoom.gameObject);
            callback?.Invoke();
        }
    }

    public class HsDaYu0304ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        
        protected HsDaYu0304ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // Fixed pose for the copy in slot space, uniformly scaled by 280; these values are
            // recorded as the reset pose.
            item.localPosition = new Vector3(-35f, -92f, 136f);
            item.localEulerAngles = new Vector3(-35f, 15f, -25f);
            item.localScale = Vector3.one * 280f;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            // Relies on SetItem having set Effect; this restores the pose after the flight and
            // shows the copy again after the right-answer hide.
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.gameObject.SetActive(true);
            
            base.ShowItem();
        }
    }
}
