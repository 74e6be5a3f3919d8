/*
 * Drives a challenge-tower boss model. Init looks up the head and body animators, picking the body
 * by the boss type the proxy derives from the GameObject name, plus an optional prop animator, and
 * gathers all their materials. Public methods send the same trigger or state to every part, turn
 * effect holders on and off through EffectManager, and fly the object between scene positions and
 * UI bar slots that the proxy converts between screen and world space. Death runs as a scene
 * coroutine whose id is kept so OnDispose can remove it. That coroutine ends by sending either the
 * turntable or the floor-to-top notification and destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Babybus.CodingTools;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerBossWidget : BaseWidget
    {
        private HlChallengeTowerProxy _towerProxy;

        /// <summary>
        /// Id of the death coroutine started in PlayDie; it stays null until then, and OnDispose
        /// removes the coroutine when one was registered.
        /// </summary>
        private ILRSCoroutine.CoroutineID _dieCor;

        private Animator _headAnimator;
        private Animator _bodyAnimator;
        private Animator _propAnimator;

        /// <summary>
        /// Materials from the body, head and prop renderers, collected in Init; DoFadeHide fades
        /// each one.
        /// </summary>
        private Material[] _materials;

        private GameObject _showEffect;
        private GameObject _trailEffect;

        private GameObject _aureoleEffect;//敌对阵营特效
        private GameObject _shadowObj;

        private GameObject _dieEffect_2;//礼物能量发射特效02
        private GameObject _dieEffect_3;//礼物能量发射特效03
        private GameObject _hitEffect;

        protected HlTowerBossWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _shadowObj = BaseView.FindObject("影子", transform);
            _aureoleEffect = BaseView.FindObject("敌对阵营特效", transform);
            _dieEffect_2 = BaseView.FindObject("礼物能量发射特效02", transform);
            _dieEffect_3 = BaseView.FindObject("礼物能量发射特效03", transform);
            _hitEffect = BaseView.FindObject("机器人受击反馈", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            Init();
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            // The null-conditional calls skip removal when there is no current scene or coroutine
            // runner.
            if (_dieCor != null)
            {
                SGlobal.CurrentScene?.Coroutine?.Remove(_dieCor);
            }
        }

        private void Init()
        {
            // The proxy is fetched by its registered name and supplies the boss type, the
            // screen/world conversions and the boss bar positions used below.
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy");

            _showEffect = transform.Find("通用变身效果01_场景层").gameObject;
            _trailEffect = transform.Find("通用UI光球拖尾01").gameObject;
            _headAnimator = transform.Find("汉字@挑战塔BOSS_头_NOani_0").GetComponent<Animator>();

            //Boss的部件
            HlTowerBossType bossType = _towerProxy.GetBossType(gameObject.name);
            // The body child's name embeds the boss type as formatted text, so the scene needs a
            // body child for every type GetBossType can return.
            _bodyAnimator = transform.Find(string.Format("汉字@挑战塔BOSS_身体_{0}_NOani_0", bossType)).GetComponent<Animator>();

            var headRendererGroup = _headAnimator.GetComponentsInChildren<SkinnedMeshRenderer>();
            var bodyMaterials = _bodyAnimator.GetComponentInChildren<SkinnedMeshRenderer>().materials;
            // Index 1 of the body's first skinned renderer supplies the texture copied onto every
            // head material, so that renderer needs at least two materials.
            var mainRenderer = bodyMaterials[1];
            // The list starts with the body materials; the head and prop materials are appended
            // after them.
            var materialList = new List<Material>(bodyMaterials);
            for (int i = 0; i < headRendererGroup.Length; i++)
            {
                for (int j = 0; j < headRendererGroup[i].materials.Length; j++)
                {
                    headRendererGroup[i].materials[j].mainTexture = mainRenderer.mainTexture;
                    materialList.Add(headRendererGroup[i].materials[j]);   
                }
            }

            //Boss的道具
            var propObj = transform.Find(string.Format("汉字@boss_挑战塔_{0}道具_NOani_0", bossType));
            // The prop is optional: when it is absent, _propAnimator stays null and every later
            // use checks for that.
            if (propObj != null)
            {
                _propAnimator = propObj.GetComponent<Animator>();
                var propRendererGroup = propObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < propRendererGroup.Length; i++)
                {
                    materialList.AddRange(propRendererGroup[i].materials);
                }
                // The prop starts hidden; PlayHappy, the end of the fly-in and the death sequence
                // turn it back on.
                propObj.gameObject.SetActive(false);
            }

            _materials = materialList.ToArray();
        }
        
        // 显示
        public void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Fixed local offset the boss is reset to before it reports its position or starts the
        /// fly-in.
        /// </summary>
        Vector3 GetOriLocalPos()
        {
            return new Vector3(0.183f, 0f, 0f);
        }

        //更新Boss位置给Proxy
        public void UpdateProxyBossPos()
        {
            var localPos = GetOriLocalPos();
            transform.localPosition = localPos;

            // The reported point is 0.4 units above the boss's world position, converted to screen
            // space and stored in the proxy's bossPos.
            var pos = transform.position;
            pos.y = pos.y + 0.4f;
            _towerProxy.bossPos = _towerProxy.WorldToScreenPos(pos);
        }

        //设置第一关的展示位置
        public void SetFirstGameShowPos(int index)
        {
            var pos = transform.localPosition;
            // The index is added to the current x, so repeated calls keep shifting the boss. For
            // example, index 3 moves it 3 units and, because 3 > 2, also turns it -20 degrees
            // about y.
            pos.x += index;
            transform.localPosition = pos;

            if (index > 2)
                transform.localEulerAngles = new Vector3(0, -20, 0);

            gameObject.SetActive(true);
            _shadowObj.SetActive(true);
        }

        //播放boss的trigger进行转场
        private void SetTrigger(string key)
        {
            // The same trigger goes to the head, body and prop so their separate animators stay in
            // step.
            _headAnimator.SetTrigger(key);
            _bodyAnimator.SetTrigger(key);
            if(_propAnimator != null)
                _propAnimator.SetTrigger(key);
        }

        private void PlayAni(string key)
        {
            // Play jumps straight to the named state, while SetTrigger relies on the animators'
            // transitions.
            _headAnimator.Play(key);
            _bodyAnimator.Play(key);
            if(_propAnimator != null)
                _propAnimator.Play(key);
        }

        // 播放boss说话动画
        public float PlayTalk()
        {
            SetTrigger("嚣张说话");
            var clip = Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00334.ogg", false);
            // Returning the clip length lets the caller wait until the voice line ends.
            return clip.Length;
        }

        // 播放boss得意动画
        public void PlayHappy()
        {
            if (_propAnimator != null) 
                _propAnimator.gameObject.SetActive(true);
            SetTrigger("得意洋洋");
        }
        
        //播放boss待机动画
        public void PlayIdle()
        {
            SetTrigger("待机");
        }

        //boss飞入平台
        public void BossFlyToElevator()
        {
            gameObject.SetActive(true);
            // All model parts and effects are hidden, then only the trail is shown while the boss
            // travels.
            EffectManager.HideHolders(_hitEffect.name, _hitEffect);
            EffectManager.HideHolders(_showEffect.name, _showEffect);
            EffectManager.HideHolders(_trailEffect.name, _trailEffect);
            EffectManager.ShowHolders(_trailEffect.name, _trailEffect,true);
            _headAnimator.gameObject.SetActive(false);
            _bodyAnimator.gameObject.SetActive(false);
            if (_propAnimator != null) _propAnimator.gameObject.SetActive(false);
            _shadowObj.SetActive(false);
            AureoleEffectSwitch(false);
            var duration = 0.5f;
            var localPos = GetOriLocalPos();
            transform.localPosition = localPos;
            transform.localEulerAngles = Vector3.zero;
            // fromPos is the world position at the fixed offset. The boss is then moved to the
            // world point under the current boss bar and curves back to fromPos over 0.5 s.
            var fromPos = transform.position;

            var endWorldPos = _towerProxy.ScreenToWorldPos(fromPos,_towerProxy.GetCurrentBossBarShowPos());
            transform.position = endWorldPos;
            
            CurveMover.Move(gameObject, fromPos, duration, () =>
            {
                // Unity's overloaded equality makes a destroyed GameObject compare equal to null,
                // so the callback does nothing once the boss is gone.
                if(gameObject == null) return;
                _headAnimator.gameObject.SetActive(true);
                _bodyAnimator.gameObject.SetActive(true);
                if (_propAnimator != null) _propAnimator.gameObject.SetActive(true);
                // This starts after the move completes and overshoots with OutBack to a 0.85
                // scale.
                ModelDoScale(0.85f, 0.5f);
                EffectManager.ShowHolders(_showEffect.name, _showEffect);
                EffectManager.HideHolders(_trailEffect.name, _trailEffect);
                UpdateProxyBossPos();
                AureoleEffectSwitch(true);
            }, 0.3f, null, false, false);
            
            // SetLink ties the tween's lifetime to the GameObject, so destroying the boss kills
            // the tween.
            transform.DOScale(Vector3.one, duration).SetLink(gameObject);
        }

        private void ModelDoScale(float scale, float duration)
        {
            transform.DOScale(Vector3.one * scale, duration).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        //从boss信息条飞出到挑战提示条
        public void BossFlyToUIBar(int index)
        {
            EffectManager.HideHolders(_hitEffect.name, _hitEffect);
            EffectManager.HideHolders(_showEffect.name, _showEffect);
            EffectManager.HideHolders(_trailEffect.name, _trailEffect);

            _headAnimator.gameObject.SetActive(false);
            _bodyAnimator.gameObject.SetActive(false);
            if (_propAnimator != null) _propAnimator.gameObject.SetActive(false);
            _shadowObj.SetActive(false);
            AureoleEffectSwitch(false);
            // Reparenting the show effect keeps it from travelling with the boss. The completion
            // callback attaches it back at zero local position with a 2.2 local scale.
            _showEffect.transform.SetParent(transform.parent);
            EffectManager.ShowHolders(_showEffect.name, _showEffect);
            EffectManager.ShowHolders(_trailEffect.name, _trailEffect, true);
            // The target is the slot for index, offset 30 units down in screen space, converted to
            // world space using the boss's current position.
            var endPos = _towerProxy.ScreenToWorldPos(transform.position, _towerProxy.GetBossBarShowPos(index) + new Vector3(0, -30f, 0));
            CurveMover.Move(gameObject, endPos, 0.5f, () =>
            {
                EffectManager.HideHolders(_showEffect.name, _showEffect);
                EffectManager.HideHolders(_trailEffect.name, _trailEffect);
                    _headAnimator.gameObject.SetActive(true);
                    _bodyAnimator.gameObject.SetActive(true);
                    if (_propAnimator != null) _propAnimator.gameObject.SetActive(true);
                    _showEffect.transform.SetParent(transform);
                    _showEffect.transform.localScale = Vector3.one * 2.2f;
                    _showEffect.transform.localPosition = Vector3.zero;
                    gameObject.SetActive(false);
                    // The boss deactivates itself, and the index is passed along so the bar effect
                    // plays at the matching slot.
                    AppCore.Facade.SendNotification("homelandchallengetowercmds_show_boss_fly_ui_bar_effect", index);
            }, 0.3f, null, false, false);
            transform.DOScale(Vector3.one * 0.5f, 0.5f)
            .SetLink(gameObject);
        }
        
        //播放boss受击动画
        public float DoHitAni(int range)
        {
            // Even values pick hit 1 and odd values pick hit 2; the returned seconds let callers
            // wait for the animation. For example, 4 gives 0.767 and 7 gives 1.033. A negative odd
            // value such as -3 has remainder -1, so it also picks hit 2.
            if (range % 2 == 0)
            {
                Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02003_2.ogg", false);
                PlayAni("boss_挑战塔_受击1");
                return 0.767f;
            }
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02003_3.ogg", false);
            PlayAni("boss_挑战塔_受击2");
            return 1.033f;
        }

        //播放受击效果 range为区间
        public float PlayHit(int range)
        {
            EffectManager.HideHolders(_hitEffect.name, _hitEffect);
            EffectManager.ShowHolders(_hitEffect.name, _hitEffect);
            // Passing -1 means random. Random.Range(0, 9) for ints excludes 9, which gives 0 to 8:
            // five even values and four odd ones.
            if(range == -1) range = Random.Range(0,9);
            return DoHitAni(range);
        }

        public void PlayDie()
        {
            // When there is no current scene, _dieCor stays null and the death sequence never
            // runs.
            _dieCor = SGlobal.CurrentScene?.Coroutine?.Add(SGlobal.CurrentScene, DieAnimationCor());
        }

        //播放死亡动画
        IEnumerator DieAnimationCor()
        {
            // isLastBoss is read once at the start. When it is true, the sequence skips effect 02
            // and its flight and sends floor-to-top instead of starting the turntable.
            var isLastBoss = _towerProxy.CheckIsAddLastBossDie();
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02021.ogg", false);
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02003_7.ogg", false);
            
            SetTrigger("失败倒地");
            if(_propAnimator != null) _propAnimator.gameObject.SetActive(true);
            // Timing: effect 03 shows 1.7 s after the fall trigger and effect 02 0.02 s later.
            // Non-last bosses then spend 0.5 s flying the effect. The object is destroyed 0.5 s
            // after it is deactivated, giving 2.72 s in total, or 2.22 s for the last boss.
            yield return Coro.Wait(1.7f);
            Audio.Sound.Play("homelandchallengetower.seg/audio/sound/sfxcgjld02023.ogg", false);
            if (!isLastBoss)
            {
                // Scale and position are reset before effect 02 is shown because the flight below
                // scales it up to 8 and moves it.
                _dieEffect_2.transform.localScale = Vector3.one;
                _dieEffect_2.transform.localPosition = new Vector3(0,0.20667f,0.25622f);
            }

            EffectManager.ShowHolders(_dieEffect_3.name, _dieEffect_3);
            yield return Coro.Wait(0.02f);
            if(!isLastBoss)
                EffectManager.ShowHolders(_dieEffect_2.name, _dieEffect_2);

            _headAnimator.gameObject.SetActive(false);
            _bodyAnimator.gameObject.SetActive(false);
            if (_propAnimator != null) _propAnimator.gameObject.SetActive(false);
            AureoleEffectSwitch(false);
            _shadowObj.SetActive(false);

            if (!isLastBoss)
            {
                CurveMover.Move(_dieEffect_2, new Vector3(2.3f,2.33f,1.61f), 0.5f,null,0.7f,Ease.Linear, false, true);
                _dieEffect_2.transform.DOScale(8f, 0.5f).SetLink(gameObject).SetEase(Ease.Linear);
                yield return Coro.Wait(0.5f);
            }

            if (!isLastBoss)
            {
                AppCore.Facade.SendNotification("homelandchallengetowercmds_start_turntable");
            }
            else
            {
                AppCore.Facade.SendNotification("homelandchallengetowercmds_floor_to_top");
            }
            gameObject.SetActive(false);
            yield return Coro.Wait(0.5f);
            Object.Destroy(gameObject);
        }

        /// <summary>
        /// Each collected material's alpha tweens linearly to 0, and the duration is returned so
        /// the caller can wait for the fade.
        /// </summary>
        private float DoFadeHide(float duration = 0.5f)
        {
            for (var i =0;i< _materials.Length;i++)
            {
                _materials[i].DOFade(0,duration).SetEase(Ease.Linear).SetLink(gameObject);
            }
            return duration;
        }

        public void AureoleEffectSwitch(bool enable = true)
        {
            // The shadow and the aureole are both switched off first. At the Mid performance level
            // only the shadow follows enable; at any other level only the aureole follows it.
            _shadowObj.SetActive(false);
            EffectManager.HideHolders(_aureoleEffect.name, _aureoleEffect);
            if (Perf.Overall == PerfLevel.Mid)
            {
                _shadowObj.SetActive(enable);
                return;
            }
            if (enable)
                EffectManager.ShowHolders(_aureoleEffect.name, _aureoleEffect);
        }
    }
}
