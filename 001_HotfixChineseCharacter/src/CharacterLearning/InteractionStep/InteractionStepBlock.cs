/*
 * Runs the interaction step. Character data goes into InteractionStepProxy, and each character's
 * interaction prefab and book-page texture load one at a time in the background. When an
 * interaction is requested, a child block mediator of the type the proxy names is registered and
 * handed the prefab. Loading is an async chain that schedules its own next pass and can jump ahead
 * to a priority index. A generation counter makes an older chain stop once new data arrives.
 * Notices from the child are turned into page-ready, start and complete notifications, and finish
 * or removal unregisters the child block.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using PureMVC.Interfaces;
using PureMVC.Interfaces;
using XPI;
using Animator = UnityEngine.Animator;
using CancellationTokenSource = System.Threading.CancellationTokenSource;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using Object = System.Object;
using Shader = UnityEngine.Shader;
using Stream = System.IO.Stream;
using Task = System.Threading.Tasks.Task;
using Texture = UnityEngine.Texture;
using Texture2D = UnityEngine.Texture2D;
using Transform = UnityEngine.Transform;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{

public class InteractionStepBlock : BlockMediator
{
    public const string NAME = "InteractionStepBlock";
    private InteractionStepProxy _proxy;
    /// <summary>
    /// Index chosen in the current pass. The path-based LoadInteractionBookPage also uses it as the
    /// book-page index.
    /// </summary>
    private int _thisTimeLoadIndex;

    /// <summary>
    /// Next index for the sequential scan. It is reset to 0 with each new data set.
    /// </summary>
    private int _curLoadIndex;
    private InteractionStepWidget _interactionStepWidget;
    private string _curInteractionBlockGuid;
    private bool _isFirstStep;
    /// <summary>
    /// Index to load ahead of the scan, or -1 for none. It is cleared once that index is loaded.
    /// </summary>
    private int _priorLoadIndex = -1;
    /// <summary>
    /// Increased on each SET_DATA_AND_PREPARE_LOADING. Every await in the load chain compares its
    /// captured copy with this value, so a chain started for older data exits instead of writing
    /// into the proxy.
    /// </summary>
    private int _loadGeneration;

    public InteractionStepBlock() : base(NAME, null)
    {
    }

    public override List<PureMVC.Interfaces.IProxy> RegisterProxies()
    {
        List<PureMVC.Interfaces.IProxy> proxies = new List<PureMVC.Interfaces.IProxy>();
        proxies.Add(new InteractionBindProxy());
        proxies.Add(new InteractionStepProxy());
        return proxies;
    }

    public override Dictionary<string, Type> RegisterCommandTypes()
    {
        Dictionary<string, Type> commands = new Dictionary<string, Type>();
        commands.Add(InteractionStepCmds.PLAY_INTERACTION_CHARACTER, typeof(PlayInteractionCharacterCmd));
        return commands;
    }

    public override List<string> ListenNotices()
    {
        List<string> notices = new List<string>();
        notices.Add(InteractionStepCmds.SET_DATA_AND_PREPARE_LOADING);
        notices.Add(InteractionStepCmds.SET_CURRENT_INTERACTION);
        notices.Add(InteractionStepCmds.INTERACTION_READY);
        notices.Add(InteractionStepCmds.INTERACTION_ENVIRONMENT_READY);
        notices.Add(InteractionStepCmds.INTERACTION_FINISH);
        notices.Add(InteractionStepCmds.REMOVE_CURRENT_INTERACTION);
        notices.Add(InteractionStepCmds.LOAD_INTERACTION_BOOK_PAGE);
        return notices;
    }

    public override void HandleNotices(string name, object[] args)
    {
        switch (name)
        {
            case InteractionStepCmds.SET_DATA_AND_PREPARE_LOADING:
                // args hold string arrays at [0] and [1] for the proxy, an optional priority index
                // at [2] (null means none) and an optional first-step flag at [3]. When [3] is
                // absent, _isFirstStep keeps its earlier value.
                _proxy.UpdateInteractionCharacterData(args[0] as string[], args[1] as string[]);
                if (args.Length > 2 && args[2] != null)
                {
                    _priorLoadIndex = (int)args[2];
                }
                else
                {
                    _priorLoadIndex = -1;
                }

                if (args.Length > 3)
                {
                    _isFirstStep = (bool)args[3];
                }

                _curLoadIndex = 0;
                _loadGeneration++;
                // Starts a new chain. The earlier chain sees the changed generation after its next
                // await and stops.
                LoadInteraction();
                break;
            case InteractionStepCmds.SET_CURRENT_INTERACTION:
                int index = (int)args[0];
                TrySetCurrentInteraction(index);
                break;
            case InteractionStepCmds.INTERACTION_READY:
                SendNotification(InteractionStepCmds.READY_INTERACTION_PAGE_TEX);
                break;
            case InteractionStepCmds.INTERACTION_ENVIRONMENT_READY:
                SendNotification(InteractionStepCmds.START_INTERACTION);
                break;

            case InteractionStepCmds.INTERACTION_FINISH:
                RemoveCurrentInteraction();
                // args[0] is passed on unchanged with INTERACTION_COMPLETE after the child block
                // is removed.
                SendNotification(InteractionStepCmds.INTERACTION_COMPLETE, args[0]);
                break;

            case InteractionStepCmds.REMOVE_CURRENT_INTERACTION:
                RemoveCurrentInteraction();
                break;
            case InteractionStepCmds.LOAD_INTERACTION_BOOK_PAGE:
                LoadInteractionBookPage((string)args[0]);
                break;
        }
    }

    private async void TrySetCurrentInteraction(int index)
    {
        // If the prefab is not loaded yet, the waiting UI opens and the proxy is polled every 0.1
        // s until the background loader has stored the prefab. The loop exits early only if this
        // mediator is destroyed.
        GameObject interactionPre = _proxy.GetInterctionPre(index);
        if (null == interactionPre)
        {
            SendNotification(AppCmd.OPEN_WAITING_UI);
            while (null == interactionPre)
            {
                await UniTask.DelaySeconds(0.1f).SuppressCancellationThrow();
                if (Destroyed) return;
                interactionPre = _proxy.GetInterctionPre(index);
            }

            SendNotification(AppCmd.CLOSE_WAITING_UI);
        }

        // The child block is created only after the prefab exists. GET_INTERACTION_READY carries
        // the character, the prefab and the widget transform.
        _curInteractionBlockGuid = RegisterInteractionBlock(_proxy.GetInteractionBlockType(index));
        SendNotification(InteractionStepCmds.GET_INTERACTION_READY, _proxy.GetCharacter(index),
            _proxy.GetInterctionPre(index), _interactionStepWidget.transform);
    }

    protected override void OnRegistered()
    {
        _curInteractionBlockGuid = null;
        _interactionStepWidget = (ViewComponent as InteractionStepWidget);

        // _proxy must be set here before any notice arrives, because HandleNotices and the loaders
        // use it without null checks.
        _proxy = AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy");

        AppCore.UI.ShowAsync(UIs.WndInteractionCharacter);
    }

    private string RegisterInteractionBlock(Type type)
    {
        // Builds a new id for each registration from the type name, an underscore and 32 hex
        // digits (Guid format N), so repeated interactions of one type get distinct ids.
        string guid = $"{type.Name}_{Guid.NewGuid():N}";
        // The type needs a public constructor that takes the guid string. The new mediator shares
        // this block's view component and is kept in _blocks, so RemoveCurrentInteraction can
        // later remove it by that guid.
        BlockMediator block = Activator.CreateInstance(type, new object[] { guid }) as BlockMediator;
        block.ViewComponent = ViewComponent;
        PureMVCUtil.RegisterBlockMediator(block);
        _blocks.Add(block);

        return guid;
    }

    private async void LoadInteraction()
    {
        int generation = _loadGeneration;
        // Each pass first waits 0.1 s, then stops if the mediator is destroyed or newer data has
        // arrived.
        await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
        if (Destroyed || generation != _loadGeneration) return;
        if (_proxy.GetIsAllLoaded())
        {
            SendNotification(InteractionStepCmds.ALL_INTERACTION_LOADED);
            return;
        }

        // An unloaded priority index comes first. Otherwise the scan skips loaded indices by
        // starting another pass: with 0 and 1 already loaded, two passes of 0.1 s each move
        // _curLoadIndex to 2, and index 2 is loaded.
        if (_priorLoadIndex >= 0 && !_proxy.GetIsLoaded(_priorLoadIndex))
        {
            _thisTimeLoadIndex = _priorLoadIndex;
        }
        else
        {
            if (_proxy.GetIsLoaded(_curLoadIndex))
            {
                _curLoadIndex++;
                LoadInteraction();
                return;
            }

            _thisTimeLoadIndex = _curLoadIndex;
            _curLoadIndex++;
        }

        IRes<GameObject> prefab = await AppCore.Res.LoadAsync<GameObject>(_proxy.GetInterctionPrePath(_thisTimeLoadIndex), Token);

        if (Destroyed || generation != _loadGeneration) return;

        // If the character's own prefab fails to load, the default prefab is stored under the same
        // index. If that also fails, the chain ends and this index stays unloaded.
        if (null == prefab || null == prefab.Result)
        {
            Log.Info($"{_proxy.GetCharacter(_thisTimeLoadIndex)}互动加载不到, 使用默认互动", Color.red);
            prefab = await AppCore.Res.LoadAsync<GameObject>(_proxy.GetDefaultInterctionPrePath(), Token);
            if (Destroyed || generation != _loadGeneration) return;
            if (null == prefab || null == prefab.Result) return;
        }

        _proxy.SetLoaded(_thisTimeLoadIndex, prefab.Result);

        // The book page for the same index is awaited before the next pass, so the prefab and the
        // page load in order.
        await LoadInteractionBookPage(_thisTimeLoadIndex).SuppressCancellationThrow();
        if (Destroyed || generation != _loadGeneration) return;

        if (_priorLoadIndex >= 0
            && _proxy.GetIsLoaded(_priorLoadIndex))
        {
            _priorLoadIndex = -1;
        }

        // _isFirstStep is not cleared here, so these two notices follow every loaded index for as
        // long as it stays true.
        if (_isFirstStep)
        {
            SendNotification(InteractionStepCmds.READY_INTERACTION_PAGE_TEX);
            SendNotification(CharacterLearningCmds.FIRST_STEP_BASE_LOADED);
        }

        // The chain continues until GetIsAllLoaded reports true, which sends
        // ALL_INTERACTION_LOADED.
        LoadInteraction();
    }

    private async UniTask LoadInteractionBookPage(int index)
    {
        int generation = _loadGeneration;
        // The page is stored only if the mediator is still alive, the data generation is unchanged
        // and the load succeeded.
        IRes<Texture> text = await AppCore.Res.LoadAsync<Texture>(_proxy.GetInterctionBookPagePath(index), Token);
        if (!Destroyed && generation == _loadGeneration && text.IsLoaded)
        {
            _proxy.SetBookPage(index, text.Result);
        }
    }

    private async void LoadInteractionBookPage(string path)
    {
        // Variant for LOAD_INTERACTION_BOOK_PAGE. It checks no generation and stores the texture
        // under _thisTimeLoadIndex, the index the loader chose most recently.
        IRes<Texture> text = await AppCore.Res.LoadAsync<Texture>(path, Token);
        if (!Destroyed && text.IsLoaded)
        {
            _proxy.SetBookPage(_thisTimeLoadIndex, text.Result);
        }
    }

    private void RemoveCurrentInteraction()
    {
        // When no child is registered, only the guide-hide notice is sent.
        if (null != _curInteractionBlockGuid)
        {
            RemoveBlock(_curInteractionBlockGuid);
            _curInteractionBlockGuid = null;
        }

        SendNotification(GuideCmds.HIDE_GUIDE);
    }

    protected override void OnRemoved()
    {
    }
}
}
