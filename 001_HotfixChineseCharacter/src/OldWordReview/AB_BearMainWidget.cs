/*
 * Drives the two bears that charge along paths in this round. It collects movement paths, per-path
 * warning effects and bear widgets from child transforms, then gives each bear a path, a side and
 * a tip voice key, which AB_BearWidget.DoSpurtAnimation plays. Init must run before any spawn
 * call, and FirstSpawnBear or SpawnBear must fill the two current-bear slots before DoKeepRun,
 * DoHit, StopMove or the position getters read them. Paths and bears are taken from the front of
 * their lists and moved to the back, which rotates through them. Each bear's run ends by calling
 * LoopSpawnBear, so the bears keep respawning until StopMove or DoHit kills their sequences.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class AB_BearMainWidget : BaseWidget
    {
        //小熊转弯时警告特效
        Dictionary<int, GameObject> _warningEffectDict;
        //小熊可以移动的路径
        List<Vector3[]> _pathList;
        //小熊小部件集
        List<AB_BearWidget> _bearWidgets;
        //目前出场的小熊
        AB_BearWidget[] _currentBearWidgets;
        //玩家位置
        Transform _playerTf;
        //提示语音key集
        string[] _tipsVoiceKeys;
        //提示语音索引
        int _tipsVoiceIndex;
        //第一只小熊出现特效
        GameObject _firstShowBearEffect;

        protected AB_BearMainWidget(Transform transform) : base(transform) { }

        public void Init(Transform playerTf, Transform pathParent)
        {
            _playerTf = playerTf;
            _tipsVoiceKeys = new string[] {
                //# vfx13005.ogg 熊来啦~快快闪到安全地带吧
                //# vfx13011.ogg 熊来啦~快快闪开吧
                //# vfx13012.ogg 熊来啦~快跳到彩虹软垫躲一躲吧
                //# vfx13013.ogg 熊来啦~跳到彩虹软垫就躲开担心啦
                "oldwordreviewavoidbears.seg/audio/voice/vfx13005.ogg",
                "oldwordreviewavoidbears.seg/audio/voice/vfx13011.ogg",
                "oldwordreviewavoidbears.seg/audio/voice/vfx13012.ogg",
                "oldwordreviewavoidbears.seg/audio/voice/vfx13013.ogg" };
            // The keys pass through OutOfOrder once here, and GetTipsKey then cycles through the
            // resulting order for the rest of the round.
            _tipsVoiceKeys.OutOfOrder();

            _currentBearWidgets = new AB_BearWidget[2];
            // Starts an asynchronous preload of the effect address held by the first child of
            // ShowBearEffect, tied to the widget's Token.
            _firstShowBearEffect = FindObject("ShowBearEffect", transform);
            EffectManager.PreloadIdentityAsync(_firstShowBearEffect.transform.GetChild(0).GetComponent<EffectHolder>().Address, Token);
            // InitMovePath must run before anything reads _pathList or the warning effects;
            // InitBear does not depend on it.
            InitMovePath(pathParent);
            InitBear();
        }

        void InitBear()
        {
            Transform bearParent = FindObject("Bears", transform).transform;
            _bearWidgets = new List<AB_BearWidget>();
            // Adds one AB_BearWidget per child of Bears; SpawnBear takes two from the front, so
            // two distinct bears need at least two children.
            for (int i = 0; i < bearParent.childCount; i++)
            {
                _bearWidgets.Add(AddWidget<AB_BearWidget>(bearParent.GetChild(i)));
            }
            _bearWidgets.OutOfOrder();
        }

        void InitMovePath(Transform pathParent)
        {
            _pathList = new List<Vector3[]>();
            //0-Right_LetTop 3-Right_RightDown 4-Right_RightMiddleDown
            //1-Left_LeftTop 2-Left_LeftMiddleDown 5-Left_RightDown
            //右路线的路线数组长度为5，而左路线为6，为了保证同时出现的两只小熊所在路线长度一致，则将右边路线数组两个路线交换位置
            for (int i = 0; i < pathParent.childCount; i++)
            {
                Transform pathPoint = pathParent.GetChild(i);
                int count = pathPoint.childCount;
                Vector3[] pathArray = new Vector3[count];
                for (int j = 0; j < count; j++)
                {
                    // World positions are captured once here, so moving the path markers later
                    // does not change the stored arrays.
                    pathArray[j] = pathPoint.GetChild(j).position;
                }
                _pathList.Add(pathArray);
            }

            // Must run after the arrays are built and before the swap below. Warning effect i is
            // tied to the array at child index i, and the swap only moves array references within
            // the list, so each effect stays with its own path.
            InitWarningEffects();

            (_pathList[1], _pathList[3]) = (_pathList[3], _pathList[1]);
        }

        void InitWarningEffects()
        {
            Transform warningParent = FindObject("WarningEffect", transform).transform;
            _warningEffectDict = new Dictionary<int, GameObject>();
            // The loop walks the warning children and indexes _pathList with the same i, so there
            // must be no more warning children than paths.
            for (int i = 0; i < warningParent.childCount; i++)
            {
                _warningEffectDict.Add(_pathList[i].GetHashCode(), warningParent.GetChild(i).gameObject);
            }
        }

        GameObject GetWarningEffect(int key)
        {
            // A path with no registered effect yields null, which
            // AB_BearWidget.WarningEffectSwitch ignores.
            _warningEffectDict.TryGetValue(key, out GameObject effectGo);
            return effectGo;
        }

        string GetTipsKey()
        {
            // Round-robin: with four keys and index 3, key 3 is returned and the index becomes 4.
            // That exceeds Length - 1 = 3, so it wraps to 0.
            string key = _tipsVoiceKeys[_tipsVoiceIndex];
            _tipsVoiceIndex++;
            _tipsVoiceIndex = _tipsVoiceIndex > _tipsVoiceKeys.Length - 1 ? 0 : _tipsVoiceIndex;
            return key;
        }

        /// <summary>
        /// 第一次出场需要修改路线并且只出场一只小熊
        /// </summary>
        public void FirstSpawnBear()
        {
            // Takes the front bear and the front path without the player-position check in
            // GetSpawnPath, then rotates both to the back so the second bear below gets the next
            // bear and the next path.
            AB_BearWidget bearWidget = _bearWidgets[0];
            Vector3[] pathArray = _pathList[0];
            // Both first-spawn bears pass isFirst true. Only this one sends the prop messages and
            // plays a tip voice, and with isLeft false its path is run in reverse.
            bearWidget.DoSpurtAnimation(true, false, pathArray, GetWarningEffect(pathArray.GetHashCode()), LoopSpawnBear, true, GetTipsKey());
            _bearWidgets.Remove(bearWidget);
            _pathList.Remove(pathArray);
            _bearWidgets.Add(bearWidget);
            _pathList.Add(pathArray);
            _currentBearWidgets[0] = bearWidget;

            bearWidget = _bearWidgets[0];
            pathArray = _pathList[0];
            // The second bear enters from the other side (isLeft true) with no voice; like the
            // first, it ends by calling LoopSpawnBear.
            bearWidget.DoSpurtAnimation(false, true, pathArray, GetWarningEffect(pathArray.GetHashCode()), LoopSpawnBear, true);
            _bearWidgets.Remove(bearWidget);
            _pathList.Remove(pathArray);
            _bearWidgets.Add(bearWidget);
            _pathList.Add(pathArray);
            _currentBearWidgets[1] = bearWidget;
        }

        /// <summary>
        /// 出场小熊
        /// </summary>
        public void SpawnBear()
        {
            // Each pass takes the front bear and moves it to the back, so with at least two bears
            // the two slots get different widgets.
            for (int i = 0; i < 2; i++)
            {
                //复用小熊
                AB_BearWidget bearWidget = _bearWidgets[0];
                Vector3[] pathArray = GetSpawnPath();
                // Only the first bear of the pair plays a tip voice and sends the prop spawn and
                // hide notifications.
                string tipsKey = i == 0 ? GetTipsKey() : null;
                // Random.Range(0, 2) with int arguments returns 0 or 1, so each bear gets either
                // side with equal chance.
                bearWidget.DoSpurtAnimation(i == 0, UnityEngine.Random.Range(0, 2) == 0, pathArray, GetWarningEffect(pathArray.GetHashCode()), LoopSpawnBear, false, tipsKey);
                _bearWidgets.Remove(bearWidget);
                _bearWidgets.Add(bearWidget);
                _currentBearWidgets[i] = bearWidget;
            }
        }

        /// <summary>
        /// 循环出场
        /// </summary>
        void LoopSpawnBear()
        {
            // Reuses the bears already in the slots instead of rotating _bearWidgets.
            // DoSpurtAnimation first calls StopMove, so a bear whose sequence is still running
            // restarts on the new path.
            for (int i = 0; i < 2; i++)
            {
                AB_BearWidget bearWidget = _currentBearWidgets[i];
                Vector3[] pathArray = GetSpawnPath();
                string tipsKey = i == 0 ? GetTipsKey() : null;
                bearWidget.DoSpurtAnimation(i == 0, UnityEngine.Random.Range(0, 2) == 0, pathArray, GetWarningEffect(pathArray.GetHashCode()), LoopSpawnBear, false, tipsKey);
            }
        }

        public void DoKeepRun()
        {
            // Forwards to both slots, so a spawn call must have filled them first.
            for (int i = 0; i < _currentBearWidgets.Length; i++)
            {
                AB_BearWidget bearWidget = _currentBearWidgets[i];
                bearWidget.DoKeepRun();
            }
        }

        /// <summary>
        /// 被打死动画
        /// </summary>
        /// <param name="props">道具</param>
        /// <param name="type">类型</param>
        public void DoHit(GameObject[] props, PropType type, Action callback)
        {
            //小熊移动
            for (int i = 0; i < _currentBearWidgets.Length; i++)
            {
                AB_BearWidget bearWidget = _currentBearWidgets[i];
                // props is indexed by bear index, so it needs at least two entries, one for each
                // bear.
                bearWidget.DoHit(props[i], type);
            }

            // Sets the wait before the scoring step by hit type; 锤子 and any unlisted type use 0.5
            // s. For 红辣椒 the scoring step fires at 1.63 s and the callback at 1.63 + 0.5 = 2.13 s
            // after DoHit.
            float delay = 0.5f;
            switch (type)
            {
                case PropType.红辣椒:
                    delay = 1.63f;
                    break;
                case PropType.绿辣椒:
                    delay = 1.4f;
                    break;
                case PropType.闪电:
                    delay = 1.1f;
                    break;
                case PropType.锤子:
                    delay = 0.5f;
                    break;
            }

            //动作结束通知加分效果
            DOTween.Sequence()
            .AppendInterval(delay)
            .AppendCallback(() =>
            {
                // Both bear objects are wrapped in one object[], so the notification carries the
                // array as its single argument.
                GameObject[] bearGos = new GameObject[] { _currentBearWidgets[0].gameObject, _currentBearWidgets[1].gameObject };

                for (int i = 0; i < _currentBearWidgets.Length; i++)
                {
                    _currentBearWidgets[i].HideShadow();
                }

                //加分音效
                switch (type)
                {
                    case PropType.红辣椒:
                    case PropType.绿辣椒:
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01082.ogg");
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01083.ogg");
                        break;
                    case PropType.锤子:
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01087.ogg");
                        Sound.Play("oldwordreviewavoidbears.seg/audio/sound/sfxcgfx01088.ogg");
                        break;
                    default:
                        break;
                }
                AppCore.Facade.SendNotification("oldWordreviewavoidbearscmds_progress_up", new object[] { bearGos });
            })
            //0.5秒后导演回调消灭动画完成
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                // The sequence is linked to this widget's gameObject, so destroying it kills the
                // pending steps and the callback never runs.
                callback?.Invoke();
            }).SetLink(gameObject);
        }        

        /// <summary>
        /// 小熊停止移动
        /// </summary>
        public void StopMove()
        {
            for (int i = 0; i < _currentBearWidgets.Length; i++)
            {
                _currentBearWidgets[i].StopMove();
            }
        }

        /// <summary>
        /// 获取可出场的小熊路径
        /// </summary>
        /// <returns></returns>
        Vector3[] GetSpawnPath()
        {
            // When the player's x is at least 1.7 or at most -1.7, this picks the first path in
            // list order whose turn points at indices 3 and 4 are both more than 1 unit away. It
            // compares squared 3D distance with 1, so a player at (2, 0, 0) and a turn point at
            // (2.5, 0, 0) give 0.25 and that path is skipped. Otherwise, or if every path is too
            // close, it uses the front path.
            Vector3 playerPos = _playerTf.transform.position;
            //玩家在左右边线时执行逻辑
            if (playerPos.x >= 1.7f || playerPos.x <= -1.7f)
            {
                //遍历当前所有路线
                for (int i = 0; i < _pathList.Count; i++)
                {
                    Vector3[] pathArray = _pathList[i];
                    //路线数组的3和4索引对应的路线转弯点
                    Vector3 turn1Pos = pathArray[3];
                    Vector3 turn2Pos = pathArray[4];
                    //两转弯点距离玩家距离的平方是否大于1
                    if ((turn1Pos - playerPos).sqrMagnitude > 1 && (turn2Pos - playerPos).sqrMagnitude > 1)
                    {
                        // The chosen path moves to the back of the list. The method returns at
                        // once, so the loop never goes on over the changed list.
                        _pathList.Remove(pathArray);
                        _pathList.Add(pathArray);
                        return pathArray;
                    }
                }
            }

            //正常获取可出场的路径
            Vector3[] pathArray1 = _pathList[0];
            _pathList.Remove(pathArray1);
            _pathList.Add(pathArray1);
            return pathArray1;
        }

        public Vector3[] GetBearPositions()
        {
            // Both slots must be filled by a spawn call first, or this dereferences null.
            return new Vector3[] { _currentBearWidgets[0].transform.position, _currentBearWidgets[1].transform.position };
        }

        public Transform GetBearTf()
        {
            // Returns the bear in slot 0, the one that plays the tip voice and sends the prop
            // messages.
            return _currentBearWidgets[0].transform;
        }
    }
}
