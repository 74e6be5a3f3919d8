/*
 * Runs a duck-shooting mini game. InitGame loads the two duck textures and the character effect,
 * wraps each duck transform and gives every duck a patrol target. ShowNPCAction plays the demon
 * intro that turns the ducks white. StartGame builds the cannon and then opens input, and it must
 * follow InitGame because it reads the effect name set there. During play, OnDown (or AutoFlyTV on
 * TV) aims the cannon, RemoveWhiteDuck shrinks the white list and raises the swim speed, and
 * JudgeIsGameOver fires finishAction; _isGamePlaying and isShotting gate all input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using TMPro;
using UnityEngine;
using static XPI.Res;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public partial class YellowGameControl : BaseWidgetWithSObject
    {
        public Action finishAction;
        public bool isShotting;
        bool _isShotQuad;
        bool _isGamePlaying = false;
        public Texture[] duckTexs;
        public Transform[] standPosTFs;
        /// <summary>
        /// Assigned the caller's allPos list itself in InitGame, not a copy, so changes to it are
        /// seen by the caller too.
        /// </summary>
        public List<Transform> curUnStandDuckPos;//还没有站好的鸭子位置
        List<Transform> _allSwimPosList;
        public List<Transform> curUnUseSPosList;//当前没有游戏用的位置
        List<YellowDuckItem> _duckItems = new List<YellowDuckItem>();
        /// <summary>
        /// Starts as every duck and shrinks through RemoveWhiteDuck; Opening reorders it left to
        /// right, which makes index 0 the target for GuideTip and AutoFlyTV.
        /// </summary>
        List<YellowDuckItem> _whiteDuckItems = new List<YellowDuckItem>();
        YellowShotMachine _yellowShotMachine;
        /// <summary>
        /// Swim speed per level, indexed by level, which RemoveWhiteDuck raises from 0 to 1 to 2 as
        /// white ducks are removed.
        /// </summary>
        public float[] levelSpeed = new[] { 1f, 0.9f, 0.8f };
        public int level = 0;
        public bool isChangeWhiteOver = false;
        public bool isGameOver = false;
        public bool isGuideOver = false;

        /// <summary>
        /// Counted up once per JudgeIsGameOver call and compared against the number of stand
        /// positions.
        /// </summary>
        int _collectNum;//已收集的次数
        /// <summary>
        /// Cleared by SetDuckTarget before patrol targets are handed out again.
        /// </summary>
        public List<YellowDuckItem> overPartrolDuck = new List<YellowDuckItem>();//已经没有下一个目标点的巡游鸭子
        public DemonChangeBlueSpiritControl demon;
        ITimeHandler _timeHandler;
        Camera _sceneCamera;
        GameObject _characterEffect;
        AudioHintManagerWidget _audioHintManager;
        bool _isTV, _isBindTVButton;

        protected YellowGameControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Steps are strictly ordered: the effect loads first, then a disposal check, then the
        /// textures into slots 0 and 1. If either texture fails to load, the method returns before
        /// any duck is wrapped, so the game never starts. Each duck i is paired with child i of
        /// AttackFlyEffectParent, so that parent needs at least as many children as there are
        /// ducks.
        /// </summary>
        public async void InitGame(Transform[] allDucks, List<Transform> allPos, string character)
        {
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            duckTexs = new Texture[2];
            await LoadCharacterEffect(character).SuppressCancellationThrow();
            if(IsDisposed) return;
            var duckTex = await AppCore.Res.LoadAsync<Texture>("z_0x9ec4.seg/texture/新汉字-新字教学-第11课角色-小鸭-白.jpg", Token);
            if (duckTex == null || duckTex.Result == null) return;
            duckTexs[0] = duckTex.Result;
            duckTex = await AppCore.Res.LoadAsync<Texture>("z_0x9ec4.seg/texture/新汉字-新字教学-第11课角色-小鸭-黄.jpg", Token);
            if (duckTex == null || duckTex.Result == null) return;
            duckTexs[1] = duckTex.Result;
            for (int i = 0; i < allDucks.Length; i++)
            {
                _duckItems.Add(AddWidget<YellowDuckItem>(allDucks[i]));
                _whiteDuckItems.Add(_duckItems[i]);
                _whiteDuckItems[i].InitDuck(this, AttackFlyEffectParent.GetChild(i));
            }

            // A fixed snapshot of the stand positions; its length is the collect target in
            // JudgeIsGameOver.
            standPosTFs = allPos.ToArray();
            curUnStandDuckPos = allPos;
            var swimPosList = GetChildrenTransforms(SwimPosParent);
            // The two lists are separate copies, so consuming entries from curUnUseSPosList leaves
            // the full patrol loop in _allSwimPosList intact.
            curUnUseSPosList = new List<Transform>(swimPosList);
            _allSwimPosList = new List<Transform>(swimPosList);
            gameObject.OnDown(OnDown);
            SetDuckTarget();
            
            _isTV = ChineseCharacterUtility.IsTV();
            if (_isTV)
            {
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            }
        }

        /// <summary>
        /// 获取子物体组件
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        public List<Transform> GetChildrenTransforms(Transform tf, bool isPositive = true)
        {
            // Returns null rather than an empty list when tf has no children.
            if (tf.childCount == 0) return null;
            List<Transform> list = new List<Transform>();
            if (isPositive)
            {
                for (int i = 0; i < tf.childCount; i++)
                {
                    list.Add(tf.GetChild(i));
                }
            }
            else
            {
                for (int i = tf.childCount - 1; i >= 0; i--)
                {
                    list.Add(tf.GetChild(i));
                }
            }

            return list;
        }

        public void ShowNPCAction(Action callback)
        {
            ChineseCharacterUtility.StartCor(RefSObject, Opening(callback));
        }

        /// <summary>
        /// Coroutine timeline: the camera moves, the demon enters, talks and attacks, and the ducks
        /// pause while the white-change effects fly out. Swimming then resumes, the attack effects
        /// are hidden, the demon leaves and the callback runs after the second voice line.
        /// </summary>
        IEnumerator Opening(Action callback)
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraTF, 0.5f);//镜头移至舞台
            yield return Coro.Wait(0.5f);
            //恶魔入画,依次变白
            demon = AddWidget<DemonChangeBlueSpiritControl>(DemonGameObject.transform);
            yield return Coro.Wait(demon.PlayPath(DemonInPathParent, false) + 0.3f);
            demon.PlayTalk();
            //播放配音
            yield return Coro.Wait(Audio.Voice.Play("z_0x9ec4.seg/audio/voice/vxzhuang005.ogg").Length);
            //待机一会
            demon.PlayIdle();
            yield return Coro.Wait(0.2f);
            //变鸭子白
            demon.PlayAttack();
            yield return Coro.Wait(0.43f);
            for (int i = 0; i < _whiteDuckItems.Count; i++)
            {
                _whiteDuckItems[i].PauseSwiming(true);
            }
            // Comparer returns true when a is right of b, so the sort orders ducks by ascending
            // world x, leftmost first.
            var arrays = BubbleSort(_whiteDuckItems.ToArray(), (a, b) =>
            {
                if (a.transform.position.x > b.transform.position.x)
                {
                    return true;
                }

                return false;
            });
            _whiteDuckItems.Clear();
            _whiteDuckItems.AddRange(arrays);
            float sTime = 0f;
            Vector3[] positions = new Vector3[3];
            //恶魔嘴飞向鸭子
            for (int i = 0; i < _whiteDuckItems.Count; i++)
            {
                positions[0] = demon.MousePos.position + new Vector3(0, 0, -0.5f);
                positions[2] = _whiteDuckItems[i].transform.position;
                // Bezier control point placed 35% of the way to the duck, pushed outward by 1
                // toward the duck's side of x = 0 plus a quarter of the duck's distance from x =
                // 2.7, and lifted 0.3. For a duck at x = 3, the x offset is 1 + 0.3 × 0.25 =
                // 1.075.
                positions[1] = positions[0] + (positions[2] - positions[0]) * 0.35f +
                               new Vector3(1f * ((positions[2].x > 0) ? 1 : (-1)) + (positions[2].x - 2.7f) * 0.25f,
                                   0.3f, 0);
                // Staggers the effect start for the first four ducks; any duck after index 3 keeps
                // the last value, 0.6.
                switch (i)
                {
                    case 0:
                        sTime = 0;
                        break;
                    case 1:
                        sTime = 0.2f;
                        break;
                    case 2:
                        sTime = 0.45f;
                        break;
                    case 3:
                        sTime = 0.6f;
                        break;
                }

                _whiteDuckItems[i].DuckChangeToWhite(positions, 0.4f, sTime);
            }

            yield return Coro.Wait(2f);
            demon.PlayLaLa();
            isChangeWhiteOver = true;
            for (int i = 0; i < _whiteDuckItems.Count; i++)
            {
                _whiteDuckItems[i].PauseSwiming(false);
            }

            for (int i = 0; i < AttackFlyEffectParent.childCount; i++)
            {
                AttackFlyEffectParent.GetChild(i).gameObject.SetActive(false);
            }
            //点变聚合
            Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16501.ogg");
            demon.PlayPath(DemonOutPathParent, true);
            yield return Coro.Wait(1.2f);
            //播放配音
            yield return Coro.Wait(Audio.Voice.Play("z_0x9ec4.seg/audio/voice/vxzhuang004.ogg").Length);
            callback?.Invoke();
        }

        /// <summary>
        /// 冒泡排序，可以自主设定排序时的比较方法
        /// 当比较类方法返回的值为true时，说明被比较的两个大小次序反了，要换位
        /// </summary>
        /// <typeparam name="YellowDuckItem"></typeparam>
        /// <param name="sortArray"></param>
        /// <param name="compareMethod"></param>
        /// <returns></returns>
        public YellowDuckItem[] BubbleSort<YellowDuckItem>(YellowDuckItem[] sortArray,
            Func<YellowDuckItem, YellowDuckItem, bool> compareMethod)
        {
            bool change = true;
            do
            {
                change = false;
                for (int i = 0; i < sortArray.Length - 1; i++)
                {
                    if (compareMethod(sortArray[i], sortArray[i + 1]))
                    {
                        //交换放置位置
                        YellowDuckItem temp = sortArray[i];
                        sortArray[i] = sortArray[i + 1];
                        sortArray[i + 1] = temp;
                        change = true;
                    }
                }
            } while (change);

            return sortArray;
        }

        public void StartGame()
        {
            _yellowShotMachine = AddWidget<YellowShotMachine>(ShotMachine.transform);
            // The cannon label shows the character string, since LoadCharacterEffect renamed the
            // effect node to it.
            ShotMachine.transform.Find("大炮model/新汉字-新字教学-第11课场景-汉字黄-大炮/复用显示字")
                .GetComponent<TextMeshPro>().text = _characterEffect.name;
            // Once the cannon finishes its intro, input opens after 0.4 s and the tip is scheduled
            // with the same 0.4 s delay.
            _yellowShotMachine.InitShow(this, _duckItems.ToArray(), () =>
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    isShotting = false;
                    _isGamePlaying = true;
                }, 0.4f);
                InvokeTip(0.4f);
            });
        }

        /// <summary>
        /// Renames the scene's effect node to the character before loading, so the name is set even
        /// if the prefab fails. On success, the prefab is instantiated under that node and
        /// coloured, and the node is hidden until something shows it.
        /// </summary>
        async UniTask LoadCharacterEffect(string character)
        {
            _characterEffect = CameraTF.Find("字特效").gameObject;
            _characterEffect.name = character;
            var res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res != null && res.Result != null)
            {
                var effect = UnityEngine.Object.Instantiate(res.Result, _characterEffect.transform);
                effect.transform.ChangeLayer(12);
                var characterEffect = AddWidget<CharacterEffectWidget>(effect.transform);
                characterEffect.GetCharacterEffect(character, CharacterEffectType.少位移字);
                characterEffect.SetFaceColor(ColorType.黄色);
                characterEffect.SetOutLineColor(ColorType.白色);
                _characterEffect.SetActive(false);
            }
        }

        /// <summary>
        /// Filled by InitFinder; the three effect objects below are filled by FindOutside.
        /// </summary>
        public Transform CameraTF { get; private set; }
        public GameObject ShotMachine { get; private set; }
        public Transform SwimPosParent { get; private set; }
        public Transform AttackFlyEffectParent { get; private set; }
        public Transform DemonInPathParent { get; private set; }
        public Transform DemonOutPathParent { get; private set; }

        public GameObject ButterflyEF { get; private set; }
        public GameObject WaterWaveEF { get; private set; }
        public GameObject NearLandWaveEF { get; private set; }
        public GameObject DemonGameObject { get; private set; }

        /// <summary>
        /// A tap only fires when the game is live, the cannon is idle and a white duck remains. The
        /// aim point is the first raycast hit whose collider name contains "ClickArea", flattened
        /// to the cannon's height so the cannon turns only horizontally. Taps that miss every such
        /// collider are ignored.
        /// </summary>
        protected void OnDown(DownEvent downEvent)
        {
            if (!_isGamePlaying)
            {
                return;
            }

            if (!isShotting)
            {
                if (_whiteDuckItems.Count == 0) return;
                Ray ray = _sceneCamera.ScreenPointToRay(downEvent.PointerEventData.position);
                Vector3 lookPoint = Vector3.zero;
                _isShotQuad = false;
                var hits = Physics.RaycastAll(ray);
                foreach (var hit in hits)
                {
                    if (hit.collider.gameObject.name.Contains("ClickArea"))
                    {
                        lookPoint = new Vector3(hit.point.x, _yellowShotMachine.transform.position.y, hit.point.z);
                        _isShotQuad = true;
                        break;
                    }
                }

                if (_isShotQuad)
                {
                    HideTip();
                    isShotting = true;
                    _yellowShotMachine.DOLookShotTarget(lookPoint);
                }
            }
        }

        /// <summary>
        /// 移除白鸭子
        /// </summary>
        /// <param name="yellowDuckItem"></param>
        public void RemoveWhiteDuck(YellowDuckItem yellowDuckItem)
        {
            _whiteDuckItems.Remove(yellowDuckItem);
            if (guideDuck != null && _whiteDuckItems.Contains(guideDuck))
            {
                guideDuck.IsStopWaitTip(false);
                guideDuck = null;
            }
            
            if (_whiteDuckItems.Count <= 4 && _whiteDuckItems.Count > 2)
            {
                //初始游戏速度为1，4拿走以后变为0.9，2拿走以后为0.8
                level = 1;
            }
            else if (_whiteDuckItems.Count <= 2)
            {
                level = 2;
            }

            if (_whiteDuckItems.Count == 0)
            {
                _yellowShotMachine.TurnToOri();
            }

            for (int i = 0; i < _whiteDuckItems.Count; i++)
            {
                _whiteDuckItems[i].SetSwimmingSpeed(levelSpeed[level]);
            }
        }

        /// <summary>
        /// Counts every call, so the game ends on the call where no white ducks remain and the
        /// count has reached the number of stand positions.
        /// </summary>
        public void JudgeIsGameOver()
        {
            _collectNum++;
            if (_whiteDuckItems.Count == 0 && _collectNum >= standPosTFs.Length)
            {
                isGameOver = true;
                finishAction?.Invoke();
            }
        }

        public void HideAllDuck()
        {
            for (int i = 0; i < _duckItems.Count; i++)
            {
                _duckItems[i].HideMethod();
            }

            _yellowShotMachine.Hide();
        }

        public void AllDuckHappy()
        {
            Audio.Sound.Play("z_0x9ec4.seg/audio/sound/sfxcgxzhuang16504.ogg");
            for (int i = 0; i < _duckItems.Count; i++)
            {
                _duckItems[i].SetHappyToIdle();
            }
        }

        /// <summary>
        /// 提示指点
        /// </summary>
        public void InvokeTip(float sTime)
        {
            HideTip();
            string voiceAudio = "z_0x9ec4.seg/audio/voice/vxzhuang002.ogg";
            if (sTime < 5)
            {
                _audioHintManager.HintOnce(voiceAudio);
            }

            _audioHintManager.StartHint(voiceAudio, sTime); 
            _timeHandler = ChineseCharacterUtility.Invoke(RefSObject, GuideTip, sTime);
        }

        /// <summary>
        /// Points at the first remaining white duck, offset by (-0.3, 0.3, 0.3), and tells that
        /// duck to hold for the tip.
        /// </summary>
        void GuideTip()
        {
            if (_whiteDuckItems.Count == 0) return;
            guideDuck = _whiteDuckItems[0];
            guideDuck.IsStopWaitTip(true);
            AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                guideDuck.transform.position + new Vector3(-1, 1, 1) * 0.3f);
        }

        /// <summary>
        /// 隐藏提示指点
        /// </summary>
        void HideTip()
        {
            ChineseCharacterUtility.CancelInvoke(_timeHandler);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManager.StopHint(false);
        }
        
        public YellowDuckItem guideDuck;

        public void IsGuidOverMethod()
        {
            if (isGuideOver == false)
                isGuideOver = true;
        }

        /// <summary>
        /// Duck i follows swim position i + 1, wrapping to the start; with 4 positions, duck 3 gets
        /// index 4 % 4 = 0.
        /// </summary>
        public void SetDuckTarget()
        {
            overPartrolDuck.Clear();
            for (int i = 0; i < _duckItems.Count; i++)
            {
                //下一个跟随的点
                int nextIndex = (i + 1) < _allSwimPosList.Count ? (i + 1) : ((i + 1) % _allSwimPosList.Count);
                _duckItems[i].patrolIndex = nextIndex;
                _duckItems[i].ChangeTargetTF(nextIndex);
            }
        }
        
        /// <summary>
        /// TV counterpart of OnDown: there is no pointer, so the cannon aims at the first white
        /// duck at the cannon's own height.
        /// </summary>
        public void AutoFlyTV()
        {
            if (!_isGamePlaying)
            {
                return;
            }

            if (!isShotting && _whiteDuckItems.Count != 0)
            {
                Vector3 lookPoint = new Vector3(_whiteDuckItems[0].transform.position.x, _yellowShotMachine.transform.position.y, _whiteDuckItems[0].transform.position.z);
                HideTip();
                isShotting = true;
                _yellowShotMachine.DOLookShotTarget(lookPoint);
            }
        }
    }
}
