/*
 * Drives a 3D answer-feedback scene in which a character reacts to right and wrong answers with
 * animator triggers, sounds, tweened moves and pooled attack effects. InitFinder locates the
 * character, its Animator, the shadow camera and the move targets. SetAttackEffects must finish
 * loading before either answer method runs, because both read the effect array it fills.
 * OnAnswerWrong shows one effect on the character and calls back later. OnAnswerRight is a
 * coroutine: it fires effects at every other target, walks the character to the chosen target,
 * then walks it back.
 */
using System;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class CombatWidget : BaseWidget
    {
        /// <summary>
        /// Filled with three hidden instances of one effect prefab by SetAttackEffects; it stays
        /// null until that load completes.
        /// </summary>
        private Transform[] _maoTuAttackEffects;

        /// <summary>
        /// Character world position captured at the start of OnAnswerRight, so the return walk ends
        /// where the outward walk began.
        /// </summary>
        private Vector3 _oriCharacterPos;

        private Transform _character;
        private Animator _characterAnima;
        private Camera _shadowCamera;
        
        /// <summary>
        /// async void, so callers cannot await it. A null path falls back to the default arrow
        /// effect prefab.
        /// </summary>
        public async void SetAttackEffects(string path)
        {
            path ??= "historystory.seg/effect/箭攻击特效/箭攻击特效.prefab";
            var res =await AppCore.Res.LoadAsync<GameObject>(path, Token);
            // The widget may have been disposed while the load was pending. Instantiating after
            // that would parent objects to a dead widget.
            if (!IsDisposed)
            {
                if (res != null && res.Result != null)
                {
                    // Three instances are created. OnAnswerRight indexes them in order with a
                    // shared counter, and OnAnswerWrong uses only the first.
                    _maoTuAttackEffects = new Transform[3];
                    for (int i = 0; i < _maoTuAttackEffects.Length; i++)
                    {
                        _maoTuAttackEffects[i] = GameObject.Instantiate(res.Result,transform).transform;
                        _maoTuAttackEffects[i].gameObject.SetActive(false);
                        _maoTuAttackEffects[i].localEulerAngles=new Vector3(0,90,0);
                        _maoTuAttackEffects[i].localScale=Vector3.one;
                    }
                }
            }
            
        }

        /// <summary>
        /// 回答错误
        /// </summary>
        public void OnAnswerWrong(Action callback, string soundPath = "historystory.seg/audio/sound/hdty03001.ogg", float time = 0.5f)
        {
            // Exact zero plays the hit reaction at once; any other value delays the trigger and
            // sound by that many seconds.
            if (time==0)
            {
                _characterAnima.SetTrigger("AttackedOne");
                Sound.PlayAsync(soundPath, Token, false);
            }
            else
            {
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    _characterAnima.SetTrigger("AttackedOne");
                    Sound.PlayAsync(soundPath, Token, false);
                }, time);
            }
            
            // Effect 0 is reparented onto the character at a small fixed offset, so the effect
            // plays on the character.
            _maoTuAttackEffects[0].parent = _character;
            _maoTuAttackEffects[0].localPosition = new Vector3(0, 0.058f, 0);
            _maoTuAttackEffects[0].gameObject.SetActive(true);
            // The 1.6 s timer is independent of the hit delay, so the callback fires 1.6 s after
            // this call whatever time is. A null callback is skipped.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                _maoTuAttackEffects[0].gameObject.SetActive(false);
                callback?.Invoke();
            }, 1.6f);
        }
        
        /// <summary>
        /// Coroutine timeline with the defaults: target timeouts start at 0, 0.2, 0.4 s; the
        /// outward walk is 0.5 s; idle begins at 0.8 s; effects are hidden at 1.8 s; the return
        /// walk ends at 2.3 s.
        /// </summary>
        public System.Collections.IEnumerator OnAnswerRight(Transform endTran, Transform cameraTran,string soundPath = "historystory.seg/audio/sound/hdty03001.ogg", float time = 0.5f)
        {
            _oriCharacterPos = _character.position;

            // count is captured by every timeout lambda and advanced inside them, so the Nth
            // callback to run uses effect N and parent N. Index only sets the schedule: the first
            // non-target point fires at 0 s, the next at 0.2 s, and so on.
            int count = 0;
            int Index = -1;
            for (int i=0;i<EndPoints.Length;i++)
            {
                if (EndPoints[i]!=endTran)
                {
                    // Parents are queued in the same order the callbacks will read them via count.
                    _effectParentLists.Add(EndPoints[i]);
                    Index++;
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { 
                        _maoTuAttackEffects[count].parent = _effectParentLists[count];
                        _maoTuAttackEffects[count].localPosition = new Vector3(0, 0.058f, 0);
                        _maoTuAttackEffects[count].gameObject.SetActive(true);

                        if (time == 0)
                        {
                            Sound.PlayAsync(soundPath, Token, false);
                        }
                        else
                        {
                            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                            {
                                Sound.PlayAsync(soundPath, Token, false);
                            }, time);
                        }
                        count++;
                    }, Index * 0.2f);
                }
            }

            // The walking sound is started with the true flag and stopped explicitly through
            // Sound.GetInfo once the move ends.
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000006.ogg", Token, true);
            
            _characterAnima.SetTrigger("Walk");
            // SetLink ties each tween to the character's GameObject, so the tweens die with it.
            // The turn to face the camera waits 0.5 s, until the move has arrived, and
            // AxisConstraint.Y keeps the character upright.
            _character.DOLookAt(endTran.position, 0.3f).SetLink(_character.gameObject);
            _character.DOMove(endTran.position, 0.5f).SetLink(_character.gameObject);
            _character.DOLookAt(cameraTran.position, 0.3f, AxisConstraint.Y).SetDelay(0.5f).SetLink(_character.gameObject);
            yield return Coro.Wait(0.8f);
            Sound.GetInfo("historystory.seg/audio/sound/hdty0000006.ogg")?.Stop(true, true);
            _characterAnima.SetTrigger("Idle");
            
            yield return Coro.Wait(1f);
            // Clearing the list lets the next call rebuild the parent order from scratch.
            _effectParentLists.Clear();
            for (int i=0;i<_maoTuAttackEffects.Length;i++)
            {
                _maoTuAttackEffects[i].gameObject.SetActive(false);
            }
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000006.ogg", Token, true);
            
            _characterAnima.SetTrigger("Walk");
            // On the way back the camera-facing turn starts after 0.3 s, while the 0.5 s move is
            // still running.
            _character.DOLookAt(_oriCharacterPos, 0.3f).SetLink(_character.gameObject);
            _character.DOLookAt(cameraTran.position, 0.3f, AxisConstraint.Y).SetDelay(0.3f).SetLink(_character.gameObject);
            _character.DOMove(_oriCharacterPos, 0.5f).SetLink(_character.gameObject);
            yield return Coro.Wait(0.5f);
            Sound.GetInfo("historystory.seg/audio/sound/hdty0000006.ogg")?.Stop(true, true);
        }
        /// <summary>
        /// 播放人物开心时的动画
        /// </summary>
        public void PlayCharacterHappy()
        {
            _characterAnima.SetTrigger("Happy");
            Sound.PlayAsync("historystory.seg/audio/sound/hzxlrs02004.ogg", Token);
        }
        /// <summary>
        /// 播放人物躲避后开心地动画
        /// </summary>
        public void PlayCharacterEscapeHappy()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/hzxlrs02003.ogg", Token);
            _characterAnima.SetTrigger("躲避后开心");
        }
        /// <summary>
        /// 修改阴影相机的正交尺寸
        /// </summary>
        public void SetShadowCamera(float value)
        {
            _shadowCamera.orthographicSize=value;
        }
        
        #region 默认开始代码

        protected CombatWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            //在这里初始化控件
            base.InitFinder();
            // Child names must match the scene hierarchy exactly; a missing node makes the next
            // GetComponent call throw.
            _character = transform.Find("多宝");
            _characterAnima=_character.GetComponent<Animator>();

            _shadowCamera=transform.Find("相机投影/Shadow/Shadow Camera").GetComponent<Camera>();
            var point = transform.Find("移动位置");
            // Move targets follow child order under the container node, and OnAnswerRight walks
            // them in that order.
            EndPoints = new Transform[point.childCount];
            for (int i = 0; i < point.childCount; i++)
            {
                EndPoints[i] = point.GetChild(i);
            }
        }

        //这样是获取一个控件
        public Transform[] EndPoints { get; private set; }

        private System.Collections.Generic.List<Transform> _effectParentLists = new System.Collections.Generic.List<Transform>();
        #endregion
    }
}
