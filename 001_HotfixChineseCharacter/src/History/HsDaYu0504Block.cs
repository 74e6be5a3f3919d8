/*
 * Runs a quiz round in which each right answer flies one shared item effect to a chain point below
 * the UI and tightens the chain by one level. The lock index and the round count both rise only
 * when that flight lands. On every third level the creature struggles, and unless it is the final
 * round it then breaks free after a pause and the chain returns to level zero. The base
 * right-answer handling runs once per answer, after any of these delays.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0504Block : HsGameBaseBlock
    {
        Transform _endPoint;
        Animator _dragonAnima;
        Animator _lockAnima;
        GameObject _shrinkEffect;
        GameObject _getRidEffect;
        int _lockIndex = 0;
        Transform _itemEffect;

        public const string NAME = "HsDaYu0504Block";

        protected override void InitData()
        {
            base.InitData();
            // One common item effect is requested here, and InitGameData takes index 0 of
            // _itemEffectTrans as the single flying effect.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        /// <summary>
        /// 初始化关卡参数
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();

            // A new empty object under the UI root, 13.9 units below its origin, is the landing
            // point for every flight.
            GameObject gam = new GameObject("锁链落点");
            _endPoint = gam.transform;
            _endPoint.SetParent(_uiProfile.uiObj.transform);
            _endPoint.localPosition = new Vector3(0.0f, -13.9f, 0);

            _itemEffect = _itemEffectTrans[0];

            // Each item's right or wrong object is set up only for these two entry methods.
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 || _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }
            _dragonAnima.SetTrigger("Locked");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Both chain effects are hidden first, so a shrink or break-free effect from an
            // earlier answer does not keep playing.
            App.Main.EffectManager.HideHolders(_shrinkEffect.name, _shrinkEffect);
            App.Main.EffectManager.HideHolders(_getRidEffect.name, _getRidEffect);

            PlayItemEffectFlySound();
            _itemEffect.position = item.transform.position;
            // Turning the effect off and then on re-enables it, so anything that runs on enable
            // starts again for each flight.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_endPoint.position, 1f).SetLink(_itemEffect.gameObject).OnComplete(() =>
             {
                 // Example with RoundCount 4: answers 1 and 2 set Level 1 and 2. Answer 3 sets
                 // Level 3, and after 1.2 and then 0.8 more the chain breaks free and Level
                 // returns to 0. Answer 4 sets Level 1 and finishes at once, because it is not a
                 // third level.
                 _lockIndex++;

                 _currentRoundCount++;
                 Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0504001.ogg", Token);

                 _lockAnima.SetInteger("Level", _lockIndex);
                 App.Main.EffectManager.PlayHolders(_shrinkEffect.name, _shrinkEffect);
                 if (_lockIndex == 3)
                 {
                     _dragonAnima.SetTrigger("挣扎");
                     // When the last round lands on a third level, no break-free plays and the
                     // base handling runs after a delay of 1.
                     if (_currentRoundCount == RoundCount)
                     {
                         AddTimeOut(() =>
                         {
                             base.OnAnswerRight(item);
                         }, 1);
                         return;
                     }

                     AddTimeOut(() =>
                     {
                         _lockIndex = 0;
                         _dragonAnima.SetTrigger("挣开");
                         Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0504002.ogg", Token);
                         AddTimeOut(() =>
                         {
                             App.Main.EffectManager.PlayHolders(_getRidEffect.name, _getRidEffect);
                             _lockAnima.SetInteger("Level", _lockIndex);
                             base.OnAnswerRight(item);
                         }, 0.8f);
                     }, 1.2f);
                     return;


                 }
                 else
                 {
                     _dragonAnima.SetTrigger("挣扎");

                     base.OnAnswerRight(item);
                 }
             });
        }

        /// <summary>
        /// 找到游戏物体
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _dragonAnima = FindObjectInGame<Animator>("亢金龙_NOani_0");
            _lockAnima = FindObjectInGame<Animator>("亢金龙_NOani_0/汉字@亢金龙_互动_锁链_0_待机");
            _shrinkEffect = FindObjectInGame("亢金龙_NOani_0/汉字@亢金龙_互动_锁链_0_待机/锁链/铁链收缩特效");
            _getRidEffect = FindObjectInGame("亢金龙_NOani_0/汉字@亢金龙_互动_锁链_0_待机/锁链/挣脱特效");
        }
    }
}
