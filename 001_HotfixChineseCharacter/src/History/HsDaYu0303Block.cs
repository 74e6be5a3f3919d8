/*
 * Uses two shared item effects to clear a pair of scene objects for each right answer. The effects
 * start at the chosen item and fly to children 2r and 2r+1 of the "淤积泥沙" container, where r is the
 * current round. When the second flight ends, both children are hidden, the round counter moves
 * forward, and the base right-answer handling runs 0.4 s later.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0303Block";
        
        private Camera _sceneCamera;
        private readonly List<Transform> _stoneLists = new List<Transform>();
        private Transform _itemEffectTran1;
        private Transform _itemEffectTran2;
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = this.FindObjectInGame<Camera>("Camera");
            // Children are kept in sibling order as pairs, so round 2 uses children 4 and 5; the
            // container needs twice as many children as rounds.
            foreach (Transform stone in this.FindObjectInGame<Transform>("淤积泥沙"))
            {
                _stoneLists.Add(stone);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // InitGameData reads effect indexes 0 and 1, so this count must stay at least 2.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran1 = _itemEffectTrans[0];
            _itemEffectTran2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            
            PlayItemEffectFlySound();
            
            _itemEffectTran1.position = item.transform.position;
            _itemEffectTran1.gameObject.SetActive(false);
            // Turning the object off and then on forces its enable-time playback to restart even
            // if it was still active from the last round.
            _itemEffectTran1.gameObject.SetActive(true);

            _itemEffectTran2.position = item.transform.position;
            _itemEffectTran2.gameObject.SetActive(false);
            _itemEffectTran2.gameObject.SetActive(true);

            _itemEffectTran1.DOMove(OnSetPos(_stoneLists[_currentRoundCount * 2].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTran1.gameObject);
            // Only this tween gets the completion callback; both last 1 s, so they end together.
            _itemEffectTran2.DOMove(OnSetPos(_stoneLists[_currentRoundCount * 2 + 1].position, _sceneCamera), 1f)
                .SetLink(_itemEffectTran2.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0303001.ogg", Token, false);
                    _stoneLists[_currentRoundCount * 2].gameObject.SetActive(false);
                    _stoneLists[_currentRoundCount * 2 + 1].gameObject.SetActive(false);
                    _currentRoundCount++;
                    // The 0.4 s delay leaves the hidden pair and the sound in view before the base
                    // handler moves on.
                    AddTimeOut(()=> base.OnAnswerRight(item), 0.4f);
                });
        }
    }
}
