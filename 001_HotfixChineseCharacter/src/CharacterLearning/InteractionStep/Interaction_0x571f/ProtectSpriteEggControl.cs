/*
 * Runs an egg-defending minigame. Mud monsters spawn from shuffled points, each is assigned the
 * nearest egg not yet dirty or claimed, and the player presses them before they land. The calls
 * must come in order: FindOutside, InitWidget, Init, ShowGuideMudMonster, then StartInteraction,
 * since StartInteraction uses the guide monster. Update spawns monsters phase by phase from the
 * rules list while no guide or hint is pending, and the monster callbacks remove finished monsters
 * and call CheckFinish. When no monsters remain, CheckFinish starts the success or fail coroutine,
 * and _isFinish lets only the first of them invoke the finish callback.
 */
using App.Main;
using Babybus.Evo.DrawMask;
using Babybus.Evo.Paint;
using Babybus.Evo.Product;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x571f
{

    /// <summary>
    /// 新字教学1交互——保护精灵蛋交互控制
    /// </summary>
    public class ProtectSpriteEggControl : BaseWidgetWithSObject
    {

        public List<SpriteEgg> eggList;

        public ItemPoolWidget monsterPool;

        public Transform TargetPoint { get; private set; }

        public Transform CameraPoint { get; private set; }

        public GameObject FinalEffect { get; private set; }

        public Transform ShowCameraPoint { get; private set; }

        public GameObject DisappeerEffect { get; private set; }
        public GameObject[] EggArr { get; private set; }

        public GameObject MonsterPoolObj { get; private set; }

        public List<Transform> MonsterGeneratePoints { get; private set; }


        /// <summary>
        /// Each phase is (x = monsters to spawn, y = chance of a shield, z = chance of being fast).
        /// Init sets three phases totalling 15 monsters. For example, phase (6, 0.3, 0.2) spawns 6
        /// monsters, each with a 30% shield chance and an 80% chance of being slow.
        /// </summary>
        public List<Vector3> rules;

        public float interval = 1.5f;

        /// <summary>
        /// x is the duration passed to slow monsters and y the duration passed to fast ones; the
        /// guide monster ignores both and uses 5.5.
        /// </summary>
        public Vector2 durationRange = new Vector2(2.5f, 1.8f);


        private List<MudMonster> _monsterList = new List<MudMonster>();



        private int _generatePointIndex = 0;


        private int _ruleIndex = 0;

        private int _generateCount = 0;

        /// <summary>
        /// Starts above interval, so the first automatic spawn happens on the first frame
        /// generation is allowed.
        /// </summary>
        private float _countTime = 2.0f;

        public bool isAutoGenerate = false;

        private bool _isFinish = false;

        /// <summary>
        /// Cleared by the first press on a monster after start; while it is true, Update spawns
        /// nothing.
        /// </summary>
        public bool isNeedGuide = true;

        private Action _finish;

        /// <summary>
        /// Set once the guide monster exists, so ShowGuideMudMonster creates it only once.
        /// </summary>
        private bool _isWaitFinishGuide = false;

        private ILRSCoroutine.CoroutineID _waitToGuide;

        private MudMonster _hintMonster;

        /// <summary>
        /// True while WaitToShowGuide has paused a monster as a hint; it blocks spawning until the
        /// next press.
        /// </summary>
        private bool _isHint = false;

        private MudMonster _guideMonster;

        /// <summary>
        /// Presses that arrive before StartInteraction's delay ends are ignored while this is
        /// false.
        /// </summary>
        private bool _isStarted = false;

        private bool _isTV;

        /// <summary>
        /// Keyed by clip path, so each looping clip plays at most once at a time.
        /// </summary>
        private Dictionary<string, XPI.Aud.IAudioPlaybackInfo> _loopAudioInfoDict;

        public void InitWidget()
        {
            eggList = new List<SpriteEgg>();
            // EggArr is filled by FindOutside, so that must run first; each egg's Init caches its
            // material for later SetDirty calls.
            for (int j = 0; j < EggArr.Length; j++)
            {
                eggList.Add(AddWidget<SpriteEgg>(EggArr[j].transform));
                eggList[j].Init();
            }
            monsterPool = AddWidget<ItemPoolWidget>(MonsterPoolObj.transform);
            _loopAudioInfoDict = new Dictionary<string, XPI.Aud.IAudioPlaybackInfo>();
            _isTV = ChineseCharacterUtility.IsTV();
        }


        public void Init(Action finish)
        {
            this._finish = finish;
            // Shuffled so the spawn order differs between runs; GetGeneratePoint walks this order.
            ChineseCharacterUtility.OutOfOrder(MonsterGeneratePoints);

            monsterPool.InitPool(MonsterPoolObj.transform.GetChild(0).gameObject);

            rules = new List<Vector3>()
            {
                new Vector3(5,0.0f,0.0f),
                new Vector3(6,0.3f,0.2f),
                new Vector3(4,0.5f,0.3f),
            };

            // Update is hooked here, but it spawns nothing until isAutoGenerate is set.
            this.gameObject.HandleUpdateEvent(Update);

            if (_isTV)
            {
                RemoteControlManager.Caster.Add<Action>("OnSelected", OnSelected);
                RemoteControlManager.Caster.Add<Action>("HandlePress", OnPress);
            }
        }

        public void FindOutside(Transform outParent)
        {
            this.TargetPoint = BaseView.FindObject("新字教学-第15课场景-汉字土-中间台子", outParent).transform;
            // The array is sized two smaller than the child count and takes the leading children;
            // only children carrying the egg object's name are stored.
            EggArr = new GameObject[TargetPoint.childCount - 2];

            for (int j = 0; j < EggArr.Length; j++)
            {
                GameObject item = TargetPoint.GetChild(j).gameObject;
                if (item.name == "汉字新字教学@精灵蛋_NOani_0")
                    EggArr[j] = item;
            }

            this.FinalEffect = BaseView.FindObject("开心特效", TargetPoint);
        }

        protected ProtectSpriteEggControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.CameraPoint = BaseView.FindObject("镜头", this.transform).transform;
            this.ShowCameraPoint = BaseView.FindObject("展示镜头", this.transform).transform;
            this.DisappeerEffect = BaseView.FindObject("牛消失特效", this.transform);
            this.MonsterPoolObj = BaseView.FindObject("泥土怪池", this.transform);
            var targetObj = BaseView.FindObject("泥土怪出发点", this.transform);
            MonsterGeneratePoints = new List<Transform>();
            for (int i = 0, max = targetObj.transform.childCount; i < max; ++i)
            {
                MonsterGeneratePoints.Add(targetObj.transform.GetChild(i));
            }
        }

        void OnPress()
        {

        }

        void OnSelected()
        {

        }

        public void StartInteraction()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);

            // The 0.6 s delay gives the camera time to move before the guide is shown and the
            // guide monster becomes pressable.
            WaitToFireAciton(0.6f, () =>
            {
                isAutoGenerate = true;
                ShowGuide();

                _isStarted = true;
                _guideMonster.isInteractable = true;
            });
        }



        public void ShowGuideMudMonster()
        {
            if (isNeedGuide == true && _isWaitFinishGuide == false)
            {
                _isWaitFinishGuide = true;
                // Uses the 5.5 s guide duration and starts non-interactable. With phase 0 (y = 0),
                // the roll Random.Range(0, 1) < 0 is never true, so the guide monster never has a
                // shield.
                _guideMonster = GenerateOne(UnityEngine.Random.Range(0.0f, 1.0f) < rules[_ruleIndex].y, true, true, false);
            }
        }

        public void ShowGuide()
        {
            if (isNeedGuide == true)
            {
                // Freezes the guide monster and places the click hint slightly above it.
                _guideMonster.PauseMove();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _guideMonster.Monster.position + Vector3.up * 0.17f);

                AddRemoteControlButtonListen();
            }
        }

        void Update()
        {
            if (isAutoGenerate)
            {
                if (_ruleIndex >= rules.Count)
                {
                    return;
                }

                if (isNeedGuide == true && _isWaitFinishGuide == true)
                {
                    return;
                }

                if (_isHint == true)
                {
                    return;
                }

                _countTime += Time.deltaTime;
                // Spawns only after the guide is dismissed. Subtracting the interval keeps
                // leftover time: with interval 1.5, a count of 2.0 spawns at once and leaves 0.5,
                // so the next spawn comes 1.0 s later.
                if (_countTime >= interval && !isNeedGuide)
                {
                    _countTime -= interval;

                    // Shielded when the first roll is below y; slow when a second roll is at least
                    // z, so phase 0 (z = 0) always gives slow monsters.
                    GenerateOne(UnityEngine.Random.Range(0.0f, 1.0f) < rules[_ruleIndex].y, UnityEngine.Random.Range(0.0f, 1.0f) >= rules[_ruleIndex].z);

                    _generateCount++;

                    // After x spawns the next phase begins; after the third phase _ruleIndex is 3
                    // and Update returns early from then on.
                    if (_generateCount >= rules[_ruleIndex].x)
                    {
                        _ruleIndex++;
                        _generateCount = 0;
                    }
                }
            }
        }
        MudMonster GenerateOne(bool isShield = false, bool isSlow = true, bool isGuideSlow = false, bool isInteractable = true)
        {
            MudMonster newMonster = monsterPool.GetItemByType<MudMonster>();
            float duration = 5.5f;
            if (isGuideSlow == false)
            {
                // isSlow selects the longer durationRange.x over durationRange.y.
                duration = isSlow ? durationRange.x : durationRange.y;
            }
            newMonster.InitMudMonster(isShield, GetGeneratePoint().position, TargetPoint.position, duration, isInteractable, OnMonsterCheckNearestEgg, OnMonsterJumpToEgg, OnMonsterGetDestroied, OnDonwMonster);
            newMonster.StartMove();
            _monsterList.Add(newMonster);

            // The first monster added to an empty list starts the looping sound; the removal
            // callbacks stop it when the list empties again.
            if (_monsterList.Count == 1)
            {
                PlayLoopAudioEffect("z_0x571f.seg/audio/sound/sfxcgxztu04701.ogg");
            }
            return newMonster;
        }

        /// <summary>
        /// Hands out points in shuffled order. After the last point it reshuffles and, if that same
        /// point landed first, swaps it to the end so no point is used twice in a row. Example with
        /// A, B, C: after C is used, a shuffle to C, A, B becomes B, A, C.
        /// </summary>
        Transform GetGeneratePoint()
        {
            Transform point = MonsterGeneratePoints[_generatePointIndex];
            if (_generatePointIndex == MonsterGeneratePoints.Count - 1)
            {
                ChineseCharacterUtility.OutOfOrder(MonsterGeneratePoints);
                if (MonsterGeneratePoints[0] == point)
                {
                    MonsterGeneratePoints[0] = MonsterGeneratePoints[_generatePointIndex];
                    MonsterGeneratePoints[_generatePointIndex] = point;
                }
                _generatePointIndex = 0;
            }
            else
            {
                _generatePointIndex++;
            }
            return point;
        }

        IEnumerator WaitToShowGuide()
        {

            // After 5 s without a press, waits frame by frame for any moving monster, then pauses
            // the first one found and shows the click hint on it; OnDonwMonster cancels and
            // restarts this timer.
            yield return Coro.Wait(5.0f);
            _hintMonster = null;
            while (_hintMonster == null)
            {
                yield return null;

                for (int i = 0; i < _monsterList.Count; ++i)
                {
                    if (_monsterList[i].isMoving == true)
                    {
                        _hintMonster = _monsterList[i];
                        break;
                    }
                }
            }

            _hintMonster.PauseMove();
            _isHint = true;
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", _hintMonster.Monster.position + Vector3.up * 0.17f);
        }

        void OnMonsterCheckNearestEgg(MudMonster mm)
        {
            float dis = float.PositiveInfinity;
            SpriteEgg nearestEgg = null;
            for (int i = 0; i < eggList.Count; ++i)
            {
                // Eggs already claimed are skipped, so successive monsters spread across different
                // clean eggs.
                if (eggList[i].isDirty == false && eggList[i].isGetAimed == false)
                {
                    float newDis = Vector3.Distance(mm.Monster.position, eggList[i].Egg.position);
                    if (newDis < dis)
                    {
                        dis = newDis;
                        nearestEgg = eggList[i];
                    }
                }
            }

            if (nearestEgg != null)
            {
                // Claims the egg at once, before the monster lands, so the next monster picks
                // another one.
                nearestEgg.isGetAimed = true;
                nearestEgg.PlayGetDirtEffect(mm.Monster.position);
                mm.targetEgg = nearestEgg;
            }
            else
            {
                // When every egg is dirty or claimed, the monster falls back to the first egg.
                mm.targetEgg = eggList[0];
                mm.targetEgg.PlayGetDirtEffect(mm.Monster.position);
            }
        }

        void OnMonsterJumpToEgg(MudMonster mm)
        {
            if (mm.targetEgg != null)
            {
                // An egg becomes dirty only when a monster actually lands on it.
                mm.targetEgg.SetDirty();
            }

            mm.Recycle();
            // The monster is removed before CheckFinish, so the empty-list test there sees the
            // current count.
            _monsterList.Remove(mm);

            CheckFinish();

            if (_monsterList.Count == 0)
            {
                StopLoopAudioEffect("z_0x571f.seg/audio/sound/sfxcgxztu04701.ogg");
            }
        }

        /// <summary>
        /// Called when a monster is pressed. The first press dismisses the guide and lets Update
        /// start spawning. Every press clears any hint, resumes the hinted monster unless it is the
        /// one pressed, and restarts the 5 s hint timer.
        /// </summary>
        void OnDonwMonster(MudMonster mm)
        {
            if (_isStarted == false)
            {
                return;
            }
            if (isNeedGuide == true)
            {
                isNeedGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }
            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToGuide);
            }
            _isHint = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (_hintMonster != null && _hintMonster != mm)
            {
                _hintMonster.UnpauseMove();
            }
            _waitToGuide = ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
        }

        void OnMonsterGetDestroied(MudMonster mm)
        {
            mm.Recycle();
            _monsterList.Remove(mm);

            CheckFinish();

            if (_monsterList.Count == 0)
            {
                StopLoopAudioEffect("z_0x571f.seg/audio/sound/sfxcgxztu04701.ogg");
            }
        }

        /// <summary>
        /// Turns off spawning once every phase is used up or every egg is dirty. Only when no
        /// monster is left does it decide the outcome. With all phases done, it plays success if at
        /// least one egg is clean and fail otherwise. With phases left, it fails only when every
        /// egg is dirty; otherwise it leaves Update to spawn more.
        /// </summary>
        void CheckFinish()
        {
            if (isAutoGenerate == true)
            {
                if (_ruleIndex >= rules.Count)
                {
                    isAutoGenerate = false;
                }
                if (isAutoGenerate == true)
                {
                    bool isAllDity = true;
                    for (int i = 0; i < eggList.Count; ++i)
                    {
                        if (eggList[i].isDirty == false)
                        {
                            isAllDity = false;
                            break;
                        }
                    }
                    isAutoGenerate = !isAllDity;
                }
            }

            if (_monsterList.Count == 0)
            {
                if (_waitToGuide != null)
                {
                    // No monster remains to be hinted, so the pending hint timer is cancelled.
                    ChineseCharacterUtility.RemoveCor(_waitToGuide);
                }
                if (_ruleIndex >= rules.Count)
                {
                    for (int i = 0; i < eggList.Count; ++i)
                    {
                        if (eggList[i].isDirty == false)
                        {
                            ChineseCharacterUtility.StartCor(RefSObject, PlaySuccess());
                            return;
                        }
                    }
                    ChineseCharacterUtility.StartCor(RefSObject, PlayFail());
                }
                else
                {
                    for (int i = 0; i < eggList.Count; ++i)
                    {
                        if (eggList[i].isDirty == false)
                        {
                            return;
                        }
                    }
                    ChineseCharacterUtility.StartCor(RefSObject, PlayFail());
                }
            }
        }

        IEnumerator PlayFail()
        {
            isAutoGenerate = false;
            // Whichever outcome coroutine runs first sets _isFinish; any later call returns at
            // once without invoking the finish callback.
            if (_isFinish == true)
            {
                yield break;
            }
            _isFinish = true;

            // Waits for the voice clip's length before handing control back.
            yield return Coro.Wait(Audio.Voice.Play("z_0x571f.seg/audio/voice/vxztu002.ogg", false).Length);

            _finish?.Invoke();
        }

        IEnumerator PlaySuccess()
        {
            isAutoGenerate = false;
            if (_isFinish == true)
            {
                yield break;
            }
            _isFinish = true;



            // The sequence runs as: camera move 0.3 s, effect 1 s later, clean eggs hatch, voice
            // after 1.5 s, idle after 2 s, then finish after 0.5 s, about 4.3 s in all.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", ShowCameraPoint, 0.3f);

            yield return Coro.Wait(0.3f);

            ChineseCharacterUtility.Invoke(RefSObject, 1.0f, () =>
            {
                EffectManager.ShowHolders(FinalEffect.name, FinalEffect);
            });

            // Only eggs that stayed clean hatch their sprite.
            for (int i = 0; i < eggList.Count; ++i)
            {
                if (eggList[i].isDirty == false)
                {
                    eggList[i].SpriteComeOut();
                }
            }


            yield return Coro.Wait(1.5f);

            Audio.Voice.Play("z_0x571f.seg/audio/voice/vxztu003.ogg", false);

            yield return Coro.Wait(2.0f);


            for (int i = 0; i < eggList.Count; ++i)
            {
                if (eggList[i].isDirty == false)
                {
                    eggList[i].PlaySpriteIdle();
                }
            }

            yield return Coro.Wait(0.5f);

            _finish?.Invoke();
        }

        public void HideAll()
        {
            for (int i = 0; i < eggList.Count; ++i)
            {
                eggList[i].gameObject.SetActive(false);
            }
            DisappeerEffect.SetActive(true);
        }

        /// <summary>
        /// 在指定时间后执行动作
        /// </summary>
        ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }


        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }


        /// <summary>
        /// 设置精灵蛋贴图 --0-1：绿 --2-4 ：紫
        /// </summary>
        public void SetEggTex(Texture greenTex, Texture purpleTex)
        {
            // Needs at least five eggs. Eggs 0–1 get the first texture and 2–4 the second;
            // SpriteEgg.SetDirty applies it later.
            eggList[0].dirtyTex = greenTex;
            eggList[1].dirtyTex = greenTex;
            eggList[2].dirtyTex = purpleTex;
            eggList[3].dirtyTex = purpleTex;
            eggList[4].dirtyTex = purpleTex;
        }


        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveRemoteControlButtonListen();
            if(_isTV)
            {
                RemoteControlManager.Caster.Remove<Action>("OnSelected", OnSelected);
                RemoteControlManager.Caster.Remove<Action>("HandlePress", OnPress);
            }
            // Looping sounds are stopped only while the GameObject still exists.
            if(null == this.gameObject)
            {
                return;
            }
            StopAllLoopAudioEffect();
        }

        public void PlayLoopAudioEffect(string key)
        {
            // Returning early keeps the same loop from being started twice.
            if (_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict.Add(key, Audio.Sound.Play(key, true));
        }

        public void StopLoopAudioEffect(string key)
        {
            if (!_loopAudioInfoDict.ContainsKey(key))
            {
                return;
            }
            _loopAudioInfoDict[key].Stop(false, true);
            _loopAudioInfoDict.Remove(key);
        }

        public void StopAllLoopAudioEffect()
        {
            foreach (var item in _loopAudioInfoDict)
            {
                item.Value.Stop(false, true);
            }
            _loopAudioInfoDict.Clear();
        }

        void AddRemoteControlButtonListen()
        {
            if (this._isTV)
            {
                // Added when ShowGuide runs and removed only in OnDispose.
                RemoteControlManager.Caster.Add<Action<object>>("HandlePress", OnPressTVButton);
            }
        }
        void RemoveRemoteControlButtonListen()
        {
            if (this._isTV)
            {
                RemoteControlManager.Caster.Remove<Action<object>>("HandlePress", OnPressTVButton);
            }
        }
        void OnPressTVButton(object buttonObject)
        {
            // The OK button is ignored unless the default remote-control manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            RemoteControlButton button = (RemoteControlButton)buttonObject;

            if (button == RemoteControlButton.Ok)
            {
                // OK presses the first interactable monster in spawn order, then stops.
                for (int i = 0; i < _monsterList.Count; ++i)
                {
                    if (_monsterList[i].isInteractable == false)
                    {
                        continue;
                    }
                    _monsterList[i].OnClick();
                    break;
                }
            }
        }
    }
}
