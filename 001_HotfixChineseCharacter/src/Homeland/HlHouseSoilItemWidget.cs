/*
 * Runs one planting plot: dropping a seed, stepping through growth stages, spawning fruit and
 * clearing the plot again. SetStartPlanting plays the seed drop, moves curGrowingStateType one
 * step past Null and calls ChangeGrowingState. ChangeGrowingState loads and spawns the seed or
 * plant prefab for that stage, times the animations with UniTask delays, and in the 生长 stage fills
 * _curInPlantFruitWidgets with mushroom, corn or generic fruit widgets. GrowingUpMethod and
 * ManurePlant advance the plot later, while _isGrowingAnim blocks a new step during an animation.
 * Fruit widgets report back through CheckFruitsInPlant, and CutPlant, RemovePlant and ResetSoil
 * tear the plot down.
 */
namespace Hotfix.ChineseCharacter.Homeland
{


using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using DG.Tweening;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using XPI;
using static XPI.Res;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// 精灵之家种植区控件
/// </summary>
public class HlHouseSoilItemWidget : BaseWidget
{
    // 土地对象
    private Transform _soilObj;

    /// <summary>
    /// 是否施肥
    /// </summary>
    private bool _isGetManure;


    /// <summary>
    /// 种植区的碰撞体
    /// </summary>
    private BoxCollider _boxCollider;

    /// <summary>
    /// 种植中吗
    /// </summary>
    private bool _isPlanting;

    /// <summary>
    /// 动作中吗？ 蘑菇相关。就是 播种中
    /// </summary>
    private bool _isGrowingAnim;

    /// <summary>
    /// Seed kind chosen in SetStartPlanting; it picks the plant prefab in plantPathDic, the fruit
    /// prefab paths and which fruit generator runs.
    /// </summary>
    public HlHouseProxy.PlantingSeedType seedType;

    /// <summary>
    /// 当前用种子生长中的形态
    /// </summary>
    public HlHouseProxy.PlantingGrowingStateType curGrowingStateType;

    /// <summary>
    /// Spawned seed model from the 种子 stage; the 生长 stage plays the Animator on its first child, so
    /// that stage needs this set first.
    /// </summary>
    private Transform _seedTf;
    private GameProxy _gameProxy;
    private HlHouseProxy _houseProxy;
    private HlHousePlantItemWidget _plantItemWidget;
    /// <summary>
    /// Fruit widgets still on the plant; CheckFruitsInPlant removes them one by one and ResetSoil
    /// disposes whatever remains.
    /// </summary>
    private List<HlHouseFruitItemWidget> _curInPlantFruitWidgets;
    /// <summary>
    /// Number of fruits the current generator spawns: 1 for a mushroom, or the number of fruit
    /// parent transforms the plant returns.
    /// </summary>
    private int _fruitNum;
    private StringBuilder _sb;
    private Transform _fruitParentTransform;

    protected HlHouseSoilItemWidget(Transform transform) : base(transform)
    {
    }

    /// <summary>
    /// The prefab must keep a fixed child order: index 0 soil, 1 fruit parent, 2 refresh effect, 3
    /// seeding plane effect. Reordering those children breaks every later lookup.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        _soilObj = transform.GetChild(0);
        _fruitParentTransform = transform.GetChild(1);
        _refreshEffectTf = transform.GetChild(2);
        _bagSeedingPlaneEffect = transform.GetChild(3).gameObject;
        _soilObj.gameObject.SetActive(false);
        _sb = new StringBuilder();
        _boxCollider = gameObject.GetComponent<BoxCollider>();
    }

    public Transform GetFruitsParents()
    {
        return _fruitParentTransform;
    }

    /// <summary>
    /// Fetches the proxies once and resets the stage flags without destroying spawned objects,
    /// unlike ResetSoil. It must run before planting, because ChangeGrowingState and the fruit
    /// generators dereference _houseProxy and _gameProxy.
    /// </summary>
    public void InitSoil()
    {
        if (_houseProxy == null)
        {
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>(nameof(HlHouseProxy));
        }

        if (_gameProxy == null)
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
        }

        curGrowingStateType = HlHouseProxy.PlantingGrowingStateType.Null;
        _soilObj.gameObject.SetActive(false);
        _isPlanting = false;
    }

    /// <summary>
    /// 开始种植了
    /// </summary>
    /// <param name="type"></param>
    /// <param name="seedItemWidget"></param>
    public async void SetStartPlanting(HlHouseProxy.PlantingSeedType type, HlHouseSeedItemBaseWidget seedItemWidget)
    {
        // A second drop onto a plot already planting is ignored, so only the first seed counts.
        if (_isPlanting)
        {
            return;
        }

        _isPlanting = true;
        // The collider stays off during the seed drop and the first stage animation, so the plot
        // takes no input until it is re-enabled below. If the widget is disposed first, it is
        // never re-enabled.
        _boxCollider.enabled = false;
        seedType = type;
        seedItemWidget.PutDownSeed(transform, _bagSeedingPlaneEffect);
        // This one-second wait gives PutDownSeed time to play before the seed model appears.
        // Cancellation is swallowed, so the IsDisposed check is the only exit after teardown.
        await UniTask.DelaySeconds(1f).SuppressCancellationThrow();
        if (IsDisposed)
        {
            return;
        }

        // Resetting to Null and then incrementing always lands on the enum value that follows
        // Null, whatever state the plot held before.
        curGrowingStateType = HlHouseProxy.PlantingGrowingStateType.Null;
        curGrowingStateType++;
        await ChangeGrowingState(curGrowingStateType).SuppressCancellationThrow();
        if (IsDisposed)
        {
            return;
        }

        _boxCollider.enabled = true;
    }

    /// <summary>
    /// Returns true when the plot is empty (Null) or at 成熟. Every stage in between returns false.
    /// </summary>
    public bool CheckIsMatureOrNull()
    {
        switch (curGrowingStateType)
        {
            case HlHouseProxy.PlantingGrowingStateType.Null:
            case HlHouseProxy.PlantingGrowingStateType.成熟:
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// 增加施肥数量
    /// </summary>
    public async void GrowingUpMethod(bool isManure = false)
    {
        // Does nothing on an empty or unplanted plot, so manure or growth calls before a seed is
        // planted have no effect.
        if (!_isPlanting || curGrowingStateType == HlHouseProxy.PlantingGrowingStateType.Null)
        {
            return;
        }

        //设置施肥完毕了
        if (isManure)
        {
            // The manure flag only ever goes from false to true here. Only ResetSoil clears it, so
            // one manuring makes every later fruit generation use the big variant.
            _isGetManure = isManure;
        }

        //修改生长形态
        if (curGrowingStateType < HlHouseProxy.PlantingGrowingStateType.成熟)
        {
            //修改状态前 这边等动作播放完成
            if (!_isGrowingAnim)
            {
                // A call that arrives while _isGrowingAnim is set is dropped, not queued. The
                // manure flag above is still latched, though.
                curGrowingStateType++;
                await ChangeGrowingState(curGrowingStateType).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
        }
        else
        {
            //已经成熟了。 应该在这里 播放一个 完全成熟的动作。 蘑菇这边用这个动作来生长的 
            _plantItemWidget?.GetManure();
        }
    }

    /// <summary>
    /// 修改生长状态
    /// </summary>
    /// <param name="growingStateType">生长形态</param>
    /// <returns></returns>
    async UniTask ChangeGrowingState(HlHouseProxy.PlantingGrowingStateType growingStateType)
    {
        // Set for the whole stage animation and cleared only after the final wait. Early returns
        // on disposal or a failed load leave it set.
        _isGrowingAnim = true;
        float waitTime = 0.2f;
        curGrowingStateType = growingStateType;
        IRes<GameObject> res = null;
        switch (growingStateType)
        {
            case HlHouseProxy.PlantingGrowingStateType.生长:
                // The plant prefab path is looked up by seedType in plantPathDic, and a missing
                // key throws. Load failures and disposal end the call silently.
                res = await AppCore.Res.LoadAsync<GameObject>(_houseProxy.plantPathDic[seedType], Token);
                if (IsDisposed || res == null || res.Result == null)
                {
                    return;
                }

                GameObject objPlant = Object.Instantiate(res.Result, transform);
                _plantItemWidget = AddWidget<HlHousePlantItemWidget>(objPlant.transform);
                _plantItemWidget.InitPlant(seedType, this);
                // PlantGrowing returns the growth animation length, and the code waits that long
                // before ripening or spawning fruit.
                waitTime = _plantItemWidget.PlantGrowing();
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01088.ogg");
                // Needs _seedTf from the 种子 stage; if this stage runs first, _seedTf is null here.
                _seedTf.GetChild(0).GetComponent<Animator>().Play("种子_精灵之家_生长", 0, 0);
                await UniTask.DelaySeconds(waitTime).SuppressCancellationThrow();

                if (
                    IsDisposed
                    || _plantItemWidget == null
                )
                {
                    return;
                }

                // Mushrooms grow through GrowingMushRoom and then a single fruit. waitTime is
                // zeroed afterwards, so the shared wait below adds no delay for them.
                if (seedType == HlHouseProxy.PlantingSeedType.MushRoom)
                {
                        waitTime = _plantItemWidget.GrowingMushRoom(_isGetManure);
                        await UniTask.DelaySeconds(waitTime).SuppressCancellationThrow();
                        if (IsDisposed)
                        {
                            return;
                        }
                        await GenerateMushRoom(_isGetManure).SuppressCancellationThrow();

                        if (IsDisposed)
                        {
                            return;
                        }
                        
                        waitTime = 0;
                }
                else
                {
                    waitTime = _plantItemWidget.PlantRipe();
                    // Fruit generation starts 0.1 s before the ripen animation ends. For example,
                    // if PlantRipe returns 1.2, the wait is 1.1 s, and the 0.35 s set below
                    // follows the fruit loads.
                    await UniTask.DelaySeconds(waitTime - 0.1f).SuppressCancellationThrow();
                    if (IsDisposed)
                        return;
                    //生成果实
                    if (seedType == HlHouseProxy.PlantingSeedType.Corn)
                    {
                        await GenerateCorn(_isGetManure).SuppressCancellationThrow();
                    }
                    else
                    {
                        await BearFruit(_isGetManure).SuppressCancellationThrow();
                    }

                    if (IsDisposed)
                    {
                        return;
                    }

                    waitTime = 0.35f;
                }

                // Reports a planting-related mission check to the house proxy once fruit has been
                // spawned for this stage.
                _houseProxy.CheckTargetMissionTypeSprite(FurnitureType.种植区_新家具_种子车.ToString());
                break;
            case HlHouseProxy.PlantingGrowingStateType.种子:
                res = await AppCore.Res.LoadAsync<GameObject>(_houseProxy.seedObjPath, Token);
                if (IsDisposed || res == null || res.Result == null)
                {
                    return;
                }

                _seedTf = Object.Instantiate(res.Result, transform).transform;
                // The seed starts at zero scale and tweens to full size over 0.5 s. SetLink ties
                // the tween to the seed object, so destroying the seed stops it, and waitTime
                // matches the tween length.
                _seedTf.localScale = Vector3.zero;
                _seedTf.DOScale(Vector3.one, 0.5f).SetLink(_seedTf.gameObject);
                waitTime = 0.5f;
                break;
            default:
                return;
        }

        // Shared trailing wait: 0.5 s for a seed, 0 for mushrooms, 0.35 s for other fruit, or the
        // 0.2 s default.
        await UniTask.DelaySeconds(waitTime).SuppressCancellationThrow();
        if (IsDisposed)
        {
            return;
        }

        _isGrowingAnim = false;
        if (growingStateType < curGrowingStateType)
        {
            HlHouseProxy.PlantingGrowingStateType type = growingStateType;
            growingStateType = type + 1;
            await ChangeGrowingState(type).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
        }

        // The watering notification is sent only when the player lacks auto-watering.
        if (!_gameProxy.HlHouseHasAutoWatering())
        {
            AppCore.Facade.SendNotification("hlhouseplantingcmds_auto_water_planting");
        }
    }
    
    /// <summary>
    /// 蘑菇成熟 生成个蘑菇结果
    /// </summary>
    /// <param name="isBigFruit">是否施肥</param>
    public async UniTask GenerateMushRoom(bool isBigFruit)
    {
        // The list is created lazily and cleared, not disposed, so widgets from an earlier
        // generation that are still listed drop out of tracking here.
        _curInPlantFruitWidgets ??= new List<HlHouseFruitItemWidget>();
        _curInPlantFruitWidgets.Clear();
        List<string> prefabString = _houseProxy.FruitInPlantPathName(HlHouseProxy.PlantingSeedType.MushRoom, isBigFruit);
        _fruitNum = 1;
        // Only the first path from FruitInPlantPathName is used, and _fruitNum is fixed at 1 even
        // if the load fails.
        var fruitRes = await AppCore.Res.LoadAsync<GameObject>(prefabString[0], Token);
        if (!IsDisposed && fruitRes != null && fruitRes.Result != null)
        {
            //这一步是为了优化下种子的大小，
            GameObject fruitObj = Object.Instantiate(fruitRes.Result, transform);
            // The suffix comes from a counter on GameProxy that is bumped right after. With the
            // counter at 7, the name gets "_7" and the next fruit gets "_8".
            fruitObj.name += $"_{_gameProxy.GetFruitNum()}";
            _gameProxy.AddFruitNum();
            fruitObj.transform.localPosition = Vector3.zero;
            fruitObj.transform.localEulerAngles = Vector3.zero;
            fruitObj.transform.localScale = Vector3.one;
            fruitObj.transform.GetChild(0).gameObject.SetActive(false);
            // The unmanured mushroom is rescaled by bigMushroom, while the manured one keeps unit
            // scale.
            if (!isBigFruit)
            {
                fruitObj.transform.localScale = Vector3.one * _houseProxy.bigMushroom;
            }

            HlHouseFruitItemWidget fruitItemWidget = AddWidget<HlHouseFruitItemWidget>(fruitObj.transform);
            fruitItemWidget.InitFruit(this, null, null, _fruitParentTransform, isBigFruit);
            _curInPlantFruitWidgets.Add(fruitItemWidget);
        }
    }

    /// <summary>
    /// 玉米成熟 生成个玉米结果
    /// </summary>
    /// <param name="isBigFruit">是否施肥</param>
    public async UniTask GenerateCorn(bool isBigFruit)
    {
        _curInPlantFruitWidgets ??= new List<HlHouseFruitItemWidget>();
        _curInPlantFruitWidgets.Clear();

        if (_plantItemWidget != null)
        {
            // Fruit slots come from the plant. Prefab paths come from the proxy and are indexed
            // with the same i, so the two lists are expected to match in length; a mismatch is
            // only logged.
            List<Transform> fruitTransforms = _plantItemWidget.GetFruitParents(isBigFruit);
            List<string> prefabString = _houseProxy.FruitInPlantPathName(seedType, isBigFruit);
            if (prefabString.Count != fruitTransforms.Count)
            {
                XPI.Log.Info($"===检查果实父节点个数{fruitTransforms.Count} 和 预制体个数{prefabString.Count}是否对应",
                    Color.red);
            }

            string fruitShellPath = _houseProxy.FruitPathName(seedType, isBigFruit);
            _fruitNum = fruitTransforms.Count;
            // Each corn fruit waits on two loads in sequence. Disposal or a failed load ends the
            // loop early, leaving only the fruits built so far in the list.
            for (int i = 0; i < _fruitNum; i++)
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(prefabString[i], Token);
                if (
                    IsDisposed
                    || res == null
                    || res.Result == null
                )
                {
                    return;
                }

                //这一步是为了优化下种子的大小，
                IRes<GameObject> fruitShellRes = await AppCore.Res.LoadAsync<GameObject>(fruitShellPath, Token);
                if (
                    IsDisposed
                    || fruitShellRes == null
                    || fruitShellRes.Result == null
                )
                {
                    return;
                }

                if (_plantItemWidget == null)
                {
                    return;
                }

                GameObject fruitPrefabObj = Object.Instantiate(res.Result, transform);
                fruitPrefabObj.transform.localPosition = Vector3.zero;
                fruitPrefabObj.transform.localEulerAngles = Vector3.zero;
                fruitPrefabObj.transform.localScale = Vector3.one;
                // The mesh collider goes on the first child of the fruit prefab, so that prefab
                // needs its mesh at child 0.
                fruitPrefabObj.transform.GetChild(0).gameObject.AddComponent<MeshCollider>();

                // The holder is named from the seed type, slot index and global counter. For
                // example, Corn in slot 2 with the counter at 7 gives "果实Corn_2_7".
                GameObject fruitObj = new GameObject($"果实{seedType.ToString()}_{i}_{_gameProxy.GetFruitNum()}");
                _gameProxy.AddFruitNum();
                fruitObj.transform.SetParent(fruitTransforms[i]);
                fruitObj.transform.localPosition = Vector3.zero;
                fruitObj.transform.localEulerAngles = Vector3.zero;
                fruitObj.transform.localScale = Vector3.one;
                fruitPrefabObj.transform.SetParent(fruitObj.transform);
                GameObject fruitInPlantObj = Object.Instantiate(fruitShellRes.Result, fruitObj.transform);
                fruitInPlantObj.name = fruitObj.name;
                fruitInPlantObj.transform.localPosition = Vector3.zero;
                // The in-plant shell is turned 180° around Y relative to its holder. BearFruit
                // applies the same rotation.
                fruitInPlantObj.transform.localEulerAngles = new Vector3(0, 180, 0);
                fruitInPlantObj.transform.localScale = Vector3.one;
                HlHouseFruitItemWidget fruitItemWidget = AddWidget<HlHouseFruitItemWidget>(fruitObj.transform);
                fruitItemWidget.InitFruit(this, fruitPrefabObj, fruitInPlantObj, _fruitParentTransform,
                    isBigFruit);
                _curInPlantFruitWidgets.Add(fruitItemWidget);
            }
        }
    }

    /// <summary>
    /// 种子成熟 生成个水果。
    /// </summary>
    /// <param name="isBigFruit">是否施肥</param>
    public async UniTask BearFruit(bool isBigFruit)
    {
        _curInPlantFruitWidgets ??= new List<HlHouseFruitItemWidget>();
        _curInPlantFruitWidgets.Clear();

        if (_plantItemWidget != null)
        {
            // One fruit spawns for each slot the plant returns. An empty slot list spawns nothing,
            // so CheckFruitsInPlant never fires the harvest notification.
            List<Transform> fruitParents = _plantItemWidget.GetFruitParents(isBigFruit);
            string fruitPath = _houseProxy.FruitPathName(seedType, isBigFruit);
            _fruitNum = fruitParents.Count;
            for (int i = 0; i < _fruitNum; i++)
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(fruitPath, Token);
                if (
                    IsDisposed
                    || res == null
                    || res.Result == null
                )
                {
                    return;
                }

                // The parent of each slot is passed to InitFruit as the fruit's plant-side object,
                // where GenerateCorn passes its own fruit prefab instance instead.
                GameObject parentObj = fruitParents[i].parent.gameObject;
                GameObject fruitObj = new GameObject($"果实{seedType.ToString()}_{i}_{_gameProxy.GetFruitNum()}");
                _gameProxy.AddFruitNum();
                fruitObj.transform.SetParent(fruitParents[i]);
                fruitObj.transform.localPosition = Vector3.zero;
                fruitObj.transform.localEulerAngles = Vector3.zero;
                fruitObj.transform.localScale = Vector3.one;
                // Each fruit holder gets a 0.18-unit cube collider, reusing an existing
                // BoxCollider if there is one.
                fruitObj.GetOrAddComponent<BoxCollider>().size = new Vector3(0.18f, 0.18f, 0.18f);
                GameObject fruitInPlantObj = Object.Instantiate(res.Result, fruitObj.transform);
                fruitInPlantObj.name = fruitObj.name;
                fruitInPlantObj.transform.localPosition = Vector3.zero;
                fruitInPlantObj.transform.localEulerAngles = new Vector3(0, 180, 0);
                fruitInPlantObj.transform.localScale = Vector3.one;
                HlHouseFruitItemWidget fruitItemWidget = AddWidget<HlHouseFruitItemWidget>(fruitObj.transform);
                fruitItemWidget.InitFruit(this, parentObj, fruitInPlantObj, _fruitParentTransform, isBigFruit);
                _curInPlantFruitWidgets.Add(fruitItemWidget);
            }
        }
    }

    /// <summary>
    /// Fruit widgets call this when they leave the plant. The last removal sends the harvest
    /// notification with this plot. A null or already empty list returns early, so the notification
    /// goes out once per batch.
    /// </summary>
    public void CheckFruitsInPlant(HlHouseFruitItemWidget widget)
    {
        if (_curInPlantFruitWidgets == null || _curInPlantFruitWidgets.Count == 0)
        {
            return;
        }

        _curInPlantFruitWidgets.Remove(widget);
        if (_curInPlantFruitWidgets.Count == 0)
        {
            AppCore.Facade.SendNotification("hlhouseplantingcmds_get_fruit", this);
        }
    }

    /// <summary>
    /// 修改施肥进度等级
    /// </summary>
    /// <param name="manureToolWidget"></param>
    public async void ManurePlant(HlHouseManureToolWidget manureToolWidget)
    {
        // After the tool animation and a 0.2 s wait, growth is routed through GrowingUpMethod,
        // which applies the same planting and animation checks.
        if (_isPlanting || curGrowingStateType <= HlHouseProxy.PlantingGrowingStateType.成熟)
        {
            manureToolWidget.PlayManureAnim();
            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            // Called with isManure set, so this path sets the big-fruit flag.
            GrowingUpMethod(true);
        }
    }

    /// <summary>
    /// 重置或剪根后的动作
    /// </summary>
    /// <param name="scissorToolWidget"></param>
    public async void CutPlant(HlHouseScissorToolWidget scissorToolWidget)
    {
        // Cutting only works on a plot with a seed in it. The effect is hidden and shown again so
        // it restarts, after ResetSoil has done the same.
        if (_isPlanting)
        {
            scissorToolWidget.PlayCutAnim();
            await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
            ResetSoil();
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01089.ogg");
            App.Main.EffectManager.HideHolders("RefreshEffect_Holder",
                _refreshEffectTf.gameObject);
            App.Main.EffectManager.ShowHolders("RefreshEffect_Holder", _refreshEffectTf.gameObject);
        }
    }

    /// <summary>
    /// 移除所有植物
    /// </summary>
    public async void RemovePlant()
    {
        // Clears the plot at once. The delay after it has nothing following it.
        ResetSoil();
        await UniTask.DelaySeconds(0.2f).SuppressCancellationThrow();
    }

    /// <summary>
    /// Reverts the plot to the empty Null state. It destroys the seed and plant objects and
    /// disposes any fruit widgets still listed, passing true for mushrooms.
    /// </summary>
    public void ResetSoil()
    {
        curGrowingStateType = HlHouseProxy.PlantingGrowingStateType.Null;
        _soilObj.gameObject.SetActive(false);
        _isPlanting = false;
        _isGetManure = false;
        App.Main.EffectManager.HideHolders("RefreshEffect_Holder", _refreshEffectTf.gameObject);
        App.Main.EffectManager.ShowHolders("RefreshEffect_Holder", _refreshEffectTf.gameObject);
        if (_seedTf)
        {
            Object.Destroy(_seedTf.gameObject);
            _seedTf = null;
        }

        if (_plantItemWidget != null)
        {
            Object.Destroy(_plantItemWidget.gameObject);
            _plantItemWidget = null;
        }

        if (_curInPlantFruitWidgets != null)
        {
            for (int i = 0; i < _curInPlantFruitWidgets.Count; i++)
            {
                _curInPlantFruitWidgets[i].Dispose(_curInPlantFruitWidgets[i].SeedType == HlHouseProxy.PlantingSeedType.MushRoom);
            }

            _curInPlantFruitWidgets.Clear();
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when the fruit parent has no children, so callers
    /// must check for null.
    /// </summary>
    public List<Transform> GetFruitsTransform()
    {
        if (_fruitParentTransform.childCount == 0)
        {
            return null;
        }

        List<Transform> fruitsTransform = new List<Transform>();
        for (int i = 0; i < _fruitParentTransform.childCount; i++)
        {
            fruitsTransform.Add(_fruitParentTransform.GetChild(i));
        }

        return fruitsTransform;
    }

    /// <summary>
    /// Assigned in Initialize from children 2 and 3; the refresh effect is restarted on reset and
    /// cut, and the plane effect is handed to the seed widget when a seed is put down.
    /// </summary>
    private Transform _refreshEffectTf;
    private GameObject _bagSeedingPlaneEffect;
}
}
