/*
 * Drives the sun sprite that hops between obstacles. Init pops it in and stores a crossing
 * callback and a move-finish callback. MoveToNext jumps it to a fixed local point, lowers the jump
 * height when the target is below its last position, and reports crossing the screen centre.
 * MoveToPast resets the sprite, replays a transformation effect, and reports completion through
 * the move-finish callback. ShowCharacterEffect reports a landing and requests the character's
 * pronunciation. The Animator is found in InitFinder and driven by triggers.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e6
{
    public class Dawn_SunSpriteController : BaseWidgetWithSObject
    {
        public float time = 0.1f;

        public GameObject LiveEffcet { get; private set; }

        public GameObject CharacterEffect { get;  set; }

        public Animator Anim { get; private set; }

        public string name = "白云";
        /// <summary>
        /// World position before the most recent jump; the jump-height and centre-crossing checks
        /// both read it.
        /// </summary>
        private Vector3 _lastVec3;
        private float _moveNextTime = .5f;
        private Action<bool> _throughScreenCenter;
        private Action<bool, bool> _moveFinish;

        protected Dawn_SunSpriteController(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            LiveEffcet = transform.Find("通用变身效果01_场景层").gameObject;
        }

        public void Init(Action<bool> throughScreenCenter, Action<bool, bool> moveFinish)
        {
            Show();
            _throughScreenCenter = throughScreenCenter;
            _moveFinish = moveFinish;
        }

        void Show()
        {
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        /// <summary>
        /// targetTrans is used only in the height and crossing checks; the jump always lands at
        /// local (0, 0.5, 0). When it lands, the sprite goes to layer 0 and callBack runs.
        /// </summary>
        public void MoveToNext(Transform targetTrans, Action callBack)
        {
            _lastVec3 = this.transform.position;
            float power = CheckSetJumpPower(targetTrans.position.y);
            //角色越来越矮的时候，需要调整弹跳高度：
            Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07902.ogg");
            transform.DOLocalJump(new Vector3(0, 0.5f, 0), power, 1, _moveNextTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
            {
                ChineseCharacterUtility.ChangeLayer(transform, 0);
                callBack?.Invoke();
            });
            XPI.Log.Info($"{_lastVec3.x.ToString()}----{targetTrans.position.x.ToString()}");
            // Reports a crossing only when the sprite starts exactly at x = 0 and the target lies
            // to the right.
            if (_lastVec3.x == 0 && targetTrans.position.x > 0)
            {
                //说明穿过了
                _throughScreenCenter?.Invoke(true);
            }
        }

        /// <summary>
        /// The first flag is true only for Clound. Switching an active effect off before turning it
        /// on again restarts it.
        /// </summary>
        public void ShowCharacterEffect(Dawn_ObstacleController.ObstacleType type)
        {
            _moveFinish?.Invoke(type == Dawn_ObstacleController.ObstacleType.Clound, true);
            if (null != CharacterEffect)
            {
                CharacterEffect.transform.position = this.transform.position + new Vector3(0f,0f,-0.5f);
                if(CharacterEffect.activeSelf)
                {
                    CharacterEffect.SetActive(false);
                }
                CharacterEffect.SetActive(true);
            }
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

        }

        /// <summary>
        /// Downward jumps get a height of 1 + localY - 0.8; at localY 0.5 that is 0.7. Jumps level
        /// or upward keep a height of 1.
        /// </summary>
        float CheckSetJumpPower(float y)
        {
            return 1f + (y < _lastVec3.y ? transform.localPosition.y - 0.8f : 0);
        }

        public void MoveToPast()
        {
            // Reports false only when both the last and the current X are exactly zero.
            if (_lastVec3.x == 0 && this.transform.position.x == 0)
            {
                _throughScreenCenter?.Invoke(false);
            }
            this.RefSObject.StartCor(WaitForMoveToPast());
        }

        /// <summary>
        /// After 0.2 s it resets position and scale and shrinks the visual child to zero. Stopping
        /// the effect before playing it restarts it, and the child then grows back over 0.5 s
        /// before reporting (true, false).
        /// </summary>
        IEnumerator WaitForMoveToPast()
        {
            yield return Coro.Wait(.2f);
            transform.localPosition = new Vector3(0f, 0.5f, 0f);
            transform.GetChild(0).localScale = Vector3.zero;
            transform.localScale = Vector3.one;
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            //播放神奇效果特效
            Audio.Sound.Play("z_0x65e6.seg/audio/sound/sfxcgxzdan07906.ogg");
            LiveEffcet.GetComponent<EffectHolder>().Stop();
            LiveEffcet.GetComponent<EffectHolder>().Play();
            ChineseCharacterUtility.ChangeLayer(LiveEffcet.transform, 12);
            transform.GetChild(0).DOScale(1, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _moveFinish?.Invoke(true,false);   
            });
        }

        public void PlayThunder()
        {
            Anim.SetTrigger("Thunder");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PauseAnim()
        {
            Anim.speed = 0;
        }

        /// <summary>
        /// Anim is assigned only here, and PlayThunder, PlayTalk, PlayIdle and PauseAnim all use
        /// it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@日精灵_NOani_0", transform).GetComponent<Animator>();
        }
    }
}
