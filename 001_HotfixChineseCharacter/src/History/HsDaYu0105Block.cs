/*
 * Runs a round in which each correct answer flies the answered item's two props from the UI to
 * screen positions over a pair of scene mountains. When they arrive it reveals the pair, calls the
 * sea widget's OnChangeOcean and replays two boom effects on them. Mountains are used in pairs by
 * _currentRoundCount: round n uses children 2n and 2n+1. The prefab found in InitData is cloned
 * twice for each item in AddItemWidget.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{

    public class HsDaYu0105Block : HsGameBaseBlock
    {
        /// <summary>
        /// Collected in InitGameData from the mountain parent's children in hierarchy order, so
        /// adjacent entries form each round's pair.
        /// </summary>
        private List<Transform> _mounLists = new List<Transform>();
        private Transform _itemPrefab;
        private Camera _sceneCamera;
        private Transform _mountainAll;
        private Transform _effectBoom1;
        private Transform _effectBoom2;
        private ChuZu_SeaWidget _sceneWidget;
        public const string NAME = nameof(HsDaYu0105Block);

        protected override void InitData()
        {
            base.InitData();
            _itemPrefab = this.FindObjectInGame<Transform>("新汉字-大禹关卡-土堆");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _mountainAll = FindObjectInGame<Transform>("山");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform child in this._mountainAll)
            {
                this._mounLists.Add(child);
            }
            // The two boom effects start as the first two children of the first mountain and are
            // reparented onto each round's pair.
            _effectBoom1 = _mounLists[0].GetChild(0);
            _effectBoom2 = _mounLists[0].GetChild(1);
            _sceneWidget = this.AddWidget<ChuZu_SeaWidget>(_sceneObj.transform);
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            var item = this.AddWidget<HsDaYu0105ItemWidget>(tran);
            // Both clones are parented to the item's own transform and handed to the widget, which
            // positions them.
            item.SetProp(new Transform[] { UnityEngine.Object.Instantiate(this._itemPrefab, tran), UnityEngine.Object.Instantiate(this._itemPrefab, tran) });

            this.Items[index] = item;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0105001.ogg", Token, false);
            // Projects each mountain into screen space with the scene camera and back into world
            // space with the UI camera, so the props travel to a point that sits visually over the
            // mountain.
            var pos = _sceneCamera.WorldToScreenPoint(_mounLists[_currentRoundCount * 2].position);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            var endPos = _sceneCamera.WorldToScreenPoint(_mounLists[_currentRoundCount * 2 + 1].position);
            endPos = AppCore.UI.UICamera.ScreenToWorldPoint(endPos);
            var props = ((HsDaYu0105ItemWidget)item).Props;
            props[0].DOScale(0.3f, 0.3f).SetDelay(0.2f).SetLink(props[0].gameObject);
            props[0].DOMove(pos, 0.5f).SetLink(props[0].gameObject);
            // Switches the second prop on here, because ShowItem reactivates only the first.
            props[1].gameObject.SetActive(true);
            props[1].DOScale(0.3f, 0.3f).SetDelay(0.2f).SetLink(props[1].gameObject);
            props[1].DOMove(endPos, 0.5f).SetLink(props[1].gameObject).OnComplete(() =>
            {
                this._sceneWidget.OnChangeOcean();
                _mounLists[_currentRoundCount * 2].gameObject.SetActive(true);
                _mounLists[_currentRoundCount * 2 + 1].gameObject.SetActive(true);
                // Switching each effect off and then on after reparenting restarts it at 0.3 below
                // the new mountain's origin.
                _effectBoom1.gameObject.SetActive(false);
                _effectBoom1.parent = _mounLists[_currentRoundCount * 2];
                _effectBoom1.localPosition = Vector3.up * -0.3f;
                _effectBoom1.gameObject.SetActive(true);
                _effectBoom2.gameObject.SetActive(false);
                _effectBoom2.parent = _mounLists[_currentRoundCount * 2 + 1];
                _effectBoom2.localPosition = Vector3.up * -0.3f;
                _effectBoom2.gameObject.SetActive(true);
                // Advances the pair only when the tween completes, so round 0 uses mountains 0 and
                // 1 and the next answer uses 2 and 3.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            });
        }
    }
}
