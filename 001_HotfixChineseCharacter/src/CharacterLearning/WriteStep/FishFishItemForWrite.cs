/*
 * Supplies the fish that the writing step's paw catches and sends to a bowl: either the carp or
 * one of two fish models wearing one of seven loaded textures. Init reshuffles a texture order and
 * starts the one-time asynchronous texture load. The base class's fishing coroutine then calls
 * SetClone, which goes through GetFish and GetFishIndex to pick a model and a texture and clone
 * the model. PlayFishFeedback runs the inherited basket flight and calls finish after a fixed
 * delay, and the fly-trail effect is shown only for the carp. Stop removes the tracked basket
 * coroutine on top of the base cleanup.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{

using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class FishFishItemForWrite : FishItemForWriteBase
{
    public float bigFishScale = 1.7f;

    public Transform Carp
    {
        get;
        private set;
    }

    /// <summary>
    /// Two fish models taken from this item's children: index 0 is child 1 and takes texture slots
    /// 0 to 2, index 1 is child 0 and takes slots 3 to 6.
    /// </summary>
    public Transform[] otherFishes;
    /// <summary>
    /// Stays null until LoadTexes finishes; until then GetFish leaves clones with the material they
    /// were cloned with.
    /// </summary>
    public Texture[] fishTexes;
    private List<int> _fishTypeList = new List<int>();
    private int _fishType;
    /// <summary>
    /// Position in _fishTypeList of the texture returned last. It starts at 0 and is incremented
    /// before reading, so the very first call returns entry 1.
    /// </summary>
    private int _currentFishIndex;
    /// <summary>
    /// Coroutine running PlayGotoBasket for PlayFishFeedback, kept so that a newer feedback or Stop
    /// can remove it.
    /// </summary>
    private ILRSCoroutine.CoroutineID _tempCor;
    /// <summary>
    /// Set before the loads start, so repeated Init calls never start a second load, even while the
    /// first is still pending.
    /// </summary>
    private bool _isLoaded;
    protected GameObject _flyEffect;
    /// <summary>
    /// One material per fish model, slot 0 for otherFishes[0] and slot 1 for otherFishes[1]; each
    /// textured pick on that model replaces its slot with a fresh copy.
    /// </summary>
    private Material[] _fishMaterials = new Material[2];

    protected FishFishItemForWrite(Transform transform) : base(transform)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        this.otherFishes = new Transform[2];
        this.otherFishes[0] = this.transform.GetChild(1);
        this.otherFishes[1] = this.transform.GetChild(0);
        // Overrides the base defaults: the fly duration also sets PlayFishFeedback's wait, and the
        // basket scale, angles and offset shape the flight in PlayGotoBasket.
        this.fishFlyDuration = 0.65f;
        this.moveSpeed = 6.5f;
        this.inBasketScale = 0.65f;
        this.inBasketAngles = new Vector3(0, 60, 0);
        this.inBasketOffset = new Vector3(-0.1f, 0.2f, 0);
        this.isLookAtPath = true;
    }

    private async void LoadTexes()
    {
        _isLoaded = true;
        var loadTasks = new[]
        {
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/littlefish1.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/littlefish2.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/littlefish3.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/fish0.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/fish1.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/fish2.jpg", Token).AsUniTask(true),
            AppCore.Res.LoadAsync<Texture>("writestep_fishing.seg/texture/fish3.jpg", Token).AsUniTask(true)
        };
        // All seven loads run together; a cancellation through Token is returned as a flag in the
        // tuple instead of being thrown.
        var texRes = await UniTask.WhenAll(loadTasks).SuppressCancellationThrow();

        // The item may have been disposed during the await; returning then leaves fishTexes null.
        if (IsDisposed)
        {
            return;
        }

        this.fishTexes = new Texture[loadTasks.Length];

        for (var i = 0; i < fishTexes.Length; i++)
        {
            // Results keep the load order, so slots 0 to 2 hold the little-fish textures and 3 to
            // 6 the big-fish ones that GetFish expects.
            fishTexes[i] = texRes.Item2[i].Result;
        }
    }

    public override void Init()
    {
        base.Init();
        // Rebuilds the shuffled order 0 to 6, one entry per loaded texture, on every Init.
        // _currentFishIndex is not reset here.
        this._fishTypeList.Clear();
        for (int i = 0; i < 7; i++)
        {
            this._fishTypeList.Add(i);
        }

        // Shuffled here once per Init; GetFishIndex reshuffles whenever the order is used up.
        this._fishTypeList.OutOfOrder();
        if (!this._isLoaded)
        {
            this.LoadTexes();
        }
    }

    protected override void ShowFlyEffect()
    {
        base.ShowFlyEffect();
        // Only the carp clone gets the trail and its sound; the trail object is searched for by
        // name anywhere under the clone.
        if (this._fishType == 0)
        {
            this._flyEffect = this.GetTransform(this._itemCloneTrans, "通用道具拖尾01").gameObject;
            this._flyEffect.SetActive(true);
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty055.ogg");
        }
    }

    protected override void HideFlyEffect()
    {
        base.HideFlyEffect();
        if (null != this._flyEffect)
        {
            this._flyEffect.SetActive(false);
        }
    }

    protected override IEnumerator PlayFishFeedback(Vector3 endP, Action cb, Action finish)
    {
        // A basket flight still running from an earlier feedback is removed first, so _tempCor
        // tracks only the newest.
        if (null != this._tempCor)
        {
            ChineseCharacterUtility.RemoveCor(this._tempCor);
        }

        this._tempCor = ChineseCharacterUtility.StartCor(this.RefSObject, this.PlayGotoBasket(endP, cb));
        // With the 0.65 s fly duration this waits 1.65 s, longer than the 0.6 s of waits in
        // PlayGotoBasket, before reporting completion.
        yield return Coro.Wait(this.fishFlyDuration + 1);
        finish();
        // Once the item is finished, the sprite stays in the reaction PlayGotoBasket triggered
        // instead of returning to Idle.
        if (!this.isFinish)
        {
            this.SpriteAnimator.SetTrigger("Idle");
        }
    }

    protected override void SetClone(bool isRandmom)
    {
        this.ClearClone();
        this.GetFish(isRandmom);
    }

    private void GetFish(bool isRandom = true)
    {
        if (isRandom)
        {
            // Random.Range with integer bounds excludes the upper one, so this gives 0 (carp) or 1
            // (textured fish).
            this._fishType = Random.Range(0, 2);
        }
        else
        {
            // The non-random case, which the base fishing coroutine uses when a finish callback is
            // given, always picks the carp.
            this._fishType = 0;
        }

        if (0 == _fishType)
        {
            this.ItemTrans = this.Carp;
            this._itemClone = Object.Instantiate(this.ItemTrans.gameObject, this.ItemTrans.parent);
            this._itemClone.SetActive(true);
            this._itemCloneTrans = this._itemClone.transform;
            return;
        }

        // Only textured fish advance the shuffled order; carp picks leave it untouched.
        var index = this.GetFishIndex();

        // Indices 0 to 2 are the little-fish textures on otherFishes[0]; 3 to 6 are the big-fish
        // textures on otherFishes[1].
        if (index < 3)
        {
            this.ItemTrans = this.otherFishes[0];
            this._itemClone = Object.Instantiate(this.ItemTrans.gameObject, this.ItemTrans.parent);
            this._itemClone.SetActive(true);
            this._itemCloneTrans = this._itemClone.transform;

            if (null != this.fishTexes)
            {
                var fishRenders = this._itemCloneTrans.GetComponentsInChildren<SkinnedMeshRenderer>();

                // The material is copied from the clone's first renderer so that setting the
                // texture leaves the source model's material as it was, then shared by every
                // renderer on the clone.
                this._fishMaterials[0] = new Material(fishRenders[0].material);
                this._fishMaterials[0].SetTexture("_MainTex", this.fishTexes[index]);
                for (var i = 0; i < fishRenders.Length; i++)
                {
                    fishRenders[i].material = this._fishMaterials[0];
                }
            }
        }
        else
        {
            this.ItemTrans = this.otherFishes[1];
            this._itemClone = Object.Instantiate(this.ItemTrans.gameObject, this.ItemTrans.parent);
            this._itemClone.SetActive(true);
            this._itemCloneTrans = this._itemClone.transform;

            if (null != this.fishTexes)
            {
                var fishRenders = this._itemCloneTrans.GetComponentsInChildren<SkinnedMeshRenderer>();

                this._fishMaterials[1] = new Material(fishRenders[0].material);
                this._fishMaterials[1].SetTexture("_MainTex", this.fishTexes[index]);
                for (var i = 0; i < fishRenders.Length; i++)
                {
                    fishRenders[i].material = this._fishMaterials[1];
                }
            }
        }
    }

    /// <summary>
    /// Walks the shuffled list and reshuffles when it runs out. After a reshuffle, if the new first
    /// entry equals the last one returned, it is swapped with the last slot, so the same texture
    /// never appears twice in a row across rounds. Example: an old order ending on 1 and a new
    /// order 1,5,3,6,0,4,2 becomes 2,5,3,6,0,4,1.
    /// </summary>
    private int GetFishIndex()
    {
        this._currentFishIndex++;

        if (this._currentFishIndex >= this._fishTypeList.Count)
        {
            // Here _currentFishIndex equals Count, so this reads the entry returned last, slot 6
            // of the 7.
            var lastIndex = this._fishTypeList[this._currentFishIndex - 1];
            this._fishTypeList.OutOfOrder();
            if (_fishTypeList[0] == lastIndex)
            {
                this._fishTypeList[0] = this._fishTypeList[this._currentFishIndex - 1];
                this._fishTypeList[this._currentFishIndex - 1] = lastIndex;
            }

            this._currentFishIndex = 0;
        }

        return this._fishTypeList[this._currentFishIndex];
    }

    public override void Stop()
    {
        base.Stop();

        // Also removes the basket flight started by PlayFishFeedback after the base cleanup.
        if (null != this._tempCor)
        {
            ChineseCharacterUtility.RemoveCor(this._tempCor);
        }
    }

    protected override void InitFinder()
    {
        base.InitFinder();
        // Carp must be found here before SetClone picks fish type 0.
        this.Carp = BaseView.FindObject("鲤鱼", this.transform).transform;
    }

    public void FindOutside(Transform outParent)
    {
    }
}
}
