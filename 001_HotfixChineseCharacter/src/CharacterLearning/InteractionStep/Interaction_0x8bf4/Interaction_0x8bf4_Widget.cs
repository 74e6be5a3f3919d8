/*
 * Runs a tap-to-shoot mini-game. Monsters are cloned from three template objects by a looping
 * DOTween sequence, and every hit a monster reports goes through CheckGameTick, which counts hits
 * and steps through the three stages in datas. InitTwo must be called once: it builds the prince,
 * the monster templates and the stage table, then enables clicking and shows guidance after an
 * intro voice. PauseGame and ContinueGame share the pause state, freezing or resuming every live
 * monster and the spawner, and ShowFinger pauses while the click guide points at a moving monster.
 * Clearing the last stage runs FinishPart, which plays the celebration and then GameFinish.
 */
using XPI;
using static XPI.Aud;
using static XPI.Log;
using static Hotfix.AppCore;
using static XPI.Res;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.Caching;
using System.Collections;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Hotfix.ChineseCharacter;
using System.Collections.Generic;
using System;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    public class Interaction_0x8bf4_Widget : GameTickBase
    {
		#region 属性

		/// <summary>
		/// Scene objects looked up by path in InitFinder; each of the three monster templates has
		/// its own skin objects and coloured appear, hit and attack effects.
		/// </summary>
		public GameObject CameraPoint { get; private set; }
		
		public GameObject PlayCameraPoint { get; private set; }
		
		public GameObject CharacterEffect { get; private set; }
		
		public GameObject MonstersTrans { get; private set; }
		
		public GameObject Saymonsters0 { get; private set; }
		
		public GameObject Monskins0 { get; private set; }
		
		public GameObject Monskins1 { get; private set; }
		
		public GameObject MoninstanceEffect0 { get; private set; }
		
		public GameObject MoninstanceEffect1 { get; private set; }
		
		public GameObject MoninstanceEffect2 { get; private set; }
		
		public GameObject MoninstanceEffect3 { get; private set; }
		
		public GameObject MonhitEffect0 { get; private set; }
		
		public GameObject MonhitEffect1 { get; private set; }
		
		public GameObject MonhitEffect2 { get; private set; }
		
		public GameObject MonhitEffect3 { get; private set; }
		
		public GameObject MonattackEffect0 { get; private set; }
		
		public GameObject MonattackEffect1 { get; private set; }
		
		public GameObject MonattackEffect2 { get; private set; }
		
		public GameObject MonattackEffect3 { get; private set; }
		
		public GameObject Saymonsters1 { get; private set; }
		
		public GameObject Monskins01 { get; private set; }
		
		public GameObject Monskins11 { get; private set; }
		
		public GameObject MoninstanceEffect01 { get; private set; }
		
		public GameObject MoninstanceEffect11 { get; private set; }
		
		public GameObject MoninstanceEffect22 { get; private set; }
		
		public GameObject MoninstanceEffect31 { get; private set; }
		
		public GameObject MonhitEffect01 { get; private set; }
		
		public GameObject MonhitEffect11 { get; private set; }
		
		public GameObject MonhitEffect21 { get; private set; }
		
		public GameObject MonhitEffect31 { get; private set; }
		
		public GameObject MonattackEffect21 { get; private set; }
		
		public GameObject MonattackEffect11 { get; private set; }
		
		public GameObject MonattackEffect01 { get; private set; }
		
		public GameObject MonattackEffect31 { get; private set; }
		
		public GameObject Saymonsters2 { get; private set; }
		
		public GameObject Monskins02 { get; private set; }
		
		public GameObject Monskins12 { get; private set; }
		
		public GameObject MoninstanceEffect02 { get; private set; }
		
		public GameObject MoninstanceEffect12 { get; private set; }
		
		public GameObject MoninstanceEffect23 { get; private set; }
		
		public GameObject MoninstanceEffect32 { get; private set; }
		
		public GameObject MonhitEffect02 { get; private set; }
		
		public GameObject MonhitEffect12 { get; private set; }
		
		public GameObject MonhitEffect22 { get; private set; }
		
		public GameObject MonhitEffect32 { get; private set; }
		
		public GameObject MonattackEffect22 { get; private set; }
		
		public GameObject MonattackEffect12 { get; private set; }
		
		public GameObject MonattackEffect02 { get; private set; }
		
		public GameObject MonattackEffect32 { get; private set; }
		
		/// <summary>
		/// Optional scene effect; PrincessHit replays it only when it has been assigned.
		/// </summary>
		public GameObject hitSceneEffect;
		
		public GameObject PrinceCtrl { get; private set; }
		
		public GameObject InstanceSphereTrans { get; private set; }
		
		public GameObject BoomEffect { get; private set; }
		
		/// <summary>
		/// One slot per monster template, starting at -1. A monster's data callback writes its
		/// slot, and the next spawn of that template receives the stored value in Init.
		/// </summary>
		public int[] randomTempData;

        public PrinceController036 princeCtrl;

        public PrinceController036[] princesses;

        public MonsterController036[] monsters;

        /// <summary>
        /// Stage table indexed by _progressNum; its length matches targetProgressNum.
        /// </summary>
        public GameData[] datas;

        public float waitFirstMonsterMoveTime = 3f;

        public float waitHappyAnimTime = 1.1f;

        /// <summary>
        /// Number of stages to clear; reaching it in CheckGameTick ends the game.
        /// </summary>
        public int targetProgressNum = 3;


        /// <summary>
        /// Settings of the current stage, replaced when a stage is cleared.
        /// </summary>
        private GameData _data;

        /// <summary>
        /// Looping spawner sequence; it is killed between stages and rebuilt by InstanceMonster.
        /// </summary>
        private Tween _instanceT;

        /// <summary>
        /// Live spawned monsters in spawn order, so the last entry is the newest; monsters remove
        /// themselves through the callback set in InstanceMonster.
        /// </summary>
        private List<MonsterController036> _tempMonsters;

        private bool _isNeedChange;

        private bool _isPause;

        private bool _isFinish = false;

        /// <summary>
        /// Cumulative across stages and never reset, so each stage's targetNum is a running total.
        /// </summary>
        private int _hitNum = 0;

        private int _progressNum = 0;

        /// <summary>
        /// Template index of the previous spawn, starting at 0.
        /// </summary>
        private int _lastRandomNum;

        private int _instanceRepeatNum = 0;

        private int _instanceOutLookNum;

        private int _missNum = 0;

        /// <summary>
        /// True while the looping spawn sound is not playing, so the next spawn starts it.
        /// </summary>
        private bool _isNeedLoopAudio = true;

        private bool _isTv = false;

        public const string AB = null;

		#endregion


		protected Interaction_0x8bf4_Widget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform);
            MonstersTrans = BaseView.FindObject("说_小游戏/怪物池子", transform);
            Saymonsters0 = BaseView.FindObject("说_小游戏/怪物池子/怪物", transform);
            Monskins0 = BaseView.FindObject("说_小游戏/怪物池子/怪物/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-疼痛03", transform);
            Monskins1 = BaseView.FindObject("说_小游戏/怪物池子/怪物/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-绿", transform);
            MoninstanceEffect0 = BaseView.FindObject("说_小游戏/怪物池子/怪物/出现特效-粉色", transform);
            MoninstanceEffect1 = BaseView.FindObject("说_小游戏/怪物池子/怪物/出现特效-绿色", transform);
            MoninstanceEffect2 = BaseView.FindObject("说_小游戏/怪物池子/怪物/出现特效-蓝色", transform);
            MoninstanceEffect3 = BaseView.FindObject("说_小游戏/怪物池子/怪物/出现特效-黄色", transform);
            MonhitEffect0 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物受击消失特-粉色效", transform);
            MonhitEffect1 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物受击消失特效-绿色", transform);
            MonhitEffect2 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物受击消失特效-蓝色", transform);
            MonhitEffect3 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物受击消失特效-黄色", transform);
            MonattackEffect0 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物攻击特效-粉色", transform);
            MonattackEffect1 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物攻击特效-绿色", transform);
            MonattackEffect2 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物攻击特效-蓝色", transform);
            MonattackEffect3 = BaseView.FindObject("说_小游戏/怪物池子/怪物/小怪物攻击特效-黄色", transform);
            Saymonsters1 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)", transform);
            Monskins01 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-疼痛03", transform);
            Monskins11 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-绿", transform);
            MoninstanceEffect01 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/出现特效-粉色", transform);
            MoninstanceEffect11 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/出现特效-绿色", transform);
            MoninstanceEffect22 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/出现特效-蓝色", transform);
            MoninstanceEffect31 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/出现特效-黄色", transform);
            MonhitEffect01 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物受击消失特-粉色效", transform);
            MonhitEffect11 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物受击消失特效-绿色", transform);
            MonhitEffect21 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物受击消失特效-蓝色", transform);
            MonhitEffect31 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物受击消失特效-黄色", transform);
            MonattackEffect21 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物攻击特效-蓝色", transform);
            MonattackEffect11 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物攻击特效-绿色", transform);
            MonattackEffect01 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物攻击特效-粉色", transform);
            MonattackEffect31 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (1)/小怪物攻击特效-黄色", transform);
            Saymonsters2 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)", transform);
            Monskins02 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-疼痛03", transform);
            Monskins12 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-绿", transform);
            MoninstanceEffect02 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/出现特效-粉色", transform);
            MoninstanceEffect12 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/出现特效-绿色", transform);
            MoninstanceEffect23 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/出现特效-蓝色", transform);
            MoninstanceEffect32 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/出现特效-黄色", transform);
            MonhitEffect02 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物受击消失特-粉色效", transform);
            MonhitEffect12 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物受击消失特效-绿色", transform);
            MonhitEffect22 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物受击消失特效-蓝色", transform);
            MonhitEffect32 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物受击消失特效-黄色", transform);
            MonattackEffect22 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物攻击特效-蓝色", transform);
            MonattackEffect12 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物攻击特效-绿色", transform);
            MonattackEffect02 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物攻击特效-粉色", transform);
            MonattackEffect32 = BaseView.FindObject("说_小游戏/怪物池子/怪物 (2)/小怪物攻击特效-黄色", transform);
            PrinceCtrl = BaseView.FindObject("说_小游戏/王子", transform);
            InstanceSphereTrans = BaseView.FindObject("说_小游戏/说字池子", transform);
            BoomEffect = BaseView.FindObject("说_小游戏/怪物池子/说字落地消失特效", transform);
        }

        /// <summary>
        /// Creates the character effect, resets randomTempData and wraps the prince and the three
        /// monster pool objects in controllers; the monster controllers act as templates that
        /// InstanceMonster clones.
        /// </summary>
        protected void InitializeWord(string word)
        {
            Initialize();
            LoadCharacter(word, CharacterEffect.transform);
            randomTempData = new int[]{-1, -1, -1};
            //主角相关
            princeCtrl = AddWidget<PrinceController036>(PrinceCtrl.transform).SetData(this);

            //所有怪物相关
            monsters = new MonsterController036[] {
            AddWidget<MonsterController036>(Saymonsters0.transform).SetData(this),
            AddWidget<MonsterController036>(Saymonsters1.transform).SetData(this),
            AddWidget<MonsterController036>(Saymonsters2.transform).SetData(this)};
            
            // Each entry is spawn interval, move time and cumulative hit target: stage 0 ends at 4
            // total hits, stage 1 at 10, and stage 2 at 13, when the game finishes.
            datas = new GameData[]
            {
                new GameData(3f,10f,4),
                new GameData(2f,7f,10),
                new GameData(2f,12f,13)
            };
        }

        /// <summary>
        /// Loads the effect prefab synchronously by blocking on Result, instantiates it under
        /// parent and shows the word as a stacked effect, with face and outline colours parsed from
        /// hex. The parent is activated for this setup and hidden again; CheckGameTick shows it
        /// later.
        /// </summary>
        private void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            var charactereffect = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            GameObject charactereffectInstance = UnityEngine.Object.Instantiate(charactereffect, parent);
            var characterEffectP = AddWidget<CharacterEffectWidget>(charactereffectInstance.transform);
            characterEffectP.GetCharacterEffect(name, CharacterEffectType.叠字);

            Color color = Color.white;
            Color color2 = Color.white;
            ColorUtility.TryParseHtmlString("#62B9FF", out color);
            ColorUtility.TryParseHtmlString("#FFFFFF", out color2);
            characterEffectP.SetFaceColor(color);
            characterEffectP.SetOutLineColor(color2);
            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Order matters: InitializeWord creates the controllers and datas before base.Init
        /// attaches the hint widget, and only then does the stage lookup read datas[0]. Everything
        /// in the lambda runs when the prince reports that it is ready.
        /// </summary>
        public void InitTwo(Action finishCallBack, string word)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            InitializeWord(word);
            base.Init(finishCallBack);

            _data = datas[_progressNum];

            _tempMonsters = new List<MonsterController036>();

            princeCtrl.Init(ClickCallBack,()=>{

                InstanceMonster();
                ChineseCharacterUtility.Invoke(RefSObject,1f,() => {
                    PrincessBeginTalk();
                    // Freezes the first monsters and the spawner while the intro voice plays;
                    // ShowFinger below resumes the game unless a moving monster needs pointing
                    // out.
                    PauseGame();
                    var length = Audio.Voice.Play("z_0x8bf4.seg/audio/voice/vxzshuo001.ogg").Length;
                    ChineseCharacterUtility.Invoke(RefSObject,length,() => {
                        ShowFinger();
                        PrincessEndTalk();
                        princeCtrl.InstanceNewSphere();
                        // Plays the tip voice now and keeps it as a repeating hint, without a
                        // finger.
                        Guidance(true, "z_0x8bf4.seg/audio/voice/vxzshuo003.ogg", false);
                        princeCtrl.canClick = true;
                        if(_isTv)
                        {
                            BindTvButton();
                        }
                        // Clears isFirst on the three template controllers once the intro is over.
                        for (int i = 0; i < monsters.Length; i++)
                        {
                          monsters[i].isFirst = false;
                        }
                    });
                });
            });
        }
        public virtual void PrincessBeginTalk()
        {
            princeCtrl.PlayAnimState("Talk");
        }
        public virtual void PrincessEndTalk()
        {
            princeCtrl.PlayAnimState("Idle");
            if (null != princeCtrl.Pivot)
            {
                princeCtrl.SetPivotLerp();
            }
        }


        /// <summary>
        /// Called by the prince after each shot. The third miss in a row shows the click guide if
        /// any monster is alive. The count is reset only by a hit in CheckGameTick, or here when no
        /// monster is alive, so a fourth miss does not show the guide again. A hit replaces the
        /// current guidance with a repeating hint.
        /// </summary>
        private void ClickCallBack(bool isHit)
        {
            if(!isHit)
            {
               _missNum ++;

               if(_missNum == 3)
               {
                 if(_tempMonsters.Count != 0)
                 {
                   ShowFinger();
                 }
                 else
                 {
                   _missNum = 0;
                 }
               }
            }
            else
            {
               StopGuidance();
               Guidance(false, null, false);
            }
        }
        /// <summary>
        /// Builds the looping spawner. Each cycle clones a random template under MonstersTrans,
        /// wires its callbacks, adds it to _tempMonsters and then waits the stage's intervalTime;
        /// SetLink ties the sequence to this GameObject.
        /// </summary>
        private void InstanceMonster()
        {
            int instanceNum = 0;

            _instanceT = DOTween.Sequence().AppendCallback(()=>{

                int randomNum = UnityEngine.Random.Range(0,monsters.Length);

                // A repeat of the last template moves to the next index mod 3: with last 2 and a
                // draw of 2, the result is 0. Consecutive spawns therefore differ, and because
                // _lastRandomNum starts at 0 the very first spawn is never template 0.
                randomNum = _lastRandomNum == randomNum ? (_lastRandomNum + 1) % 3 : randomNum;

                _lastRandomNum = randomNum;

                var monsterObj = UnityEngine.Object.Instantiate(monsters[randomNum].gameObject,MonstersTrans.transform);

                var monter = AddWidget<MonsterController036>(monsterObj.transform).SetData(this);

                instanceNum++;

                // Passes the current stage, the move time, the template's stored data, the last
                // reported look and the change flag.
                monter.Init(_progressNum,_data.moveTime,randomTempData[randomNum],_instanceOutLookNum,_isNeedChange,(num) => {

                    // Tracks repeats of the reported look: a new number resets the count, and the
                    // third report of the same number in a row (count 2) sets _isNeedChange for
                    // later spawns.
                    if(num == _instanceOutLookNum)
                    {
                        _instanceRepeatNum ++;
                        if(_instanceRepeatNum > 1)
                        {
                            _isNeedChange = true;
                        }
                    }
                    else
                    {
                        _isNeedChange = false;
                        _instanceOutLookNum = num;
                        _instanceRepeatNum = 0;
                    }

                }, CheckGameTick, PrincessHit, (data) => {
                    
                    randomTempData[randomNum] = data;

                },(monster) => 
                  {
                    _tempMonsters.Remove(monster);

                    //怪物死光了
                    if(_tempMonsters.Count == 0)
                    {
                        (Audio.Sound.GetInfo("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14501.ogg") as IAudioControl)?.Stop(false, true);
                        // The loop sound was stopped above because no monsters are left; setting
                        // the flag lets the next spawn restart it.
                        _isNeedLoopAudio = true;
                    }
                  });
                _tempMonsters.Add(monter);

                if(_isNeedLoopAudio)
                {

                   // Cleared before the sound starts so only one looping instance plays while
                   // monsters remain.
                   _isNeedLoopAudio = false;

                  (Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14501.ogg") as IAudioControl).Loop = true;
                }

            }).AppendInterval(_data.intervalTime).SetLoops(-1).SetLink(gameObject);
            
            // A sequence created while the game is paused, for example after WaitNextMonster, is
            // paused at once so it does not spawn during guidance.
            if(_isPause)
            {
                PauseGame();
            }
            _tweenList.Add(_instanceT);
            
        }

        /// <summary>
        /// Called by a monster that reaches the prince. It shows the guide, blocks clicks and plays
        /// the hit animation; the effects are switched off and on so they restart. Clicking is
        /// re-enabled after 2.3 seconds.
        /// </summary>
        private void PrincessHit()
        {
           ShowFinger();
            princeCtrl.canClick = false;
            princeCtrl.PlayAnimState("Hit");
            if(null != hitSceneEffect)
            {
                 hitSceneEffect.SetActive(false);
                 hitSceneEffect.SetActive(true);

            }
            if (null != princeCtrl.HitEffect)
            {
                princeCtrl.HitEffect.SetActive(false);
                princeCtrl.HitEffect.SetActive(true);
            }

            float movetime = 2f;

            movetime = 2.3f;

            ChineseCharacterUtility.Invoke(RefSObject,movetime,()=> {

                 if (null != princeCtrl.HitEffect)
                 {
                     princeCtrl.HitEffect.SetActive(false);
                 }
                 princeCtrl.canClick = true;

            });
        }

        private void PauseGame()
        {
            for (int i = 0; i < _tempMonsters.Count; i++)
            {
                _tempMonsters[i].PauseMove();
            }

            // InstanceMonster reads this flag so a spawner built while paused starts paused.
            _isPause = true;
            _instanceT?.Pause();

        }

        private void ContinueGame()
        {

            // Hides the click guide that ShowFinger may have shown, then resumes the monsters and
            // the spawner.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            for (int i = 0; i < _tempMonsters.Count; i++)
            {
                _tempMonsters[i].ContinueMove();
            }

            _isPause = false;

            _instanceT?.PlayForward();
        }

        /// <summary>
        /// Runs the Finger hook and then, unless the game is finished, pauses and points the click
        /// guide slightly up and left of the first monster in Move state. With no moving monster it
        /// resumes instead, so the game does not stay paused without a target.
        /// </summary>
        public void ShowFinger()
        {
            Finger();
            if(_isFinish)
            {
              return;
            }
            PauseGame();
            Vector3 pos = Vector3.zero;

            bool isNeedShow = false;
            for (int i = 0; i < _tempMonsters.Count; i++)
            {

                if (_tempMonsters[i].State == MonsterController036.MonsterState.Move)
                {
                    isNeedShow = true;
                    pos = _tempMonsters[i].transform.position + new Vector3(-0.5f, 0.5f, 0);
                    break;
                }
            }

            if (isNeedShow)
            {

                AppCore.Facade.SendNotification("guidecmds_show_click_guide", pos, false);

            }
            else
            {
                ContinueGame();
            }

        }



        /// <summary>
        /// Hit path for a monster: resets misses, counts the hit, shows the character effect at the
        /// monster, resumes the game and gives the prince a new sphere. Example: with stage targets
        /// 4, 10 and 13, the 4th hit advances to stage 1, the 10th to stage 2, and the 13th reaches
        /// targetProgressNum 3 and finishes.
        /// </summary>
        private void CheckGameTick(MonsterController036 monster)
        {
            _missNum = 0;
            _hitNum++;
            CharacterEffect.transform.position = monster.transform.position;
            CharacterEffect.SetActive(false);
            CharacterEffect.SetActive(true);
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");

            MonsterHitAction(monster);

            ContinueGame();
            princeCtrl.InstanceNewSphere();

            if (_hitNum == _data.targetNum)
            {
                _progressNum++;

                if(_progressNum == targetProgressNum)
                {
                    if(_isTv)
                    {
                        UnBindTvButton();
                    }

                    // Set before FinishPart so that ShowFinger and the remote handler ignore
                    // further input.
                    _isFinish = true;

                    princeCtrl.SetFinish();

                    PauseGame();

                    StopGuidance();

                    FinishPart();
                    return;
                }

                // Moves to the next stage: the old spawner is killed, and the new one with the new
                // interval starts only when WaitNextMonster ends.
                _data = datas[_progressNum];

               _instanceT?.Kill();

                CheckLastMonster();

            }
        }

        private void CheckLastMonster()
        {
            ChineseCharacterUtility.StartCor(RefSObject, WaitNextMonster());
        }

        /// <summary>
        /// Polls once per frame until the newest monster's x is at most 2 or no monsters are left,
        /// then starts the next stage's spawner. x starts at 4 so the loop runs at least once.
        /// </summary>
        private IEnumerator WaitNextMonster()
        {
            float x = 4f;
            bool isAtLeastOne = true;
            while (x> 2f & isAtLeastOne)
            {
                if(_tempMonsters.Count == 0)
                {
                    isAtLeastOne = false;
                }
                else
                {
                    x = _tempMonsters[_tempMonsters.Count - 1].transform.position.x;
                }

                yield return new WaitForEndOfFrame();
            }

            InstanceMonster();

        }

        public void MonsterHitAction(MonsterController036 monster)
        {
        }

        #region 互动方法区

        /// <summary>
        /// Runs the base finish (tweens killed, finish effect, callback), then idles the prince and
        /// disables AnimTool after 0.8 seconds.
        /// </summary>
        public override void GameFinish()
        {
            base.GameFinish();
            princeCtrl.PlayAnimState("Idle");
            
            ChineseCharacterUtility.Invoke(RefSObject,0.8f,()=> {

                  princeCtrl.AnimTool.enabled = false;

            });
        }


        /// <summary>
        /// Stops the loop sound, disables the remaining monsters' effects and plays the
        /// celebration. GameFinish runs after the voice length plus waitHappyAnimTime; a 2-second
        /// voice gives 3.1 seconds. 0.8 seconds after that, princeCtrl.Anim is disabled and SetDis
        /// is called.
        /// </summary>
        public void FinishPart()
        {
          (Audio.Sound.GetInfo("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14501.ogg") as IAudioControl)?.Stop(false, true);
          for (int i = 0; i < _tempMonsters.Count; i++)
          {
              _tempMonsters[i].SetEffectEnable();
          }

          princeCtrl.PlayAnimState("Happy");
          
          Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14502.ogg");
          
          ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x8bf4.seg/audio/voice/vxzshuo002.ogg").Length + waitHappyAnimTime,()=> {

              GameFinish();
              ChineseCharacterUtility.Invoke(RefSObject,0.8f,()=> {

                  princeCtrl.Anim.enabled = false;

                  princeCtrl.SetDis();

              });

          });

        }

        #endregion

        #region 遥控器方法

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        /// <summary>
        /// Remote Enter acts as a tap only under the default manifest and only when a shot is
        /// allowed. It blocks clicking and makes the prince shoot at the first moving monster, or
        /// at index 0 if none is moving.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;

            if ((RemoteControlButton)o == RemoteControlButton.Enter && !_isFinish && princeCtrl.canClick &&
                _tempMonsters != null && _tempMonsters.Count>0)
            {
                princeCtrl.canClick = false;

                int instanceMonsterNum = 0;
                for (int i = 0; i < _tempMonsters.Count; i++)
                {
                    if(_tempMonsters[i].State == MonsterController036.MonsterState.Move)
                    {
                        instanceMonsterNum = i;
                        break;
                    }
                }
  
                princeCtrl.Shot(_tempMonsters[instanceMonsterNum].transform.position,true);
            }
        }

        #endregion

        /// <summary>
        /// Unbinds the remote handler when running on TV, which also covers disposal that happens
        /// before CheckGameTick's finish path.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();

            if(_isTv)
            {
               UnBindTvButton(); 
            }
        }

        /// <summary>
        /// Per-stage settings: intervalTime is the number of seconds between spawns, moveTime goes
        /// to each monster's Init, and targetNum is a cumulative hit count.
        /// </summary>
        public struct GameData
        {
            public float intervalTime;

            public float moveTime;

            public int targetNum;

            public GameData(float intervalTime, float moveTime, int targetNum)
            {
                this.intervalTime = intervalTime;
                this.moveTime = moveTime;
                this.targetNum = targetNum;
            }
        }
	}
}
