/*
 * Sets up a wooden bridge prop that blocks navigation until the player brings the right card, then
 * builds the bridge. It tears the bridge down again when something named 多宝 enters its close
 * trigger before the game is complete. Init must run first: it caches the proxy and animator, adds
 * a carving NavMeshObstacle and a capsule, hooks the CloseCollider trigger, starts the async
 * think-box load and freezes the 生成 clip. ColliderWithPlayer locks player input, lets the think
 * box fly to the card, then PlayBridgeResumAnim plays the clip, sound and a one-time voice before
 * unlocking the player and notifying completion.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine.AI;
using UnityEngine;
using App.Main;
using App.Main.Effects;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingWoodenBridge : BaseWidget
    {

        private CharacterUsingManagerProxy _proxy;
        private Animator _anim;
        private NavMeshObstacle _obstacle;
        private WordLibrary _word;
        private PropType _type;
        /// <summary>
        /// Stays null until LoadPrefab finishes; LoadThinkBox and ColliderWithPlayer check it and
        /// fall back when it is absent.
        /// </summary>
        public CharacterUsingThinkBox thinkBox;
        private CapsuleCollider _collider;
        private EffectPlayer _effectPlayer;
        private BoxCollider _closeCollider;

        protected CharacterUsingWoodenBridge(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The other members read the fields set here, so this must be called before any of them.
        /// </summary>
        public void Init(WordLibrary word, PropType type,EffectPlayer effectPlayer)
        {
            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");
            _word = word;
            _type = type;
            _effectPlayer = effectPlayer;
            
            _anim = transform.GetComponent<Animator>();
            // With carving on, the obstacle cuts a 1.5 by 5.2 hole into the NavMesh, centred 2.41
            // forward of the pivot, so agents path around the unbuilt bridge until
            // PlayBridgeResumAnim disables it.
            _obstacle = transform.GetOrAddComponent<NavMeshObstacle>();
            _obstacle.size = new Vector3(1.5f, 1, 5.2f);
            _obstacle.center = new Vector3(0, 0, 2.41f);
            _obstacle.carving = true;
           
            _collider = transform.GetOrAddComponent<CapsuleCollider>();

            _collider = transform.GetOrAddComponent<CapsuleCollider>();

            // Capsule radius 1.7 centred 0.5 behind the pivot; PlayBridgeResumAnim turns it off
            // once building starts.
            _collider.center = new Vector3(0f, 0, -0.5f);
            _collider.radius = 1.7f;

            _closeCollider = transform.Find("CloseCollider").GetComponent<BoxCollider>();
            // The handler receives a plain object, which ColseColliderOnTriggerEnter casts back to
            // Collider.
            transform.Find("CloseCollider").gameObject.HandleOnTriggerEnterEvent(ColseColliderOnTriggerEnter);
            
            // LoadPrefab is async void and not awaited, so thinkBox may still be null when Init
            // returns.
            LoadPrefab();
            // Crossfading into the 生成 state and then setting speed to 0 holds the bridge at the
            // clip's start; PlayBridgeResumAnim sets speed back to 1 to play it.
            _anim.CrossFadeInFixedTime("木桥_词句运用_生成", 0.2f);
            _anim.speed = 0;
        }



        private async void LoadPrefab()
        {
            // SuppressCancellationThrow turns cancellation into a tuple whose Item2 is null
            // instead of an exception, and disposal is rechecked after the await because the
            // widget may be gone by then.
            var thinkBoxPrefab = await _proxy.LoadThinkBoxWithWordPrefab().SuppressCancellationThrow();
            if(IsDisposed||thinkBoxPrefab.Item2 == null ||this.gameObject == null)return;
            var obj = UnityEngine.Object.Instantiate(thinkBoxPrefab.Item2, transform.Find("浮想框"));
            // Zero scale keeps the new think box invisible until it is shown.
            obj.transform.localScale = Vector3.zero;
            var thinkBox = AddWidget<CharacterUsingThinkBox>(obj.transform);
            thinkBox.InitContentMessage(_word,_type);
            // Assigned only after InitContentMessage, so callers never see a think box without its
            // content.
            this.thinkBox = thinkBox;
        }

        /// <summary>
        /// 展示浮相框
        /// </summary>
        public void LoadThinkBox()
        {
            if(thinkBox == null)return;
            thinkBox.ShowThinkBox();
        }
        /// <summary>
        /// 碰撞飞向目标
        /// </summary>
        public  void ColliderWithPlayer(Transform card)
        {
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_state",false);
            // Player input stays off from here until the end of PlayBridgeResumAnim; if thinkBox
            // never loaded, the bridge is built at once without the fly animation.
            if (thinkBox == null)
            {
                PlayBridgeResumAnim();
                return;
            }
            thinkBox.DoFlyToTarget(card, () =>
            {
                PlayBridgeResumAnim();
            });
        }

        /// <summary>
        /// Reacts only to a collider whose name contains 多宝 while the game is unfinished; it
        /// disables the close collider so it fires once per build, re-enables the obstacle to block
        /// paths again, and plays the 销毁 clip and sound. PlayBridgeResumAnim turns the close
        /// collider back on.
        /// </summary>
        private void ColseColliderOnTriggerEnter(object obj)
        {
            var collider = obj as Collider;
            if(collider != null && collider.transform.name.Contains("多宝")&&!AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy").IsCompletedGame())
            {
                _closeCollider.enabled = false;
                
                
                _obstacle.enabled = true;
                _anim.CrossFadeInFixedTime("木桥_词句运用_销毁", 0.2f);
                Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy013.ogg",Token);
              
            }
        }

        public async void PlayBridgeResumAnim()
        {
            // Clearing the obstacle and the capsule first lets agents walk across while the bridge
            // animates.
            _obstacle.enabled = false;
            _collider.enabled = false;
            _anim.speed = 1;
            _effectPlayer?.Play("木桥生成特效");
            await Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy011.ogg",Token);
            
            // The saved flag lets the voice line play only on the first completion; the wooden
            // door uses the same key, so whichever finishes first claims it.
            if(!AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Voice_FirstPlayer"])
            {
                AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Voice_FirstPlayer"] = true;
                AppCore.Facade.SendNotification("characterusingmanagercmds_player_to_play_anim","多宝_通用_说话");
                await Voice.PlayAsync("characterusingmanager.seg/audio/voice/vxzty2007.ogg",Token);
            }
           
            // The wait starts after the sound and optional voice have finished, so the total delay
            // is sound time plus voice time plus the full 生成 clip length.
            await UniTask.DelaySeconds(ChineseCharacterUtility.GetAnimatorLength(_anim, "木桥_词句运用_生成"), false, PlayerLoopTiming.Update, Token);
            // The widget can be disposed during the waits; returning here keeps the close collider
            // and notifications off a dead object.
            if(IsDisposed)return;
            _closeCollider.enabled = true;
            AppCore.Facade.SendNotification("characterusingmanagercmds_player_to_play_anim","多宝_通用_待机");
            // Unlocks the input that ColliderWithPlayer locked.
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_state",true);
            AppCore.Facade.SendNotification("characterusingmanagercmds_with_no_operate_guide",true);
            AppCore.Facade.SendNotification("characterusingmanagercmds_game_completed_to_settlement");
        }
    }
}
