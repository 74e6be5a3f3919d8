/*
 * Runs a round-based game in which each right answer flies one shared effect toward the first
 * remaining child of the tool group and reveals that child. FindGameObject fills _stoneLists in
 * child order, and OnAnswerRight consumes it from the front. The base handler's 1.5-second timeout
 * starts together with the one-second flight, so it runs about half a second after the child
 * appears.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0304Block";

        private Camera _targetCamera;
        private Transform _itemEffectTran;
        /// <summary>
        /// Children not yet revealed; index 0 is the next target and is removed when its flight
        /// ends.
        /// </summary>
        private List<Transform> _stoneLists = new List<Transform>();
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

            _targetCamera = FindObjectInGame<Camera>("Camera");
            var parent = FindObjectInGame<Transform>("道具");
            for (var i = 0; i < parent.childCount; i++)
            {
                _stoneLists.Add(parent.GetChild(i));
            }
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
            _moveEnd = OnSetPos(_stoneLists[0].position, _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0304001.ogg", Token);
                _stoneLists[0].gameObject.SetActive(true);
                _stoneLists.RemoveAt(0);
            });
            // Timed from the start of the flight, not from its end: 1.5 seconds against a
            // one-second tween.
            AddTimeOut(() =>
            {
                base.OnAnswerRight(item);
            }, 1.5f);
        }

    }
}
