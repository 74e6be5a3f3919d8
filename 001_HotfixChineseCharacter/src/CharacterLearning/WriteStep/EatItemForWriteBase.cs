/*
 * Base for the food-eating widgets of the writing step: it clones a food item, flies each clone
 * into a bowl, then has the bowls fly to the character's mouth and hands over to a per-food
 * reaction. Init must run first, since it supplies the animator, sprite transform, camera and eat
 * effect that later steps use, and bowlsManagerForWrite must be set before PlayCor or
 * PlayFeedback. PlayCor is called once per item; PlayFeedback runs EatBowlFood and then the
 * overridable Feedback, and EatBowlFood stores _mouth, which subclass Feedback methods rely on.
 * Coroutines started here are recorded in _eatCor so Skip can stop them, and clones in
 * _eatItemClones so ResetItem can destroy them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatItemForWriteBase : BaseWidgetWithSObject
    {
        #region 属性变量
        /// <summary>
        /// Supplies the next bowl in PlayEatFruitCor and the bowl list emptied in EatBowlFood.
        /// </summary>
        public BowlsManagerForWriteEatFood bowlsManagerForWrite;
        public string spriteName;    //吃饭时的sprite图片
        public int spriteIndex;  //吃饭时Alex的动作index
        /// <summary>
        /// Set by Init; EatPepperForWrite waits this long in its Feedback.
        /// </summary>
        public float clipDuratin;   //吃饭时的动作时长
        /// <summary>
        /// Read by subclass Feedback methods: when true they do not send the animator back to Idle.
        /// </summary>
        public bool isFinish;

        #region 可调参数
        public float moveSpeed = 1000f;   //物品从饭碗移动到嘴的速度
        /// <summary>
        /// Target scale of a clone as it lands in the bowl; the clone starts its flight at scale
        /// 1.5.
        /// </summary>
        public float inBowlScale = 1f;  //物品流动到碗里时的缩放比例
        #endregion

        #region 所需动态物体数据和组件
        public GameObject EatItem { get; set; }
        public Animator SpriteAnimator { get; set; }
        public Transform SpriteTrans { get; set; }
        public Camera UICamera { get; set; }
        public GameObject EatEffect { get; set; }  //吃饭特效物体
        #endregion

        /// <summary>
        /// Found by EatBowlFood after its first 1 s wait on each run, so it is only valid from then
        /// on; subclass Feedback methods parent effects to it.
        /// </summary>
        protected Transform _mouth;
        /// <summary>
        /// The eat effect's parent at Init, used to put the effect back after it has been attached
        /// to the mouth.
        /// </summary>
        protected Transform _eatEFParent;

        /// <summary>
        /// Every clone created by PlayCor, kept so ClearEatItemClone can destroy them even after
        /// they were reparented into a bowl.
        /// </summary>
        protected List<GameObject> _eatItemClones = new List<GameObject>();
        /// <summary>
        /// Ids of the coroutines started by PlayCor and PlayFeedback, stopped one by one in Skip.
        /// </summary>
        private readonly List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID> _eatCor = new List<ILRuntime.Redstone.ILRSCoroutine.CoroutineID>();
        #endregion

        protected EatItemForWriteBase(Transform transform) : base(transform)
        {

        }

        #region 初始化 / 帧循环 / 检视Inspector

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }

        #endregion

        #region 业务逻辑

        #region 初始化 资源
        /// <summary>
        /// 初始化 资源 组件
        /// </summary>
        public virtual void Init(Animator sa, float eatD, Transform st, Camera cam, GameObject de, GameObject ee)
        {
            // Stores references only; ee must not be null because its current parent is read
            // straight away.
            SpriteAnimator = sa;
            clipDuratin = eatD;
            SpriteTrans = st;
            UICamera = cam;
            EatEffect = ee;
            _eatEFParent = this.EatEffect.transform.parent;
        }
        #endregion

        #region 重置物体
        //重置物体
        public virtual void ResetItem()
        {
            // Stops the coroutines registered on RefSObject through ChineseCharacterUtility, then
            // destroys the food clones.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            ClearEatItemClone();
        }

        /// <summary>
        /// 清除 食物克隆体
        /// </summary>
        public void ClearEatItemClone()
        {
            if (_eatItemClones.Count > 0)
            {
                // Each clone's tweens are killed before it is destroyed, and the list is emptied
                // in one call after the loop.
                for (int i = _eatItemClones.Count - 1; i >= 0; i--)
                {
                    _eatItemClones[i].transform.DOKill();
                    UnityEngine.Object.Destroy(_eatItemClones[i]);
                }
            }
            _eatItemClones.Clear();
        }
        #endregion

        #region 增加物体逻辑
        //增加物体逻辑
        //先把物体变小，然后飞到碗的位置
        public virtual void GetReady() { }

        /// <summary>
        /// Creates one clone of EatItem under this widget per call and starts its flight; cb fires
        /// once the clone has popped in at pos, 0.3 s later, and finish once it has landed in a
        /// bowl.
        /// </summary>
        public virtual void PlayCor(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            GameObject eatItemClone = UnityEngine.Object.Instantiate(this.EatItem, this.transform);
            this._eatItemClones.Add(eatItemClone);
            this._eatCor.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.PlayEatFruitCor(eatItemClone, pos, cb, finish)));
        }

        protected virtual IEnumerator PlayEatFruitCor(GameObject eatItemClone, Vector3 pos, Action cb, Action finish)    //播放吃东西动画
        {
            if (null != (SpriteAnimator))
            {
                // Triggers Idle only when the clip playing on layer 0 does not have 待机 in its
                // name; an empty clip list triggers nothing.
                var clipinfo = SpriteAnimator.GetCurrentAnimatorClipInfo(0);
                if (clipinfo.Length > 0 && !clipinfo[0].clip.name.Contains("待机"))
                    SpriteAnimator.SetTrigger("Idle");
            }
            if (eatItemClone == null)
            {
                yield break;
            }
            // Moves the clone and its children to layer 13 before it is shown.
            ChineseCharacterUtility.ChangeLayer(eatItemClone.transform, 13);
            var itemTrans = eatItemClone.transform;
            //随机开启物品其中一种（如魔术一样消失的食物，消失后出现另一种食物）
            int randomIndex = UnityEngine.Random.Range(0, itemTrans.childCount);
            // Random.Range with int bounds excludes childCount, so exactly one child stays active;
            // with three children the index is 0, 1 or 2. A clone with no children shows nothing
            // and the loop does not run.
            for (int i = 0; i < itemTrans.childCount; ++i)
            {
                itemTrans.GetChild(i).gameObject.SetActive(i == randomIndex);
            }
            itemTrans.position = pos;
            itemTrans.localScale = Vector3.one * 1.5f;
            // From() makes the tween run from scale 0 up to the 1.5 set above, with a bouncing
            // finish over 0.3 s; SetLink ties the tween to the clone so destroying it stops the
            // tween.
            itemTrans.DOScale(0.0f, 0.3f).SetEase(Ease.OutBounce).SetLink(itemTrans.gameObject).From();
            Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty037.ogg", false);
            yield return Coro.Wait(0.3f);
            cb?.Invoke();

            // If no bowl or no food point is available the coroutine stops here: the clone stays
            // at pos, is never given to the bowls manager, and finish is not called.
            BowlForWriteEatFood bowl = bowlsManagerForWrite.GetBowl();
            if (bowl == null)
            {
                yield break;
            }
            var foodPoint = bowl.GetFoodPoint();
            if (foodPoint == null)
            {
                yield break;
            }
            Vector3 localPos = foodPoint.position;
            float moveTime = 0.5f;
            // Arc from pos to the food point that rises 1.25 along up with its peak 62% of the way
            // along; all three tweens last 0.5 s, so position, rotation and scale arrive together.
            var bezierWayPoints = GetBezierWayPoints(pos, localPos, Vector3.up, 1.25f, 0.62f);
            itemTrans.DOPath(bezierWayPoints, moveTime, PathType.CubicBezier, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            itemTrans.DORotate(foodPoint.eulerAngles, moveTime).SetEase(Ease.Linear).SetLink(itemTrans.gameObject);
            itemTrans.DOScale(inBowlScale, moveTime).SetEase(Ease.InQuart).SetLink(itemTrans.gameObject);
            // The position and rotation tweens drive world values and SetParent keeps the world
            // transform, so reparenting during the flight does not change its path.
            itemTrans.SetParent(foodPoint);
            if (bowlsManagerForWrite == null || eatItemClone == null)
            {
                yield break;
            }
            // The clone is handed to the bowls manager when the flight starts, not when it ends.
            bowlsManagerForWrite.AddFood(eatItemClone, this);
            yield return Coro.Wait(moveTime);
            if (bowl == null)
            {
                yield break;
            }
            // Landing feedback and finish come only after the full 0.5 s flight.
            bowl.ShowFoodEffect();
            bowl.Duang();
            Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty038.ogg", false);
            finish?.Invoke();
        }

        #endregion

        #region 反馈动画
        public void PlayFeedback(Action finish)
        {
            // Chains two coroutines: EatBowlFood, and when it calls back, Feedback with the
            // caller's finish; both ids go into _eatCor so Skip can stop either stage.
            this._eatCor.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.EatBowlFood(() => { this._eatCor.Add(ChineseCharacterUtility.StartCor(this.RefSObject, this.Feedback(finish))); })));
        }

        /// <summary>
        /// Timing with, for example, three bowls: a 1 s wait, three 0.35 s flights one after
        /// another, then 1 s more, so finish runs about 3.05 s after the start. The PlayEat
        /// trigger, the eat effect and the eating sound start only when the first bowl reaches the
        /// mouth.
        /// </summary>
        private IEnumerator EatBowlFood(Action finish)
        {
            yield return Coro.Wait(1.0f);
            EatEffect.SetActive(false);
            // Searched depth-first by GetTransform on every run; if SpriteTrans has no child named
            // mouth, _mouth is null.
            _mouth = GetTransform(SpriteTrans, "mouth");
            var bowls = bowlsManagerForWrite.bowls;
            for (int i = 0; i < bowls.Length; ++i)
            {
                bowls[i].FlyToPos(_mouth.position, 0.35f);
                yield return Coro.Wait(0.35f);
                if (i == 0)
                {
                    if (null != (SpriteAnimator))
                    {
                        SpriteAnimator.SetTrigger("PlayEat");
                    }
                    EatEffect.transform.SetParent(_mouth);
                    EatEffect.transform.localPosition = Vector3.zero;
                    // The effect is placed at the mouth's origin, turned 180 degrees about y, at
                    // unit scale.
                    EatEffect.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
                    EatEffect.transform.localScale = Vector3.one;
                    EatEffect.SetActive(true);
                    // Food whose item name contains 鱼骨 plays one fixed sound for every character;
                    // other food uses the character-specific sound from PlayEatAudio.
                    if (EatItem.name.Contains("鱼骨"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty156.ogg", false);
                    }
                    else
                    {
                        PlayEatAudio();
                    }
                }
                // Each bowl is hidden right after it reaches the mouth, before the next one flies.
                bowls[i].Hide();
            }
            yield return Coro.Wait(1.0f);
            EatEffect.SetActive(false);
            // The effect goes back under the parent it had at Init so a later run can attach it
            // again.
            EatEffect.transform.SetParent(_eatEFParent);
            // Both possible eating sounds are stopped, since which one played depends on the item
            // name; the ?. skips the stop when GetInfo returns null.
            Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty156.ogg")?.Stop(false, true);
            this.StopEatAudio();
            finish();
        }

        /// <summary>
        /// Chooses by the first name SpriteTrans contains, in the order shown, with a fallback for
        /// any other name; StopEatAudio uses the same checks in the same order, so it stops the
        /// same clip.
        /// </summary>
        public void PlayEatAudio()
        {
            if (this.SpriteTrans.name.Contains("太一"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty187.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("心月狐"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty181.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("房日兔"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg", false);
            }
            else if (this.SpriteTrans.name.Contains("猛豹"))
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty184.ogg", false);
            }
            else
            {
                Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty189.ogg", false);
            }
        }

        public void StopEatAudio()
        {
            if (this.SpriteTrans.name.Contains("太一"))
            {
                Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty187.ogg")?.Stop(false, true);
            }
            else if (this.SpriteTrans.name.Contains("心月狐"))
            {
                Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty181.ogg")?.Stop(false, true);
            }
            else if (this.SpriteTrans.name.Contains("房日兔"))
            {
                Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty157.ogg")?.Stop(false, true);
            }
            else if (this.SpriteTrans.name.Contains("猛豹"))
            {
                Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty184.ogg")?.Stop(false, true);
            }
            else
            {
                Audio.Sound.GetInfo("writestep_eatfood.seg/audio/sound/sfxcgxzty189.ogg")?.Stop(false, true);
            }
        }

        /// <summary>
        /// Per-food reaction that runs after the bowls are eaten; the base version only waits one
        /// frame and never calls finish, so an override has to invoke finish when its reaction
        /// ends.
        /// </summary>
        protected virtual IEnumerator Feedback(Action finish)
        {
            yield return null;
        }
        #endregion

        /// <summary>
        /// Depth-first name search: a direct Find on target first, then each child in index order,
        /// recursively; the first match is returned, and a null target or no match gives null.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            if (this == null)
                return null;

            if (null != (target))
            {
                var ch = target.Find(childName);
                if (ch != null)
                {
                    return ch;
                }
                Transform resultCh = null;
                for (int i = 0; i < target.childCount; i++)
                {
                    ch = target.GetChild(i);
                    resultCh = GetTransform(ch, childName);
                    if (resultCh != null)
                    {
                        return resultCh;
                    }
                }
            }
            return null;
        }
        #region 跳过
        /// <summary>
        /// Stops each tracked coroutine in list order, then ResetItem (including any subclass
        /// override) stops the rest on RefSObject and destroys the clones. Finally the eat effect
        /// is hidden and returned to its Init parent in case EatBowlFood was stopped while the
        /// effect sat on the mouth.
        /// </summary>
        public virtual void Skip()
        {
            while (_eatCor.Count > 0)
            {
                ChineseCharacterUtility.RemoveCor(_eatCor[0]);
                _eatCor.RemoveAt(0);
            }
            _eatCor.Clear();
            this.ResetItem();
            if (EatEffect)
            {
                EatEffect.SetActive(false);
                EatEffect.transform.SetParent(this._eatEFParent);
            }
        }
        #endregion

        #region 工具
        /// <summary>
        /// Builds six points for DOPath's cubic Bezier mode: 0 and 3 are the peak and the end that
        /// the path passes through, 1 and 2 shape the rise from startPos, and 4 and 5 shape the
        /// descent to endPos. The peak lies rate of the way along, length above it along dir.
        /// Example: start (0,0,0), end (2,0,0), dir up, length 1.25, rate 0.62 gives the peak
        /// (1.24,1.25,0), points 1 and 2 at (0,0.625,0) and (0.615,1.25,0), and points 4 and 5 at
        /// (1.865,1.25,0) and (2,0.625,0).
        /// </summary>
        public Vector3[] GetBezierWayPoints(Vector3 startPos, Vector3 endPos, Vector3 dir, float length, float rate = 0.5f)
        {
            Vector3[] wayPoints = new Vector3[6];
            wayPoints[3] = endPos;
            wayPoints[0] = startPos + (endPos - startPos) * rate + dir * (length);
            wayPoints[1] = startPos + dir * (length) * 0.5f;
            wayPoints[2] = wayPoints[0] + (startPos - endPos).normalized * length * 0.5f;
            wayPoints[4] = wayPoints[0] + (endPos - startPos).normalized * length * 0.5f;
            wayPoints[5] = wayPoints[3] + dir * length * 0.5f;
            return wayPoints;
        }
        #endregion

        #region 外钻
        /// <summary>
        /// 外钻组件
        /// </summary>
        /// <param name="outParent"></param>
        public virtual void FindOutside(Transform outParent)
        {

        }
        #endregion
        #endregion

        #region 界面回调
        #endregion
        #region 代码响应
        #endregion
    }
}
