/*
 * Runs a saddling round game on a row of horses: each correct answer flies the single item effect
 * onto the current horse's next target, reveals that target, and every _horseTimes rounds sends
 * the horse off and brings in the next one. Load fetches two horse materials before the base load.
 * OnFirstInitItem builds the horse pool and calls GoNextRound for the first horse. OnAnswerRight
 * advances _currentRoundCount inside the fly tween's completion, so the base answer handler runs
 * only after the reveal, and after a delay when a horse swap or the final show-off plays.
 */
using static XPI.Res;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunBin0303Block";

        /// <summary>
        /// Local distance each horse tweens along its forward axis, both when running in and when
        /// running off.
        /// </summary>
        readonly int _moveDistance = 8;   //马移动距离

        /// <summary>
        /// Also the divisor for the pool size in OnFirstInitItem and for the horse index in
        /// GoNextRound.
        /// </summary>
        readonly int _horseTimes = 2;    //一匹马玩多少轮

        private UnityEngine.Camera _sceneCamera;
        private Transform _cameraEndPoint;

        private UnityEngine.Transform _itemEffect;      //物品特效
        private UnityEngine.Transform _horse;       //马
        /// <summary>
        /// Holds two slots; a slot stays null if its load returned no result, and GoNextRound picks
        /// one of the two at random for each new horse.
        /// </summary>
        private UnityEngine.Material[] _horseMatList;
        private UnityEngine.Animator _currentHorseAnim;
        private UnityEngine.Transform _currentHorse;
        private List<UnityEngine.Transform> _horseList = new List<UnityEngine.Transform>();
        /// <summary>
        /// The current horse's two targets in reveal order; OnAnswerRight always flies to index 0
        /// and then removes it.
        /// </summary>
        private List<UnityEngine.Transform> _targetList = new List<UnityEngine.Transform>();
        private GameObject _horseMark;

        protected override void InitData()
        {
            base.InitData();
            //物品特效资源
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _horse = FindObjectInGame<Transform>("汉字@马_互动_呼吸");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            //是 复习 或 随堂练习 的时候,设置物品都是正确物品
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习
                || _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                for (int i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }

            // Only one item effect is requested in InitData, so this one transform is reused every
            // round.
            _itemEffect = _itemEffectTrans[0];
        }
        protected override async UniTask Load()
        {
            _horseMatList = new UnityEngine.Material[2];
            var matRes1 = await AppCore.Res.LoadAsync<Material>("hscharactersunbin.seg/material/白马.mat", Token);
            // Checked after each await so a block torn down mid-load stops before touching its
            // fields or running the base load.
            if (Destroyed)
            {
                return;
            }
            if (matRes1 != null && matRes1.Result != null)
            {
                _horseMatList[0] = matRes1.Result;
            }
            var matRes2 = await AppCore.Res.LoadAsync<Material>("hscharactersunbin.seg/material/红马.mat", Token);
            if (Destroyed)
            {
                return;
            }
            if (matRes2 != null && matRes2.Result != null)
            {
                _horseMatList[1] = matRes2.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            _horseList.Add(_horse);
            // Builds one horse per _horseTimes rounds, reusing the scene horse as the first; e.g.
            // 6 rounds with 2 per horse gives 3 horses, and an odd round count gets one more
            // horse for the remainder.
            for (int i = 1; i < (RoundCount + _horseTimes - 1) / _horseTimes; i++)
            {
                _horseList.Add(UnityEngine.Object.Instantiate(_horse.gameObject, _horse.parent).transform);
                _horseList[i].gameObject.SetActive(false);
            }
            // Null makes the first GoNextRound skip the run-off step, since there is no previous
            // horse yet.
            _currentHorse = null;
            GoNextRound();
        }

        void GoNextRound()
        {
            if (_currentHorse != null)
            {
                _currentHorseAnim.SetTrigger("Run");
                // Captured in a local because _currentHorse is reassigned below, long before the
                // 1.2 second run-off completes and hides this horse.
                var lastHorse = _currentHorse;
                lastHorse.DOLocalMove(lastHorse.localPosition + lastHorse.forward * _moveDistance, 1.2f)
                    .SetLink(lastHorse.gameObject)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        lastHorse.gameObject.SetActive(false);
                    });
            }
            // Two rounds per horse: rounds 0 and 1 use horse 0, rounds 2 and 3 use horse 1.
            _currentHorse = _horseList[_currentRoundCount / _horseTimes];
            _targetList.Clear();
            _targetList.Add(_currentHorse.Find("目标-马鞍"));
            _targetList.Add(_currentHorse.Find("马绳和马镫"));
            _horseMark = _currentHorse.Find("heibaima_00/heibaima_01/heibaima_14/新汉字-孙膑关卡-田字R").gameObject;
            _currentHorseAnim = _currentHorse.GetComponent<UnityEngine.Animator>();
            // A new Material instance is assigned, so recolouring one horse leaves the loaded
            // asset unchanged; the integer Random.Range excludes its upper bound and yields 0 or
            // 1.
            _currentHorse.GetChild(1).GetComponent<UnityEngine.Renderer>().material = new UnityEngine.Material(_horseMatList[UnityEngine.Random.Range(0, _horseMatList.Length)]);
            _currentHorse.gameObject.SetActive(true);
            _currentHorseAnim.SetTrigger("Run");
            // With From, the horse starts _moveDistance behind its placed spot and slides forward
            // into it, then switches to Idle.
            _currentHorse.DOLocalMove(_currentHorse.localPosition - _currentHorse.forward * _moveDistance, 1.2f)
                .SetLink(_currentHorse.gameObject)
                .From()
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    _currentHorseAnim.SetTrigger("Idle");
                });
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
            // The first remaining target's position is mapped through the scene camera by OnSetPos
            // to get the effect's destination.
            Vector3 temPos = OnSetPos(_targetList[0].position, _sceneCamera);
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(false);
            // Turning the effect off and on again restarts it at the item's position.
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(temPos, 1.0f).SetLink(_itemEffect.gameObject).OnComplete(delegate ()
            {
                Audio.Voice.PlayAsync("hscharactersunbin.seg/audio/sound/sb0303001.ogg", Token);
                //播放下冠特效
                _targetList[0].gameObject.SetActive(true);
                _targetList.RemoveAt(0);
                _horseMark.SetActive(true);
                _currentRoundCount++;
                // With RoundCount 6, rounds 2 and 4 swap horses: the next horse is called after 1
                // second and the base handler after 2. Round 6 plays ShowOff instead, and rounds
                // 1, 3 and 5 call the base handler at once.
                if (_currentRoundCount % _horseTimes == 0 && _currentRoundCount < RoundCount)
                {
                    _horseMark.SetActive(true);
                    AddTimeOut(()=>GoNextRound(),1);
                    AddTimeOut(() => base.OnAnswerRight(item),2);
                    return;
                }
                if (_currentRoundCount >= RoundCount)
                {
                    _horseMark.SetActive(true);
                    _currentHorseAnim.SetTrigger("ShowOff");
                    AddTimeOut(() => base.OnAnswerRight(item), 2);
                    return;
                }

                base.OnAnswerRight(item);
            });
        }
    }
}
