/*
 * Animates the silk belt of the sewing game. Strands scroll along and are recycled one behind
 * another, and knots are attached to the rearmost strand on a schedule timed against a looping
 * music track. A knot passing knotXLimit is sent back and reported through the callback given to
 * Init. Init must run before StartOutSilk, since ShowKnot reads the delay list that Init builds.
 * isPause, set from outside, freezes the scrolling and the knot clock together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    public class OutSilkControl : BaseWidgetWithSObject
    {
        public bool isShowSilk;
        public bool isPause;
        public float delay;
        public List<float> knotShowDelayList;
        private float _bgmLeangth;

        private int _currentDelayIndex = 0;
        private int _currentKnotIndex = 0;
        private int _lastSilkIndex = 0;

        private Action _onKnotOut;

        public Transform OriKnotParent { get; private set; }
        public Transform Ball { get; private set; }
        public Transform BallTrans { get; private set; }
        public Transform BallPoint { get; private set; }

        public List<Transform> knotList = new List<Transform>();
        public float knotXLimit = 2.21f;

        public List<Transform> silkList = new List<Transform>();
        public float speed = 1.45f;
        public float silkXLimit = 3.62f;
        public float silkDis = 2.687043f;

        private CoroutineID _timeHandle;

        protected OutSilkControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Knots and strands are collected in child order and start hidden; StartOutSilk shows
            // them all.
            Transform t = transform.Find("绳结");
            int n = t.childCount;
            for (int i = 0; i < n; i++)
            {
                knotList.Add(t.GetChild(i));
                t.GetChild(i).gameObject.SetActive(false);
            }

            t = transform.Find("线");
            n = t.childCount;
            for (int i = 0; i < n; i++)
            {
                silkList.Add(t.GetChild(i));
                t.GetChild(i).gameObject.SetActive(false);
            }

            gameObject.HandleUpdateEvent(Update);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriKnotParent = FindObject("绳结", transform).transform;
            Ball = FindObject("毛线球", transform).transform;
            BallTrans = FindObject("毛线球/新汉字-新字教学-第5课场景-汉字门巾衣-毛线团02", transform).transform;
            BallPoint = FindObject("毛线球互动位置", transform.parent).transform;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Resumes the music and asks for the default track, covering a step that ends while
            // the silk music is playing or paused.
            Bgm.UnPause();
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            gameObject?.UnHandleUpdateEvent(Update);
        }

        public void Init(Action onKnotOut)
        {
            knotShowDelayList = new List<float>() { 2.3f, 3.69f, 5.07f, 6.92f, 7.84f, 8.76f, 9.69f, 10.61f, 12.46f, 13.38f, 14.30f, 15.23f, 17.07f, 18.46f, 20.30f, 22.15f, 24.00f, 25.38f, 26.30f, 27.23f, 28.15f, 30.00f, 30.92f, 31.85f, 32.76f, 34.61f };
            _onKnotOut = onKnotOut;
            // Each time is moved earlier by 2 + delay seconds, and any that become negative are
            // dropped; walking backwards keeps RemoveAt from skipping entries. With delay 0, 2.3
            // becomes 0.3 and 34.61 becomes 32.61; with delay 1, 2.3 becomes -0.7 and is removed.
            for (int i = knotShowDelayList.Count - 1; i >= 0; i--)
            {
                knotShowDelayList[i] -= (2 + delay);
                if (knotShowDelayList[i] < 0)
                {
                    knotShowDelayList.RemoveAt(i);
                }
            }
        }



        public void ShowBall()
        {
            Ball.DOMove(BallPoint.position, 0.5f).SetLink(gameObject);
            BallTrans.DOScale(1, 0.5f).SetLink(gameObject);
            Ball.DOBlendableLocalRotateBy(Vector3.forward * 360, 0.5f, RotateMode.FastBeyond360).SetLink(gameObject);
        }

        public void StartOutSilk()
        {
            for (int j = 0; j < knotList.Count; j++)
            {
                knotList[j].gameObject.SetActive(true);
            }
            for (int i = 0; i < silkList.Count; i++)
            {
                silkList[i].gameObject.SetActive(true);
            }
            isShowSilk = true;
            // The music loops, and its clip length is kept so that ShowKnot can line the knot
            // schedule up with each loop.
            _bgmLeangth = Bgm.Play("z_0x4e1d.seg/audio/sound/bgmxz011.ogg", true).Length;
            _timeHandle = RefSObject.StartCor(ShowKnot());

            // SetLoops(-1) spins the ball without end, one turn every 2 s, until StopOutSilk kills
            // its tweens.
            Ball.transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 2, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
        }

        IEnumerator ShowKnot()
        {
            float usedTime = 0;
            while (true)
            {
                // usedTime grows only while not paused, so a guide pause delays the next knot by
                // exactly as long as it lasts.
                while (usedTime < knotShowDelayList[_currentDelayIndex])
                {
                    if (!isPause)
                        usedTime += Time.deltaTime;
                    yield return null;
                }
                // Knots are reused round-robin. Each chosen knot is parented to the strand with
                // the smallest world x, so that strand carries it along.
                knotList[_currentKnotIndex].SetParent(GetStartSilk());
                _currentDelayIndex++;
                if (_currentDelayIndex >= knotShowDelayList.Count)
                {
                    _currentDelayIndex = 0;
                    // After the last scheduled knot, waits out the rest of the music length and
                    // restarts the clock at 0, so the next round of knots lines up with the next
                    // loop of the track.
                    yield return Coro.Wait(_bgmLeangth - usedTime);
                    XPI.Log.Info("播放完一遍了!!!");
                    usedTime = 0;
                }
                _currentKnotIndex++;
                if (_currentKnotIndex >= knotList.Count)
                {
                    _currentKnotIndex = 0;
                }
            }
        }

        void Update()
        {
            if (isPause) return;

            if (isShowSilk)
            {
                for (int i = 0; i < silkList.Count; i++)
                {
                    // Every strand moves along its own negative x axis at speed units per second,
                    // while the limit checks below use world x.
                    silkList[i].Translate(Vector3.right * -speed * Time.deltaTime);
                }
                // Only the strand at _lastSilkIndex is tested, so at most one strand wraps per
                // frame. Once it reaches silkXLimit, it is placed silkDis behind the strand before
                // it in list order (the last strand, for index 0), and the index moves on, turning
                // the list into an endless belt.
                if (silkList[_lastSilkIndex].position.x >= silkXLimit)
                {
                    silkList[_lastSilkIndex].position = silkList[_lastSilkIndex == 0 ? silkList.Count - 1 : _lastSilkIndex - 1].position - Vector3.right * silkDis;
                    _lastSilkIndex++;
                    if (_lastSilkIndex >= silkList.Count)
                    {
                        _lastSilkIndex = 0;
                    }
                }
                Transform t;
                for (int i = 0; i < knotList.Count; i++)
                {
                    // A knot reaching knotXLimit goes back under OriKnotParent at its local origin
                    // and the callback fires; the return limits this to one knot per frame.
                    if (knotList[i].position.x >= knotXLimit)
                    {
                        t = knotList[i];
                        t.SetParent(OriKnotParent);
                        t.localPosition = Vector3.zero;
                        _onKnotOut();
                        return;
                    }
                }
            }
        }

        Transform GetStartSilk()
        {
            // Starts at positive infinity so that the first strand always wins the first
            // comparison; returns null only when silkList is empty.
            Transform target = null;
            float value = float.PositiveInfinity;
            for (int i = 0; i < silkList.Count; i++)
            {
                if (silkList[i].position.x < value)
                {
                    target = silkList[i];
                    value = silkList[i].position.x;
                }
            }
            return target;
        }

        public void StopOutSilk()
        {
            isShowSilk = false;

            Bgm.UnPause();
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            // Ends the knot schedule; DOKill also stops the endless spin started in StartOutSilk.
            ChineseCharacterUtility.RemoveCor(_timeHandle);
            Ball.transform.DOKill();
        }

        public void HideAllSilk()
        {
            for (int j = 0; j < knotList.Count; j++)
            {
                knotList[j].gameObject.SetActive(false);
            }
            for (int i = 0; i < silkList.Count; i++)
            {
                silkList[i].gameObject.SetActive(false);
            }
        }

        public void HideAllKnot()
        {
            for (int j = 0; j < knotList.Count; j++)
            {
                // Knots shrink to scale 0 over 0.3 s but stay active, unlike HideAllSilk, which
                // deactivates them.
                knotList[j].transform.DOScale(0, 0.3f).SetLink(knotList[j].gameObject);
            }
        }

    }
}
