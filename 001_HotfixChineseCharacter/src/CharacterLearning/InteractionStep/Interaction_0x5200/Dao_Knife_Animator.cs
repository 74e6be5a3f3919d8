/*
 * Base behaviour for one knife prop in the knife game. The owning Dao_Knife_GameController hands
 * itself in through SetGameController. SetCharacter builds a coloured copy of the character effect
 * under the prop. The virtual hooks are empty here and are filled in by subclasses. OnTouch loads
 * the trail effect lazily on the first touch. Initialize caches the main scene camera. InitFinder
 * resolves TailEffect. Both run before any of the public calls.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_Animator : BaseWidgetWithSObject
    {
        /// <summary>
        /// Public state flags that the game controller reads and writes. Nothing in this base class
        /// changes them.
        /// </summary>
        public bool isFinish;
        protected ProgressBarProxy _barProxy;
        protected GameObject _characterEffect;
        protected GameObject _character;
        public KnifeType type;
        public Babybus.Evo.Gestures.DragEvent3D dragEvent3D;
        protected Camera _cam;
        protected Dao_Knife_GameController _gameController;
        /// <summary>
        /// Audio playback handle kept for subclasses. This class never assigns it.
        /// </summary>
        protected XPI.Aud.IAudioPlaybackInfo _info;
        /// <summary>
        /// Latches PreLoadTail so it does its work at most once for each instance.
        /// </summary>
        private bool _isPreLoaded;

        protected override void Initialize()
        {
            base.Initialize();
            SceneCameraProxy cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // Cached so subclasses can project touches and positions with the main scene camera.
            _cam = cameraProxy.mainCameraWidget.Self_Camera;
        }

        public void SetGameController(Dao_Knife_GameController controller)
        {
            _gameController = controller;
        }

        public virtual void SetCharacter(GameObject characterEffect, string character)
        {
            // The character copy is instantiated and configured while the prop is active. An
            // inactive prop is therefore switched on at zero scale, which keeps it invisible.
            // _isActive = false records that it has to be hidden again afterwards.
            if (!gameObject.activeSelf)
            {
                _isActive = false;
                transform.localScale = Vector3.zero;
                gameObject.SetActive(true);
            }
            _characterEffect.SetActive(true);
            // Each call adds one more instance under the _characterEffect container. Earlier
            // copies are not removed here.
            _character = GameObject.Instantiate(characterEffect, _characterEffect.transform);
            // Moves the copy to layer 13. The container is moved again at the end, after it has
            // been hidden, so that it is on layer 13 as well.
            ChineseCharacterUtility.ChangeLayer(_character.transform, 13);
            CharacterEffectWidget effect = this.AddWidget<CharacterEffectWidget>(_character.transform);
            effect.GetCharacterEffect(character, CharacterEffectType.少位移字);
            effect.SetFaceColor(ColorType.淡紫色);
            effect.SetOutLineColor(Color.white);
            // The container is built hidden. Other code decides when to show it.
            _characterEffect.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(_characterEffect.transform, 13);
            // Reverses the temporary activation above, so the prop ends inactive at normal scale,
            // as it was before the call.
            if (!_isActive)
            {
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
                _isActive = true;
            }
        }
        /// <summary>
        /// 预加载道具拖尾
        /// </summary>
        protected void PreLoadTail()
        {
            // The flag is set before the child-count check. If TailEffect already had children, no
            // preload is ever tried again.
            if (_isPreLoaded)
            {
                return;
            }
            _isPreLoaded = true;
            if (TailEffect.transform.childCount == 0)
            {
                App.Main.EffectManager.PreloadHolders("通用道具拖尾", TailEffect);
                if (TailEffect.transform.childCount != 0)
                {
                    // The preloaded holder's first grandchild holds the trail parts. Children 0, 1
                    // and 3 are turned off and the rest stay on. For example, with five parts,
                    // only parts 2 and 4 remain active.
                    Transform tf = TailEffect.transform.GetChild(0).GetChild(0);
                    for (int i = 0; i < tf.childCount; i++)
                    {
                        if (i == 0 || i == 1 || i == 3)
                        {
                            tf.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }
            }

        }

        public virtual void Idle()
        {

        }

        public KnifeType GetCurrentType()
        {
            return type;
        }

        public virtual void Swim()
        {

        }

        public virtual void Shoot()
        {

        }

        public virtual void Unthread()
        {

        }

        /// <summary>
        /// Subclass overrides should call base so the trail still gets preloaded on first touch.
        /// </summary>
        public virtual void OnTouch()
        {
            PreLoadTail();
        }

        public virtual void StopAnimation()
        {
        }

        public GameObject TailEffect { get; private set; }

        public bool isCanClick = true;

        /// <summary>
        /// True unless SetCharacter is in the middle of its temporary activation.
        /// </summary>
        private bool _isActive = true;

        protected Dao_Knife_Animator(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TailEffect = BaseView.FindObject("通用道具拖尾", transform);
        }
    }
}
