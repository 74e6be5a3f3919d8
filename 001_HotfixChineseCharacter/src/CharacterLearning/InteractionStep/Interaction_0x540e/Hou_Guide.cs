/*
 * Drives the hint hand for the catch game. Init arms one coroutine that points at the first
 * pickable monkey and replays a voice prompt about every 10 s while isGuide stays true. While
 * canGuide is set, Update shows a hint over a random pickable monkey after each 7 s of idle time,
 * and ResetTime restarts that timer. OnInit must run first because it registers Update and creates
 * fristMonkeys, and OnDispose stops the coroutine and unregisters Update.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_Guide : BaseWidgetWithSObject
    {
        public bool isGuide;
        private bool _isRuning;
        public bool canGuide;
        public List<Hou_Monkey> fristMonkeys;
        private Hou_GameController _gameController;
        private Hou_MomkeyController _momkeyController;

        protected Hou_Guide(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void OnInit(Hou_GameController gameController, Hou_MomkeyController momkeyController)
        {
            _gameController = gameController;
            _momkeyController = momkeyController;
            gameObject.HandleUpdateEvent(Update);
            fristMonkeys = new List<Hou_Monkey>();
        }

        public void Init()
        {
            isGuide = true;
            _isRuning = true;
        }

        private ILRSCoroutine.CoroutineID _showGuideID;

        private void Update()
        {
            if (isGuide && _isRuning)
            {
                // _isRuning is cleared at once, so each Init starts only one ShowGuide.
                _isRuning = false;
                _showGuideID = ChineseCharacterUtility.StartCor(RefSObject, ShowGuide());
            }

            if (canGuide)
            {
                _time += Time.deltaTime;
                // After 7 s without a reset, monkeys are drawn at random until one has isPick set.
                // The hint is placed 0.1 left of that monkey and 0.5 above it.
                if (_time >= 7f)
                {
                    _time = 0;
                    var point = Utils_0x540e.GetRandom(_gameController.momkeyController.creatMonkeys);
                    while (!point.isPick)
                    {
                        point = Utils_0x540e.GetRandom(_gameController.momkeyController.creatMonkeys);
                    }

                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", new Vector3(
                        point.transform.position.x - 0.1f, point.transform.position.y + 0.5f,
                        point.transform.position.z));
                    Audio.Voice.Play("z_0x540e.seg/audio/voice/vxzhou004.ogg");
                }
            }
        }


        private bool _isInit;
        private float _time;

        public void ResetTime()
        {
            _time = 0;
        }

        private IEnumerator ShowGuide()
        {
            // The monkey is recorded only on the first run, so later runs point at the same
            // monkey.
            if (!_isInit)
            {
                _isInit = true;
                for (var i = 0; i < _momkeyController.creatMonkeys.Count; i++)
                {
                    // Only the first pickable monkey in creation order is taken.
                    if (_momkeyController.creatMonkeys[i].isPick)
                    {
                        fristMonkeys.Add(_momkeyController.creatMonkeys[i]);
                        break;
                    }
                }
            }

            if (fristMonkeys.Count <= 0)
            {
                _showGuideID = null;
                yield break;
            }
            var tf = fristMonkeys[0].transform;
            yield return Coro.Wait(0.1f);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", new Vector3(
                tf.position.x - 0.1f, tf.position.y + 0.5f, tf.position.z));
            yield return null;
            var time = 0f;
            while (isGuide)
            {
                // time counts one-second waits, so the prompt replays about every 10 s until
                // isGuide turns false.
                time++;
                if (time >= 10f)
                {
                    time = 0;
                    Audio.Voice.Play("z_0x540e.seg/audio/voice/vxzhou004.ogg");
                }

                yield return Coro.Wait(1f);
            }

            _showGuideID = null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }

            if (_showGuideID != null)
            {
                ChineseCharacterUtility.RemoveCor(_showGuideID);
                _showGuideID = null;
            }
            gameObject.UnHandleUpdateEvent(Update);
        }
    }
}
