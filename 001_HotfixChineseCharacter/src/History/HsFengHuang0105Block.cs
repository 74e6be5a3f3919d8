/*
 * Runs a round-based answer game in which each correct answer sends two pooled effects from the
 * chosen item to a pair of points under "鸟/网". When they land, the matching pair of objects in
 * _wangLists is hidden and _currentRoundCount advances. InitData sets the effect prefab and a pool
 * size of two, and InitGameData then reads those two back from _itemEffectTrans. The base
 * OnAnswerRight runs only from the second tween's completion callback, so the next round waits for
 * the animation. On the last round it is delayed further so the bird's "Fly" trigger plays first.
 */
using System;
using System.Collections.Generic;
using Animancer;
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0105Block : HsGameBaseBlock
    {


        /// <summary>
        /// Two pooled effect instances reused every round; they are taken from _itemEffectTrans in
        /// InitGameData, so they are null before it runs.
        /// </summary>
        private Transform _itemEffect1;
        private Transform _itemEffect2;

        public const string NAME = "HsFengHuang0105Block";
        private Animator _birdAnima;
        private Transform _wangAllPoint;
        private Camera _sceneCamera;
        /// <summary>
        /// Filled with the direct children of "鸟/网" in hierarchy order; round n uses entries 2n and
        /// 2n+1, so it needs at least 2 × RoundCount children.
        /// </summary>
        private List<Transform> _wangPointLists = new List<Transform>();
        private Transform[] _wangLists;
      
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 2;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _birdAnima = FindObjectInGame<Animator>("鸟/汉字@小鸟_NOani_0");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            foreach (Transform wang in FindObjectInGame<Transform>("鸟/网"))
            {
                _wangPointLists.Add(wang);
            }

            // Thirteen entries hidden two per round in index order; after the last round the entry
            // at 2 × RoundCount is hidden too, so six rounds hide 0–11 and then 12.
            _wangLists = new Transform[13];
            _wangLists[0] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网02");
            _wangLists[1] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网01");
            _wangLists[2] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网12");
            _wangLists[3] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网11");
            _wangLists[4] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网10");
            _wangLists[5] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网09");
            _wangLists[6] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网08");
            _wangLists[7] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网07");
            _wangLists[8] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网06");
            _wangLists[9] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网05");
            _wangLists[10] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网04");
            _wangLists[11] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网03");
            _wangLists[12] = FindObjectInGame<Transform>("鸟/汉字@小鸟_NOani_0/新汉字-百鸟朝凤-蜘蛛网");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
            // In these two entry modes SetRightObjOrWrongObj is called on every item before play
            // starts.
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 || _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffect1.position = item.transform.position;
            // Deactivating and then reactivating restarts the effect object even if it is still
            // active from the previous round.
            _itemEffect1.gameObject.SetActive(false);
            _itemEffect1.gameObject.SetActive(true);
            _itemEffect2.position = item.transform.position;
            _itemEffect2.gameObject.SetActive(false);
            _itemEffect2.gameObject.SetActive(true);

            // Round 0 targets points 0 and 1, round 1 targets 2 and 3, and so on; each flight
            // lasts one second.
            _itemEffect1.DOMove(OnSetPos(_wangPointLists[_currentRoundCount * 2].position, _sceneCamera), 1)
                .SetLink(_itemEffect1.gameObject);
            _itemEffect2.DOMove(OnSetPos(_wangPointLists[_currentRoundCount * 2 + 1].position, _sceneCamera), 1)
                .SetLink(_itemEffect1.gameObject).OnComplete(() =>
                {
                    Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0104002.ogg",Token);
                    _wangLists[_currentRoundCount * 2].gameObject.SetActive(false);
                    _wangLists[_currentRoundCount * 2 + 1].gameObject.SetActive(false);
                    // Incremented before the final-round check, so on the last round the index
                    // below is the entry just past the last pair.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // After one second the remaining entry is hidden and the bird flies; after
                        // 2.5 seconds the base handling runs.
                        AddTimeOut(()=>
                        {
                            _wangLists[_currentRoundCount * 2].gameObject.SetActive(false);
                            _birdAnima.SetTrigger("Fly");
                        },1);
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        },2.5f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
        }
    }
}
