/*
 * Controls the falling stars and bombs of the collecting game. InitFinder takes seven spawn points
 * plus one star and one bomb template from fixed child indices, and the constructor sets the
 * staged spawn rules. After Init, the host calls ChangeStarPointTrans to fit the spawn points to
 * the screen, then GuidanceStarMove to drop one star that pauses partway for the tutorial, then
 * InstanceStarToMove to start a self-repeating spawn coroutine. Each AddStarAccount call counts a
 * caught star. When a stage's target is met the next stage's rules apply, and after the last stage
 * del_StartSupplication fires and the object deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using static ILRuntime.Redstone.Coro;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x661f
{
    /// <summary>
    /// 管理所有星星的控制器
    /// </summary>
    public class StarCtrl : BaseWidgetWithSObject
    {
        public GameObject[] StarPoints { get; private set; }   //出口列表
        public List<GameObject> StarList { get; private set; }  //预设星星列表
        public List<GameObject> BombList { get; private set; }   //预设炸弹列表

        /// <summary>
        /// 在特殊时刻用于管理所有的星星的容器
        /// </summary>
        private List<GameObject> _insList;
        /// <summary>
        /// 星星基本大小
        /// </summary>
        private float _modelScale;

        /// <summary>
        /// 引导实例化星星的偏移量
        /// </summary>
        private float _guidanceOffsetX;
        /// <summary>
        /// 引导实例化星星的时间
        /// </summary>
        private float _guidanceTime;

        /// <summary>
        /// 是否随机旋转生成物体的角度
        /// </summary>
        private bool _isRandomAngle;

        /// <summary>
        /// 对象池中的大小
        /// </summary>
        private float _goInsScale;
        /// <summary>
        /// The scale for spawned bombs, set against _goInsScale for stars.
        /// </summary>
        private float _boombInsScale;

        /// <summary>
        /// 代表要开启祈愿了
        /// </summary>
        public Del_StartSupplication del_StartSupplication;

        /// <summary>
        /// 当前吃到的星星数量
        /// </summary>
        private int _starAccount;
        /// <summary>
        /// 进度数，用于判断结束与否
        /// </summary>
        private int _progressNum;

        /// <summary>
        /// 与上一个生成的星星撞击到的随机数据
        /// </summary>
        private List<int> _lastRandomList;
        /// <summary>
        /// 星星生成规则OD
        /// </summary>
        private List<StarData> _starDataList;
        /// <summary>
        /// The spawn rules now in force. Init sets it to stage 0 and AddStarAccount moves it
        /// through the list.
        /// </summary>
        private StarData _starDataIns;
        /// <summary>
        /// The number of bombs spawned in a row, used to cap bomb streaks.
        /// </summary>
        private int _bombCount;
        /// <summary>
        /// The number of stars spawned in a row, used to cap star streaks.
        /// </summary>
        private int _starCount;
        /// <summary>
        /// Must run after the constructor and InitFinder. It fixes the first stage and caches the
        /// scene's main camera, which the screen conversions below use.
        /// </summary>
        public void Init()
        {
            _insList = new List<GameObject>();
            _starDataIns = _starDataList[0];
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCam = sceneCameraProxy.mainCameraWidget.Self_Camera;
        }

        /// <summary>
        /// 取到计划收集星星个数
        /// </summary>
        public int GetCount()
        {
            // The sum of all stages' targetAccount values: 2 + 4 + 2 = 8 with the current list.
            int count = 0;
            for (int i = 0; i < _starDataList.Count; i++)
            {
                count += _starDataList[i].targetAccount;
            }
            return count;
        }

        /// <summary>
        /// 过一段时间移动引导星星
        /// </summary>
        public void ContinueGuidanceStar()
        {
            // Does nothing if GuidanceStarMove has not created the tween yet.
            _guidanceT?.PlayForward();
        }

        /// <summary>
        /// The sequence for the guidance star. It is paused by the timed call in GuidanceStarMove
        /// and resumed by ContinueGuidanceStar.
        /// </summary>
        Tween _guidanceT;
        /// <summary>
        /// 引导星移动
        /// </summary>
        public void GuidanceStarMove(Action<float> callBack)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_normal_progress_without_icon");
            // Always spawns at index 4, so at least five spawn points must remain after
            // ChangeStarPointTrans.
            var goIns = GameObject.Instantiate(StarList[UnityEngine.Random.Range(0, StarList.Count)], StarPoints[4].transform);
            int angle = _isRandomAngle ? UnityEngine.Random.Range(-30, 31) : 0;
            goIns.transform.Rotate(new Vector3(0, 0, angle));
            // Zero-length tweens move the star at once: down 0.7 from the spawn point, and to x
            // 1.26 plus _guidanceOffsetX.
            goIns.transform.DOMoveY(goIns.transform.position.y - 0.7f, 0).SetLink(goIns);
            goIns.transform.DOMoveX(1.26f + _guidanceOffsetX, 0).SetLink(goIns);
            // Scales instantly, then falls to y -7.8 over the stage's fallingTime with ease-in,
            // and is destroyed at the end. SetLink ties the tweens to the object's lifetime.
            _guidanceT = DOTween.Sequence().Append(goIns.transform.DOScale(_goInsScale, 0).SetLink(goIns)).Append(
                goIns.transform.DOMoveY(-7.8f, _starDataIns.fallingTime).SetEase(Ease.InQuad).SetLink(goIns).OnComplete(() =>
                {
                    if (null != goIns) GameObject.DestroyImmediate(goIns);
                })).SetLink(goIns);

            // Fires after fallingTime * _guidanceTime. For stage 0 that is 6 * 0.5 = 3 s, roughly
            // halfway down.
            ChineseCharacterUtility.Invoke(RefSObject,
                () =>
                {
                    _guidanceT.Pause();
                    // Reports where the star stopped. The caller uses this x as the drag-hint
                    // target.
                    callBack?.Invoke(goIns.transform.position.x);
                }, _starDataIns.fallingTime * _guidanceTime);
        }

        Camera _mainCam;

        private Vector3 CameraWorldToScreen(Vector3 pos)
        {
            return _mainCam.WorldToScreenPoint(pos);
        }

        private Vector3 CameraScreenToWorld(Vector3 pos)
        {
            return _mainCam.ScreenToWorldPoint(pos);
        }

        /// <summary>
        /// 改变出口位置
        /// </summary>
        public void ChangeStarPointTrans()
        {
            // The screen-space depth of the first spawn point, so the screen edges can be turned
            // back into world x at that distance.
            float depth = CameraWorldToScreen(StarPoints[0].transform.position).z;
            // The leftmost allowed x: the screen's left edge plus a margin of 0.2 plus
            // _modelScale.
            float minX = CameraScreenToWorld(new Vector3(0, 0, depth)).x + 0.2f + _modelScale;


            // If the first point already lies right of that limit, the points are left as they
            // are.
            if (minX < StarPoints[0].transform.position.x)
            {
                return;
            }
            // sub is zero or negative here, so subtracting it moves every point right by the same
            // amount, and the first point lands on minX.
            float sub = StarPoints[0].transform.position.x - minX;
            foreach (var ctl in StarPoints)
            {
                ctl.transform.position = new Vector3(ctl.transform.position.x - sub, ctl.transform.position.y, ctl.transform.position.z);
            }
            // The world x of the screen's right edge at the same depth.
            float maxX = CameraScreenToWorld(new Vector3(Screen.width, 0, depth)).x;
            List<GameObject> objItems = new List<GameObject>();
            for (int i = 0; i < StarPoints.Length; i++)
            {
                objItems.Add(StarPoints[i]);
            }
            // Each pass looks only at the current last point and removes it if it lies past the
            // right edge. The loop runs Count-1 times, so the first point always survives.
            for (int i = objItems.Count - 1; i > 0; i--)
            {
                if (objItems[objItems.Count - 1].transform.position.x > maxX)
                {
                    objItems.Remove(objItems[objItems.Count - 1]);
                }
            }
            // Every later index lookup, including the fixed index 4 and the random spawn indices,
            // uses this trimmed array.
            StarPoints = objItems.ToArray();
        }

        /// <summary>
        /// 追加星星个数
        /// </summary>
        public void AddStarAccount()
        {
            _starAccount++;

            // When the stage target is reached, either the game ends (this is the last stage) or
            // the counter resets and the next stage starts. For example, the 2nd caught star ends
            // stage 0, and the 4 stars after that end stage 1.
            if (_starAccount == _starDataIns.targetAccount)
            {
                if (_progressNum == _starDataList.Count - 1)
                {
                    RefSObject.StartCor(WaitForEndPlay());
                }
                else
                {
                    _starAccount = 0;
                    _progressNum++;
                    _starDataIns = _starDataList[_progressNum];
                }
            }  
        }

        private IEnumerator WaitForEndPlay()
        {
            yield return Wait(0.1f);
            // Invoked without a null check, so a handler must be subscribed before the last stage
            // ends. The host subscribes one in its BeginShow.
            del_StartSupplication();
            transform.gameObject.SetActive(false);
        } 

        /// <summary>
        /// 互动开始实例化星星
        /// </summary>
        public void InstanceStarToMove()
        {
            // Reactivated here, since WaitForEndPlay deactivates this object at the end.
            gameObject.SetActive(true);
            // The first wave passes true, so its items also start 0.7 lower, as the guidance star
            // did.
            RefSObject.StartCor(RandomStarBombFalling(true));
        }
        private IEnumerator RandomStarBombFalling(bool isFirst)
        {
            // Picks djNum distinct spawn indices. A duplicate pick, or a pick that matches an
            // index used in the previous wave, is undone and retried, so consecutive waves never
            // share a spawn point.
            List<int> temp = new List<int>();
            for (int i = 0; i < _starDataIns.djNum; i++)
            {
                var randomIndex = UnityEngine.Random.Range(0, StarPoints.Length);
                if (temp.Contains(randomIndex))
                {
                    i -= 1;
                }
                else
                {
                    temp.Add(randomIndex);
                }
                for (int j = 0; j < _lastRandomList.Count; j++)
                {
                    if (temp.Contains(_lastRandomList[j]))
                    {
                        temp.Remove(_lastRandomList[j]);
                        i -= 1;
                        break;
                    }
                }
            }
            // Remembered so that the next wave avoids these points.
            _lastRandomList = temp;
            foreach (var t in temp)
            {
                //生成的物体是星星 还是 炸弹
                int isGo = UnityEngine.Random.Range(1, 100) / 100.0f > _starDataIns.obstacleProbablity ? 1 : 0;
                // The streak caps only apply when bombs are possible. With more than 2 bombs in a
                // row the next item is forced to be a star, and with more than 9 stars in a row it
                // is forced to be a bomb. When the probability is 0, both counters reset and only
                // stars spawn.
                if (_starDataIns.obstacleProbablity > 0)
                {
                    if (isGo == 0)
                    {
                        _starCount = 0;
                        _bombCount++;
                    }
                    else
                    {
                        _bombCount = 0;
                        _starCount++;
                    }
                    if (_bombCount > 2)
                    {
                        isGo = 1;
                        _bombCount = 0;
                        _starCount++;
                    }
                    if (_starCount > 9)
                    {
                        isGo = 0;
                        _starCount = 0;
                        _bombCount++;
                    }
                }
                else
                {
                    _starCount = 0;
                    _bombCount = 0;
                }
                // Stars use _goInsScale (1.6) and bombs use _boombInsScale (0.95).
                float scale = isGo == 1 ? _goInsScale : _boombInsScale;
                GameObject temGo = null;
                if (isGo == 1)
                {
                    temGo = StarList[UnityEngine.Random.Range(0, StarList.Count)];
                }
                else
                {
                    temGo = BombList[UnityEngine.Random.Range(0, BombList.Count)];
                }
                // Spawned under the spawn point itself, so the point's transform positions the
                // item.
                var goIns = GameObject.Instantiate(temGo, StarPoints[t].transform);
                // Every spawned item is kept here, even after its fall ends, so that ScaleAllIns
                // can reach it.
                _insList.Add(goIns);
                int angle = _isRandomAngle ? UnityEngine.Random.Range(-30, 31) : 0;
                goIns.transform.Rotate(new Vector3(0, 0, angle));
                // Only the first wave starts 0.7 lower.
                if (isFirst) goIns.transform.DOMoveY(goIns.transform.position.y - 0.7f, 0).SetLink(goIns.gameObject);
                goIns.transform.localScale = Vector3.one * scale;

                // Falls to world y -7.8 over the stage's fallingTime, then is deactivated rather
                // than destroyed.
                goIns.transform.DOMoveY(-7.8f, _starDataIns.fallingTime).SetEase(Ease.InQuad).SetLink(goIns.gameObject).OnComplete(()=> {
                    goIns.SetActive(false);
                });
            }
            // The gap between waves, such as 0.8 s in stage 1. The stage is read again on the next
            // pass, so a stage change takes effect from the next wave.
            yield return Wait(_starDataIns.intervalTime);
            // Each wave starts the next one as a new coroutine, so spawning repeats with no end
            // condition inside this method.
            RefSObject.StartCor(RandomStarBombFalling(false));
        }

        public void ScaleAllIns(float scale, float scaleTime)
        {
            for (int i = 0; i < _insList.Count; i++)
            {
                // DOKill also stops an item's falling tween, so rescaled items stop where they
                // are.
                _insList[i].transform.DOKill();
                _insList[i].transform.DOScale(scale, scaleTime).SetLink(_insList[i].gameObject);
            }
        }

        protected StarCtrl(Transform transform) : base(transform)
        {
            // A fraction of fallingTime: the guidance star pauses at half its fall time.
            _guidanceTime = 0.5f;
            _isRandomAngle = true;
            _goInsScale = 1.6f;
            _boombInsScale = 0.95f;
            _lastRandomList = new List<int>();
            // Stages are used in order by AddStarAccount. Only stage 1 has bombs (0.1) and two
            // spawn points per wave.
            _starDataList = new List<StarData>(){
                new StarData(){intervalTime = 1.3f,djNum = 1,fallingTime = 6,obstacleProbablity = 0,targetAccount = 2},   //0-2
                new StarData(){intervalTime = 0.8f,djNum = 2,fallingTime = 5.5f,obstacleProbablity = 0.1f,targetAccount = 4},    //2-6
                new StarData(){intervalTime = 1.5f,djNum = 1,fallingTime = 6.5f,obstacleProbablity = 0,targetAccount = 2},   //6-8
            };
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The prefab must keep seven spawn points as children 0 to 6, the star template at 7
            // and the bomb template at 8.
            StarPoints = new GameObject[7];
            StarList = new List<GameObject>();
            BombList = new List<GameObject>();
            for (int i = 0; i < 7; i++)
            {
                StarPoints[i] = transform.GetChild(i).gameObject;
            }
            StarList.Add(transform.GetChild(7).gameObject);
            BombList.Add(transform.GetChild(8).gameObject);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Spawn rules for one stage. fallingTime is a duration in seconds, and obstacleProbablity
        /// is compared with a random value from 0.01 to 0.99.
        /// </summary>
        [Serializable]
        public struct StarData
        {
            /// <summary>
            /// 生成时间
            /// </summary>
            public float intervalTime;
            /// <summary>
            /// 每次生成洞口个数
            /// </summary>
            public int djNum;
            /// <summary>
            /// 坠落速度
            /// </summary>
            public float fallingTime;
            /// <summary>
            /// 炸弹率
            /// </summary>
            public float obstacleProbablity;
            /// <summary>
            /// 收集个数目标
            /// </summary>
            public int targetAccount;
        }
    }
}
