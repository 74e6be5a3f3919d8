/*
 * A pooled snowman that walks toward world -z and reports when it arrives. ShowSnowman starts it
 * 0.5 units below the given point, raises it over the first fifth of duration, then moves it
 * moveDis along -z over duration and calls _onSnowmanReach when that move completes. Taps are
 * passed to _onDownSnowman only while isRunning is true. GetHit and Pop end the run with different
 * effects, and Pause and Unpause act on the walk tween alone. The looping walk sound is played by
 * asset path and stopped by looking up the same path.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51ac
{
    public class SnowmanDongItem : ItemInPoolBaseWidget
    {
        public bool isRunning;
        /// <summary>
        /// Rise and walk are timed from it. With duration 5, the rise takes 1 s and the walk runs
        /// from 1 s to 6 s.
        /// </summary>
        public float duration;    //到达目的执行所用时间
        /// <summary>
        /// Distance travelled along -z by the walk tween, 4 by default.
        /// </summary>
        public float moveDis = 4; //移动过场
        public int laneName;      //当前所在路口
        
        #region 元素

        public Transform Snowman { get; private set; }

        public Animator Anim { get; private set; }

        public GameObject Shadow { get; private set; }

        public GameObject WalkEffect { get; private set; }

        public GameObject PopEffect { get; private set; }

        /// <summary>
        /// 爆破时的全屏粒子特效
        /// </summary>
        public GameObject ScreenEffect { get; private set; }
        
        
        #endregion

        private Action<SnowmanDongItem> _onDownSnowman;
        private Action<SnowmanDongItem> _onSnowmanReach;
        private Vector3 _oriSnowBallLocalPos;
        /// <summary>
        /// Holds only the walk tween, not the rise tween, so Pause and Unpause do not affect the
        /// rise.
        /// </summary>
        private Tween _moveTween;
        #region 重写

        protected SnowmanDongItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Snowman = transform;
            Anim = BaseView.FindObject("汉字新字教学@雪人_NOani_0", transform).GetComponent<Animator>();
            Shadow = BaseView.FindObject("影子", transform);
            PopEffect = BaseView.FindObject("雪人自爆特效01", transform);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            // Returns the snowman to its pool origin before it is reused.
            Snowman.localPosition = Vector3.zero;
            isRunning = false;
            PopEffect.SetActive(false);
            Shadow.SetActive(false);
            // GetInfo can give null when the sound is not playing, hence the null-conditional
            // Stop.
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
        }

        #endregion

        public void InitSnowman(Action<SnowmanDongItem> onDownSnowman, Action<SnowmanDongItem> onSnowmanReach)
        {
            gameObject.OnDown(OnDown);
            _onDownSnowman = onDownSnowman;
            _onSnowmanReach = onSnowmanReach;
        }

        public void SetInteractable(bool isinteractable)
        {
            if (gameObject.GetComponent<DownEvent>() != null)
            {
                gameObject.GetComponent<DownEvent>().enabled = isinteractable;
            }
        }

        private void OnDown(DownEvent ed){
            // Taps count only between ShowSnowman and GetHit or ResetItem.
            if (isRunning)
            {
                _onDownSnowman?.Invoke(this);
            }
        }

        public void ShowSnowman(Vector3 p)
        {
            Anim.gameObject.SetActive(true);
            Shadow.SetActive(true);
            // For point p, the snowman starts at p + (0, -0.5, 0), and the rise below brings it to
            // p + (0, 0, -0.3) before the walk starts.
            Snowman.position = p + new Vector3(0, -0.5f, 0);

            Snowman.DOBlendableMoveBy(new Vector3(0, 0.5f, -0.3f), duration * 0.2f)
                .SetEase(Ease.Linear).SetLink(Snowman.gameObject);

            // The delay equals the rise time, so the walk starts as the rise ends; both moves are
            // blendable, so their offsets add.
            _moveTween = Snowman.DOBlendableMoveBy(Vector3.forward * -moveDis, duration)
                .SetEase(Ease.Linear).SetDelay(duration * 0.2f).SetLink(Snowman.gameObject)
                .OnComplete(Reach);

            isRunning = true;
            // Played as a loop, and stopped elsewhere by looking up the same path.
            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg",  true);
 
        }

        public void GetHit(){
            //1.让雪人的移动立刻停止
            Snowman.DOKill();

            isRunning = false;
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
            //播放受击动作
            Anim.SetTrigger("Hit");

            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12403.ogg");

        }
        //在受击后的飞出动作
        public void FlyToPosition(Vector3 p, float d){
            Anim.gameObject.SetActive(false);
            Shadow.SetActive(false);
        }

        public void Reach()
        {
            // Invoked without a null check, so InitSnowman must have supplied a callback.
            _onSnowmanReach(this);
        }

        public void Pop(){
            // Sends the full-screen effect notice before turning on the local explosion effect.
            AppCore.Facade.SendNotification("interaction_0x51accmds_snow_screen_effect_show");
            PopEffect.SetActive(true);
            Anim.gameObject.SetActive(false);
            Shadow.SetActive(false);
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
            Audio.Sound.Play("z_0x51ac.seg/audio/sound/sfxcgxzdong12407.ogg");
        }

        public void Pause()
        {
            // _moveTween is null until ShowSnowman has run, so calling Pause or Unpause before
            // that throws NullReferenceException.
            _moveTween.Pause();
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
        }

        public void Unpause()
        {
            _moveTween.Play();
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
        }

        private void OnDisable()
        {
            Audio.Sound.GetInfo("z_0x51ac.seg/audio/sound/sfxcgxzdong12402.ogg")?.Stop();
        }

        public void FindOutside(Transform outParent)
        {
            // 外围挂点查找
            ScreenEffect = BaseView.FindObject("互动Canvas/雪人自爆特效02", outParent);
        }
    }
}
