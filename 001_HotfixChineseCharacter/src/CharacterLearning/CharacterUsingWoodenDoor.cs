/*
 * Sets up a wooden door prop that blocks navigation until it is opened with a card, and closes it
 * again when something named 多宝 enters its close trigger before the game is complete. Init caches
 * the proxy and animator, adds a carving NavMeshObstacle and a capsule sized by PropType, hooks
 * the CloseCollider trigger and starts loading the think box asynchronously. ColliderWithPlayer
 * locks player input and, after the think box flies to the card, calls PlayOpenDoorAnim. That
 * method clears the obstacle, plays the 打开 clip with sound and a one-time voice, waits out most of
 * the clip, then unlocks the player and sends the completion notifications.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using UnityEngine.AI;
using UnityEngine;
using App.Main;
using App.Main.Effects;
using static Hotfix.Audio;
using XPI;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterUsingWoodenDoor : BaseWidget
    {
        private Animator _anim;
        private NavMeshObstacle _obstacle;
        private CapsuleCollider _collider;
        private WordLibrary _word;
        private PropType _type;
        private CharacterUsingManagerProxy _proxy;

        /// <summary>
        /// Null until LoadPrefab completes; ShowThinkBox and ColliderWithPlayer check it before
        /// use.
        /// </summary>
        public CharacterUsingThinkBox thinkBox;

        private EffectPlayer _effectPlayer;
        private BoxCollider _closeCollider;

        protected CharacterUsingWoodenDoor(Transform trans) : base(trans)
        {
          
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// The other members depend on the fields assigned here, so it must be called first.
        /// </summary>
        public void Init(WordLibrary word, PropType type,EffectPlayer effectPlayer)
        {
            _proxy = AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy");
            _word = word;
            _type = type;
            _effectPlayer = effectPlayer;
            
            _anim = transform.GetComponent<Animator>();
            // The carving obstacle, 1 wide and 0.6 deep and centred 0.55 behind the pivot, cuts
            // the NavMesh where the closed door stands; it is disabled on opening and re-enabled
            // on closing.
            _obstacle = transform.GetOrAddComponent<NavMeshObstacle>();
            _obstacle.size = new Vector3(1, 1, 0.6f);
          _obstacle.center = new Vector3(0, 0, -0.55f);
            _obstacle.carving = true;
           
            _collider = transform.GetOrAddComponent<CapsuleCollider>();
         
            _collider = transform.GetOrAddComponent<CapsuleCollider>();

            // The default capsule has radius 1 at z -0.95; Sentence props get radius 1.35 pulled
            // forward to z -0.6, and every other type keeps the default.
            _collider.center = new Vector3(0f, 0f, -0.95f);
            _collider.radius = 1f;
            if (_type == PropType.Sentence)
            {
                _collider.radius = 1.35f;
                _collider.center = new Vector3(0, 0, -0.6f);
                
            }
               
            // The same child supplies both the BoxCollider toggled later and the trigger event
            // source.
            _closeCollider = transform.Find("CloseCollider").GetComponent<BoxCollider>();
            transform.Find("CloseCollider").gameObject.HandleOnTriggerEnterEvent(ColseColliderOnTriggerEnter);
            // Not awaited, so thinkBox can still be null right after Init.
            LoadPrefab();
        }



        private async void LoadPrefab()
        {
            // A cancelled load yields a null Item2 rather than throwing, and disposal is rechecked
            // after the await before anything is instantiated.
            var thinkBoxPrefab = await _proxy.LoadThinkBoxWithWordPrefab().SuppressCancellationThrow();
            if(IsDisposed||thinkBoxPrefab.Item2 == null ||this.gameObject == null)return;
            var obj = UnityEngine.Object.Instantiate(thinkBoxPrefab.Item2, transform.Find("浮想框"));
            // Starts at zero scale so the think box stays hidden until it is shown.
            obj.transform.localScale = Vector3.zero;
            var thinkBox = AddWidget<CharacterUsingThinkBox>(obj.transform);
            thinkBox.InitContentMessage(_word,_type);
            // Set last, so a non-null thinkBox always has its content initialised.
            this.thinkBox = thinkBox;
        }
   
        /// <summary>
        /// 展示浮相框
        /// </summary>
        public void ShowThinkBox()
        {
            // Does nothing until LoadPrefab has finished.
            if(thinkBox == null)return;
            thinkBox.ShowThinkBox();
        }
        
        /// <summary>
        /// 碰撞飞向目标
        /// </summary>
        public  void ColliderWithPlayer(Transform card)
        {
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_state",false);

            // The player stays locked from here until PlayOpenDoorAnim finishes; if thinkBox is
            // null, the door opens at once without the fly animation.
            if (thinkBox == null)
            {
                PlayOpenDoorAnim();
                return;
            }
            thinkBox.DoFlyToTarget(card, () =>
            {
              PlayOpenDoorAnim();
              
            });
        }

        private void ColseColliderOnTriggerEnter(object obj)
        {
            // Only a collider whose name contains 多宝 triggers this, and only while the game is
            // unfinished; the close collider disables itself so the door closes once, and the
            // obstacle comes back to block paths. PlayOpenDoorAnim re-enables the close collider.
            var collider = obj as Collider;
            if(collider != null && collider.transform.name.Contains("多宝")&&!AppCore.Facade.GetProxy<CharacterUsingManagerProxy>("CharacterUsingManagerProxy").IsCompletedGame())
            {
                _closeCollider.enabled = false;
                
                
                _obstacle.enabled = true;
                _anim.CrossFadeInFixedTime("木门_词句运用_关闭", 0.2f);
               Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy014.ogg",Token);
              
            }
        }

   
        /// <summary>
        /// 播放开门动画
        /// </summary>
        public async void PlayOpenDoorAnim()
        {
            // Removing the obstacle and capsule first lets agents pass while the door swings open.
            _obstacle.enabled = false;
            _collider.enabled = false;
            _anim.CrossFadeInFixedTime("木门_词句运用_打开", 0.2f);
            await  Sound.PlayAsync("characterusingmanager.seg/audio/sound/sfxcgcjyy009.ogg",Token);
            
           // The clip length feeds the final wait; for example, a 2.0 s 打开 clip gives a 1.5 s
           // delay, counted from after the sound and the optional voice.
           var time = ChineseCharacterUtility.GetAnimatorLength(_anim,"木门_词句运用_打开");
            
            // The flag is shared with the wooden bridge, so the voice plays only on the first
            // completion of either prop.
            if(!AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Voice_FirstPlayer"])
            {
              
                AppCore.DataSave.BoolValue["CharacterUsingManagerBlock_Voice_FirstPlayer"] = true;
                AppCore.Facade.SendNotification("characterusingmanagercmds_player_to_play_anim","多宝_通用_说话");
                await Voice.PlayAsync("characterusingmanager.seg/audio/voice/vxzty2007.ogg",Token);
            }
            
            
            await UniTask.DelaySeconds(time-0.5f, false, PlayerLoopTiming.Update, Token);
            // Guards against disposal during the waits before touching the collider or sending
            // notifications.
            if(IsDisposed)return;
            _closeCollider.enabled = true;
            AppCore.Facade.SendNotification("characterusingmanagercmds_player_to_play_anim","多宝_通用_待机");
            // Releases the input lock set in ColliderWithPlayer.
            AppCore.Facade.SendNotification("characterusingmanagercmds_set_player_state",true);
            AppCore.Facade.SendNotification("characterusingmanagercmds_with_no_operate_guide",true);
            AppCore.Facade.SendNotification("characterusingmanagercmds_game_completed_to_settlement");
            
        }
    }
}
