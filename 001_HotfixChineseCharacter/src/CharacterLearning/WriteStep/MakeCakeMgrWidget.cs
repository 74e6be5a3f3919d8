/*
 * Builds a stacked cake while the player writes a character's strokes. Each stroke lifts pieces
 * off a prepared flavor model, groups them under a reusable carrier, pops the carrier up at the
 * stroke position and curves it onto a cake floor. Once three floors are passed, strawberries are
 * flown onto the top instead. InitManager must run before FlyToTable because it loads the dot-line
 * sprites, picks one model per floor from MakeCakeData and resets the counters. SkipGameMethod
 * sets a flag that every animation stage checks, destroys running curve movers and returns
 * recorded pieces to their original parents.
 */
using System.Collections.Generic;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
  public class MakeCakeMgrWidget : BaseWidget
  {
    /// <summary>
    /// Three dot-line sprites, indexed by floor count minus one. Stays null until LoadSprite
    /// completes.
    /// </summary>
    private Sprite[] _cakeSprite;

    private List<GameObject> _cakeTypeModleParent = new List<GameObject>();
    public List<Transform> cakeFloorTFs = new List<Transform>();
    private Transform _strawberryParent;
    private Transform _cakeParent;
    /// <summary>
    /// Models chosen for the current round, one per floor in floor order. FlyToTable and CakeFly
    /// index it with _curFloorNum - 1.
    /// </summary>
    private List<GameObject> _useCakeTypeModleParent = new List<GameObject>();
    /// <summary>
    /// Number of child pieces each stroke takes. It is 1 for ordinary strokes; the last stroke sets
    /// it to everything that remains.
    /// </summary>
    private int _perFlyNum = 1;
    private MakeCakeData _makeCakeData;
    private int _totalStrokeCount;
    private int _currentStrokeCount;
    /// <summary>
    /// The 1-based floor being filled. Any value above 3 means the strawberry phase.
    /// </summary>
    private int _curFloorNum = 1;
    public Transform fruitDecorateTF;
    private List<Renderer> _rds = new List<Renderer>();
    /// <summary>
    /// Carrier objects. A carrier counts as free when it has no children.
    /// </summary>
    private List<GameObject> _flyObjs = new List<GameObject>();
    /// <summary>
    /// Maps each original parent to the pieces taken from it, so SkipGameMethod can put them back.
    /// </summary>
    private Dictionary<Transform, List<Transform>> _flyObjParentDic = new Dictionary<Transform, List<Transform>>();
    private List<CurveMover> _cv = new List<CurveMover>();
    /// <summary>
    /// Set by SkipGameMethod and cleared by InitManager. Pending callbacks stop at each stage while
    /// it is set.
    /// </summary>
    private bool _isSkip;

    public GameObject CakeParent { get; private set; }

    public GameObject CakeFloor0 { get; private set; }

    public GameObject CakeFloor1 { get; private set; }

    public GameObject CakeFloor2 { get; private set; }

    public GameObject FruitDecorate { get; private set; }

    public GameObject CakeModel0 { get; private set; }

    public GameObject CakeModel1 { get; private set; }

    public GameObject CakeModel2 { get; private set; }

    public GameObject CakeModel3 { get; private set; }

    public GameObject CakeModel4 { get; private set; }

    public GameObject StrawberryParent { get; private set; }

    public GameObject EatEffects { get; private set; }

    protected MakeCakeMgrWidget(Transform transform)
      : base(transform)
    {
    }

    protected override void InitFinder()
    {
      base.InitFinder();
      // Objects are found by hierarchy path: three floor blocks under the assembled cake, five
      // flavor models, the strawberries and the eat effects.
      this.CakeParent = BaseView.FindObject("拼蛋糕", this.transform);
      this.CakeFloor0 = BaseView.FindObject("拼蛋糕/第1层/蛋糕块", this.transform);
      this.CakeFloor1 = BaseView.FindObject("拼蛋糕/第2层/蛋糕块", this.transform);
      this.CakeFloor2 = BaseView.FindObject("拼蛋糕/第3层/蛋糕块", this.transform);
      this.FruitDecorate = BaseView.FindObject("拼蛋糕/第3层/水果装饰", this.transform);
      this.CakeModel0 = BaseView.FindObject("蛋糕块", this.transform);
      this.CakeModel1 = BaseView.FindObject("蛋糕块 (1)", this.transform);
      this.CakeModel2 = BaseView.FindObject("蛋糕块 (2)", this.transform);
      this.CakeModel3 = BaseView.FindObject("蛋糕块 (3)", this.transform);
      this.CakeModel4 = BaseView.FindObject("蛋糕块 (4)", this.transform);
      this.StrawberryParent = BaseView.FindObject("水果", this.transform);
      this.EatEffects = BaseView.FindObject("EatEffects", this.transform);
    }

    protected override void Initialize()
    {
      base.Initialize();
      this._strawberryParent = this.StrawberryParent.transform;
      this._cakeParent = this.CakeParent.transform;
      this.fruitDecorateTF = this.FruitDecorate.transform;
      // List position is the model's flavor index, because InitManager casts each FlavorType to
      // int to index this list.
      this._cakeTypeModleParent.Add(this.CakeModel0);
      this._cakeTypeModleParent.Add(this.CakeModel1);
      this._cakeTypeModleParent.Add(this.CakeModel2);
      this._cakeTypeModleParent.Add(this.CakeModel3);
      this._cakeTypeModleParent.Add(this.CakeModel4);
      this.cakeFloorTFs.Add(this.CakeFloor0.transform);
      this.cakeFloorTFs.Add(this.CakeFloor1.transform);
      this.cakeFloorTFs.Add(this.CakeFloor2.transform);
    }

    public async UniTask LoadSprite()
    {
      // Loads the three sprites concurrently, with cancellation suppressed instead of thrown.
      // Item2 holds the results in request order.
      IRes<Sprite>[] resArray = (await UniTask.WhenAll(AppCore.Res.LoadAsync<Sprite>("writestep_makecake.seg/ui/linefloor1.png", this.Token).AsUniTask(true), AppCore.Res.LoadAsync<Sprite>("writestep_makecake.seg/ui/linefloor2.png", this.Token).AsUniTask(true), AppCore.Res.LoadAsync<Sprite>("writestep_makecake.seg/ui/linefloor3.png", this.Token).AsUniTask(true)).SuppressCancellationThrow()).Item2;
      // If the widget is disposed during the await, _cakeSprite stays null, so a later InitManager
      // tries the load again.
      if (this.IsDisposed)
        return;
      this._cakeSprite = new Sprite[3];
      this._cakeSprite[0] = resArray[0].Result;
      this._cakeSprite[1] = resArray[1].Result;
      this._cakeSprite[2] = resArray[2].Result;
    }

    /// <summary>
    /// Because this is async void, callers cannot await it. startGameAction runs only after setup,
    /// including any sprite load, has finished.
    /// </summary>
    public async void InitManager(int strokeCount, List<FlavorType> list, System.Action startGameAction)
    {
      this._isSkip = false;
      if (this._makeCakeData == null)
        this._makeCakeData = new MakeCakeData();
      if (this._cakeSprite == null)
        await this.LoadSprite().SuppressCancellationThrow();
      this._totalStrokeCount = strokeCount;
      this._currentStrokeCount = 0;
      this._perFlyNum = 1;
      this._curFloorNum = 1;
      this._useCakeTypeModleParent.Clear();
      this._flyObjParentDic.Clear();
      this._makeCakeData.SetCakeData(strokeCount, list);
      // Selects the dot line by floor count. For example, 2 floors gives index 1, which is
      // linefloor2.
      AppCore.Facade.SendNotification("w_makecakecmds_set_dot_line", this._cakeSprite[this._makeCakeData.cakeFloorNum - 1]);
      // Kills tweens on the cake, such as the shrink started by SkipGameMethod, and restores full
      // scale.
      this._cakeParent.DOKill();
      this._cakeParent.transform.localScale = Vector3.one;
      for (int floor = 0; floor < this._makeCakeData.cakeFloorNum; ++floor)
      {
        int flavorIndex = (int) this._makeCakeData.flavorList[floor];
        GameObject cakeModel = this._cakeTypeModleParent[flavorIndex];
        // Places the flavor model on its floor's world position and rotation, so pieces start out
        // where the floor block sits.
        cakeModel.transform.position = this.cakeFloorTFs[floor].transform.position;
        cakeModel.transform.rotation = this.cakeFloorTFs[floor].transform.rotation;
        cakeModel.transform.localScale = this.cakeFloorTFs[floor].transform.lossyScale;
        this.cakeFloorTFs[floor].parent.gameObject.SetActive(true);
        this._useCakeTypeModleParent.Add(cakeModel);
        // Resets each remaining child to the model's origin with zero rotation and unit scale,
        // then reactivates it.
        for (int index = 0; index < cakeModel.transform.childCount; ++index)
        {
          Transform child = cakeModel.transform.GetChild(index);
          child.localPosition = Vector3.zero;
          child.localScale = Vector3.one;
          child.localEulerAngles = Vector3.zero;
          child.gameObject.SetActive(true);
        }
      }
      for (int index = 0; index < this._strawberryParent.childCount; ++index)
        this._strawberryParent.GetChild(index).gameObject.SetActive(true);
      if (startGameAction == null)
        return;
      startGameAction();
    }

    public List<FlavorType> GetFlavorTypes() => this._makeCakeData.flavorList;

    public int GetFloorNum() => this._makeCakeData.cakeFloorNum;

    public bool HasStrawberry() => this._makeCakeData.hasStrawbwary;

    /// <summary>
    /// Counts strokes and advances at most one floor per call. With _perFlyNum at 1, stroke 7 gives
    /// 7 &gt; 6, so floor 2. Stroke 13 gives 13 &gt; 12, so floor 3. Stroke 19 gives 19 &gt; 18, so
    /// floor 4, which starts the strawberries.
    /// </summary>
    public void FlyToTable(Vector3 startPos, System.Action cb, System.Action finish)
    {
      ++this._currentStrokeCount;
      if (this._perFlyNum * this._currentStrokeCount > 6 * this._curFloorNum)
        ++this._curFloorNum;
      if (this._curFloorNum > 3)
      {
        if (this._currentStrokeCount < this._totalStrokeCount)
        {
          this.StrawberryFly(startPos, cb, null);
        }
        else
        {
          // On the last stroke, every remaining strawberry flies at once and finish is passed
          // along.
          this._perFlyNum = this._strawberryParent.transform.childCount;
          this.StrawberryFly(startPos, cb, finish);
        }
      }
      else if (this._currentStrokeCount < this._totalStrokeCount)
      {
        this.CakeFly(startPos, cb, null);
      }
      else
      {
        // Pieces already flown have been reparented away, so childCount is exactly the number left
        // on this model.
        this._perFlyNum = this._useCakeTypeModleParent[this._curFloorNum - 1].transform.childCount;
        this.CakeFly(startPos, cb, finish);
      }
    }

    private void CakeFly(Vector3 startPos, System.Action cb, System.Action finish)
    {
      List<Transform> transformList = new List<Transform>();
      // Collects the first _perFlyNum children before any are moved. They are reparented later in
      // GetCakeCenterPos, so each stroke takes whatever child is currently first.
      for (int index = 0; index < this._perFlyNum; ++index)
      {
        Transform floorModel = this._useCakeTypeModleParent[this._curFloorNum - 1].transform;
        transformList.Add(floorModel.GetChild(index));
        // Records each piece under its source model so a skip can restore it.
        if (!this._flyObjParentDic.ContainsKey(floorModel))
        {
          this._flyObjParentDic.Add(floorModel, new List<Transform>());
          this._flyObjParentDic[floorModel].Add(transformList[index]);
        }
        else
          this._flyObjParentDic[floorModel].Add(transformList[index]);
      }
      this.CreatorFlyObjAndMove(startPos, cb, finish, transformList, this.cakeFloorTFs[this._curFloorNum - 1]);
    }

    private void StrawberryFly(Vector3 startPos, System.Action cb, System.Action finish)
    {
      List<Transform> transformList = new List<Transform>();
      for (int index = 0; index < this._perFlyNum; ++index)
      {
        transformList.Add(this._strawberryParent.GetChild(index));
        if (!this._flyObjParentDic.ContainsKey(this._strawberryParent))
        {
          this._flyObjParentDic.Add(this._strawberryParent, new List<Transform>());
          this._flyObjParentDic[this._strawberryParent].Add(transformList[index]);
        }
        else
          this._flyObjParentDic[this._strawberryParent].Add(transformList[index]);
      }
      // Strawberries land on the fruit decoration and take the fixed strawberry scale.
      this.CreatorFlyObjAndMove(startPos, cb, finish, transformList, this.fruitDecorateTF, true);
    }

    private void CreatorFlyObjAndMove(
      Vector3 startPos,
      System.Action cb,
      System.Action finish,
      List<Transform> curFlyCakeTFs,
      Transform parent,
      bool isStrawberry = false)
    {
      // On skip, the method returns early and neither cb nor finish is called.
      if (this._isSkip)
        return;
      Transform flyObjTf = this.GetFlyObjTF();
      flyObjTf.SetParent(this.transform);
      // Centers the carrier on the pieces and adopts them. That center becomes the landing target,
      // then the carrier, with its pieces, jumps to the stroke position.
      this.GetCakeCenterPos(flyObjTf, curFlyCakeTFs);
      Vector3 position = flyObjTf.position;
      flyObjTf.position = startPos;
      // The carrier is moved to layer 13 while flying; SkipGameMethod and ChangeCakeLayer later
      // set layer 0.
      ChineseCharacterUtility.ChangeLayer(flyObjTf, 13);
      flyObjTf.localScale = Vector3.zero;
      // Pop size is 0.96 divided by the first piece's local x scale. For example, a piece scale of
      // 0.8 gives 1.2.
      float endValue = 0.96f / flyObjTf.GetChild(0).localScale.x;
      if (isStrawberry)
        endValue = 1.3f;
      Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty037.ogg");
      Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty090.ogg");
      // Grows from zero with a bounce over 0.3 s, then calls cb, eases back to unit scale over 0.8
      // s and curves to the saved target.
      flyObjTf.DOScale(endValue, 0.3f).SetEase<TweenerCore<Vector3, Vector3, VectorOptions>>(Ease.OutBounce).OnComplete<TweenerCore<Vector3, Vector3, VectorOptions>>((TweenCallback) (() =>
      {
        System.Action action = cb;
        if (action != null)
          action();
        flyObjTf.DOScale(Vector3.one, 0.8f).SetEase<TweenerCore<Vector3, Vector3, VectorOptions>>(Ease.InQuart).SetLink<TweenerCore<Vector3, Vector3, VectorOptions>>(flyObjTf.gameObject);
        Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty091.ogg");
        if (this._isSkip)
          return;
        this._cv.Add(CurveMover.Move(flyObjTf.gameObject, position, 0.8f, (System.Action) (() =>
        {
          if (this._isSkip)
            return;
          Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty038.ogg");
          Audio.Sound.Play("writestep_makecake.seg/audio/sound/sfxcgxzty092.ogg");
          // Moves the landed pieces onto the target parent. This empties the carrier, so
          // GetFlyObjTF can reuse it.
          while (flyObjTf.childCount != 0)
            flyObjTf.GetChild(0).SetParent(parent);
          System.Action action = finish;
          if (action == null)
            return;
          action();
        }), 0.7f, Ease.InOutQuart, false, false));
      })).SetLink(flyObjTf.gameObject);
    }

    /// <summary>
    /// Returns the first carrier with no children, or creates and keeps a new one. Carriers are
    /// never destroyed here.
    /// </summary>
    private Transform GetFlyObjTF()
    {
      bool hasFreeObj = false;
      int freeIndex = -1;
      for (int index = 0; index < this._flyObjs.Count; ++index)
      {
        if (this._flyObjs[index].transform.childCount == 0)
        {
          hasFreeObj = true;
          freeIndex = index;
          break;
        }
      }
      if (hasFreeObj)
        return this._flyObjs[freeIndex].transform;
      GameObject flyObj = new GameObject("飞行物体");
      this._flyObjs.Add(flyObj);
      return flyObj.transform;
    }

    /// <summary>
    /// Unions the bounds of all renderers under the given pieces, moves curFlyTF to their center
    /// and then parents the pieces to it. Because SetParent keeps world positions, the pieces do
    /// not visibly move.
    /// </summary>
    public void GetCakeCenterPos(Transform curFlyTF, List<Transform> transforms)
    {
      this._rds.Clear();
      for (int index = 0; index < transforms.Count; ++index)
        this._rds.AddRange((IEnumerable<Renderer>) transforms[index].GetComponentsInChildren<Renderer>());
      if (this._rds.Count <= 0)
      {
        // With no renderers, only a log is written: the carrier is not moved and no pieces are
        // adopted.
        XPI.Log.Info("---没有Renderer---", Color.red);
      }
      else
      {
        // The bounds start at the first renderer's center with zero size, so the world origin is
        // not pulled into the union.
        Bounds bounds = new Bounds(this._rds[0].bounds.center, Vector3.zero);
        for (int index = 0; index < this._rds.Count; ++index)
          bounds.Encapsulate(this._rds[index].bounds);
        curFlyTF.position = bounds.center;
        for (int index = 0; index < transforms.Count; ++index)
          transforms[index].SetParent(curFlyTF);
      }
    }

    public void SkipGameMethod()
    {
      this._isSkip = true;
      if (this._cv != null && this._cv.Count > 0)
      {
        for (int index = this._cv.Count - 1; index >= 0; --index)
        {
          // The Unity object comparison skips movers that are already destroyed.
          if ((Object) this._cv[index] != (Object) null)
            Object.Destroy((Object) this._cv[index]);
        }
      }
      AppCore.UI.Hide(UIs.WndCakeDotLine);
      // Shrinks the whole cake to nothing over 0.3 s. InitManager restores its scale.
      this._cakeParent.DOScale(0.0f, 0.3f).SetLink<TweenerCore<Vector3, Vector3, VectorOptions>>(this._cakeParent.gameObject);
      if (this._flyObjParentDic.Count > 0)
      {
        foreach (KeyValuePair<Transform, List<Transform>> keyValuePair in this._flyObjParentDic)
        {
          // Walks each list from the end and makes every piece the first sibling. For example, [a,
          // b, c] restores as a, b, c at the front of the original parent.
          while (keyValuePair.Value.Count != 0)
          {
            keyValuePair.Value[keyValuePair.Value.Count - 1].SetParent(keyValuePair.Key);
            keyValuePair.Value[keyValuePair.Value.Count - 1].SetAsFirstSibling();
            keyValuePair.Value.RemoveAt(keyValuePair.Value.Count - 1);
          }
        }
      }
      // Puts the round's flavor models back on layer 0.
      for (int index = 0; index < this._useCakeTypeModleParent.Count; ++index)
        ChineseCharacterUtility.ChangeLayer(this._useCakeTypeModleParent[index].transform, 0);
    }

    /// <summary>
    /// Moves the floor blocks and every strawberry placed on the decoration to layer 0. The
    /// childCount check only skips an empty loop.
    /// </summary>
    public void ChangeCakeLayer()
    {
      for (int index = 0; index < this.cakeFloorTFs.Count; ++index)
        ChineseCharacterUtility.ChangeLayer(this.cakeFloorTFs[index], 0);
      if (this.fruitDecorateTF.childCount <= 0)
        return;
      for (int index = 0; index < this.fruitDecorateTF.childCount; ++index)
        ChineseCharacterUtility.ChangeLayer(this.fruitDecorateTF.GetChild(index), 0);
    }
  }
}
