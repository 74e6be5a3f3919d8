/*
 * Base for a catchable item in the writing step: a paw appears at a tapped point, swings along an
 * arc into the water, and the caught item then flies into a bowl. InitData must run first to
 * supply the UI camera, sprite, animator, paw template and water effect; SceneCamera,
 * SceneCameraTrans and bowlsManagerForWrite must also be set before PlayFeedBack. PlayFeedBack
 * leads to PlayFishing, which takes a paw from a reuse pool and starts FlyToBarrel. That coroutine
 * calls SetClone and then either PlayGotoBasket or the overridable PlayFishFeedback. Coroutines
 * run on RefSObject, and Stop sets a flag they check at their start, returns all paws to the pool
 * and removes every coroutine.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{

using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;

public class FishItemForWriteBase : BaseWidgetWithSObject
{
    public Transform ItemTrans
    {
        get;
        set;
    }

    public Camera UICamera
    {
        get;
        set;
    }

    public Camera SceneCamera
    {
        get;
        set;
    }

    public Transform SceneCameraTrans
    {
        get;
        set;
    }

    public GameObject SpritePrefab
    {
        get;
        set;
    }

    public Animator SpriteAnimator
    {
        get;
        set;
    }

    public Transform Paw
    {
        get;
        set;
    }

    public Transform BasketPoint
    {
        get;
        set;
    }

    public BowlsManagerForWrite bowlsManagerForWrite;
    public float fishFlyDuration = 0.65f;
    public float moveSpeed;
    public float inBasketScale = 1f;
    public Vector3 inBasketAngles = Vector3.zero;
    public Vector3 inBasketOffset = Vector3.zero;
    public bool isLookAtPath = true;
    public string spriteName;
    public int spriteIndex;
    public bool isFinish;
    /// <summary>
    /// Idle paw clones ready for reuse; GetPawTF takes from the front.
    /// </summary>
    private List<Transform> _pawClones = new List<Transform>();
    /// <summary>
    /// Paw clones in flight; FlyToBarrel moves each back to _pawClones when it lands, and Stop
    /// moves all of them.
    /// </summary>
    private List<Transform> _usePawClones = new List<Transform>();
    private List<ILRSCoroutine.CoroutineID> _fishing = new List<ILRSCoroutine.CoroutineID>();
    private GameObject _waterEffect;
    /// <summary>
    /// The water effect's starting position; its y is kept when the splash is moved to each landing
    /// point.
    /// </summary>
    private Vector3 _oriWaterEFpos;
    /// <summary>
    /// The current caught clone. PlayGotoBasket hands it to a bowl and nulls this field, so
    /// ClearClone will not destroy it afterwards.
    /// </summary>
    protected GameObject _itemClone;
    public Transform _itemCloneTrans;
    /// <summary>
    /// Set by Stop and cleared only by InitData; while set, FlyToBarrel and PlayGotoBasket exit at
    /// their start.
    /// </summary>
    private bool _isStop;

    protected FishItemForWriteBase(Transform transform) : base(transform)
    {
    }

    public void InitData(Camera uiCam, GameObject spriteObj, Animator sa, Transform p, Transform bp, GameObject se, GameObject pfe, GameObject we, GameObject foe, GameObject be)
    {
        this.UICamera = uiCam;
        this.SpritePrefab = spriteObj;
        this.SpriteAnimator = sa;
        this.Paw = p;
        this.BasketPoint = bp;

        this._waterEffect = we;
        this._oriWaterEFpos = we.transform.position;

        var mat = GetTransform(this.SpritePrefab.transform, "TrainingShadow").GetComponent<Renderer>();

        // The shadow gets its own material copy with render queue 3010, so it draws after objects
        // in Unity's default transparent queue of 3000.
        var newMat = new Material(mat.material);
        newMat.renderQueue = 3010;
        mat.material = newMat;


        // Re-arms the coroutines after an earlier Stop.
        this._isStop = false;
    }

    public virtual void Init()
    {
        this.ClearClone();
    }

    protected void ClearClone()
    {
        // Destroys the clone only while this item still owns it; after a hand-off to a bowl the
        // field is already null.
        if (null != this._itemClone)
        {
            Object.Destroy(this._itemClone);
            this._itemClone = null;
        }

        this._itemCloneTrans = null;
    }

    public virtual void PlayFeedBack(Vector3 pos, Vector3 waterPos, Vector3 rot, Action cb, Action finish)
    {
        this.PlayFishing(pos, waterPos, rot, cb, finish);
    }

    protected void PlayFishing(Vector3 pos, Vector3 waterPos, Vector3 rot, Action cb, Action finish)
    {
        var endP = waterPos;

        // pos is turned into a screen point with the UI camera, then its depth is replaced by the
        // water point's distance along the scene camera's forward axis. FlyToBarrel's
        // ScreenToWorldPoint then puts the paw at the same screen spot but at the water's depth,
        // e.g. 10 units ahead when the water is 10 units ahead.
        var point = this.UICamera.WorldToScreenPoint(pos);

        var distance = Vector3.Project(endP - this.SceneCameraTrans.position, this.SceneCameraTrans.forward);
        point = new Vector3(point.x, point.y, distance.magnitude);

        var paw = this.GetPawTF();

        this._fishing.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.FlyToBarrel(paw, point, endP, rot, cb, finish)));
    }

    private IEnumerator FlyToBarrel(Transform pawTf, Vector3 screenPos, Vector3 endP, Vector3 rot, Action cb, Action finish)
    {
        if (this._isStop)
        {
            yield break;
        }

        var worldPos = this.SceneCamera.ScreenToWorldPoint(screenPos);
        var wps = new Vector3[3];
        wps[0] = worldPos;
        wps[2] = endP;
        // Arc through a midpoint raised 1.5 units, e.g. start (0,0,0) and end (4,0,0) give
        // (2,1.5,0).
        wps[1] = wps[0] + (wps[2] - wps[0]) * 0.5f + Vector3.up * 1.5f;

        var duration = 0.5f;

        // Hidden while it is moved and rotated so the jump is not seen, then shown from scale
        // zero.
        pawTf.gameObject.SetActive(false);

        pawTf.position = wps[0];
        // Only the z rotation follows rot; x and y keep the paw's current local angles.
        pawTf.localEulerAngles = new Vector3(pawTf.localEulerAngles.x, pawTf.localEulerAngles.y, rot.z);
        Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty042.ogg");

        pawTf.gameObject.SetActive(true);
        pawTf.localScale = Vector3.zero;

        yield return Coro.Wait(0.2f);
        pawTf.DOScale(1.5f, 0.5f).SetEase(Ease.OutBounce).SetLink(pawTf.gameObject);
        yield return Coro.Wait(0.5f);
        // cb fires 0.7 s in, after the paw has popped up and before it dives along the path.
        cb?.Invoke();
        pawTf.DOScale(1, duration).SetEase(Ease.InQuart).SetLink(pawTf.gameObject);
        pawTf.DOPath(wps, duration, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(pawTf.gameObject);
        // Waits 0.43 s so the splash is placed 0.07 s before the 0.5 s path ends.
        yield return Coro.Wait(duration - 0.07f);

        // The splash moves to the landing x and z at its original height and is toggled off and on
        // so it restarts even while still active.
        this._waterEffect.transform.position = new Vector3(endP.x, this._oriWaterEFpos.y, endP.z);
        this._waterEffect.SetActive(false);
        this._waterEffect.SetActive(true);

        yield return Coro.Wait(0.07f);
        pawTf.gameObject.SetActive(false);
        // Parked out of sight and returned to the idle pool for GetPawTF.
        pawTf.transform.localPosition = Vector3.up * -100f;
        this._pawClones.Add(pawTf);
        this._usePawClones.Remove(pawTf);

        // Without a finish callback a random item is cloned and sent to the bowl at once. With
        // one, the non-random item goes through PlayFishFeedback, which in this class only yields
        // once.
        if (null == finish)
        {
            this.SetClone(true);
            this._fishing.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.PlayGotoBasket(endP, null)));
        }
        else
        {
            this.SetClone(false);
            this._fishing.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.PlayFishFeedback(endP, null, finish)));
        }
    }


    private Transform GetPawTF()
    {
        Transform trans = null;

        // Reuses the oldest idle paw when there is one, otherwise clones the Paw template under
        // the same parent; either way the paw is tracked as in use.
        if (this._pawClones.Count > 0)
        {
            trans = this._pawClones[0];
            this._usePawClones.Add(trans);
            this._pawClones.RemoveAt(0);

            return trans;
        }

        trans = Object.Instantiate(this.Paw.gameObject, this.Paw.parent).transform;
        this._usePawClones.Add(trans);

        return trans;
    }

    protected virtual IEnumerator PlayGotoBasket(Vector3 endP, Action cb)
    {
        if (this._isStop)
        {
            yield break;
        }

        // Hidden and moved to the landing point before the bowl is looked up; with no bowl
        // available it stays hidden there.
        this._itemCloneTrans.gameObject.SetActive(false);
        this._itemCloneTrans.position = endP;
        var bowl = this.bowlsManagerForWrite.GetBowl();

        if (null == bowl)
        {
            yield break;
        }

        var foodPoint = bowl.GetFoodPoint();
        // Parenting keeps the world position, and the later DOLocalRotate is then relative to the
        // food point.
        this._itemCloneTrans.SetParent(foodPoint);

        var wps = new Vector3[3];
        wps[0] = this._itemCloneTrans.position;
        wps[2] = foodPoint.position + this.inBasketOffset;
        // wps[1], three quarters of the way along and 1.3 units up, is only used to aim the item;
        // the motion itself comes from DoPathBesier.
        wps[1] = wps[0] + (wps[2] - wps[0]) * 0.75f + Vector3.up * 1.3f;

        if (this.isLookAtPath)
        {
            this._itemCloneTrans.LookAt(wps[1]);
        }

        // Rate 0.7 and length 1.3 put the arc's top 70 percent of the way along and 1.3 units up;
        // flight, scale and rotation all last 0.6 s.
        this.DoPathBesier(this._itemCloneTrans, wps[0], wps[2], 0.6f, Vector3.up, 1.3f, 0.7f, this.isLookAtPath)
            .SetLink(this._itemCloneTrans.gameObject);

        this._itemCloneTrans.DOScale(this.inBasketScale, 0.6f).SetEase(Ease.InQuart).SetLink(this._itemCloneTrans.gameObject);

        this._itemCloneTrans.DOLocalRotate(inBasketAngles, 0.6f).SetEase(Ease.Linear).SetLink(this._itemCloneTrans.gameObject);

        this._itemCloneTrans.gameObject.SetActive(true);
        this.ShowFlyEffect();
        Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg");
        // The bowl now holds the clone; the fields are cleared below so later ClearClone or Stop
        // calls leave it alone.
        this.bowlsManagerForWrite.AddFood(this._itemClone);
        // The animator is looked for on the first child, then one level deeper.
        var anim = this._itemCloneTrans.GetChild(0).GetComponent<Animator>();
        if (null == anim)
        {
            anim = this._itemCloneTrans.GetChild(0).GetChild(0).GetComponent<Animator>();
        }

        this._itemClone = null;
        this._itemCloneTrans = null;
        // After launch: layer change at 0.2 s, basket effect at 0.5 s, and at 0.6 s, as the flight
        // ends, the bowl's Duang, the frozen animation and the sprite's Happy1 reaction.
        yield return Coro.Wait(0.2f);
        if (null != anim)
        {
            anim.transform.ChangeLayer(13);
        }

        yield return Coro.Wait(0.3f);

        bowl.ShowBasketEffect();
        yield return Coro.Wait(0.1f);
        bowl.Duang();
        if (null != anim)
        {
            // Speed zero freezes the item's animation in the bowl.
            anim.speed = 0;
        }

        this.HideFlyEffect();
        this.SpriteAnimator.SetTrigger("Happy1");
        this.PlayHappy1Sound();
        cb?.Invoke();
    }

    protected virtual IEnumerator PlayFishFeedback(Vector3 pawPos, Action cb, Action finish)
    {
        yield return null;
    }

    /// <summary>
    /// The flag is ignored here; ItemTrans is cloned as it stands.
    /// </summary>
    protected virtual void SetClone(bool isRandmom)
    {
        this.ClearClone();
        this._itemClone = Object.Instantiate(this.ItemTrans.gameObject, this.ItemTrans.parent);
        this._itemClone.SetActive(true);
        this._itemCloneTrans = this._itemClone.transform;
    }

    protected virtual void ShowFlyEffect()
    {
    }

    protected virtual void HideFlyEffect()
    {
    }

    protected void PlayHappy1Sound()
    {
        // Checked in order, so the first matching name wins; any other sprite gets the last sound.
        if (this.SpritePrefab.name.Contains("太一"))
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty192.ogg");
        }
        else if (this.SpritePrefab.name.Contains("氐土貉"))
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty202.ogg");
        }
        else if (this.SpritePrefab.name.Contains("腓腓"))
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty204.ogg");
        }
        else if (this.SpritePrefab.name.Contains("亥猪"))
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty196.ogg");
        }
        else if (this.SpritePrefab.name.Contains("子鼠"))
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty198.ogg");
        }
        else
        {
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty200.ogg");
        }
    }

    protected Transform GetTransform(Transform target, string childName)
    {
        // Depth-first: direct children are checked first, then each child's subtree in order; null
        // when nothing matches.
        var child = target.Find(childName);
        if (child != null)
        {
            return child;
        }

        Transform temp = null;
        for (var i = 0; i < target.childCount; i++)
        {
            child = target.GetChild(i);
            temp = this.GetTransform(child, childName);
            if (temp != null)
            {
                return temp;
            }
        }

        return null;
    }

    public virtual void Stop()
    {
        // The flag is read only at the start of FlyToBarrel and PlayGotoBasket; RemoveAllCor below
        // removes those already started on RefSObject.
        this._isStop = true;

        if (this._pawClones.Count > 0)
        {
            for (var i = 0; i < this._pawClones.Count; i++)
            {
                this._pawClones[i].gameObject.SetActive(false);
            }
        }

        if (this._usePawClones.Count > 0)
        {
            for (var i = 0; i < this._usePawClones.Count; i++)
            {
                this._usePawClones[i].gameObject.SetActive(false);
            }
        }

        // All paws become idle again, so a later round reuses them.
        this._pawClones.AddRange(this._usePawClones);
        this._usePawClones.Clear();
        ChineseCharacterUtility.RemoveAllCor(this.RefSObject);

        this.ClearClone();

        this._fishing.Clear();
    }

    public Tween DoPathBesier(Transform trans, Vector3 startPos, Vector3 endPos, float duration, Vector3 dir, float length, float rate = 0.5f, bool isLookAt = true, Ease ease = Ease.Linear, Action onComplete = null)
    {
        var wps = new Vector3[6];

        // DOPath starts from the transform's current position, so it is placed at startPos first.
        trans.position = startPos;
        wps[3] = endPos;

        // Six points make two cubic Bezier segments: the apex wps[0] with controls wps[1] and
        // wps[2], then the end wps[3] with controls wps[4] and wps[5]. Example: start (0,0,0), end
        // (2,0,0), rate 0.7, length 1.3 and dir up give apex (1.4,1.3,0), controls (0,0.65,0) and
        // (0.75,1.3,0), then (2.05,1.3,0) and (2,0.65,0).
        wps[0] = startPos + (endPos - startPos) * rate + dir * length;
        wps[1] = startPos + dir * length * 0.5f;
        wps[2] = wps[0] + (startPos - endPos).normalized * length * 0.5f;
        wps[4] = wps[0] + (endPos - startPos).normalized * length * 0.5f;
        wps[5] = wps[3] + dir * length * 0.5f;

        if (isLookAt)
        {
            // SetLookAt(0.01f) keeps the item facing a point just ahead on the path.
            return trans.DOPath(wps, duration, PathType.CubicBezier).SetEase(ease).SetLookAt(0.01f).OnComplete(() => { onComplete?.Invoke(); })
                .SetLink(trans.gameObject);
        }

        return trans.DOPath(wps, duration, PathType.CubicBezier).SetEase(ease).OnComplete(() => { onComplete?.Invoke(); }).SetLink(trans.gameObject);
    }
}
}
