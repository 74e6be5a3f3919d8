/*
 * Runs a level where each right answer flies one reused item effect from the answered item to the
 * next child under 破房子/破损, which is then switched on. InitGameData gathers those children in
 * order, and _currentRoundCount selects the next one. After the one-second flight, timers play a
 * sound at 0.3 s, reveal the child and advance the counter at 1.3 s, and hand off to the base at
 * 1.8 s.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using static XPI.Res;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0403Block: HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0403Block";

        private Camera _sceneCamera;
        private Transform _itemEffectTran;
        private List<Transform> _endLists = new List<Transform>();
        private Transform _endALL;
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/锤子特效/锤子特效.prefab";
            // Only one effect is requested, so _itemEffectTrans[0] is the one reused for every
            // answer.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            foreach (Transform item in _endALL)
            {
                //不知道transform.childcount 为什么报错 ，，所以用类似迭代器的方法
                _endLists.Add(item);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The effect is hidden when the right sound plays and reactivated in OnAnswerRight
            // before it flies.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemColorEffectFlySound();
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            
            // The target is the child at the current round index passed through OnSetPos, so
            // _endALL needs at least RoundCount children.
            _itemEffectTran.DOMove(OnSetPos(_endLists[_currentRoundCount].position,_sceneCamera), 1)
                .OnComplete(() =>
                {
                    this.AddTimeOut(()=>
                    {
                        Sound.PlayAsync("hscharacterdufu.seg/audio/sound/df0403001.ogg", Token, false);
                    },0.3f);
                   
                    
                    this.AddTimeOut(()=>
                        {
                            _endLists[_currentRoundCount].gameObject.SetActive(true);
                            _currentRoundCount++;
                        }
                       
                        , 1.3f);
                    
                    this.AddTimeOut(()=>
                        {
                            base.OnAnswerRight(item);
                        }
                       , 1.8f);
                    
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _endALL = this.FindObjectInGame<Transform>("破房子/破损");

        }
    }
}
