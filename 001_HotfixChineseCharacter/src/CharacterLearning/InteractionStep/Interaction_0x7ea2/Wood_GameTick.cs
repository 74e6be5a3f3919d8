/*
 * Drives a minigame that fills a juice cup as spawned pieces call back. After a voice line it
 * spawns one guided piece. A looping DOTween sequence then spawns batches of wood, sometimes with
 * a bomb, at four spawn points, and batch size and interval change as the count reaches stageNum.
 * Every controller gets CheckGameFinish as its callback; each call raises the juice shader level
 * and counts toward overPullCount. Reaching that count stops spawning and runs a finale of paired
 * launches, then an effect and a voice line, then GameFinish. OnInit must run before Init, and
 * controllers share _woodList through the public index methods.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.Audio;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class Wood_GameTick:GameTickBase
    {
        public Transform Grass { get; private set; }
        public Transform Juice { get;private set; }
        public MeshRenderer MeshRenderer { get; private set; }
        public GameObject GlassEffect { get; private set; }
        public GameObject Bomb { get; private set; }
        /// <summary>
        /// Three left and three right launch points, used only by the finale and indexed together
        /// by _revelryNum.
        /// </summary>
        public Transform[] LeftTrans { get; private set; }
        public Transform[] RightTrans { get; private set; }
        /// <summary>
        /// Two templates: index 0 is 木头种类0 and index 1 is 木头种类2; the guided first piece always uses
        /// index 1.
        /// </summary>
        public GameObject[] Wood { get; private set; }
        /// <summary>
        /// Four spawn parents for normal play; batch indexes are drawn from 0 up to this length.
        /// </summary>
        public Transform[] WoodParent { get; private set; }
        public GameObject FingerObj { get; private set; }
        /// <summary>
        /// Computed only by SetScreenOut; it stays 0 if that is never called, and it is passed to
        /// every controller's Init.
        /// </summary>
        public float ForceOffsetVal { get; private set; }
        /// <summary>
        /// Count at which the juice level and wobble reach their maximum; a pullCount beyond it is
        /// clamped.
        /// </summary>
        public int targetPullCount = 20;
        /// <summary>
        /// Number of CheckGameFinish calls that ends normal play and starts the finale.
        /// </summary>
        public int overPullCount = 10;
        public float firstGuianceTime = 1f;
        /// <summary>
        /// True until the delayed guidance callback for the first piece runs; while it is true,
        /// every spawned piece uses Wood[1].
        /// </summary>
        private bool _isNeedGuidance = true;
        /// <summary>
        /// Cycles 0, 1, 2 over LeftTrans and RightTrans during the finale.
        /// </summary>
        private int _revelryNum;
        private Material _waterMat;

        /// <summary>
        /// Counts every CheckGameFinish call, finale included, and drives the juice level;
        /// _cutWoodNum rises on the same calls and drives stages and the end.
        /// </summary>
        public int pullCount;
        /// <summary>
        /// Cut totals at which CheckStage advances, parallel to _datas; reaching the last value (7)
        /// only moves past the final stage.
        /// </summary>
        public int[] stageNum;
        /// <summary>
        /// Index into _datas and stageNum; it equals _datas.Length once all stages are passed.
        /// </summary>
        int _currentStage;

        Data[] _datas;

        Data _data;

        /// <summary>
        /// Delay between reaching overPullCount and the start of the finale; 0 unless assigned
        /// elsewhere.
        /// </summary>
        public float tempWaitAnimTime;

        public FingerController_017 fingerCtrl;
        /// <summary>
        /// Every spawned controller is added here, and entries are removed only through
        /// RemoveWoodByIndex; the list is created in Init's delayed callback, so it is null until
        /// then.
        /// </summary>
        private List<WoodController_017> _woodList;
        private int _cutWoodNum;
        /// <summary>
        /// The looping spawn sequence; it is replaced on each stage change and killed when normal
        /// play ends.
        /// </summary>
        private Tween _instanceTween;

        private bool _isOver;
        private bool _isTv;
        private Camera _mainCam;
        private AudioHintManagerWidget _audioHintManage;
        private string _character;

        protected Wood_GameTick(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// randomPercent holds ascending thresholds compared against a roll of 0 to 9; the batch
        /// size is the index of the first threshold above the roll, plus one. intervalTime is the
        /// seconds between choosing a batch and spawning it, which is also the loop period.
        /// </summary>
        public struct Data
        {
            public List<int> randomPercent;
            public float intervalTime;
        }

        /// <summary>
        /// Must run before Init: it builds _datas, which Init's delayed callback reads, and it
        /// attaches the finger controller to FingerObj, which InitFinder must already have found.
        /// </summary>
        public void OnInit(Camera mainCam, string character, AudioHintManagerWidget audioHintManage)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _mainCam = mainCam;
            _audioHintManage = audioHintManage;
            _character = character;
            InitDatas();
            fingerCtrl = this.AddWidget<FingerController_017>(FingerObj.transform);
            fingerCtrl.FindOutside(transform.parent);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            Juice = BaseView.FindObject("果汁", transform).transform;
            MeshRenderer = BaseView.FindObject("果汁/新汉字-新字教学-第11课场景-汉字红-果汁", transform).GetComponent<MeshRenderer>();
            GlassEffect = BaseView.FindObject("果汁/杯子展示特效", transform);
            Bomb = BaseView.FindObject("炸弹", transform);
            LeftTrans = new Transform[]
            {
                BaseView.FindObject("发射位置s/发射位置 (4)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (5)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (6)",transform).transform,
            };

            RightTrans = new Transform[]
            {
                BaseView.FindObject("发射位置s/发射位置 (7)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (8)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (9)",transform).transform,
            };
            Wood = new GameObject[]
            {
                BaseView.FindObject("木头种类0",transform),
                BaseView.FindObject("木头种类2",transform),
            };

            WoodParent = new Transform[]
            {
                BaseView.FindObject("发射位置s/发射位置",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (1)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (2)",transform).transform,
                BaseView.FindObject("发射位置s/发射位置 (3)",transform).transform,
            };
            
            FingerObj = BaseView.FindObject("手指碰撞体", transform);

        }

        public void FindOutside(Transform outParent)
        {
            Grass = BaseView.FindObject("PageItems/新汉字-新字教学-第11课场景-汉字红-果汁杯", outParent).transform;
        }

        /// <summary>
        /// Moves the templates and the bomb just below the bottom edge of the prop camera's view,
        /// then sets ForceOffsetVal from how far the screen's vertical middle lies above them.
        /// </summary>
        public void SetScreenOut()
        {
            Camera cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera;
            GameObject rightTrans = BaseView.FindObject("木头种类0", transform);
            GameObject leftTrans = BaseView.FindObject("木头种类1", transform);
            GameObject bombTrans = BaseView.FindObject("木头种类2", transform);

            GameObject downLineObj = BaseView.FindObject("DownLine", transform);

            float downLineHigh = downLineObj.GetComponent<BoxCollider>().size.y;
            float rightTransHigh = leftTrans.GetComponent<BoxCollider>().size.y;
            // Screen point (0,0) at the templates' distance from the camera gives the world
            // position of the view's bottom-left corner at that depth; only its y is used.
            Vector3 pos = cam.ScreenToWorldPoint(new Vector3(0, 0, Vector3.Distance(leftTrans.transform.position, cam.transform.position)));

            // Subtracting the 木头种类1 BoxCollider height puts that template one collider height
            // below the screen edge; the other templates and Bomb copy its position.
            leftTrans.transform.position = new Vector3(leftTrans.transform.position.x, pos.y - rightTransHigh, leftTrans.transform.position.z);
            rightTrans.transform.position = leftTrans.transform.position;
            bombTrans.transform.position = leftTrans.transform.position;
            Bomb.transform.position = leftTrans.transform.position;
            // DownLine goes a further collider height plus its own height lower.
            downLineObj.transform.position = new Vector3(downLineObj.transform.position.x, pos.y - rightTransHigh * 2f - downLineHigh,downLineObj.transform.position.z);

            Camera cam2 = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").PropCamera;
            // World point at the screen's left edge and half height, at this object's distance
            // from the camera.
            Vector3 pos2 = cam2.ScreenToWorldPoint(new Vector3(0, Screen.height / 2, Vector3.Distance(cam2.transform.position, transform.position)));
            // Example: if that point is at y 9.7 and the spawn y is 1, Floor(9.7 − 1 − 5) gives 3;
            // results are clamped to 0..3.
            ForceOffsetVal = Mathf.Max(0, Mathf.Min(3, Mathf.Floor(pos2.y - leftTrans.transform.position.y - 5)));

        }

        /// <summary>
        /// Play starts only after the opening voice clip's length plus 0.8 s. The callback picks
        /// the stage 0 data, creates _woodList, spawns the first piece and then calls the base
        /// Init.
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            // Renderer.materials returns this renderer's own material instances, so the level
            // tweens below affect only this cup.
            _waterMat = MeshRenderer.materials[0];
            ChineseCharacterUtility.Invoke(RefSObject, Voice.Play("z_0x7ea2.seg/audio/voice/vxzhong004.ogg").Length + 0.8f, () =>
            {
                _data = _datas[0];
                _woodList = new List<WoodController_017>();
                GameBegin();
                base.Init(finishCallBack);
            });
            // Assigned right after scheduling the delayed start; it is read only from CheckStage.
            stageNum = new int[] { 1, 3, 7 };
        }

        /// <summary>
        /// Shows a tap guide on TV, and elsewhere a drag guide from 1 unit left of the piece to 0.4
        /// units right of it. It then starts the finger controller and repeats the hint voice.
        /// </summary>
        void Guidance(WoodController_017 woodTrans)
        {
            woodTrans.ContinuePauseMove(false);
            if (_isTv)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", woodTrans.transform.position);
            }
            else
            {
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", woodTrans.transform.position + new Vector3(-1f,0f), woodTrans.transform.position + new Vector3(0.4f,0,0));
            }

            fingerCtrl.Init(null, _character, _mainCam, this);

            Voice.Play("z_0x7ea2.seg/audio/voice/vxzhong002.ogg");
            _audioHintManage.StartHint("z_0x7ea2.seg/audio/voice/vxzhong002.ogg");
        }

        /// <summary>
        /// Runs on every callback below overPullCount: hides the guide, restarts the audio hint
        /// with a null clip and resumes the spawn sequence.
        /// </summary>
        void StopGuidance()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManage.StopHint();
            _audioHintManage.StartHint(null);
            _instanceTween.PlayForward();
        }

        /// <summary>
        /// Callback given to every controller; both counters rise at once, while the juice update
        /// waits 0.7 s.
        /// </summary>
        void CheckGameFinish()
        {
            _cutWoodNum++;
            pullCount++;
            ChineseCharacterUtility.Invoke(RefSObject, 0.7f,() =>
            {
                GrassEffectByScript();  
                // DOKill stops earlier level tweens on the material before the new 0.1 s tweens
                // start.
                _waterMat.DOKill();
                // Example: with pullCount 5 and targetPullCount 20, high is 1.5·5/20 = 0.375 and
                // amplitude is 0.016; from 20 on they stay at 1.5 and 0.064.
                float high = Mathf.Clamp(1.5f * pullCount / targetPullCount, 0, 1.5f);
                float amputitude = Mathf.Clamp(0.064f * pullCount / targetPullCount, 0, 0.064f);
                _waterMat.DOFloat(amputitude,"_amplitude", 0.1f).SetEase(Ease.Linear);
                _waterMat.DOFloat(high, "_high", 0.1f);
            });
            if (_cutWoodNum < overPullCount) 
            {
                StopGuidance();
            }
            // Checked after the counters rise, so a threshold of 1 is met on the first callback.
            CheckStage();
            // _isOver makes this branch run once; later finale pieces also call back here, but
            // they only update the juice.
            if (_cutWoodNum >= overPullCount && !_isOver) 
            {
                _audioHintManage.StopHint();
                _isOver = true;
                _instanceTween.Kill();
                // After tempWaitAnimTime the finale starts. Its 20 launches at 0.3 s take 6 s, so
                // they end before the 8.5 s mark, where the sound, effect and final voice start.
                // GameFinish then waits for that voice's length.
                ChineseCharacterUtility.Invoke(RefSObject, tempWaitAnimTime, () =>
                {
                    BeginRevelryTimeBegin();
                    ChineseCharacterUtility.Invoke(RefSObject, 8.5f, () =>
                    {
                        Sound.Play("z_0x7ea2.seg/audio/sound/sfxcgxzhong16401.ogg");
                        App.Main.EffectManager.ShowHolders(GlassEffect.name, GlassEffect);
                        // Wobble eases to 0 over 3 s.
                        _waterMat.DOFloat(0f,"_amplitude", 3f).SetEase(Ease.Linear);
                        fingerCtrl.Dis();
                        ChineseCharacterUtility.Invoke(RefSObject, Voice.Play("z_0x7ea2.seg/audio/voice/vxzhong001.ogg").Length, () =>
                        {
                            // Juice is reparented to Grass before GameFinish.
                            Juice.SetParent(Grass);
                            GameFinish();
                        });
                            
                    });
                });
                
            }
        }

        /// <summary>
        /// Advances the stage when _cutWoodNum equals the current threshold. With stageNum {1,3,7},
        /// a count of 1 switches to _datas[1], 3 switches to _datas[2], and 7 sets _currentStage to
        /// 3, after which every check returns at once. So _datas[0] never drives the spawn loop;
        /// stage 0 is the single opening piece.
        /// </summary>
        void CheckStage()
        {
            if (_currentStage == _datas.Length) 
            {
                return;
            }
            
            if (_cutWoodNum == stageNum[_currentStage]) 
            {
                _currentStage++;
                
                if (_currentStage == _datas.Length)
                    return;

                _data = _datas[_currentStage];

                UpdateSequence();
            }
        }


        /// <summary>
        /// Replaces the looping spawn sequence with one built from the current _data; it loops
        /// until killed.
        /// </summary>
        void UpdateSequence()
        {
            if (_instanceTween != null)
            {
                _instanceTween.Kill();
            }

            List<int> randomList = new List<int>();

            // SetLink ties the sequence's lifetime to this game object.
            Sequence s = DOTween.Sequence().SetLink(gameObject);
            // Batch size from the roll: for {3,8,10}, rolls 0–2 give 1, 3–7 give 2 and 8–9 give 3.
            // For {0,3,7,10} the 0 threshold never matches, so rolls 0–2 give 2, 3–6 give 3 and
            // 7–9 give 4.
            s.AppendCallback(() =>
            {
                int randomVal = UnityEngine.Random.Range(0, 10);
                int counts = 0;
                for (int i = 0; i < _data.randomPercent.Count; i++)
                {
                    if (randomVal - _data.randomPercent[i] < 0)
                    {
                        counts = i + 1;
                        break;
                    }
                }

                HashSet<int> hashInt = new HashSet<int>();

                // Draws until the set holds counts distinct spawn indexes; with these tables
                // counts is at most 4, which equals WoodParent.Length, so the loop ends.
                while (hashInt.Count < counts)
                {
                    int val = UnityEngine.Random.Range(0, WoodParent.Length);
                    hashInt.Add(val);
                }

                randomList.Clear();
                // Assigns a new list to the captured variable, so the spawn callback, which reads
                // the same closure variable, sees this batch.
                randomList = new List<int>(hashInt);
            }).AppendInterval(_data.intervalTime).AppendCallback(() =>
            {
                // Bombs are allowed on non-TV devices only.
                InstanceWood(randomList, !ChineseCharacterUtility.IsTV());
            }).SetLoops(-1);

            _instanceTween = s;
            _tweenList.Add(_instanceTween);

        }

        /// <summary>
        /// The opening piece always spawns at WoodParent[1] with no bomb; since _isNeedGuidance is
        /// still true, it uses Wood[1] and triggers Guidance.
        /// </summary>
        void GameBegin()
        {
            List<int> randomList = new List<int>();

            randomList.Add(1);
            InstanceWood(randomList, false);
        }

        /// <summary>
        /// Finale: every 0.3 s, 20 times, launches the same random template from the current left
        /// and right points with gravity on. That makes 40 pieces, each reporting to
        /// CheckGameFinish.
        /// </summary>
        void BeginRevelryTimeBegin()
        {
            Sequence s = DOTween.Sequence().SetLink(gameObject);
            s.AppendInterval(0.3f).AppendCallback(() =>
            {
                int woodIndex = UnityEngine.Random.Range(0, Wood.Length);
                 
                GameObject wood1 = GameObject.Instantiate(Wood[woodIndex], LeftTrans[_revelryNum]);
                WoodController_017 woodCtrl1 = this.AddWidget<WoodController_017>(wood1.transform);
                woodCtrl1.Init(ForceOffsetVal, CheckGameFinish, this);
                woodCtrl1.FindOutside(transform);
                Rigidbody r = wood1.transform.GetComponent<Rigidbody>();
                r.useGravity = true;
                // Integer Random.Range excludes its maximum, so the sideways impulse here is 4 and
                // the x torque is 1; the upward part comes from the controller's upSpeed range.
                r.AddForce(new Vector3(UnityEngine.Random.Range(4,5), UnityEngine.Random.Range(woodCtrl1.upSpeed.x, woodCtrl1.upSpeed.y), 0), ForceMode.Impulse);
                r.AddTorque(new Vector3(UnityEngine.Random.Range(1,2), 0, UnityEngine.Random.Range(0.5f, 2)),ForceMode.Impulse);

                _woodList.Add(woodCtrl1);

                
                GameObject wood2 = GameObject.Instantiate(Wood[woodIndex], RightTrans[_revelryNum]);
                WoodController_017 woodCtrl2 = this.AddWidget<WoodController_017>(wood2.transform);
                woodCtrl2.Init(ForceOffsetVal, CheckGameFinish, this);
                woodCtrl2.FindOutside(transform);
                Rigidbody r2 = wood2.transform.GetComponent<Rigidbody>();
                r2.useGravity = true;
                r2.AddForce(new Vector3(UnityEngine.Random.Range(-4,-5), UnityEngine.Random.Range(woodCtrl2.upSpeed.x, woodCtrl2.upSpeed.y),0), ForceMode.Impulse);
                r2.AddTorque(new Vector3(UnityEngine.Random.Range(1,2),0, UnityEngine.Random.Range(0.5f, 2)),ForceMode.Impulse);
                _woodList.Add(woodCtrl2);

                // Wraps over the three launch pairs: 0, 1, 2, 0, and so on.
                _revelryNum = (_revelryNum + 1) % LeftTrans.Length;
            }).SetLoops(20);

            _tweenList.Add(s);
        }

        /// <summary>
        /// Spawns one piece per entry in randomList at WoodParent[entry]; a bomb replaces one
        /// random entry only when bombs are allowed and the batch has 3 or more entries.
        /// </summary>
        void InstanceWood(List<int> randomList,bool isNeedBomb) 
        {
            int bombIndex = -1;
            if (isNeedBomb && randomList.Count > 2) 
            {
                bombIndex = UnityEngine.Random.Range(0, randomList.Count);
            }
            for (int i = 0; i < randomList.Count; i++) 
            {
                int woodIndex = UnityEngine.Random.Range(0, Wood.Length);
                if (_isNeedGuidance)
                {
                    woodIndex = 1;
                }
                    
                    WoodController_017 woodCtrl = null;
                if (i == bombIndex)
                {
                    GameObject bomb = GameObject.Instantiate(Bomb, WoodParent[randomList[i]]);
                    woodCtrl = this.AddWidget<BombController_045>(bomb.transform);
                    woodCtrl.FindOutside(transform);
                }
                else 
                {
                    Transform wood = GameObject.Instantiate(Wood[woodIndex], WoodParent[randomList[i]]).transform;
                    woodCtrl = this.AddWidget<WoodController_017>(wood);
                    woodCtrl.FindOutside(transform);
                    if (_isNeedGuidance)
                    {
                        // A zero-length tween snaps the guided piece to world x 0 at once.
                        wood.DOMoveX(0, 0).SetLink(wood.gameObject);
                        // Captures this iteration's woodCtrl, declared inside the loop, so the
                        // piece passed to Guidance is the guided one.
                        ChineseCharacterUtility.Invoke(RefSObject, firstGuianceTime, () =>
                        {
                            _isNeedGuidance = false;
                            Guidance(woodCtrl);
                        });
                    }
                    
                }

                // Listed before Init and MoveToScreenCenter run, so it is already in _woodList
                // during those calls.
                _woodList.Add(woodCtrl);
                woodCtrl.Init(ForceOffsetVal, CheckGameFinish, this);
                woodCtrl.MoveToScreenCenter();
            }
        }

        /// <summary>
        /// Squashes the cup and the juice to 0.9 of their Y scale and back over 0.2 s.
        /// </summary>
        void GrassEffectByScript()
        {
            Sequence s = DOTween.Sequence().SetLink(Grass.gameObject);
            s.Append(Grass.DOScaleY(0.9f,0.1f)).Append(Grass.DOScaleY(1,0.1f));
            Sequence s2 = DOTween.Sequence().SetLink(Juice.gameObject);
            s2.Append(Juice.DOScaleY(0.9f,0.1f)).Append(Juice.DOScaleY(1,0.1f));
            _tweenList.Add(s);
        }

        /// <summary>
        /// Three stages indexed by _currentStage; thresholds ascend and end at 10 so every roll 0–9
        /// matches one, otherwise counts would stay 0 and nothing would spawn.
        /// </summary>
        private void InitDatas() 
        {
            _datas = new Data[3]
            {
                new Data()
                {
                    intervalTime = 2f,
                    randomPercent = new List<int>() {10}
                }
                ,

                new Data()
                {
                    intervalTime = 1.8f,
                    randomPercent = new List<int>() {3,8,10}
                },
                 new Data()
                {
                    intervalTime = 1.5f,
                    randomPercent = new List<int>() {0,3,7,10}
                },
            };
        }

        /// <summary>
        /// Linear search by transform identity; returns -1 when the transform is not listed, and
        /// GetWoodByIndex and RemoveWoodByIndex throw on -1.
        /// </summary>
        public int GetWoodInListIndex(Transform trans)
        {
            for (int i = 0,count = _woodList.Count; i < count; i++)
            {
                if (_woodList[i].transform == trans)
                {
                    return i;
                }
            }
            return -1;
            
        }

        /// <summary>
        /// False before Init's delayed callback creates the list, and false when the list is empty.
        /// </summary>
        public bool CheckWoodCount()
        {
            return _woodList != null && _woodList.Count > 0;
        }

        public WoodController_017 GetWoodByIndex(int index)
        {
            return _woodList[index];
        }

        public void RemoveWoodByIndex(int index)
        {
             _woodList.RemoveAt(index);
        }

    }
}
