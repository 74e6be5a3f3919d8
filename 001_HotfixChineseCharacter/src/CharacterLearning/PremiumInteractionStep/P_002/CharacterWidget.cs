/*
 * Drives one character's eating and happy reactions. Initialize uses the character's object name
 * to choose the word-card pose, sound clips and, for one name, a second clothes Animator. Every
 * animation state name is built from that same name plus a fixed suffix. Before a cake is
 * attached, ResertAnim rewinds the animators. PlayerEatCake then plays the eat sequence, waits for
 * the eat clip to end, and asks the game widget to check for completion.
 */
using App.Main.Effects;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Animator = UnityEngine.Animator;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 角色控件
    /// </summary>
    public class CharacterWidget : BaseWidget
    {
        public Animator PlaceAnim { get; private set; }
        public string animName;
        private Animator _anim;
        private Animator _clothesAnim;
        private EatCakeGameWidget _eatCakeGameWidget;
        private EffectPlayer _effectPlayer;
        public bool isEat = false;
        /// <summary>
        /// Default word-card rotation and sounds apply to any name with no matching branch in
        /// Initialize.
        /// </summary>
        private Vector3 _wordRotate = Vector3.zero;
        private Vector3 _wordShowPos;
        /// <summary>
        /// Child with the same name as this object; CakeMoveWidget measures distance to it and
        /// matches colliders against it.
        /// </summary>
        public Transform boxTr;
        private Transform _showWord;
        string _eatSound = "p_002_game.seg/audio/sound/sfxhzjq04020.ogg";
        string _happySound = "p_002_game.seg/audio/sound/sfxhzjq04025.ogg";

        protected CharacterWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PlaceAnim = BaseView.FindObject("汉字@蛋糕挂点_NOani_0", transform).GetComponent<Animator>();
        }

        protected override void Initialize()
        {
            base.Initialize();
            animName = transform.name;
            // The body animator is expected on the first child.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            boxTr = transform.Find(transform.name);
            if (animName.Equals("多宝"))
            {
                // Only this character gets a clothes animator, which is why every later call on
                // _clothesAnim is null-conditional.
                _clothesAnim =
                    transform.Find("汉字@新多宝_NOani_0/汉字@新多宝_日常服_NOani_0").GetComponent<Animator>();
                _wordShowPos = new Vector3(-1.61f, 1.49f, 0f);
                _eatSound = "p_002_game.seg/audio/sound/sfxhzjq04022.ogg";
                _happySound = "p_002_game.seg/audio/sound/sfxhzjq04023.ogg";
            }

            if (animName.Equals("腓腓"))
            {
                _wordShowPos = new Vector3(-0.1f, 1.77f, 0f);
                _wordRotate = new Vector3(0f, 4f, 0f);
                _eatSound = "p_002_game.seg/audio/sound/sfxhzjq04021.ogg";
                _happySound = "p_002_game.seg/audio/sound/sfxhzjq04024.ogg";
            }

            if (animName.Equals("小滴答"))
            {
                _wordShowPos = new Vector3(1.88f, 1.87f, 0f);
                _wordRotate = new Vector3(0f, 19f, 0f);
            }
        }

        /// <summary>
        /// Must run before PlayerEatCake, which calls the game widget without a null check.
        /// </summary>
        public void InitData(EatCakeGameWidget eatCakeGameWidget, EffectPlayer effectPlayer)
        {
            _eatCakeGameWidget = eatCakeGameWidget;
            _effectPlayer = effectPlayer;
        }

        public void SetWord(Transform wordCard)
        {
            _showWord = wordCard;
        }

        public async UniTaskVoid PlayerEatCake()
        {
            // Marks the character as fed and shows its word card at the per-character position and
            // rotation chosen in Initialize.
            _eatCakeGameWidget.PlayEatTimesVoice();
            _eatCakeGameWidget.ShowThreeCharacter(_showWord, _wordShowPos, _wordRotate);
            if (!isEat)
            {
                isEat = true;
            }

            // The eat sound lags the animation by 0.5 s, and the call is linked to this
            // GameObject.
            DOVirtual.DelayedCall(0.5f, () => { Audio.Sound.Play(_eatSound); }).SetLink(gameObject);
            _effectPlayer?.Play("吃蛋糕特效_" + animName);
            PlaceAnim.CrossFadeInFixedTime(animName + "_三四_吃_蛋糕", 0.2f);
            _anim.CrossFadeInFixedTime(animName + "_三四_吃", 0.2f);
            _clothesAnim?.CrossFadeInFixedTime(animName + "_三四_吃", 0.2f);
            // Waits the body eat clip length, then restarts the gesture tip and lets the game
            // widget decide whether all characters are done.
            await UniTask.DelaySeconds(GetAnimLength(_anim, animName + "_三四_吃"), cancellationToken: Token);
            if (IsDisposed) return;
            _eatCakeGameWidget.StartGestureTip(5f, 7f);
            _eatCakeGameWidget.CheckFinish();
        }

        public void PlayerHappyAnim()
        {
            _effectPlayer?.Play("开心特效_" + animName);
            _anim.CrossFadeInFixedTime(animName + "_三四_开心", 0.2f);
            _clothesAnim?.CrossFadeInFixedTime(animName + "_三四_开心", 0.2f);
            Audio.Sound.PlayAsync(_happySound, Token);
        }

        public float GetEatAnimLength()
        {
            return GetAnimLength(_anim, animName + "_三四_吃");
        }

        /// <summary>
        /// Linear search of the controller's clips by exact name. It returns 0 when none matches,
        /// so callers then wait no time.
        /// </summary>
        public float GetAnimLength(Animator animator, string animName)
        {
            float time = 0;
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                if (clip.name.Equals(animName))
                {
                    time = clip.length;
                    break;
                }
            }

            return time;
        }

        /// <summary>
        /// Restarts each eat state at normalized time 0 on layer 0 and hides any running eat
        /// effect, so a second feeding replays from the start.
        /// </summary>
        public void ResertAnim()
        {
            _effectPlayer?.Hide("吃蛋糕特效_" + animName);
            PlaceAnim.Play(animName + "_三四_吃_蛋糕", 0, 0f);
            _anim.Play(animName + "_三四_吃", 0, 0f);
            _clothesAnim?.Play(animName + "_三四_吃", 0, 0f);
        }
    }
}
