/*
 * Animates a character firing a net on a rope at a target point and reeling it back, keeping two
 * character models' animators in step. Initialize reads the objects that InitFinder looks up by
 * scene path, so those lookups must run first. Initialize hides the rope and net mesh, parks
 * LineEnd on LineStart with zero rope length, and registers OnUpdate as a frame loop. The
 * ThrowRope coroutine detaches LineEnd and tweens it to the target while the rope grows, and
 * OnUpdate moves the net onto LineEnd while the thrown flag is set. RetrieveRope clears the flags
 * and restores the parked, zero-length rope state.
 */
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using App.Main;
using Babybus.Evo.Rope;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    /// <summary>
    /// UtUfDuobaoWidget 类 - 多宝钓鱼界面
    /// 功能：管理多宝节点的动画和交互
    /// </summary>
    public class UtUfDuobaoWidget : BaseWidget
    {
        #region 属性

        /// <summary>
        /// 渔网
        /// </summary>
        public GameObject Yu_wang { get; private set; }

        /// <summary>
        /// 渔网线
        /// </summary>
        public GameObject Rope { get; private set; }

        /// <summary>
        /// 渔网线VerletRopeMeshDrawer组件
        /// </summary>
        public VerletRopeMeshDrawer Rope_VerletRopeMeshDrawer { get; private set; }

        /// <summary>
        /// 渔网线VerletRope组件
        /// </summary>
        public VerletRope Rope_VerletRope { get; private set; }

        /// <summary>
        /// 渔网线起点
        /// </summary>
        public GameObject LineStart { get; private set; }

        /// <summary>
        /// 渔网线终点
        /// </summary>
        public GameObject LineEnd { get; private set; }

        /// <summary>
        /// 日常服多宝
        /// </summary>
        public GameObject NormalDuoBao { get; private set; }

        /// <summary>
        /// 日常服多宝Animator组件
        /// </summary>
        public Animator NormalDuoBao_Animator { get; private set; }

        /// <summary>
        /// 新多宝
        /// </summary>
        public GameObject NewDuoBao { get; private set; }

        /// <summary>
        /// 新多宝Animator组件
        /// </summary>
        public Animator NewDuoBao_Animator { get; private set; }

        /// <summary>
        /// 网
        /// </summary>
        public GameObject Wang { get; private set; }

        /// <summary>
        /// 渔网物体
        /// </summary>
        public GameObject WangObject { get; private set; }

        /// <summary>
        /// 网Animator组件
        /// </summary>
        public Animator Wang_Animator { get; private set; }

        /// <summary>
        /// 鱼桶
        /// </summary>
        public GameObject Bucket { get; private set; }

        /// <summary>
        /// 网鱼特效
        /// </summary>
        public GameObject CatchFishEffect { get; private set; }

        /// <summary>
        /// 炮弹
        /// </summary>
        public GameObject Bullet { get; private set; }

        /// <summary>
        /// 渔网炮射击特效
        /// </summary>
        public GameObject ShotEffect { get; private set; }

        /// <summary>
        /// 渔网炮拖尾特效
        /// </summary>
        public GameObject DragTaiEffect { get; private set; }

        /// <summary>
        /// 鱼桶投影
        /// </summary>
        public GameObject Bucket_Shadow { get; private set; }

        /// <summary>
        /// 渔网炮
        /// </summary>
        public GameObject ZDF_wuqi_2 { get; private set; }

        /// <summary>
        /// 协程ID，用于管理和控制协程
        /// </summary>
        ILRuntime.Redstone.ILRSCoroutine.CoroutineID _coroutineID;

        /// <summary>
        /// 每帧更新的时间句柄
        /// </summary>
        ITimeHandler _updateTimeHandler;

        /// <summary>
        /// 渔网是否已抛出
        /// </summary>
        bool _isRopeThrown;

        /// <summary>
        /// 是否正在播放掉落动画
        /// </summary>
        bool _isInDropAnimation;

        /// <summary>
        /// 是否正在抓取
        /// </summary>
        bool _isCatching;

        /// <summary>
        /// 被捕获位置的变换组件
        /// </summary>
        public Transform catchPos;

        /// <summary>
        /// LineStart初始位置
        /// </summary>
        Vector3 _initialLineStartPos;

        /// <summary>
        /// LineEnd初始位置
        /// </summary>
        Vector3 _initialLineEndPos;
        /// <summary>
        /// _wangRenderer is the one field in this group that this code assigns: it is the
        /// SkinnedMeshRenderer of WangObject, and it is switched on only from the moment LineEnd
        /// arrives until 0.7 seconds later in ThrowRope.
        /// </summary>
        SkinnedMeshRenderer _wangRenderer;
        Animator _animator;
        Animator _headAnimator;
        Animator _fishingRodAnimator;
        GameObject _fishingLine;
        GameObject _lineEndObj;
        VerletRope _rope;
        MeshRenderer _ropeMesh;

        /// <summary>
        /// 晕眩特效对象
        /// </summary>
        GameObject _vertigoEffect;

        /// <summary>
        /// 箭鱼出水特效
        /// </summary>
        public GameObject swordfishOutWaterEffect;
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="transform">父对象Transform</param>
        protected UtUfDuobaoWidget(Transform transform) : base(transform) { }

        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            // Every lookup below dereferences properties filled by InitFinder, so a path that
            // fails to resolve will surface here as a null reference.
            base.Initialize();

            // Rope and net mesh start hidden. Rope is shown again when ThrowRope launches the
            // bullet.
            Rope.SetActive(false);
            // 获取组件
            _wangRenderer = WangObject.GetComponent<SkinnedMeshRenderer>();
            // The net mesh stays invisible during the flight, and the LineEnd tween's completion
            // callback in ThrowRope is what turns it on.
            _wangRenderer.enabled = false;
            
            // 保存LineStart和LineEnd的初始位置
            _initialLineStartPos = LineStart.transform.position;
            // LineEnd is then stacked onto LineStart, so the rope starts with both ends at the
            // same point and zero segments.
            _initialLineEndPos = LineEnd.transform.position;
            
            // 将LineEnd移动到LineStart的位置
            LineEnd.transform.position = LineStart.transform.position;
            
            // 设置初始状态
            Rope_VerletRope.ropeSegLen = 0;
            
            // 添加帧更新处理器
            _updateTimeHandler = SGlobal.CurrentScene.Time.AddFrameLoop(SGlobal.CurrentScene, OnUpdate);
        }

        /// <summary>
        /// 销毁时的清理工作
        /// </summary>
        protected override void OnDispose()
        {
        }

        #endregion

        #region 对外接口

        /// <summary>
        /// 执行渔网抛出动作
        /// </summary>
        /// <param name="pos">目标位置坐标</param>
        /// <returns>协程</returns>
        public IEnumerator ThrowRope(Vector3 pos)
        {
            // 设置状态标志
            _isRopeThrown = true;
            // 开始抓取
            _isCatching = true;

            // 保存炮弹的原始缩放
            Vector3 originalScale = Bullet.transform.localScale;

            // 播放准备发射动画
            PlayDropAnimation();

            // 等待0.25秒，让发射动画播放一部分
            yield return Coro.Wait(0.25f);

            // The shot effect and sound start 0.25 seconds after the Drop trigger, giving the
            // firing pose time to begin before the bullet appears.
            App.Main.EffectManager.PlayHolders("渔网发射炮特效", ShotEffect);
            Audio.Sound.PlayAsync("unittestingunderseafishing.seg/audio/sound/sfxcgcs152.ogg", this.Token);

            // 激活子弹对象
            Bullet.SetActive(true);
            // The rope is hidden from Initialize until this moment, so it only becomes visible
            // once a throw has started.
            Rope.SetActive(true);
            App.Main.EffectManager.PlayHolders("渔网发射拖尾特效",DragTaiEffect);
            // LineEnd starts at the muzzle object and is then unparented, so the world-space
            // DOMove below is not pulled around by the animated arm bones it hung under.
            LineEnd.transform.position = ZDF_wuqi_2.transform.position;
            // 解除LineEnd与LineStart的父子关系
            LineEnd.transform.SetParent(null);

            // 计算距离和速度
            float distance = Vector3.Distance(ZDF_wuqi_2.transform.position, pos);
            // This is the target rope length in segments: half of distance over segmentLength. For
            // example, distance 6 with segmentLength 0.5 gives 6 / 0.5 * 0.5 = 6. segmentLength
            // must be nonzero or the target is not a finite number.
            float lerpValue = distance / Rope_VerletRope.segmentLength * 0.5f;
            // This tween drives ropeSegLen from 0 up to lerpValue over 0.5 seconds. SetLink ties
            // the tween to the Rope GameObject, so the tween is killed if that object is
            // destroyed.
            DOTween.To(() =>
            {
                // The getter always reports 0, so the tween starts from zero whatever length the
                // rope currently has.
                return 0;
            }, x =>
            {
                // The rope grows for 0.5 seconds while LineEnd flies for only 0.4, so the rope is
                // still lengthening for 0.1 seconds after the net lands.
                Rope_VerletRope.ropeSegLen = x;
            }, lerpValue, 0.5f).SetLink(Rope);

            // The bullet shrinks linearly to a uniform 0.6 over the same 0.4 seconds as the
            // flight, and originalScale, captured before the throw, restores it on arrival.
            Bullet.transform.DOScale(0.6f, 0.4f).SetLink(Bullet).SetEase(Ease.Linear);

            // The catch steps run in OnComplete, only after LineEnd reaches pos: restore the
            // bullet, show the net, play the sound, fire Catch and queue the hit effect.
            var tweener = LineEnd.transform.DOMove(pos, 0.4f)
            .SetLink(LineEnd)
            .OnComplete(() =>
            {
                // The scale goes back to the value saved at the top of ThrowRope, over 0.1
                // seconds.
                Bullet.transform.DOScale(originalScale, 0.1f).SetLink(Bullet);

                // From here OnUpdate keeps the visible net riding on LineEnd, because
                // _isRopeThrown is still true.
                _wangRenderer.enabled = true;
                Audio.Sound.PlayAsync("unittestingunderseafishing.seg/audio/sound/sfxcgcs153.ogg", this.Token);
                // Catch is a one-shot trigger, while OnUpdate separately holds the IsCatching bool
                // true every frame during the catch.
                Wang_Animator.SetTrigger("Catch");


                // 渔网命中鱼的特效
                ChineseCharacterUtility.StartCor(DelayedEffect());
            });

            // 等待抓取完成
            yield return tweener.WaitForCompletion();

            // 等待0.7秒
            yield return Coro.Wait(0.7f);

            // The coroutine ends by hiding the mesh but leaves _isRopeThrown and _isCatching set,
            // and LineEnd stays detached, so callers must call RetrieveRope to restore the parked
            // state.
            _wangRenderer.enabled = false;

        }


        /// <summary>
        /// 延迟特效
        /// </summary>
        /// <returns></returns>
        IEnumerator DelayedEffect()
        {
            // DelayedEffect runs as its own coroutine through ChineseCharacterUtility.StartCor, so
            // this 0.15 second delay runs alongside ThrowRope's own 0.7 second wait.
            yield return Coro.Wait(0.15f);
            App.Main.EffectManager.PlayHolders("网鱼特效", CatchFishEffect);
        }

        /// <summary>
        /// 触发掉落动画
        /// </summary>
        private void PlayDropAnimation()
        {
            // Every animation helper in this class sends the same parameter to both character
            // animators, so whichever model is displayed plays the same state.
            NormalDuoBao_Animator.SetTrigger("Drop");
            NewDuoBao_Animator.SetTrigger("Drop");
            // The flag is raised here and lowered in ReturnToIdle.
            _isInDropAnimation = true;
        }

        /// <summary>
        /// 返回到idle状态
        /// </summary>
        private void ReturnToIdle()
        {
            // Idle is reached by clearing the KeepDrop bool instead of firing a trigger, so the
            // animators leave the drop state through their own transitions.
            NormalDuoBao_Animator.SetBool("KeepDrop", false);
            NewDuoBao_Animator.SetBool("KeepDrop", false);
            _isInDropAnimation = false;
        }

        /// <summary>
        /// 收回渔网线
        /// </summary>
        public void RetrieveRope()
        {
            // 重置状态
            _isRopeThrown = false;
            // 停止捕获
            _isCatching = false;

            // 将LineEnd重置到渔网炮的位置
            LineEnd.transform.position = ZDF_wuqi_2.transform.position;
            // LineStart is also snapped to the muzzle, and LineEnd is then reparented under it.
            // This rebuilds the Initialize layout in which both ends coincide and LineEnd follows
            // the arm.
            LineStart.transform.position = ZDF_wuqi_2.transform.position;
            // 重新建立LineEnd与LineStart的父子关系
            LineEnd.transform.SetParent(LineStart.transform);

            // 重置绳子长度
            Rope_VerletRope.ropeSegLen = 0;

            // 隐藏子弹
            Bullet.SetActive(false);
        }

        /// <summary>
        /// 播放和多宝对话的动画
        /// </summary>
        public void PlaySpeakAnimation()
        {
            // Like the other animation helpers, this only sets a trigger; whether it plays depends
            // on the animator's transitions from its current state.
            NormalDuoBao_Animator.SetTrigger("Speak");
            NewDuoBao_Animator.SetTrigger("Speak");
        }

        /// <summary>
        /// 播放和多宝行走的动画
        /// </summary>
        public void PlayWalkAnimation()
        {
            // The Walk trigger goes to both models in the same call so their animations stay in
            // step.
            NormalDuoBao_Animator.SetTrigger("Walk");
            NewDuoBao_Animator.SetTrigger("Walk");
        }

        /// <summary>
        /// 播放和多宝摇晃的动画
        /// </summary>
        public void PlaShakeAnimation()
        {
            // The Shake trigger goes to both models together.
            NormalDuoBao_Animator.SetTrigger("Shake");
            NewDuoBao_Animator.SetTrigger("Shake");
        }

        /// <summary>
        /// 播放和多宝开心的动画
        /// </summary>
        public void PlaHappyAnimation()
        {
            // The Happy trigger goes to both models together.
            NormalDuoBao_Animator.SetTrigger("Happy");
            NewDuoBao_Animator.SetTrigger("Happy");
        }

        /// <summary>
        /// 隐藏鱼桶投影
        /// </summary>
        public void HideShadow()
        {
            // Only the shadow object is hidden; Bucket itself stays as it is.
            Bucket_Shadow.SetActive(false);
        }

        /// <summary>
        /// 显示鱼桶投影
        /// </summary>
        public void ShowShadow()
        {
            // This undoes HideShadow and leaves the rest of the bucket untouched.
            Bucket_Shadow.SetActive(true);
        }
        #endregion

        #region 逻辑

        /// <summary>
        /// 每帧将渔网同步到LineEnd的位置
        /// </summary>
        void OnUpdate(float time)
        {
            // 如果绳子没有抛出，则不执行更新
            if (!_isRopeThrown) return;

            // Yu_wang is not parented to LineEnd, so this per-frame copy is what makes the net
            // travel with the DOMove and rest at the landing point.
            Yu_wang.transform.position = LineEnd.transform.position;

            // 如果正在抓取，则设置网的抓取状态
            if (_isCatching)
            {
                // The bool is written every frame while _isCatching holds, and the writes stop
                // only when RetrieveRope clears that flag.
                Wang_Animator.SetBool("IsCatching", true);
            }
        }
        
        #endregion
        #region 重写
        /// <summary>
        /// 查找组件和对象
        /// </summary>
        protected override void InitFinder()
        {
            // 初始化渔网
            Yu_wang = BaseView.FindObject("渔网", null);


            // 渔网线
            Rope = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/渔网线");
            // Both rope components come from the same Rope object. If either is missing,
            // GetComponent yields null and Initialize fails when it sets ropeSegLen.
            Rope_VerletRopeMeshDrawer = Rope.GetComponent<VerletRopeMeshDrawer>();

            // 渔网线VerletRope
            Rope_VerletRope = Rope.GetComponent<VerletRope>();

            // 渔网线起点
            LineStart = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/LineStart");

            // 渔网线终点
            LineEnd = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/LineEnd");

            // 日常服多宝
            NormalDuoBao = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0");
            // The drop, idle, speak, walk, shake and happy helpers drive this animator together
            // with NewDuoBao_Animator.
            NormalDuoBao_Animator = NormalDuoBao.GetComponent<Animator>();

            // 新多宝
            NewDuoBao = BaseView.FindObject("多宝节点/汉字@新多宝_NOani_0");
            // This is the second animator that receives every trigger alongside
            // NormalDuoBao_Animator.
            NewDuoBao_Animator = NewDuoBao.GetComponent<Animator>();

            // 被抓位置
            catchPos = BaseView.FindObject("被抓位置", transform).transform;

            // 网
            Wang = BaseView.FindObject("渔网/活电池电鳐@网_NOani_0");

            // 渔网物体
            WangObject = BaseView.FindObject("渔网/活电池电鳐@网_NOani_0/briveria-活电池电鳐-捕鱼器03");
            // The animator comes from the parent Wang, while _wangRenderer comes from its child
            // WangObject, so hiding the mesh does not stop the animator.
            Wang_Animator = Wang.GetComponent<Animator>();

            // 鱼桶
            Bucket = BaseView.FindObject("鱼桶/汉字@装鱼水桶_海底测试_NOani_0");

            // 网鱼特效
            CatchFishEffect = BaseView.FindObject("渔网/活电池电鳐@网_NOani_0/网鱼特效");

            // 炮弹
            Bullet = BaseView.FindObject("渔网/briveria-活电池电鳐-捕鱼器02");

            // 鱼桶投影
            Bucket_Shadow = BaseView.FindObject("鱼桶/投影");

            // 渔网炮
            ZDF_wuqi_2 = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/RPalm/RH_middle1");

            // 渔网炮射击特效
            ShotEffect = BaseView.FindObject("多宝节点/汉字@新多宝_日常服_NOani_0/pelvis/Spine1/Spine2/ribcage/R_CBlian/RCollarbone/RUpperarm/RForearm/ZDF_wuqi_1/ZDF_wuqi_2/LineStart/渔网发射炮特效");

            // 渔网炮拖尾特效
            DragTaiEffect = BaseView.FindObject("渔网/briveria-活电池电鳐-捕鱼器02/渔网发射拖尾特效");

        }
        #endregion
    }
}
