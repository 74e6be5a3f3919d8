/*
 * Mediates one character's interaction step through notifications. The ready notice runs GetReady:
 * it sets the prefab path, instantiates the prefab, runs the InitWidget and InitPageItem hooks,
 * loads audio in batches, runs InitInteraction and then reports ready. The start notice marks the
 * block as in interaction, moves the camera back if needed, shows or hides the interaction
 * character and then calls the StartInteraction hook. Finish and ForceFinish share CommonFinish
 * and are guarded by _isFinished, so only the first of them sends the finish notice.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using XPI;
using static XPI.Res;
using PureMVC.Interfaces;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class InteractionBaseBlock : BlockMediator
    {
        protected InteractionStepWidget _view;
        protected Transform _interactionTrans;
        protected InteractionBaseWidget _interactionWidget;
        protected List<IProxy> _registerProxies;
        protected List<string> _listenNotices;

        protected string  _character;
        protected string _interactionPrefabPath;
        protected string _bookPageTexturePath;
        protected Type _audioType;
        protected bool _isNeedInteractionCharacter;
        protected string _explainCharacterKey;

        /// <summary>
        /// Sent as the character's position only when _isNeedInteractionCharacter is true.
        /// </summary>
        protected Vector2 _interactionCharacterAnchoredPos = new Vector2(-370, 222);

        protected bool _isInInteraction;

        /// <summary>
        /// Reset in OnRegistered and set by CommonFinish; it stops Finish and ForceFinish from
        /// running twice.
        /// </summary>
        bool _isFinished;

        /// <summary>
        /// Created in OnRegistered and passed to StartCor as the owner of the Start coroutine; it
        /// is disposed in ForceFinish and OnRemoved.
        /// </summary>
        public ISObject RefSObject { get; private set; }

        public InteractionBaseBlock(string mediatorName) : base(mediatorName, null)
        {
            
        }

        public InteractionBaseBlock(string mediatorName, BaseView view) : base(mediatorName, view)
        {
            
        }


        public override List<IProxy> RegisterProxies()
        {
            _registerProxies = new List<IProxy>()
            {
                new CharacterEffectProxy(),
            };
            return _registerProxies;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            _listenNotices = new List<string>()
            {
                "interactionstepcmds_get_interaction_ready",
                "interactionstepcmds_start_interaction",
                "interactionstepcmds_skip_interaction",
            };
            return _listenNotices;
        }

        /// <summary>
        /// The ready notice must carry three arguments in the order character, prefab and parent.
        /// The "as" casts turn wrongly typed arguments into null, and fewer than three arguments
        /// throws when they are indexed.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "interactionstepcmds_get_interaction_ready":
                    GetReady(args[0] as string, args[1] as GameObject, args[2] as Transform);
                    break;
                case "interactionstepcmds_start_interaction":
                    Start();
                    break;
                case "interactionstepcmds_skip_interaction":
                    ForceFinish();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _view = ViewComponent as InteractionStepWidget;
            RefSObject = new SObjectInternal();
            _isFinished = false;
            _isInInteraction = false;
        }

        /// <summary>
        /// Subclasses set _audioType; when it is left null, no audio is loaded and the step still
        /// continues.
        /// </summary>
        protected virtual void GetAudioReady()
        {
            //如果互动没有音频类
            if (null == _audioType)
            {
                Log.Info($"--{_character} 互动音频未加载--");
                return;
            }
            LoadAllAudioClip(GetAllAudioAddress());
        }

        /// <summary>
        /// Reads nested types named exactly bgm, sound or voice and collects the values of their
        /// public static string fields. Fields of other types are ignored, and GetValue(null) works
        /// because the fields are static.
        /// </summary>
        List<string> GetAllAudioAddress()
        {
            Type[] nestedTypes = _audioType.GetNestedTypes();
            List<string> clipAddressList = new List<string>();
            foreach (var nestedType in nestedTypes)
            {
                if (nestedType.Name == "bgm" || nestedType.Name == "sound" || nestedType.Name == "voice")
                {
                    FieldInfo[] clipAddress = nestedType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                    foreach (var addressInfo in clipAddress)
                    {
                        if (addressInfo.FieldType == typeof(string))
                        {
                            var clipAdd = (string)addressInfo.GetValue(null);
                            clipAddressList.Add(clipAdd);
                        }
                    }
                }
            }
            return clipAddressList;
        }

        /// <summary>
        /// Loads the clips in groups of three and awaits each group before starting the next; for
        /// example, 7 addresses load as 3, 3 and then 1. An empty list skips the loop and only
        /// logs.
        /// </summary>
        protected async void LoadAllAudioClip(List<string> allClips)
        { 
            var audioCount = 3;
            List<UniTask<IRes<AudioClip>>> tasks = new List<UniTask<IRes<AudioClip>>>();
           
            //3个一片的形式进行加载，以免一次加载过多导致主线程卡顿。
            for (int i = 0; i < allClips.Count;)
            {
                tasks.Clear();
                // The index moves forward inside this loop, and the break stops a group early when
                // the list ends, so i never goes past the last address.
                for (int j = 0; j < audioCount; j++)
                {
                    tasks.Add(
                    AppCore.Res.LoadAsync<AudioClip>(allClips[i], Token, ReleasePolicy.Manually).AsUniTask(true)
                    );
                    ++i;
                    if (i >= allClips.Count)
                        break;
                }

                // Cancellation through Token does not throw here, so the Destroyed check is what
                // stops the remaining groups after the block is removed.
                await UniTask.WhenAll(tasks).SuppressCancellationThrow();
                if (Destroyed)
                {
                    break;
                } 
            }
            Log.Info($"--{_character} 互动音频异步加载完毕, 共{allClips.Count}个音频--");
        }

        /// <summary>
        /// The order matters: SetInteractionInfo has to set the prefab path before
        /// InstantiateInteraction may load it, _character names the instance, the init hooks can
        /// rely on _interactionTrans, and ready is reported last.
        /// </summary>
        protected void GetReady(string character, GameObject interactionPre, Transform parent)
        {
            SetInteractionInfo();
            _character = character;
            InstantiateInteraction(interactionPre, parent, _character);
            InitWidget();
            InitPageItem();
            GetAudioReady();
            InitInteraction();
            SendNotification("interactionstepcmds_interaction_ready");
        }

        protected virtual void SetInteractionInfo()
        {
            _interactionPrefabPath = $"_segment#interaction/prefab/interactionbase.prefab";
            _bookPageTexturePath = null;
        }

        /// <summary>
        /// A null prefab is loaded from _interactionPrefabPath and the call blocks on Result. If
        /// that load also returns null, nothing is instantiated and _interactionTrans is not
        /// assigned.
        /// </summary>
        protected void InstantiateInteraction(GameObject interactionPre, Transform parent, string character)
        {
            if(null == interactionPre)
                interactionPre = AppCore.Res.Load<GameObject>(_interactionPrefabPath).Result;
            if (null != interactionPre)
            {
                GameObject startPre = GameObject.Instantiate(interactionPre, parent);
                startPre.name = character;
                _interactionTrans = startPre.transform;
            }
        }

        protected virtual void InitWidget()
        {

        }

        protected virtual void InitPageItem()
        {
            
        }

        protected virtual void InitInteraction()
        {
            
        }

        protected virtual void BeforeStart()
        {
            
        }

        /// <summary>
        /// Expects GetReady to have run, because _character is sent on from there.
        /// </summary>
        public virtual void Start()
        {
            _isInInteraction = true;
            BeforeStart();
            SendNotification("interactionstepcmds_set_interaction_character", _character);
            ChineseCharacterUtility.StartCor(RefSObject, PlayInteractionCharacter());
        }

        /// <summary>
        /// When the camera is away from its original point, the 0.5 second wait matches the move
        /// duration sent to it. After that, the interaction character is placed and moved aside or
        /// hidden before StartInteraction runs.
        /// </summary>
        IEnumerator PlayInteractionCharacter()
        {
            if (!AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").IsInOriPos())
            {
                SendNotification("scenecameracmds_move_to_ori_point", 0.5f);
                yield return Coro.Wait(0.5f);
            }
            if (_isNeedInteractionCharacter)
            {
                SendNotification("interactionstepcmds_interaction_character_set_position", _interactionCharacterAnchoredPos);
                SendNotification("interactionstepcmds_interaction_character_move_to_side");
            }
            else
            {
                SendNotification("interactionstepcmds_hide_interaction_character");
            }
            
            StartInteraction();
        }

        protected virtual void StartInteraction()
        {
            
        }

        /// <summary>
        /// A normal finish reports true; ForceFinish reports false.
        /// </summary>
        public virtual void Finish()
        {
            if (_isFinished)
                return;
            CommonFinish();
            SendNotification("interactionstepcmds_interaction_finish", true);
        }

        /// <summary>
        /// On top of the shared teardown, it disposes RefSObject, removes all widgets and hides the
        /// guide.
        /// </summary>
        public virtual void ForceFinish()
        {
            if (_isFinished)
                return;
            CommonFinish();
            RefSObject?.Dispose();
            RemoveAllWidget();
            SendNotification("interactionstepcmds_interaction_finish", false);
            SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// If the block is already destroyed, it returns before setting _isFinished and sends none
        /// of the notices.
        /// </summary>
        protected virtual void CommonFinish()
        {
            if(Destroyed) 
                return;
            _isFinished = true;
            _isInInteraction = false;
            //发送结束通知
            SendNotification("scenecameracmds_disable_prop_camera");
            SendNotification("scenecameracmds_disable_up_ui_camera");
            SendNotification("interactionstepcmds_hide_interaction_character");
            AppCore.UI.Close(UIs.FrmScreenDownCheck);
            AppCore.UI.Close(UIs.WndPlayerInput);
        }

        protected override void OnRemoved()
        {
            RefSObject?.Dispose(); 
        }
    }
}
