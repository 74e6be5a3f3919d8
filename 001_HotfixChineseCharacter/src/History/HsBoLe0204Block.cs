/*
 * Runs a selling game: FindGameObject collects every child of the goods container into _itemList,
 * and each round InitItems takes its first four entries after OutOfOrder and places the widgets
 * over them on screen. A right answer hides the chosen goods with a change effect, removes their
 * parent from _itemList so they are not offered again, then shows the money, shakes it and flies
 * it along a curved path into the bag. After the last round the remaining goods vanish with
 * effects and the bag moves to its display pose before the base handler runs. _currentRoundCount
 * is incremented at the start of OnAnswerRight, so the final-round check inside the callbacks sees
 * the updated count.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0204Block";
        private Camera _targetCamera;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowPos;
        private Transform _money;
        private Transform _itemAll;
        private GameObject _changeEffect;
        private GameObject _moneyEffect;
        private GameObject _dispearEffect;
        /// <summary>
        /// The four goods offered this round, index-aligned with Items.
        /// </summary>
        private List<Transform> _currentItems = new List<Transform>();
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 200f;
        private readonly float _offestZ;
        /// <summary>
        /// Offset added to each vanishing item's position to place its disappear effect.
        /// </summary>
        private readonly Vector3 _offsetPos = new Vector3(-28, -22, -33);
        private AnimationCurve _shakeCurve;
        private Vector3 _oriLoMoneyScale;
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Goods still unsold; it shrinks by one on every right answer, so InitItems needs at least
        /// four entries left.
        /// </summary>
        private List<Transform> _itemList = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBoLe0204ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Without ComplexData the shake curve stays at zero, so the money's rotation tween
            // produces no visible shake.
            if (AppCore.ComplexData != null)
                _shakeCurve = AppCore.ComplexData.GetCurve("出现摇晃");
            else
                _shakeCurve = AnimationCurve.Constant(0, 1, 0);
            // Money is hidden at zero scale until the first sale; its original scale is kept so it
            // can be restored.
            _oriLoMoneyScale = _money.localScale;
            _money.localScale = Vector3.zero;
            LoadBag();
            // Moves the tip button onto the UI root, anchored at the centre and offset to (17,
            // 280).
            var tipButtonRect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            tipButtonRect.SetParent(_uiProfile.uiObj.transform);
            tipButtonRect.anchorMin = Vector2.one * .5f;
            tipButtonRect.anchorMax = Vector2.one * .5f;
            tipButtonRect.anchoredPosition3D = new Vector3(17, 280, 0);
        }

        /// <summary>
        /// Fire-and-forget load that wraps the bag controller in an AnimatorOverrideController once
        /// it arrives.
        /// </summary>
        private async void LoadBag()
        {
            var controller = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (controller != null)
            {
                var temp = new AnimatorOverrideController(controller.Result);
                _bagAnima.runtimeAnimatorController = temp;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            _itemList.OutOfOrder();
            for (var i = 0; i < 4; i++)
                _currentItems.Add(_itemList[i]);

            for (var index = 0; index < Items.Length; index++)
            {
                // Places each widget at the screen position of its goods as computed by OnSetPos
                // with the main camera.
                var ques = OnSetPos(_currentItems[index].position, _targetCamera);
                Items[index].transform.position = ques;
                ((HsBoLe0204ItemWidget)Items[index]).SetItem(_currentItems[index].GetChild(0));
            }

            base.InitItems(words);
        }

        /// <summary>
        /// Writes into the shared _paths array, which OnAnswerRight passes to DOPath, so it must
        /// run before that tween starts.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The middle point lies 75% of the way from start to end, then is lifted 200 along the
            // drop point's up axis; from (0,0,0) to (100,0,0) with up along world Y it becomes
            // (75,200,0).
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Opening the bag on the right-answer sound prepares it for the later Put trigger.
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsBoLe0204ItemWidget)itemBase;
            _currentRoundCount++;
            item.Goods.gameObject.SetActive(false);
            _changeEffect.transform.position = item.Goods.position;
            EffectManager.PlayHolders(_changeEffect.name, _changeEffect);
            // Removing the parent, not the goods child, matches the entries FindGameObject stored.
            _itemList.Remove(item.Goods.parent);
            _money.localScale = _oriLoMoneyScale;
            _money.position = item.Goods.position;
            EffectManager.PlayHolders(_moneyEffect.name, _moneyEffect);
            PlayChangeSmokeSound();
            // The shake starts after a 1 s delay, leaving the change and money effects time to
            // play first.
            _money.DOLocalRotate(new Vector3(0, 0, 10), .5f).SetEase(_shakeCurve).SetDelay(1)
                .SetLink(_money.gameObject).OnComplete(() =>
                {
                    GetPath(_money.position, _downTran.position);
                    // Put fires 0.8 s into the 1.2 s flight, and scaling to the drop point's size
                    // starts at 0.6 s.
                    AddTimeOut(() =>
                    {
                        _bagAnima.SetTrigger("Put");
                        PlayPutBagSound();
                    }, .8f);
                    _money.DOScale(_downTran.lossyScale, .6f).SetDelay(.6f).SetLink(_money.gameObject);
                    _money.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(_money.gameObject).OnComplete(() =>
                    {
                        EffectManager.HideHolders(_moneyEffect.name, _moneyEffect);
                        if (_currentRoundCount == RoundCount)
                            AddTimeOut(() =>
                            {
                                for (var i = 0; i < _itemList.Count; i++)
                                {
                                    _itemList[i].gameObject.SetActive(false);
                                    // The last item reuses the existing disappear effect; every
                                    // other item gets an instantiated copy under the same parent.
                                    if (i == _itemList.Count - 1)
                                    {
                                        _dispearEffect.transform.position =
                                            _itemList[i].transform.position + _offsetPos;
                                        EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                    }
                                    else
                                    {
                                        var effect = UnityEngine.Object.Instantiate(_dispearEffect,
                                            _itemList[i].transform.position, Quaternion.identity,
                                            _dispearEffect.transform.parent);
                                        effect.transform.position = _itemList[i].transform.position + _offsetPos;
                                        EffectManager.PlayHolders(effect.name, effect);
                                    }
                                }

                                // Parenting the money to the bag makes it follow the bag's move to
                                // the display pose.
                                _money.SetParent(_bagAnima.transform);
                                _bagAnima.transform.DOScale(_bagShowPos.lossyScale, 1).SetLink(_bagAnima.gameObject);
                                _bagAnima.transform.DORotate(_bagShowPos.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                                _bagAnima.transform.DOMove(_bagShowPos.position, 1).SetLink(_bagAnima.gameObject)
                                    .OnComplete(() =>
                                    {
                                        _bagAnima.SetTrigger("Shake");
                                        base.OnAnswerRight(item);
                                    });
                            }, 1.6f);
                        else
                            AddTimeOut(() => { base.OnAnswerRight(item); }, 1f);
                    });
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("MainCamera");
            _downTran = FindObjectInGame<Transform>("背包/落点位置");
            _bagAnima = FindObjectInGame<Animator>("背包");
            _bagShowPos = FindObjectInGame<Transform>("bagShow");
            _money = FindObjectInGame<Transform>("钱");
            _itemAll = FindObjectInGame<Transform>("卖东西");
            for (var i = 0; i < _itemAll.childCount; i++)
                _itemList.Add(_itemAll.GetChild(i));

            _changeEffect = FindObjectInGame("变化特效");
            _moneyEffect = FindObjectInGame("钱/钱币特效");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
