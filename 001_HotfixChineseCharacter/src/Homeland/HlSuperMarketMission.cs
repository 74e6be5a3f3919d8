/*
 * Shows up to four mission slots, each naming a tool, and keeps them floating above a focus
 * transform every frame. The first Init finds the background halves and the four slot children and
 * hooks the per-frame Update. Every Init call then assigns tool names, resets the finish flags and
 * lays out the background and the slots for the mission count. Callers mark missions finished by
 * index or by tool name and ask CheckFinishAllMission when all are done. Init must come before any
 * other call, since the lists and the focus transform are filled there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketMission : BaseWidget
    {
        private List<HlSuperMarketMissionItem> _missionList;
        private Transform _backGroundLeft;
        private Transform _backGroundRight;

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkPosCoroutine;

        private Transform _focusTrans;
        /// <summary>
        /// One flag per active mission, so its length is the num passed to Init; it can be shorter
        /// than _missionList.
        /// </summary>
        public bool[] _finish;
        public List<string> _toolNameList;

        private bool _hasInit;

        protected HlSuperMarketMission(Transform trans) : base(trans)
        {
        }


        /// <summary>
        /// num must be between 1 and 4 and toolNameList must hold at least num names, otherwise
        /// indexing _missionList or toolNameList fails; any callback is handed to each active slot
        /// for its click.
        /// </summary>
        public void Init(int num, List<string> toolNameList, Transform focusTrans, Action<string> callback = null)
        {

            // Only the first call searches children and registers Update, so a focusTrans passed
            // to a later call is ignored and the first one stays in use.
            if (!_hasInit)
            {
                _focusTrans = focusTrans;

                _missionList = new List<HlSuperMarketMissionItem>();
                _backGroundLeft = FindObject("Left", transform).transform;
                _backGroundRight = FindObject("Right", transform).transform;

                for (int i = 0; i < 4; i++)
                {
                    Transform missionTrans = FindObject($"Mission{i}", transform).transform;
                    _missionList.Add(AddWidget<HlSuperMarketMissionItem>(missionTrans));
                }

                // Run once at once so the panel is placed before the first frame event arrives.
                Update();

                gameObject.HandleUpdateEvent(Update);
            }

            _toolNameList = toolNameList;
            _finish = new bool[num];
            for (int i = 0; i < _finish.Length; i++)
            {
                _finish[i] = false;
            }

            for (int i = 0; i < num; i++)
            {
                _missionList[i].Init(toolNameList[i], callback);
            }

            SetMissionInfo(num);


            _hasInit = true;
        }

        private void Update()
        {
            // Holds the panel 1.6 units above the focus and 0.4 units back on z, tilted 16 degrees
            // about x, whatever the focus does.
            transform.position = _focusTrans.position + new Vector3(0, 1.6f, -0.4f);
            transform.localEulerAngles = new Vector3(16, 0, 0);
        }

        /// <summary>
        /// Hides all four slots, sizes the two background halves and places the slots for the
        /// count, then shows only the first num slots. Each half sits at plus or minus half its
        /// width, so the halves meet at 0: for 4, halves at ±1.11 with width 2.22 give 4.44 in all,
        /// and slots sit 1.026 apart at ±0.511 and ±1.537. A count outside 1 to 4 matches no case
        /// and leaves the previous layout.
        /// </summary>
        private void SetMissionInfo(int num)
        {
            for (int i = 0; i < _missionList.Count; i++)
            {
                _missionList[i].gameObject.SetActive(false);
            }

            switch (num)
            {
                case 4:
                    _backGroundLeft.localPosition = new Vector3(-1.11f, 0, 0);
                    _backGroundRight.localPosition = new Vector3(1.11f, 0, 0);
                    var rightSprite = _backGroundRight.GetComponent<SpriteRenderer>();
                    var leftSprite = _backGroundLeft.GetComponent<SpriteRenderer>();

                    var size = new Vector2(2.22f, 1.54f);
                    leftSprite.size = size;
                    rightSprite.size = size;

                    _missionList[0].transform.localPosition = new Vector3(-1.537f, 0.152f, -0.2f);
                    _missionList[1].transform.localPosition = new Vector3(-0.511f, 0.152f, -0.2f);
                    _missionList[2].transform.localPosition = new Vector3(0.511f, 0.152f, -0.2f);
                    _missionList[3].transform.localPosition = new Vector3(1.537f, 0.152f, -0.2f);
                    break;
                case 3:
                    _backGroundLeft.localPosition = new Vector3(-0.79f, 0, 0);
                    _backGroundRight.localPosition = new Vector3(0.79f, 0, 0);
                    var rightSprite1 = _backGroundRight.GetComponent<SpriteRenderer>();
                    var leftSprite1 = _backGroundLeft.GetComponent<SpriteRenderer>();

                    var size1 = new Vector2(1.58f, 1.54f);
                    leftSprite1.size = size1;
                    rightSprite1.size = size1;
                    _missionList[0].transform.localPosition = new Vector3(-0.97f, 0.152f, -0.2f);
                    _missionList[1].transform.localPosition = new Vector3(0, 0.152f, -0.2f);
                    _missionList[2].transform.localPosition = new Vector3(0.97f, 0.152f, -0.2f);

                    break;
                case 2:
                    _backGroundLeft.localPosition = new Vector3(-0.55f, 0, 0);
                    _backGroundRight.localPosition = new Vector3(0.55f, 0, 0);

                    var rightSprite2 = _backGroundRight.GetComponent<SpriteRenderer>();
                    var leftSprite2 = _backGroundLeft.GetComponent<SpriteRenderer>();

                    var size2 = new Vector2(1.11f, 1.54f);
                    leftSprite2.size = size2;
                    rightSprite2.size = size2;

                    _missionList[0].transform.localPosition = new Vector3(-0.511f, 0.152f, -0.2f);
                    _missionList[1].transform.localPosition = new Vector3(0.511f, 0.152f, -0.2f);
                    break;
                case 1:
                    _backGroundLeft.localPosition = new Vector3(-0.35f, 0, 0);
                    _backGroundRight.localPosition = new Vector3(0.35f, 0, 0);

                    var rightSprite3 = _backGroundRight.GetComponent<SpriteRenderer>();
                    var leftSprite3 = _backGroundLeft.GetComponent<SpriteRenderer>();

                    var size3 = new Vector2(0.7f, 1.54f);
                    leftSprite3.size = size3;
                    rightSprite3.size = size3;

                    _missionList[0].transform.localPosition = new Vector3(0f, 0.152f, -0.2f);
                    break;
            }

            for (int i = 0; i < num; i++)
            {
                _missionList[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Goes through all four slots, hidden ones included; a finished slot keeps its state
        /// because its SetCanClick returns early.
        /// </summary>
        public void SetMissionClick(bool isCanClick)
        {
            for (int i = 0; i < _missionList.Count; i++)
            {
                _missionList[i].SetCanClick(isCanClick);
            }
        }

        /// <summary>
        /// Compares against every slot in _missionList, including hidden ones, not just the first
        /// num.
        /// </summary>
        public bool CheckContainMission(string toolName)
        {
            var isContain = false;
            for (int i = 0; i < _missionList.Count; i++)
            {
                if (_missionList[i].ToolName == toolName)
                {
                    isContain = true;
                    break;
                }
            }

            return isContain;
        }

        public void SetMissionFinish(int num, bool isShowEffect = false)
        {
            _finish[num] = true;
            _missionList[num].Finish(isShowEffect);
            _missionList[num].SetCanClick(false);
        }

        /// <summary>
        /// Walks only the active slots and finishes, with the effect, each unfinished one whose
        /// name matches, so two slots with the same tool both finish from one call.
        /// </summary>
        public void SetMissionFinish(string toolName)
        {
            for (int i = 0; i < _finish.Length; i++)
            {
                if (_missionList[i].IsFinish(toolName) && !_finish[i])
                {
                    SetMissionFinish(i, true);
                }
            }
        }

        /// <summary>
        /// Every flag must be set; with an empty array (num 0) the result is true.
        /// </summary>
        public bool CheckFinishAllMission()
        {
            var isFinish = true;
            for (int i = 0; i < _finish.Length; i++)
            {
                if (!_finish[i])
                {
                    isFinish = false;
                }
            }

            return isFinish;
        }

        public (string, Vector3) GetOneMission()
        {
            // Refreshes the placement first so the world position returned for slot 0 matches the
            // focus now, not the one from the last frame.
            Update();
            return (_missionList[0].ToolName, _missionList[0].transform.position);
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // Unhooks the per-frame follow so Update no longer runs for this disposed widget.
            gameObject.UnHandleUpdateEvent(Update);
        }
    }
}
