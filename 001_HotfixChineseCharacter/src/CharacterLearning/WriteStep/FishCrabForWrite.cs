/*
 * Animates a crab catch in the writing-step fishing scene, either straight into the bowl or
 * through a character-specific feedback animation, and loads the animation clips each character
 * needs. Init sets the flight and in-bowl placement values and, except for sprite name "太一",
 * starts LoadAnim; SetClone later puts the loaded clips into each clone's animator through an
 * override controller. Both coroutines measure an offset from the clone root to its 螃蟹_3 child so
 * that this child, not the root, lands on the target point. They then hand the clone to
 * bowlsManagerForWrite and carry on through local references.
 */
using System.Collections;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using System;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class FishCrabForWrite : FishItemForWriteBase
    {
        /// <summary>
        /// Filled by LoadAnim and read by SetClone; they stay null until the async load finishes,
        /// and for "太一" they are never set.
        /// </summary>
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;

        public Animator Anim { get; private set; }
        public Transform CrabPoint { get; private set; }

        protected FishCrabForWrite(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// base.Init runs first, so the values assigned after it replace whatever the base set, and
        /// the coroutines below read them.
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (!spriteName.Contains("太一"))
            {
                // Fire-and-forget: Init returns before the clips arrive.
                LoadAnim();
            }

            fishFlyDuration = 0.5f;
            moveSpeed = 6.5f;
            inBasketScale = 1.05f;
            inBasketAngles = Vector3.zero;
            inBasketOffset =new Vector3(0, 0.2f, 0);
            isLookAtPath = true;
        }

        /// <summary>
        /// For "太一" the clone keeps its prefab controller; for other names the two clips named by
        /// these keys are swapped for the loaded ones on a fresh AnimatorOverrideController wrapped
        /// around the current controller.
        /// </summary>
        protected override void SetClone(bool isRandmom)
        {
            base.SetClone(isRandmom);
            if (!spriteName.Contains("太一"))
            {
                var trans = _itemCloneTrans.GetComponent<Animator>();
                var TempOverrideAnimator = new AnimatorOverrideController(trans.runtimeAnimatorController);
                TempOverrideAnimator["Crab_taiyi_dj_idle"] = _idleAnim;
                TempOverrideAnimator["taiyi_Crab_dj"] = _playAnim;
                trans.runtimeAnimatorController = TempOverrideAnimator;
            }
        }

        /// <summary>
        /// Entry 0 holds the play clip and entry 1 the idle clip, matching the assignments to
        /// _playAnim and _idleAnim after the await.
        /// </summary>
        private async void LoadAnim()
        {
            UniTask<IRes<AnimationClip>>[] _ts = new UniTask<IRes<AnimationClip>>[2];
            switch (spriteName)
            {
                case "氐土貉":
                    _ts[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_dituhe_dj.anim",
                            Token)
                        .AsUniTask();
                    _ts[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_dituhe_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;

                case "亥猪":
                    _ts[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_haizhu_dj.anim",
                            Token)
                        .AsUniTask();
                    _ts[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_haizhu_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;

                case "子鼠":
                    _ts[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_zishu_dj.anim",
                            Token)
                        .AsUniTask();
                    _ts[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_zishu_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;
                
                case "腓腓":
                    _ts[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_feifei_dj.anim",
                            Token)
                        .AsUniTask();
                    _ts[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_feifei_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;
                 
                case "房日兔":
                    _ts[0] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_fangritu_dj.anim",
                            Token)
                        .AsUniTask();
                    _ts[1] = AppCore.Res
                        .LoadAsync<AnimationClip>("writestep_fishing.seg/animation/crab_fangritu_dj_idle.anim",
                            Token)
                        .AsUniTask();
                    break;
            }

            // SuppressCancellationThrow turns a cancelled Token into Item1 == true instead of an
            // exception, and Item2 holds the loaded handles in array order.
            var BossResultLoadCallBack = await UniTask.WhenAll(_ts).SuppressCancellationThrow();

            // Returning here leaves both fields untouched once the object is disposed or the load
            // was cancelled during the await.
            if (IsDisposed || BossResultLoadCallBack.Item1)
            {
                return;
            }

            // The null-conditional turns a missing handle into a null clip instead of an
            // exception.
            _playAnim = BossResultLoadCallBack.Item2[0]?.Result;
            _idleAnim = BossResultLoadCallBack.Item2[1]?.Result;
        }

        protected override IEnumerator PlayGotoBasket(Vector3 endP, Action cb)
        {
            // CrabPoint is re-pointed at the clone's own 螃蟹_3 child and replaces the one
            // InitFinder found on the original item.
            CrabPoint = BaseView.FindObject("螃蟹_1/螃蟹_2/螃蟹_3", _itemCloneTrans).transform;
            // Offset from 螃蟹_3 to the root, in unscaled units: a root at (2,1,0) with 螃蟹_3 at
            // (1,1,0) and scale 2 gives (0.5,0,0), so the next line places 螃蟹_3 exactly on endP.
            Vector3 offset = (_itemCloneTrans.position - CrabPoint.position) / _itemCloneTrans.localScale.x;
            // The clone stays hidden while it is moved, reparented and given its tweens, and is
            // shown again once they are set up.
            _itemCloneTrans.gameObject.SetActive(false);
            _itemCloneTrans.position = endP + offset * _itemCloneTrans.localScale.x;
            var basket = bowlsManagerForWrite.GetBowl();
            Transform point = basket.GetFoodPoint();
            // SetParent keeps the world position here, so the clone starts its flight from
            // endP-based coordinates under the bowl's food point.
            _itemCloneTrans.SetParent(point);
            Quaternion quaternion = Quaternion.identity;
            // Rotates the offset from the clone's forward to the food point's forward, so the
            // root-to-螃蟹_3 offset follows the orientation the crab takes in the bowl.
            quaternion.SetFromToRotation(_itemCloneTrans.forward, point.forward);
            offset = quaternion * offset;
            var paths = new Vector3[3];
            paths[0] = _itemCloneTrans.position;
            // Target is the food point plus the offset scaled to the in-bowl size and lifted by
            // inBasketOffset, e.g. offset (0.5,0,0) gives point + (0.525,0.2,0).
            paths[2] = point.position + offset * inBasketScale + inBasketOffset;
            // Control point three quarters of the way along and 1.1 higher: from (0,0,0) to
            // (4,0,0) it is (3,1.1,0).
            paths[1] = paths[0] + (paths[2] - paths[0]) * 0.75f + Vector3.up * 1.1f;
            DoPathBesier(_itemCloneTrans, paths[0], paths[2], 0.6f, Vector3.up, 1.1f);
            _itemCloneTrans.DOScale(inBasketScale, 0.6f).SetEase(Ease.InQuart).SetLink(_itemCloneTrans.gameObject);
            _itemCloneTrans.DOLocalRotate(inBasketAngles, 0.6f).SetEase(Ease.Linear)
                .SetLink(_itemCloneTrans.gameObject);
            _itemCloneTrans.gameObject.SetActive(true);
            ShowFlyEffect();
            Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg", false);
            // Ownership passes to the bowl manager; the fields are cleared and the rest of the
            // coroutine works only through temp and basket.
            bowlsManagerForWrite.AddFood(_itemClone);
            var temp = _itemClone;
            _itemClone = null;
            _itemCloneTrans = null;
            // The waits 0.4 + 0.1 + 0.1 add up to the 0.6 s flight, so the basket effect and Duang
            // come at the landing, and cb fires last.
            yield return Coro.Wait(0.4f);
            if (null !=temp)
            {
                // Layer 13 is applied partway through the flight, 0.4 s in.
                ChineseCharacterUtility.ChangeLayer(temp.transform, 13);
            }
            
            yield return Coro.Wait(0.1f);
            basket.ShowBasketEffect();
            yield return Coro.Wait(0.1f);
            basket.Duang();
            HideFlyEffect();
            SpriteAnimator.SetTrigger("Happy1");
            PlayHappy1Sound();
            cb?.Invoke();
        }


        /// <summary>
        /// The crab first flies 0.28 s to the sprite's position, then, per sprite name, plays its
        /// clip, freezes and drops into the bowl. cb fires once the flight ends, and finish fires
        /// 0.3 s after the basket effect; finish is called without a null check.
        /// </summary>
        protected override IEnumerator PlayFishFeedback(Vector3 endP, Action cb, Action finish)
        {
            CrabPoint = BaseView.FindObject("螃蟹_1/螃蟹_2/螃蟹_3", _itemCloneTrans).transform;
            Vector3 offset = (_itemCloneTrans.position - CrabPoint.position) / _itemCloneTrans.localScale.x;
            _itemCloneTrans.position = endP + offset * _itemCloneTrans.localScale.x;
            DoPathBesier(_itemCloneTrans, _itemCloneTrans.position, SpritePrefab.transform.position, 0.28f,
                Vector3.up,
                0.7f, 0.5f);
            Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg", false);
            var ps = new Vector3[3];
            var anim = _itemCloneTrans.GetComponent<Animator>();
            var temp = _itemCloneTrans;
            var b = bowlsManagerForWrite.GetBowl();
            // Reparenting keeps the world position; end2 is the food point in world space,
            // captured once for every branch below.
            _itemCloneTrans.SetParent(b.GetFoodPoint());
            Vector3 end2 = b.GetFoodPoint().position;
            bowlsManagerForWrite.AddFood(_itemClone);
            _itemClone = null;
            _itemCloneTrans = null;
            // Each branch waits 0.28 s to match the flight, then triggers "Play" on the crab and
            // "PlayCrab" on the sprite. It waits a length set per name (3, 1.86, 2.6, 2.2, 1.75 or
            // 2.45 s), freezes the crab with speed 0 and moves it into the bowl.
            switch (spriteName)
            {
                case "太一":
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty057.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(3f);
                    anim.speed = 0;
                    // Measured again because the played clip has moved 螃蟹_3 relative to the root,
                    // so the earlier offset no longer holds.
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    endP = end2 + Vector3.up * 0.1f + offset * inBasketScale;
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    temp.DOMove(endP, 0.3f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.3f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    yield return Coro.Wait(0.3f);
                    break;

                case "氐土貉":
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty047.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(1.86f);
                    anim.speed = 0;
                    // Unlike the "太一" branch, this branch waits one frame after freezing before it
                    // samples the 螃蟹_3 position.
                    yield return null;
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    ps[0] = temp.position;
                    ps[2] = end2 + offset * inBasketScale;
                    // Arc with its peak 65% of the way and 1.1 up: from (0,0,0) to (4,0,0) the
                    // middle point is (2.6,1.1,0).
                    ps[1] = ps[0] + (ps[2] - ps[0]) * 0.65f + Vector3.up * 1.1f;
                    temp.DOPath(ps, 0.28f, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.28f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    yield return Coro.Wait(0.28f);
                    break;

                case "亥猪":
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty054.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(2.6f);
                    anim.speed = 0;
                    yield return null;
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    ps[0] = temp.position;
                    ps[2] = end2 + offset * inBasketScale;
                    ps[1] = ps[0] + (ps[2] - ps[0]) * 0.65f + Vector3.up * 1.1f;
                    // The path takes 0.4 s while the wait below is 0.27 s, so the basket effect
                    // starts about 0.13 s before the crab arrives.
                    temp.DOPath(ps, 0.4f, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.28f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    yield return Coro.Wait(0.27f);
                    break;

                case "子鼠":
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty059.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(2.2f);
                    anim.speed = 0;
                    yield return null;
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    ps[0] = temp.position;
                    ps[2] = end2 + offset * inBasketScale;
                    ps[1] = ps[0] + (ps[2] - ps[0]) * 0.65f + Vector3.up * 1.1f;
                    temp.DOPath(ps, 0.28f, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.28f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    yield return Coro.Wait(0.2f);
                    break;
                
                case "腓腓":
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty052.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(1.75f);
                    anim.speed = 0;
                    yield return null;
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    // A straight 0.2 s move with only a 0.08 s wait, so the end of the coroutine
                    // overlaps the move.
                    temp.DOMove(end2 + offset * inBasketScale, 0.2f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.2f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    yield return Coro.Wait(0.08f);
                    break;

                default:
                    Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty057.ogg", false);
                    yield return Coro.Wait(0.28f);
                    cb?.Invoke();
                    anim.SetTrigger("Play");
                    SpriteAnimator.SetTrigger("PlayCrab");
                    yield return Coro.Wait(2.45f);
                    anim.speed = 0;
                    yield return null;
                    offset = (temp.position - GetTransform(temp, "螃蟹_3").position) / temp.localScale.x;
                    endP = end2 + Vector3.up * 0.1f + offset * inBasketScale;
                    ChineseCharacterUtility.ChangeLayer(anim.transform, 13);
                    temp.DOMove(endP, 0.3f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    temp.DOScale(inBasketScale, 0.3f).SetEase(Ease.Linear).SetLink(temp.gameObject);
                    yield return Coro.Wait(0.3f);
                    break;
            }

            // Applied again after the switch; the "太一" and default branches set speed 0 before
            // their moves as well.
            anim.speed = 0;
            b.ShowBasketEffect();
            yield return Coro.Wait(0.3f);
            finish.Invoke();
            // The sprite returns to "Idle" only while isFinish is false.
            if (!isFinish)
            {
                SpriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Turns tr_self so that its local directionAxis points at lookPos: rotating by the angle
        /// between the axes, around their cross product, aligns the two.
        /// </summary>
        private void AxisLookAt(Transform tr_self, Vector3 lookPos, Vector3 directionAxis)
        {
            // 记录当前朝向
            Quaternion selfRotation = tr_self.rotation;
            // 得到指向目标的方向向量
            var lookVector = lookPos - tr_self.position;
            // 得到指定局部轴朝向
            Vector3 axis = tr_self.rotation * directionAxis;
            // 进行局部轴叉乘，得到一条共同垂线作为旋转轴
            Vector3 perpendicularLine = Vector3.Cross(axis, lookVector).normalized;
            // 求出旋转角
            float angle = Vector3.Angle(axis, lookVector);
            // 以垂线为旋转轴，进行旋转角度，使物体的轴方向对准目标
            tr_self.rotation = Quaternion.AngleAxis(angle, perpendicularLine) * selfRotation;

            // Afterwards only the local yaw is kept, and local x and z are forced to 0 and 90.
            tr_self.localEulerAngles = new Vector3(0, tr_self.localEulerAngles.y, 90);
        }

        /// <summary>
        /// Anim and ItemTrans both resolve to the same child of transform, and CrabPoint is its
        /// nested 螃蟹_3 node.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@螃蟹_NOani_0", transform)
                .GetComponent<Animator>();
            CrabPoint = BaseView
                .FindObject("汉字新字教学@螃蟹_NOani_0/螃蟹_1/螃蟹_2/螃蟹_3",
                    transform).transform;
            ItemTrans = BaseView.FindObject("汉字新字教学@螃蟹_NOani_0", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
