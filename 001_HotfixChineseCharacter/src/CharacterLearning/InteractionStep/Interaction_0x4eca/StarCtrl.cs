/*
 * Drives the falling-item game: it spawns books and bombs under a set of spawn points, lets them
 * fall, and counts catches through stages. Initialize collects the spawn points, item templates
 * and a three-stage difficulty table. GuidanceStarMove drops a single tutorial book that pauses
 * partway so a catch can be taught. InstanceStarToMove then starts a coroutine that spawns one
 * batch per interval and restarts itself until AddStarAccount, called per catch, finishes the last
 * stage and removes all coroutines on RefSObject. starDataIns holds the current stage, and
 * ScaleAllIns acts on every item spawned by the batch loop.
 */
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class StarCtrl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 是否随机旋转角度
        /// </summary>
        public bool isRandomAngle;
        /// <summary>
        /// 当前生成的Prefab列表
        /// </summary>
        private List<GameObject> _insLis;
        /// <summary>
        /// 生成的坐标点
        /// </summary>
        public List<GameObject> starPoints;
        public List<GameObject> starList;
        public List<GameObject> bombList;
        /// <summary>
        /// 模型缩放
        /// </summary>
        public float modelScale = 0.6f;
        /// <summary>
        /// 引导星星喷射X轴偏移
        /// </summary>
        public float guidanceOffsetX = 0.5f;
        /// <summary>
        /// 引导星星X轴时间变化
        /// </summary>
        public float guidanceTime = 0.45f;
        /// <summary>
        /// 星星缩放大小
        /// </summary>
        public float goInsScale = 1f;
        /// <summary>
        /// 炸弹缩放大小
        /// </summary>
        public float boombInsScale = 1.3f;
        /// <summary>
        /// 结束回调
        /// </summary>
        public Del_StartSupplication del_StartSupplication;

        /// <summary>
        /// 星星累计
        /// </summary>
        private int _starAccount;
        /// <summary>
        /// 进度
        /// </summary>
        private int _progressNum;

        /// <summary>
        /// 星星数据组合
        /// </summary>
        [Serializable]
        public struct StarData
        {
            /// <summary>
            /// 生成星星间隔时间
            /// </summary>
            public float intervalTime;
            /// <summary>
            /// 每次掉落几个
            /// </summary>
            public int djNum;
            /// <summary>
            /// 下落时间
            /// </summary>
            public float fallingTime;
            /// <summary>
            /// 炸弹概率
            /// </summary>
            public float obstacleProbablity;
            /// <summary>
            /// target
            /// </summary>
            public int targetAccount;
        }

        public List<StarData> starDataList;
        public StarData starDataIns;
        /// <summary>
        /// Spawn-point indices of the previous batch, so the next batch does not reuse exactly the
        /// same set.
        /// </summary>
        private List<int> _lastRandomList = new List<int>();

        /// <summary>
        /// Bomb and star streak counters, used only while the stage allows bombs, to cap runs of
        /// either kind.
        /// </summary>
        private int _bombCount;
        private int _starCount;

        /// <summary>
        /// Sequence of the tutorial book; it is paused mid-fall and resumed by
        /// ContinueGuidanceStar.
        /// </summary>
        private Tween _guidanceT;


        private Camera _mainCamera;

        /// <summary>
        /// 1 on portrait or square screens, 0 otherwise; spawn points are raised and tutorial drops
        /// lowered by this many units.
        /// </summary>
        private int _offset;

        protected StarCtrl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _insLis = new List<GameObject>();
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            starPoints = new List<GameObject>
            {
                transform.Find("StarPoint1").gameObject,
                transform.Find("StarPoint2").gameObject,
                transform.Find("StarPoint3").gameObject,
                transform.Find("StarPoint4").gameObject,
                transform.Find("StarPoint5").gameObject,
                transform.Find("StarPoint6").gameObject
            };

            starList = new List<GameObject>
            {
                transform.Find("书本_0").gameObject,
                transform.Find("书本_1").gameObject,
                transform.Find("书本_2").gameObject,
                transform.Find("书本_3").gameObject
            };

            bombList = new List<GameObject>
            {
                transform.Find("炮弹_0").gameObject
            };

            // Stage table: targets 3, 10 and 5 mean 18 catches in all before the last stage
            // completes; only the second stage spawns bombs.
            starDataList = new List<StarData>
            {
                new StarData { intervalTime = 1.5f, djNum = 1, fallingTime = 5f,obstacleProbablity = 0f,targetAccount = 3},
                new StarData { intervalTime = 1.2f, djNum = 2, fallingTime = 6f,obstacleProbablity = 0.1f,targetAccount = 10},
                new StarData { intervalTime = 1.5f, djNum = 1, fallingTime = 6.5f,obstacleProbablity = 0f,targetAccount = 5},
            };

            starDataIns = starDataList[0];
            // Example: 1080x1920 gives 0.5625, at most 1, so _offset is 1; 1920x1080 gives 0.
            _offset = (float)Screen.width / Screen.height <= 1f ? 1 : 0;
            if (_offset == 1)
            {
                for (int i = 0; i < starPoints.Count; i++)
                {
                    starPoints[i].transform.localPosition += Vector3.up * _offset;
                }
            }
        }

        public void ContinueGuidanceStar()
        {
            _guidanceT?.PlayForward();
        }

        public void GuidanceStarMove(Action<float> callBack)
        {
            // Spawns a random book under the fifth spawn point, so at least five points must
            // exist.
            GameObject goIns = GameObject.Instantiate(starList[Random.Range(0, starList.Count)], starPoints[4].transform);

            int startPointAngle = isRandomAngle ? Random.Range(-30, 31) : 0;
            goIns.transform.Rotate(new Vector3(0, 0, startPointAngle));

            float z = _mainCamera.WorldToScreenPoint(transform.position).z;
            Vector3  t = _mainCamera.ScreenToWorldPoint(new Vector3(0, 0, z));

            // Zero-duration tweens snap the book 0.7 plus _offset below the point and to X 1.26
            // plus guidanceOffsetX before the fall begins.
            goIns.transform.DOMoveY(goIns.transform.position.y - 0.7f - _offset, 0).SetLink(gameObject);
            goIns.transform.DOMoveX(1.26f + guidanceOffsetX, 0).SetLink(gameObject);
            _guidanceT = DOTween.Sequence().SetLink(gameObject).Append(goIns.transform.DOScale(goInsScale, 0f).SetLink(gameObject)).Append(goIns.transform.DOMoveY(-7.8f - _offset, starDataIns.fallingTime).SetEase(Ease.InQuad).OnComplete(() => { if (null != goIns) GameObject.DestroyImmediate(goIns); }).SetLink(gameObject));
            
            // Pauses after guidanceTime of the fall, e.g. 5 s x 0.45 = 2.25 s in stage one, and
            // reports the book's X so the caller can point a guide at it.
            ChineseCharacterUtility.Invoke(RefSObject, starDataIns.fallingTime * guidanceTime, () =>
            {
                _guidanceT.Pause();
                callBack?.Invoke(goIns.transform.position.x);
            });
        }

        public void ChangeStarPointTrans()
        {
            // Left edge of the view at the first point's depth, plus a margin of 0.2 and
            // modelScale.
            float z = _mainCamera.WorldToScreenPoint(starPoints[0].transform.position).z;
            float l = _mainCamera.ScreenToWorldPoint(new Vector3(0, 0, z)).x + 0.2f + modelScale;
            // If the first point already lies right of that margin nothing moves; otherwise
            // offsetX is negative and subtracting it shifts every point right by the same amount.
            if (l < starPoints[0].transform.position.x) return;
            float offsetX = starPoints[0].transform.position.x - l;
            foreach (var v in starPoints)
            {
                v.transform.position = new Vector3(v.transform.position.x - offsetX, v.transform.position.y, v.transform.position.z);
            }

            float r = _mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, z)).x;
            // tempPoint is the same list object, so removals shrink starPoints itself.
            var tempPoint = starPoints;
            // Drops trailing points whose X lies past the right screen edge; the loop checks at
            // most Count-1 times, so the first point is always kept.
            for (int i = tempPoint.Count - 1; i > 0; i--)
            {
                if (tempPoint[tempPoint.Count - 1].transform.position.x > r)
                {
                    tempPoint.Remove(tempPoint[tempPoint.Count - 1]);
                }
            }
        }

        /// <summary>
        /// Counts one catch. Reaching the stage target moves to the next stage with the count
        /// reset. Reaching it in the last stage stops every coroutine on RefSObject, including the
        /// spawn loop, then runs callBack if given, or otherwise hides this object through
        /// WaitForEndPlay.
        /// </summary>
        public void AddStarAccount(Action callBack = null)
        {
            _starAccount++;
            if (_starAccount == starDataIns.targetAccount)
            {
                if (_progressNum == starDataList.Count - 1)
                {
                    ChineseCharacterUtility.RemoveAllCor(RefSObject);
                    if (null != callBack)
                    {
                        callBack.Invoke();
                        return;
                    }
                    ChineseCharacterUtility.StartCor(RefSObject, WaitForEndPlay());
                    return;
                }
                _starAccount = 0;
                _progressNum++;
                starDataIns = starDataList[_progressNum];
            }
            
        }

        IEnumerator WaitForEndPlay()
        {
            // After 3.8 s the end delegate runs, then this object is hidden.
            yield return Coro.Wait(3.8f);
            del_StartSupplication();
            transform.gameObject.SetActive(false);
        }

        public void InstanceStarToMove()
        {
            gameObject.SetActive(true);
            ChineseCharacterUtility.StartCor(RefSObject, RandomStarBombFalling(true));
        }

        IEnumerator RandomStarBombFalling(bool isFirst)
        {
            // Picks djNum distinct spawn indices; a repeated index is retried by stepping i back.
            List<int> randomList = new List<int>();
            for (int i = 0; i < starDataIns.djNum; i++)
            {
                int startPoint = Random.Range(0, starPoints.Count);
                if (randomList.Contains(startPoint))
                {
                    i--;
                }
                else
                {
                    randomList.Add(startPoint);
                }

                // If the finished pick contains every index of the previous batch, that batch's
                // last index is removed and picked again, e.g. with djNum 1 and a previous set of
                // {3}, a new 3 is rerolled.
                if (i == starDataIns.djNum - 1 && _lastRandomList.Count != 0 && _lastRandomList.TrueForAll(randomList.Contains))
                {
                    randomList.Remove(_lastRandomList[_lastRandomList.Count - 1]);
                    i--;
                }
            }

            _lastRandomList = randomList;

            int startPointAngle = 0;
            foreach (var v in randomList)
            {
                // Random.Range on ints gives 1 to 99, so the roll is 0.01 to 0.99; a roll above
                // obstacleProbablity gives a book (1), else a bomb (0). With 0.1 about one roll in
                // ten is a bomb; with 0 every roll is a book.
                int value = Random.Range(1, 100) / 100f > starDataIns.obstacleProbablity ? 1 : 0;
                if (starDataIns.obstacleProbablity > 0)
                {
                    if (value == 0)
                    {
                        _starCount = 0;
                        _bombCount += 1;
                    }
                    else
                    {
                        _bombCount = 0;
                        _starCount += 1;
                    }

                    // A third bomb in a row is turned into a book.
                    if (_bombCount > 2)
                    {
                        value = 1;
                        _bombCount = 0;
                        _starCount += 1;
                    }

                    // A tenth book in a row is turned into a bomb.
                    if (_starCount > 9)
                    {
                        value = 0;
                        _starCount = 0;
                        _bombCount += 1;
                    }
                }
                else
                {
                    _starCount = 0;
                    _bombCount = 0;
                }
                

                var goInsSc = value == 1 ? goInsScale : boombInsScale;
                GameObject instanceGo = null;
                if (value == 1)
                {
                    instanceGo = starList[Random.Range(0, starList.Count)];
                }
                else
                {
                    instanceGo = bombList[Random.Range(0, bombList.Count)];
                    // The template's renderer is switched on before cloning so the clone starts
                    // visible.
                    instanceGo.GetComponent<MeshRenderer>().enabled = true;
                }

                GameObject goIns = UnityEngine.Object.Instantiate(instanceGo,
                    starPoints[v].transform);
                // Only batch items go into _insLis; the tutorial book is not tracked there.
                _insLis.Add(goIns);

                startPointAngle = isRandomAngle ? Random.Range(-30, 31) : 0;
                goIns.transform.Rotate(new Vector3(0, 0, startPointAngle));

                float z = _mainCamera.WorldToScreenPoint(transform.position).z;
                Vector3 t = _mainCamera.ScreenToWorldPoint(new Vector3(0, 0, z));

                App.Main.EffectManager.PlayHolders("火星",goIns);
                ChineseCharacterUtility.ChangeLayer(goIns.transform.GetChild(0), 12);
                
                // Only the first batch is snapped 0.7 lower before falling.
                if (isFirst)
                {
                    goIns.transform.DOMoveY(goIns.transform.position.y - 0.7f, 0).SetLink(gameObject);
                }
                goIns.transform.localScale = (Vector3.one) * goInsSc;
                // Items fall to Y -7.8 over fallingTime and are deactivated, not destroyed, when
                // they land.
                goIns.transform.DOMoveY(-7.8f, starDataIns.fallingTime).SetEase(Ease.InQuad).OnComplete(() =>
                {
                    goIns.SetActive(false);
                }).SetLink(gameObject);
            }

            yield return Coro.Wait(starDataIns.intervalTime);
            // Each batch starts the next one after intervalTime, so the loop runs until the
            // coroutines are removed.
            ChineseCharacterUtility.StartCor(RefSObject, RandomStarBombFalling(false));
        }

        public void ScaleAllIns(float scale, float scaleTime)
        {
            for (int i = 0; i < _insLis.Count; i++)
            {
                // Kills the fall tween first so the scale tween runs alone; ScaleAllIns(0, t)
                // shrinks every spawned item away.
                _insLis[i].transform.DOKill();
                _insLis[i].transform.DOScale(scale, scaleTime).SetLink(gameObject);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
