/*
 * Drives a small monster that pops out of a hole and can be knocked back with a single click. Up
 * plays one of three random sounds and allows clicks after a quarter of the emerge clip. It queues
 * a random grimace sound at 2.25 s and passes the total stay time to SetHide. A click runs
 * DoHitAnimation, and Down runs MonsterHide. Each of these cancels the other's pending work, then
 * frees the hole, deactivates the object and clears its own coroutine field. CheckBoomCanUse
 * relies on those cleared fields.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Coro = ILRuntime.Redstone.Coro;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class LittleMonsterCharacterWidget : CharacterWidget
    {
        public GameObject Jian_she_ni_tu_kuai_te_xiao2 { get; private set; }

        /// <summary>
        /// Holds the last grimace sound so that a hit or Down can stop it mid-play.
        /// </summary>
        IAudioPlaybackInfo _audioInfo;
        public const string AB = "unittestingcatchgoblin.seg/prefab/littlemonstercharacter.prefab";

        protected LittleMonsterCharacterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Jian_she_ni_tu_kuai_te_xiao2 = BaseView.FindObject("溅射泥土块特效2", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // This depends on child order: child 0 is the monster, and child 1 is the hammer.
            _animator = transform.GetChild(0).GetComponent<Animator>();
            _hammerObj = transform.GetChild(1).gameObject;//测试阶段将锤子放置在同一个父节点下以便部分小怪进行同步操作
            _hammerObj.SetActive(false);
            _hammerTf = _hammerObj.transform;
            _hammerAni = _hammerObj.GetComponent<Animator>();
            _showTime = _proxy.GetAnimatorLength(_animator, "小怪_抓精灵场景_探出动作");
            _grimaceTime = _proxy.GetAnimatorLength(_animator, "小怪_抓精灵场景_做鬼脸");
            _hideTime = _proxy.GetAnimatorLength(_animator, "小怪_抓精灵场景_探回动作");
            // Each length is 0 when the named clip is missing.
            _hitTime = _proxy.GetAnimatorLength(_animator, "小怪_抓精灵场景_受击反馈");
        }

        /// <summary>
        /// This accepts one click per appearance. It sets _isCanDown and reports the click with
        /// false. Then it restarts the hit coroutine, removing any previous one first.
        /// </summary>
        protected override void OnPointerDown()
        {//小怪备注：敲地面的声效是怪物受击音效，
            if (!_isCanClick) return;
            _isCanClick = false;
            if (_hitCor != null)
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hitCor);
            _isCanDown = true;
            _clickCallback?.Invoke(false, this);
            _hitCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoHitAnimation());
        }
        
        /// <summary>
        /// Returns true only while the monster is active and neither the hit coroutine nor the hide
        /// coroutine is tracked.
        /// </summary>
        public bool CheckBoomCanUse()
        {
            if (_hitCor == null && _hideCor == null && gameObject.activeSelf)
                return true;
            return false;
        }

        /// <summary>
        /// The timeline from the click is 0.2 s to impact, 0.3 s more until the hammer hides, and
        /// 2.6 s more until the monster is deactivated, for about 3.1 s in total.
        /// </summary>
        IEnumerator DoHitAnimation()
        {
            // Pending emerge, hide and grimace work is cancelled here so none of it fires after
            // the hit.
            _isCanClick = false;
            if (_downTween != null)
                _downTween.Kill();
            if (_hideCor != null)
                ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Remove(_hideCor);
            if (_upTween != null)
                _upTween.Kill();
            if (_audioInfo != null)
                _audioInfo.Stop(false, true);
            if (_grimaceTween != null)
                _grimaceTween.Kill();

            _hammerObj.SetActive(true);
            _hammerAni.Play("小锤_抓精灵场景_锤怪物");
            yield return Coro.Wait(0.2f);
            Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs021.ogg");//怪物受击声效
            _animator.Play("小怪_抓精灵场景_受击反馈");
            // Hiding and then showing the holder makes the mud effect play again.
            EffectManager.HideHolders("溅射泥土块特效2", Jian_she_ni_tu_kuai_te_xiao2);
            EffectManager.ShowHolders("溅射泥土块特效2", Jian_she_ni_tu_kuai_te_xiao2);
            Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs043.ogg");//抽回去动作
            yield return Coro.Wait(0.3f);
            _hammerObj.SetActive(false);
            yield return Coro.Wait(2.6f);
            _isUse = false;
            if (_holeTf != null)
            {
                _addHoleCallback?.Invoke(_holeTf);
                _holeTf = null;
            }
            gameObject.SetActive(false);
            // _hitCor is cleared last. It is one of the conditions CheckBoomCanUse checks.
            _hitCor = null;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so i is 0, 1 or 2, and each case
        /// picks one of the three emerge sounds.
        /// </summary>
        public override void Up(Transform tf)
        {
            base.Up(tf);
            EffectManager.HideHolders("溅射泥土块特效2", Jian_she_ni_tu_kuai_te_xiao2);
            _animator.Play("小怪_抓精灵场景_探出动作");
            
            var i = Random.Range(0, 3);
            switch (i)
            {
                case 0:
                    Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs022.ogg");
                    break;
                case 1:
                    Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs023.ogg");
                    break;
                case 2:
                    Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs024.ogg");
                    break;
            }
            // Clicks open after a quarter of the emerge clip. For example, a 1.0 s clip allows
            // clicks after 0.25 s.
            _upTween = DOTween.Sequence().AppendInterval(_showTime / 4).AppendCallback(() =>
            {
                _isCanClick = true;
            }).SetLink(gameObject);
            // This uses a fixed 2.25 s rather than a clip length. The chosen sound is kept in
            // _audioInfo so it can be stopped later.
            _grimaceTween = DOTween.Sequence().AppendInterval(2.25f).AppendCallback(() =>
            {
                switch (Random.Range(0, 3))
                {
                    case 0:
                        _audioInfo = Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs018.ogg");
                        break;
                    case 1:
                        _audioInfo = Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs019.ogg");
                        break;
                    case 2:
                        _audioInfo = Sound.Play("unittestingcatchgoblin.seg/audio/sound/sfxcgcs020.ogg");
                        break;
                }
            }).SetLink(gameObject);//小怪PA做鬼脸啊
            // The total is passed to SetHide. For example, a stay of 2 s, an emerge of 1 s and a
            // grimace of 1.5 s give 4.5 s.
            SetHide((_stayTime + _showTime + _grimaceTime));
        }

        /// <summary>
        /// Nothing happens unless _isCanDown is set. Otherwise this cancels pending tweens, the
        /// hide coroutine and the grimace sound, then starts MonsterHide with the hide clip length.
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
            if (_audioInfo != null)
                _audioInfo.Stop(false, true);
            if (_grimaceTween != null)
                _grimaceTween.Kill();
            transform.DOKill();//小怪下落
            _hideCor = ILRuntime.Redstone.ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, MonsterHide(_hideTime, callback));
        }

        /// <summary>
        /// The mud effect starts 0.2 s before waitTime ends, and the monster is deactivated 1.2 s
        /// after that. With a 0.8 s hide clip, the effect shows at 0.6 s and the monster disappears
        /// at 1.8 s. The callback runs last, after the hole is returned and _hideCor is cleared.
        /// </summary>
        IEnumerator MonsterHide(float waitTime, System.Action callback)
        {
            _animator.Play("小怪_抓精灵场景_探回动作");
            yield return Coro.Wait(waitTime - 0.2f);
            EffectManager.HideHolders("溅射泥土块特效2", Jian_she_ni_tu_kuai_te_xiao2);
            EffectManager.ShowHolders("溅射泥土块特效2", Jian_she_ni_tu_kuai_te_xiao2);
            yield return Coro.Wait(1.2f);
            _isUse = false;
            if (_holeTf != null)
            {
                _addHoleCallback?.Invoke(_holeTf);
                _holeTf = null;
            }
            gameObject.SetActive(false);
            _hideCor = null;
            callback?.Invoke();
        }
    }
}
