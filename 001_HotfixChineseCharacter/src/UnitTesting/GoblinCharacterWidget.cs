/*
 * Drives one goblin that pops out of a hole and takes hammer hits. Up plays the emerge animation,
 * and after _showTime it enables clicks and starts a looping grimace sound. A click stops the
 * goblin and the sound, then reports through the quest and click callbacks. AutoHitAnimation then
 * runs the hammer sequence, in which the third blow knocks the goblin out. Attack flies the prop
 * to a target and then calls Down, which hides the goblin. Every path ends by clearing _isUse,
 * returning _holeTf through _addHoleCallback and deactivating the object. SetCallBack should be
 * called before these, because otherwise the state and quest callbacks are skipped.
 */
using App.Main;
using static Hotfix.Audio;
using UnityEngine;
using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;
using Coro = ILRuntime.Redstone.Coro;
using System.Collections;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class GoblinCharacterWidget : CharacterWidget
    {
        /// <summary>
        /// These objects are found by path in InitFinder. The first one becomes _propObj in
        /// Initialize, so InitFinder has to run before Initialize.
        /// </summary>
        public GameObject Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__ni_ba { get; private set; }
        public GameObject Jian_she_ni_tu_kuai_te_xiao1 { get; private set; }
        public GameObject Chui_zi_ji_da_te_xiao { get; private set; }
        /// <summary>
        /// Invoked after the heavy hit finishes, and passed to Down when Attack lands.
        /// </summary>
        private System.Action _setStateCallback;
        private System.Action _showQuestCallBack;
        /// <summary>
        /// This looping sequence is created by PlayGrimaceVoice and killed by StopGrimaceVoice and
        /// by Close.
        /// </summary>
        private Tween _grimaceVoiceTween;

        protected GoblinCharacterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__ni_ba = BaseView.FindObject("汉字@地精_抓精灵场景_NOani_0/dijing_1/dijing_2/dijing_3/dijing_4/dijing_5/dijing_6/汉字主版本-测试—抓地精场景-泥巴", transform);
            Jian_she_ni_tu_kuai_te_xiao1 = BaseView.FindObject("汉字@地精_抓精灵场景_NOani_0/溅射泥土块特效1", transform);
            Chui_zi_ji_da_te_xiao = BaseView.FindObject("汉字@大锤_抓精灵场景_NOani_0/锤子击打特效", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            _propObj = Han_zi_zhu_ban_ben__ce_shi__zhua_di_jing_chang_jing__ni_ba;
            // The prop's starting local position is stored here so Attack can put the prop back
            // after flying it.
            _oriPropPos = _propObj.transform.localPosition;
            // This depends on child order: child 0 is the goblin with its Animator, and child 1 is
            // the hammer.
            _animator = transform.GetChild(0).GetComponent<Animator>();
            _hammerObj = transform.GetChild(1).gameObject;//测试阶段将锤子放置在同一个父节点下以便部分地精进行同步操作
            _hammerObj.SetActive(false);
            _hammerTf = _hammerObj.transform;
            _hammerAni = _hammerObj.GetComponent<Animator>();
            // Each length is read from the named clip and is 0 if the controller has no clip of
            // that name.
            _showTime = _proxy.GetAnimatorLength(_animator, "地精_抓精灵场景_探出动作");
            _grimaceTime = _proxy.GetAnimatorLength(_animator, "地精_抓精灵场景_做鬼脸");
            _hideTime = _proxy.GetAnimatorLength(_animator, "地精_抓精灵场景_探回动作");
            _hitTime = _proxy.GetAnimatorLength(_animator, "地精_抓精灵场景_受击3");
        }

        public void SetCallBack(System.Action setStateCallback, System.Action showQuestCallBack)
        {
            _setStateCallback = setStateCallback;
            _showQuestCallBack = showQuestCallBack;
        }

        /// <summary>
        /// Any running hit coroutine is removed before the new one starts, so repeated calls do not
        /// run two hammer sequences at once.
        /// </summary>
        public void AutoHitAnimation()
        {
            if (_hitCor != null)
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hitCor);
            _hitCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoGoblinHitAnimation());
        }

        /// <summary>
        /// This accepts only one click per appearance. It clears _isCanClick, cancels the hit
        /// coroutine and returns the goblin to Idle. It silences the grimace loop and then fires
        /// the callbacks.
        /// </summary>
        protected override void OnPointerDown()
        {
            if (!_isCanClick) return;
            _isCanClick = false;
            if (_hitCor != null)
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hitCor);
            _animator.SetTrigger("Idle");
            StopGrimaceVoice();
            _showQuestCallBack?.Invoke();
            _clickCallback?.Invoke(false, this);
        }

        /// <summary>
        /// Killing the tween stops future repeats. Stopping the playing instance cuts off any sound
        /// that has already started.
        /// </summary>
        private void StopGrimaceVoice()
        {
            if (_grimaceVoiceTween != null)
                _grimaceVoiceTween.Kill();
            var audio = Sound.GetInfo("unittestingcatchgoblin.seg/audio/sound/sfxcgcs025.ogg");
            if (audio != null)
                audio.Stop(false, true);
        }

        /// <summary>
        /// The sound is played once to learn its length. Each loop then plays it again and waits
        /// that length plus 0.8 s, so a 1.2 s clip repeats every 2.0 s. SetLoops(-1) repeats until
        /// the tween is killed.
        /// </summary>
        private void PlayGrimaceVoice()
        {
            StopGrimaceVoice();
            var time = Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs025.ogg").Length;
            _grimaceVoiceTween = DOTween.Sequence().AppendCallback(() =>
            {
                Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs025.ogg");
            }).AppendInterval(time + 0.8f).SetLoops(-1).SetLink(gameObject);//地精做鬼脸啊
        }

        /// <summary>
        /// The hammer swings three times. If _hitCount starts at 0, the first two swings are light
        /// hits that raise it to 2. The third swing takes the heavy branch and knocks the goblin
        /// out.
        /// </summary>
        private IEnumerator DoGoblinHitAnimation()
        {
            var count = 0;
            Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs044.ogg");//敲击地面声效
            while (count < 3)
            {
                // Turning the hammer off and back on before each swing restarts its animation from
                // the beginning.
                _hammerObj.SetActive(false);
                _hammerObj.SetActive(true);

                // The hit effect is hidden first so that the later ShowHolders plays it again.
                EffectManager.HideHolders("锤子击打特效", Chui_zi_ji_da_te_xiao);
                StopGrimaceVoice();
                // This is the finishing blow. It has a longer wind-up, shows the hit and mud
                // effects together, and then frees the hole.
                if (_hitCount >= 2)
                {
                    _hammerAni.Play("大锤_抓精灵场景_大力捶打");
                    var pos = _hammerTf.localPosition;
                    pos.x = -0.2f;
                    _hammerTf.transform.localPosition = pos;
                    pos.x = 0.074f;
                    pos.y = 0.06f;
                    pos.z = 0.011f;
                    EffectManager.HideHolders("溅射泥土块特效1", Jian_she_ni_tu_kuai_te_xiao1);
                    // This waits for the heavy swing to land before showing the impact effects.
                    yield return Coro.Wait(0.8f);
                    EffectManager.ShowHolders("锤子击打特效", Chui_zi_ji_da_te_xiao);
                    EffectManager.ShowHolders("溅射泥土块特效1", Jian_she_ni_tu_kuai_te_xiao1);
                    _hitCount++;

                    _animator.Play("地精_抓精灵场景_受击3");
                    _clickCallback?.Invoke(false, this);
                    yield return Coro.Wait(0.5f);
                    _hammerObj.SetActive(false);
                    // Resetting the counter means the next sequence starts again with light hits.
                    _hitCount = 0;
                    yield return Coro.Wait(_hitTime);
                    Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs043.ogg");
                    _setStateCallback?.Invoke();
                    // The hole is freed: _isUse is cleared and the hole goes back through
                    // _addHoleCallback. _holeTf is then nulled so the same hole is returned only
                    // once.
                    _isUse = false;
                    if (_holeTf != null)
                    {
                        _addHoleCallback?.Invoke(_holeTf);
                        _holeTf = null;
                    }
                    yield return Coro.Wait(0.5f);
                    gameObject.SetActive(false);
                }
                else
                {
                    // On a light hit, the click callback is invoked with true, whereas the
                    // knockout branch passes false.
                    _clickCallback?.Invoke(true, this);
                    _hitCount++;

                    _hammerAni.Play("大锤_抓精灵场景_锤怪物");
                    var pos = _hammerTf.localPosition;
                    pos.x = -0.07f;
                    _hammerTf.localPosition = pos;
                    pos.x = 0.05f;
                    pos.y = 0.040f;
                    pos.z = 0.03f;
                    pos.x = 0.8f;
                    pos.y = 0.8f;
                    pos.z = 0.8f;
                    // The effect and the goblin's reaction are delayed 0.15 s to match the moment
                    // the hammer connects.
                    yield return Coro.Wait(0.15f);
                    EffectManager.ShowHolders("锤子击打特效", Chui_zi_ji_da_te_xiao);
                    _animator.Play("地精_抓精灵场景_受击反馈");
                    _animator.Play("地精_抓精灵场景_受击反馈2");//地精表情
                    yield return Coro.Wait(0.25f);
                }
                count++;
            }
        }

        /// <summary>
        /// Effects left over from an earlier round are hidden before the goblin emerges. Clicks
        /// open only after the full emerge clip length.
        /// </summary>
        public override void Up(Transform tf)
        {
            base.Up(tf);
            EffectManager.HideHolders("锤子击打特效", Chui_zi_ji_da_te_xiao);
            EffectManager.HideHolders("溅射泥土块特效1", Jian_she_ni_tu_kuai_te_xiao1);
            _animator.Play("地精_抓精灵场景_探出动作");
            _upTween = DOTween.Sequence().AppendInterval(_showTime).AppendCallback(() =>
            {
                PlayGrimaceVoice();
                _clickCallback?.Invoke(true, this);
                _isCanClick = true;
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Nothing happens unless _isCanDown is set. Otherwise this cancels the pending emerge,
        /// hide and grimace work and stops any transform tweens before starting the hide coroutine.
        /// </summary>
        public override void Down(System.Action callback = null)
        {
            if (!_isCanDown)
                return;
            _isCanClick = false;
            if (_upTween != null)
                _upTween.Kill();
            if (_downTween != null)
                _downTween.Kill();
            if (_hideCor != null)
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCor);
            if (_grimaceTween != null)
                _grimaceTween.Kill();
            transform.DOKill();//地精下落
            _hideCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, GoblinHide(_hideTime, callback));
        }

        /// <summary>
        /// The Hide trigger fires and the sound plays, then the method waits for the hide clip
        /// length. After that it runs the callback and frees the hole, and the object is
        /// deactivated last.
        /// </summary>
        private IEnumerator GoblinHide(float waitTime, System.Action callback)
        {
            _animator.SetTrigger("Hide");
            Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs043.ogg");
            yield return Coro.Wait(waitTime);
            callback?.Invoke();
            _isUse = false;
            if (_holeTf != null)
            {
                _addHoleCallback?.Invoke(_holeTf);
                _holeTf = null;
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// All three tweens start after 1.9 s and last 0.2 s. When the move finishes, Down is
        /// called with _setStateCallback, but Down only acts if _isCanDown is set.
        /// </summary>
        public void Attack(Vector3 targetPos, System.Action callback)
        {
            var tf = _propObj.transform;
            _animator.SetTrigger("Attack");
            _propObj.SetActive(true);
            var parent = tf.parent;
            tf.DOScale(10, 0.2f).SetDelay(1.9f).SetEase(Ease.Linear).OnStart(() =>
            {//奖杯锤变大
                // When scaling starts, the prop is moved under the widget so the tweens act
                // relative to it.
                tf.SetParent(transform);
            }).SetLink(gameObject);
            tf.DOLocalRotate(Vector3.zero, 0.2f).SetDelay(1.9f).SetLink(gameObject);

            tf.DOMove(targetPos, 0.2f).SetDelay(1.9f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs045.ogg");
                Down(_setStateCallback);
                callback?.Invoke();
                _propObj.SetActive(false);
                // The prop goes back to its first parent, with its saved local position, zero
                // rotation and unit scale, so the next Attack starts from the same state.
                tf.SetParent(parent);
                tf.localPosition = _oriPropPos;
                tf.localEulerAngles = Vector3.zero;
                tf.localScale = Vector3.one;//懵逼的女孩锤子复原
            }).SetLink(gameObject);
        }

        /// <summary>
        /// This also stops the grimace loop, which would otherwise keep repeating while the object
        /// is alive.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (_grimaceVoiceTween != null)
                _grimaceVoiceTween.Kill();
        }
    }
}
