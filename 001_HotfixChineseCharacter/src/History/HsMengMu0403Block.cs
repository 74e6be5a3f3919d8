/*
 * Runs a sewing game in rounds. Load fetches a needle prefab, and AddItemWidget clones it into
 * each answer item. On a right answer, a needle flies from the chosen item to an animated needle
 * over the current cloth. That needle plays one of three sew steps and reveals a run of stitches.
 * Every third right answer finishes a cloth, and GoNextRound then slides in the next of four cloth
 * copies, swaps in a fresh needle clone and hides all stitches. InitGameData builds the cloth,
 * stitch and needle state that every later step reads.
 */
using System.Collections;
using System.Collections.Generic;
using App;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0403Block";

        //第一步的资源组
        private GameObject _cloth;
        private Transform _stitchParent;
        private GameObject _needle;
        //记录引用的实例化的资源
        private readonly int _moveDistance = -1200;
        private GameObject _itemPre;
        private Transform _flyingNeedle;
        private Animator _needleAnim;
        private List<GameObject> _clothList;
        private List<GameObject> _stitchList;
        /// <summary>
        /// Highest stitch index shown so far on the current cloth, where 0 means no sew step has
        /// run yet.
        /// </summary>
        private int _currentStitchIndex;
        private GameObject _currentCloth;
        private Transform _itemNeedlePoint;
        private Transform _needlePoint;
        private GameObject _sewEffect;
        private Animator _clothAnim;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Misc.UIs.FrmMengMu0403;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cloth = FindObjectInUI("缝布/汉字@针线_互动_缝补布料_1");
            _stitchParent = this.FindObjectInUI<Transform>("缝布/缝");
            _needle = FindObjectInUI("缝布/针");
            _flyingNeedle = this.FindObjectInUI<Transform>("用来飞的针/zhen_00/zhen_01");
        }

        protected override async UniTask Load()
        {
            //第一步布块的预制体
            var itemPrePath = "hscharactermengmu.seg/prefab/item/针.prefab";
            var itemPre = await AppCore.Res.LoadAsync<GameObject>(itemPrePath, Token);
            // If the block was torn down during the await, return without running base.Load.
            if (Destroyed)
            {
                return;
            }
            if(itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }


            await base.Load(); // 开始游戏逻辑前必须调用此方法
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0403ItemWidget>(tran);
            // If the prefab failed to load, no needle is attached and the widget's Needle stays
            // unset.
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsMengMu0403ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _stitchList = new List<GameObject>();
            // Every stitch starts hidden, and ShowStitchTo reveals them by index, so child order
            // under the stitch parent is the sewing order.
            for (int i = _stitchParent.childCount, j = 0; j < i; j++)
            {
                _stitchList.Add(_stitchParent.GetChild(j).gameObject);
                _stitchList[j].SetActive(false);
            }

            _clothList = new List<GameObject>();
            // Four copies of the cloth template, one for each group of three rounds; only the
            // copies are ever shown.
            for (int i = 0; i < 4; i++)
            {
                _clothList.Add(Object.Instantiate(_cloth, _cloth.transform.parent));
                _clothList[i].SetActive(false);
            }
            _cloth.SetActive(false);

            _currentCloth = null;

            // Animation runs on a clone of the needle template, so GoNextRound can discard the
            // clone and make a fresh one.
            _needleAnim = Object.Instantiate(_needle, _needle.transform.parent).GetComponent<Animator>();
            _sewEffect = _needleAnim.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
            _needlePoint = _needleAnim.transform.GetChild(0).GetChild(0);
            ShowCloth(0);
            // A zero scale keeps the flying needle invisible until an answer places it.
            _flyingNeedle.localScale = Vector3.zero;
        }

        private void ShowCloth(int index)
        {
            // The outgoing cloth slides right and shrinks to nothing over one second; this happens
            // only from the second call on.
            if (null != _currentCloth)
            {
                var lastCloth = _currentCloth.transform;
                lastCloth.transform.DOBlendableMoveBy(Vector3.right * -_moveDistance, 1).SetLink(lastCloth.gameObject);
                lastCloth.transform.DOScale(0, 1).SetLink(lastCloth.gameObject);
            }

            _currentCloth = _clothList[index];
            _currentCloth.SetActive(true);
            // From() starts the new cloth offset and at zero scale, then tweens it back to its
            // placed position and size.
            _currentCloth.transform.DOBlendableMoveBy(Vector3.right * _moveDistance, 1).From().SetLink(_currentCloth.gameObject);
            _currentCloth.transform.DOScale(0, 1).From().SetLink(_currentCloth.gameObject);
            _clothAnim = _currentCloth.GetComponent<Animator>();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsMengMu0403ItemWidget)itemBase;
            item.SpecialHide();
            // The count rises before the flight, so the sew step chosen in the callback uses the
            // new count.
            _currentRoundCount++;

            _itemNeedlePoint = item.Needle.GetChild(0).GetChild(0);
            item.Needle.gameObject.SetActive(false);
            // The item needle's pose is copied onto the flying needle, which then tweens for one
            // second to the animated needle's tip pose.
            _flyingNeedle.position = _itemNeedlePoint.position;
            _flyingNeedle.rotation = _itemNeedlePoint.rotation;
            _flyingNeedle.localScale = _itemNeedlePoint.localScale;
            _flyingNeedle.DORotate(_needlePoint.eulerAngles, 1).SetLink(_flyingNeedle.gameObject);
            _flyingNeedle.DOScale(_needlePoint.localScale, 1).SetLink(_flyingNeedle.gameObject);
            _flyingNeedle.DOMove(_needlePoint.position, 1).SetLink(_flyingNeedle.gameObject).OnComplete(() =>
            {
                bool callNext = false;
                var delayTime = 2.5f;
                _needleAnim.gameObject.SetActive(true);
                _flyingNeedle.localScale = Vector3.zero;
                Audio.Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0403001.ogg", Token, true);
                // Count mod 3 picks the step: 1 is first, 2 is second, 0 is third. For example,
                // counts 4, 5 and 6 on the second cloth give 1, 2 and 0.
                switch (_currentRoundCount % 3)
                {
                    case 1:
                        _clothAnim.SetTrigger("FirstSew");
                        _needleAnim.SetTrigger("FirstSew");
                        _needleAnim.speed = 1;
                        AddCoroutine(ShowStitchTo(3));
                        break;
                    case 2:
                        _clothAnim.SetTrigger("SecondSew");
                        _needleAnim.SetTrigger("SecondSew");
                        AddCoroutine(ShowStitchTo(8));
                        break;
                    case 0:
                        _clothAnim.SetTrigger("ThirdSew");
                        _needleAnim.SetTrigger("ThirdSew");
                        AddCoroutine(ShowStitchTo(12));
                        delayTime = 1.8f;
                        callNext = true;
                        break;
                }
                App.Main.EffectManager.PlayHolders(_sewEffect.name, _sewEffect);

                //动画正常播
                var delay = 0f;
                // After a third step with rounds left, the next cloth arrives at 2 s. The base
                // handling then waits an extra 1.5 s: 1.8 + 1.5 = 3.3 s instead of 2.5 s.
                if (callNext && _currentRoundCount < RoundCount)
                {
                    AddTimeOut(GoNextRound, 2);
                    delay = 1.5f;
                }

                // When the step's time is up, this hides the needle and stops the looping sew
                // sound and the effect.
                AddTimeOut(() =>
                {
                    _needleAnim.gameObject.SetActive(false);
                    var liu = Audio.Sound.GetInfo("hscharactermengmu.seg/audio/sound/mm0403001.ogg");
                    liu?.Stop(false, true);
                    App.Main.EffectManager.HideHolders(_sewEffect.name, _sewEffect);
                }, delayTime);

                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, delayTime + delay);


            });

        }

        /// <summary>
        /// Reveals stitches one at a time after _currentStitchIndex up to endIndex. From 0 it waits
        /// 0.8 s, then shows 1–3 every 0.45 s. From 3 it waits 0.3 s, then shows 4–8 every 0.45 s.
        /// From 8 it waits 0.3 s, then shows 9–12 every 0.3 s. The stitch parent therefore needs at
        /// least 13 children.
        /// </summary>
        private IEnumerator ShowStitchTo(int endIndex)
        {
            var interval = 0.45f;
            switch (_currentStitchIndex)
            {
                case 0:
                    yield return Coro.Wait(0.8f);
                    break;
                case 3:
                    yield return Coro.Wait(0.3f);
                    interval = 0.45f;
                    break;
                case 8:
                    yield return Coro.Wait(0.3f);
                    interval = 0.3f;
                    break;
               
            }
            for (int i = _currentStitchIndex + 1; i <= endIndex; i++)
            {
                _stitchList[i].SetActive(true);
                yield return Coro.Wait(interval);
            }
            _currentStitchIndex = endIndex;
        }
        /// <summary>
        /// Hides all stitches and resets the index so the next cloth starts again from stitch 1.
        /// </summary>
        private void ResetStitch()
        {
            for (int j = _stitchList.Count, i = 0; i < j; i++)
            {
                _stitchList[i].SetActive(false);
            }
            _currentStitchIndex = 0;
        }
        private void GoNextRound()
        {
            // The cloth index is rounds done divided by 3 (3 gives 1). With four copies, it stays
            // in range only while RoundCount is at most 12.
            ShowCloth(_currentRoundCount / 3);
            // The sew effect and needle tip both point inside the clone, so they are found again
            // after the clone is replaced.
            Object.Destroy(_needleAnim.gameObject);
            _needleAnim = null;
            _needleAnim = Object.Instantiate(_needle, _needle.transform.parent).GetComponent<Animator>();
            _sewEffect = _needleAnim.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
            _needlePoint = _needleAnim.transform.GetChild(0).GetChild(0);
            ResetStitch();
        }
    }
}
