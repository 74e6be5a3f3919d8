/*
 * Runs a round-based game in which each right answer hides the item and flies one shared effect
 * from it to the first remaining child of the channel group, which then hides. FindGameObject
 * fills _sludgeList in child order, and OnAnswerRight consumes it from the front. The child hides
 * when the one-second flight ends and leaves the list one second later, just before the base
 * handler runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0303Block";

        private Camera _sceneCamera;
        private Transform _itemEffectTran;

        private List<Transform> _sludgeList = new List<Transform>();
        private Vector3 _moveEnd;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            var parent = FindObjectInGame<Transform>("新汉字-李冰关卡-水渠");
            for (var i = 0; i < parent.childCount; i++)
            {
                _sludgeList.Add(parent.GetChild(i));
            }

            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden here and turned on again at the item when OnAnswerRight starts
            // a flight.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The target is the list's head; removal waits for the timeout, so the head stays the
            // same child throughout the flight and its completion.
            _moveEnd = OnSetPos(_sludgeList[0].position, _sceneCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0303001.ogg", Token);
                _sludgeList[0].gameObject.SetActive(false);
                AddTimeOut((() =>
                {
                    _sludgeList.RemoveAt(0);
                    base.OnAnswerRight(item);
                }), 1f);

            });
        }
    }
}
