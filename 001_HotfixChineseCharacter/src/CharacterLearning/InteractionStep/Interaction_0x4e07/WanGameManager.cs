/*
 * Runs a collecting game. InitGameParmater scans every child under propParent, wraps each child as
 * a BoxAI if its name contains "宝箱" and as a CoinAI otherwise, gives each a DragShakeTipHint, and
 * then sets up the player control. StartGame moves the player to the start, reveals the props in
 * stages and then enables dragging. Each collected prop reports through IsGameOver, which removes
 * it from its list and ends the game once every prop is counted. ShakeTip and CancelInvokeTip
 * share _tipTF and the timer handles, so InitGameParmater must run before any of these.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class WanGameManager : BaseWidgetWithSObject
    {
        /// <summary>
        /// Holds every prop and is never shrunk during play; its Count is the collection target,
        /// while _boxsList and _coinsList shrink as props are collected.
        /// </summary>
        private List<BaseWidgetWithSObject> _propList = new List<BaseWidgetWithSObject>();
        public List<BaseWidgetWithSObject> _boxsList = new List<BaseWidgetWithSObject>();
        public List<BaseWidgetWithSObject> _coinsList = new List<BaseWidgetWithSObject>();

        //完成后回调
        public System.Action finishAction;
        public PlayerMoveControl playerMoveControl;
        public Transform[] propParent;

        /// <summary>
        /// Number of props collected so far, compared against _propList.Count.
        /// </summary>
        public int getNum = 0;
        public string character;

        private ITimeHandler _showHander;
        /// <summary>
        /// Handle of the repeating shake hint, kept so CancelInvokeTip can stop it.
        /// </summary>
        private List<ITimeHandler> _shakeHander;

        private Camera _mainCam;

        //提示对象与物体间的数据
        private Dictionary<string, DragShakeTipHint> _dragShakeDic;
        /// <summary>
        /// The prop currently being hinted; null means no hint is active.
        /// </summary>
        private Transform _tipTF;

        //手势引导
        public GestureGuidePathHint gestureGuidePathHint;

        public void InitGameParmater(float time)
        {
            _dragShakeDic = new Dictionary<string, DragShakeTipHint>();
            BaseWidgetWithSObject _wwwsobj = null;
            _propList.Clear();
            _boxsList.Clear();
            _coinsList.Clear();
            getNum = 0;
            // Boxes are numbered in scan order across all parents: the first box found gets
            // "宝箱障碍1", the second gets "宝箱障碍2", and so on.
            int ii = 1;
            for (int i = 0; i < propParent.Length; i++)
            {
                for (int j = 0; j < propParent[i].childCount; j++)
                {
                    if (propParent[i].GetChild(j).name.Contains("宝箱"))
                    {
                        _wwwsobj = this.AddWidget<BoxAI>(propParent[i].GetChild(j));
                        (_wwwsobj as BoxAI).wanGameManager = this;
                        (_wwwsobj as BoxAI).MeshObstacle = transform.Find("宝箱障碍" + ii).GetComponent<NavMeshObstacle>();
                        var boxAi = (_wwwsobj as BoxAI);
                        // Each box's obstacle starts disabled.
                        boxAi.MeshObstacle.enabled = false;
                        boxAi.LoadCharacterEffect(character);
                        ii++;
                        _boxsList.Add(_wwwsobj);
                    }
                    else
                    {
                        _wwwsobj = this.AddWidget<CoinAI>(propParent[i].GetChild(j));
                        (_wwwsobj as CoinAI).wanGameManager = this;
                        (_wwwsobj as CoinAI).LoadCharacterEffect(character);
                        _coinsList.Add(_wwwsobj);
                    }

                    _dragShakeDic.Add(_wwwsobj.transform.name, this.AddWidget<DragShakeTipHint>(_wwwsobj.transform));

                    _propList.Add(_wwwsobj);
                }
            }

            // The player is looked up at "Characters/Player" under this transform and gets a
            // back-reference before Init and MoveToScreen run.
            playerMoveControl = this.AddWidget<PlayerMoveControl>(transform.Find("Characters/Player"));
            playerMoveControl.wanGameManager = this;
            playerMoveControl.FindOutside(transform.parent);
            playerMoveControl.Init();
            playerMoveControl.MoveToScreen(time);
        }

        //开始游戏
        public void StartGame()
        {
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            // The first callback reveals the props, and the second enables dragging 0.8 s after it
            // is invoked; MoveToStartPos decides when each fires.
            playerMoveControl.MoveToStartPos(0.8f, () => { ShowAllProp(); },
                () => { ChineseCharacterUtility.Invoke(RefSObject, () => { playerMoveControl.InitDrag(); }, 0.8f); });
        }

        public void ShowAllProp()
        {
            // Parent 0 is revealed first. When it finishes, parents 1 and 2 start together, and
            // when parent 1 finishes, parents 3 and 4 start. propParent therefore needs at least
            // five entries; for example, 3 children under parent 0 start parents 1 and 2 about
            // 0.36 s later.
            ChineseCharacterUtility.StartCor(RefSObject, ShowPropTwo(propParent[0], () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, ShowPropTwo(propParent[1], () =>
                {
                    ChineseCharacterUtility.StartCor(RefSObject, ShowPropTwo(propParent[3]));
                    ChineseCharacterUtility.StartCor(RefSObject, ShowPropTwo(propParent[4]));
                }));
                ChineseCharacterUtility.StartCor(RefSObject, ShowPropTwo(propParent[2]));
            }));
        }

        /// <summary>
        /// Children appear 0.12 s apart, and the callback runs after the last wait. If the parent
        /// has no children, the callback runs at once.
        /// </summary>
        IEnumerator ShowPropTwo(Transform parent, TweenCallback callback = null)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                GenerateShow(parent.GetChild(i));
                yield return Coro.Wait(0.12f);
            }

            callback?.Invoke();
        }

        public void GenerateShow(Transform trans)
        {
            // Scales to 1 over 0.2 s with overshoot, then shakes twice in yoyo. SetLink kills both
            // tweens when this manager's gameObject is destroyed.
            trans.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                trans.DOShakeRotation(0.1f, new Vector3(1, 1, 1) * 20, 10, 90).SetLoops(2, LoopType.Yoyo)
                    .SetEase(Ease.Linear).SetLink(gameObject);
            }).SetLink(gameObject);
        }

        public void SetAllPropShake()
        {
            for (int i = 0; i < propParent.Length; i++)
            {
                for (int j = 0; j < propParent[i].childCount; j++)
                {
                    // Same shake as on reveal, but with three yoyo loops, applied to every prop
                    // under every parent.
                    propParent[i].GetChild(j).DOShakeRotation(0.1f, new Vector3(1, 1, 1) * 20, 10, 90).SetLoops(3,
                            LoopType.Yoyo).SetEase(Ease.Linear)
                        .SetLink(gameObject);
                }
            }
        }

        public void StopSpeakAnim()
        {
            playerMoveControl.StopSpeakAnim();
        }

        //让控制器播放消失特效
        public void ShowDisappearEF()
        {
            playerMoveControl.ShowDisappearEF();
        }

        //玩家走到结尾
        public void PlayerMoveToEnd(float time, Transform cameraPoint)
        {
            playerMoveControl.MoveToEndPos(time,cameraPoint);
        }

        //是否游戏结束
        public void IsGameOver(string item, bool isBox)
        {
            // item must name a prop still in the matching list, because FindIndex returns -1
            // otherwise and RemoveAt then throws.
            getNum++;
            if (isBox)
            {
                int index = _boxsList.FindIndex(x => x.transform.name.Equals(item));
                _boxsList.RemoveAt(index);
            }
            else
            {
                int index = _coinsList.FindIndex(x => x.transform.name.Equals(item));
                _coinsList.RemoveAt(index);
            }

            // With 2 boxes and 5 coins, the seventh call meets 7 >= 7, and finishAction runs 3.5 s
            // after SetEndParameter.
            if (getNum >= _propList.Count)
            {
                playerMoveControl.SetEndParameter();
                ChineseCharacterUtility.Invoke(RefSObject, () => { finishAction?.Invoke(); }, 3.5f);
            }
        }

        //取消提示
        public void CancelInvokeTip()
        {
            // Hides the guide, stops both timers, stops the current prop's hint and clears _tipTF.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.CancelInvokeRepeating(_shakeHander);
            ChineseCharacterUtility.CancelInvoke(_showHander);
            if (_tipTF != null)
            {
                _dragShakeDic[_tipTF.name].StopHint();
                // Rotation is zeroed because a stopped shake can leave the prop tilted.
                _tipTF.localEulerAngles = Vector3.zero;
                _tipTF = null;
            }
        }

        //摇晃提示
        public void ShakeTip(float startTime = 5)
        {
            // Cancelling first keeps at most one repeating hint active; no new hint starts while
            // the player is opening a box.
            CancelInvokeTip();
            if (playerMoveControl.isOpenBox) return;
            if (_boxsList.Count != 0)
            {
                // Boxes take priority, picked at random; otherwise the coin nearest the player is
                // chosen.
                _tipTF = _boxsList[Random.Range(0, _boxsList.Count)].transform;
            }
            else if (_coinsList.Count != 0)
            {
                _tipTF = _coinsList[0].transform;
                float minDis = Vector3.Distance(playerMoveControl.transform.position, _coinsList[0].transform.position);
                for (int i = 0; i < _coinsList.Count; i++)
                {
                    // Strict less-than keeps the earlier coin when two are equally near.
                    if (Vector3.Distance(playerMoveControl.transform.position, _coinsList[i].transform.position) <
                        minDis)
                    {
                        _tipTF = _coinsList[i].transform;
                        minDis = Vector3.Distance(playerMoveControl.transform.position, _coinsList[i].transform.position);
                    }
                }
            }

            if (_tipTF != null)
            {
                // ShakeProp is scheduled through the repeating helper with startTime and 5 as its
                // timing arguments; the handle is kept for CancelInvokeTip.
                _shakeHander = ChineseCharacterUtility.InvokeRepeating(RefSObject, ShakeProp, startTime, 5);
            }
        }

        //显示手动时候的手势路径
        void ShowGesturPath()
        {
            if (_tipTF != null)
            {
                // A null path from the player means no gesture is shown.
                List<Vector3> posElemens = playerMoveControl.GetPathPos(_tipTF);
                if (posElemens == null) return;

                // The final point sits at the prop's x and z but at the path's first height, so
                // the drawn path stays level.
                posElemens.Add(new Vector3(_tipTF.position.x, posElemens[0].y, _tipTF.position.z));
                float length = gestureGuidePathHint.GetPathDistance(posElemens.ToArray());
                gestureGuidePathHint.ShowDragPath(posElemens.ToArray(), length, _mainCam);
            }
        }

        /// <summary>
        /// Only runs while the timer is scheduled, which happens only when _tipTF is set;
        /// CancelInvokeTip stops the timer before nulling _tipTF.
        /// </summary>
        void ShakeProp()
        {
            //摇晃提示
            _dragShakeDic[_tipTF.name].HintOnce();
            //语音提示

            VoiceTip();
        }


        public void InvokeRepeatVoice()
        {
        }

        void VoiceTip()
        {
            Audio.Voice.Play("z_0x4e07.seg/audio/voice/vxzwan003.ogg", false);
        }

        protected WanGameManager(Transform transform) : base(transform)
        {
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
