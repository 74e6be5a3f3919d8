/*
 * Drives the draggable character that catches falling items in the 0x4eca game. Initialize loads
 * four book textures that pair by index with four colours, finds two skinned renderers, sets the
 * drag limits and builds a character effect under CharacterEffect, which InitFinder sets.
 * GetFalling dispatches on type: 0 recolours the effect and the textures by num and briefly shows
 * the book, and 1 plays the hit, shakes the camera and disables dragging for 1.1 seconds.
 * GameFinish stops input, sets _isGameOver, and moves the sprite at constant speed to a fixed
 * point before running its callback.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class SpriteController_037 : TakeFallingController_Base
    {
        /// <summary>
        /// Indexed by the same num as texes, so a book of type num gets colors[num] and texes[num];
        /// num must be 0 to 3.
        /// </summary>
        public Color[] colors;
        public GameObject[] colorEffects;
        public GameObject DisEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject BoomEffect { get; private set; }
        public GameObject Book_Head { get; private set; }
        /// <summary>
        /// Set by GameFinish and checked by the pending book timer, so the book head is not hidden
        /// after the game ends.
        /// </summary>
        private bool _isGameOver = false;
        public Texture[] texes;
        public SkinnedMeshRenderer[] skmrs;

        /// <summary>
        /// Handle of the pending book-hide timer. It is kept so that a second book arriving within
        /// 0.7 seconds cancels the first timer and restarts the countdown.
        /// </summary>
        private ITimeHandler _showCor;
        /// <summary>
        /// The looping shine sequence from PlayShining(true); PlayShining(false) kills it.
        /// </summary>
        private Tween _shineT;
        private CharacterEffectWidget _characterEffectWidget;

        protected override void Initialize()
        {
            base.Initialize();
            colors = new Color[]
            {
                new Color(0.8274f, 0.4313f, 0.4313f, 1.0f),
                new Color(0.96078f, 0.4745f, 0.96078f, 1.0f),
                new Color(0.48235f, 0.90196f, 0.74117f, 1.0f),
                new Color(0.38039f, 0.65098f, 0.96078f, 1f),
            };
            texes = new Texture[4];
            texes[0] = AppCore.Res.Load<Texture>("z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁.jpg").Result;
            texes[1] = AppCore.Res.Load<Texture>("z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁紫.jpg").Result;
            texes[2] = AppCore.Res.Load<Texture>("z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁绿.jpg").Result;
            texes[3] = AppCore.Res.Load<Texture>("z_0x4eca.seg/texture/新汉字-新字教学-第37课道具-书本和磁铁蓝.jpg").Result;
            skmrs = new SkinnedMeshRenderer[2];
            skmrs[0] = transform.Find("新字教学@今精灵_NOani_0/今精灵").GetComponent<SkinnedMeshRenderer>();
            skmrs[1] = transform.Find("新字教学@今精灵_NOani_0/今精灵001").GetComponent<SkinnedMeshRenderer>();
            typeNames = new string[]
            {
                "书本",
                "炮弹",
            };


            limitData = new Vector4(-3.5f, 3.5f, 0, 0);

            box = transform.GetComponent<BoxCollider>();
            LoadCharacterEffect("今");
        }

        public override void Init(Camera camera, System.Action downCallBack, System.Action upCallBack,
            Action getTrueType)
        {
            base.Init(camera, downCallBack, upCallBack, getTrueType);
            // Starts the first renderer's material at _Alpha 0; PlayShining later animates it
            // between 0 and 1.
            skmrs[0].materials[0].SetFloat("_Alpha", 0);
            // SetLink ties the scale tween to this GameObject, so DOTween kills the tween when the
            // object is destroyed.
            transform.DOScale(1.2f, .3f).SetLink(gameObject);
        }

        public override void GetFalling(int type, int num)
        {
            base.GetFalling(type, num);
            // Any other type only runs the base handling, with no sound or effect.
            switch (type)
            {
                case 0:
                    GetBook(num);
                    Audio.Sound.Play("z_0x4eca.seg/audio/sound/sfxcgxzjin14001.ogg");
                    break;
                case 1:
                    GetBomb();
                    Audio.Sound.Play("z_0x4eca.seg/audio/sound/sfxcgxzjin14002.ogg");
                    break;
            }
        }

        private void GetBook(int num)
        {
            // Deactivating and then reactivating replays the effect at the sprite's current
            // position, even if it was still showing from the previous book.
            CharacterEffect.SetActive(false);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            CharacterEffect.transform.position = transform.position;
            _characterEffectWidget.SetFaceColor(colors[num]);
            CharacterEffect.SetActive(true);
            // The two renderers use different material slots: the first changes material 0 and the
            // second changes material 1.
            skmrs[0].materials[0].SetTexture("_MainTex", texes[num]);
            skmrs[1].materials[1].SetTexture("_MainTex", texes[num]);

            // Example: books at t=0 and t=0.5 cancel the first timer, so the book head stays shown
            // until t=1.2.
            if (_showCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_showCor);
            }

            PlayAnimState("Book");
            Book_Head.SetActive(true);
            _showCor = ChineseCharacterUtility.Invoke(RefSObject, 0.7f, () =>
            {
                if (_isGameOver)
                {
                    return;
                }

                anim.ResetTrigger("Book");
                Book_Head.SetActive(false);
            });
            // _getTrueType is invoked only for books, not for hits.
            _getTrueType?.Invoke();
        }

        private void GetBomb()
        {
            PlayAnimState("Hit");
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            BoomEffect.SetActive(false);
            BoomEffect.SetActive(true);
            // The re-enable timer is not kept. With hits at t=0 and t=0.5, dragging turns back on
            // at t=1.1 from the first hit and is set on again at t=1.6.
            eventDrag.enabled = false;
            ChineseCharacterUtility.Invoke(RefSObject, 1.1f, () => { eventDrag.enabled = true; });
        }

        public void GameFinish(Action callBack)
        {
            UnBindTvButton();
            eventDrag.enabled = false;
            _isGameOver = true;
            // The duration is distance / 3.5, a constant speed of 3.5 units per second. From (3.5,
            // 0.1, 0), the move takes 1 second.
            var dis = Vector3.Distance(transform.position, new Vector3(0, .1f, 0));
            // DOKill(false) stops running transform tweens, such as the Init scale, without
            // completing them, so the move starts from the current pose.
            transform.DOKill(false);
            transform.DOMove(new Vector3(0, .1f, 0), dis / 3.5f * 1.0f).SetEase(Ease.Linear).SetLink(gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.Play("z_0x4eca.seg/audio/sound/sfxcgxzjin14003.ogg");
                    PlayAnimState("Happy");
                    callBack?.Invoke();
                });
        }

        public void PlayShining(bool isPlay)
        {
            if (isPlay)
            {
                // Fades _Alpha 0→1→0 over 0.6 seconds and loops until PlayShining(false) kills it.
                var _shineS = DOTween.Sequence().SetLink(gameObject);
                _shineS.Append(
                    skmrs[0].materials[0].DOFloat(1, "_Alpha", .3f)
                ).Append(
                    skmrs[0].materials[0].DOFloat(0, "_Alpha", .3f)
                ).SetLoops(-1);
                _shineT = _shineS;
            }
            else
            {
                // After the shine stops, _Alpha is fixed at 1 and the book head is hidden.
                _shineT?.Kill();
                skmrs[0].materials[0].SetFloat("_Alpha", 1);
                Book_Head.SetActive(false);
            }
        }

        private void LoadCharacterEffect(string character)
        {
            // Instantiated under CharacterEffect, so CharacterEffect must already be set; the
            // effect stays hidden until the first book.
            GameObject node =
                GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, CharacterEffect.transform);
            _characterEffectWidget = AddWidget<CharacterEffectWidget>(node.transform);
            _characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            _characterEffectWidget.SetFaceColor(ColorType.粉色);
            _characterEffectWidget.SetOutLineColor(Color.white);
            CharacterEffect.SetActive(false);
        }

        protected SpriteController_037(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoomEffect = BaseView.FindObject("爆炸特效", transform);
            Book_Head = BaseView.FindObject("新字教学@今精灵_NOani_0/今精灵", transform);
            anim = BaseView.FindObject("新字教学@今精灵_NOani_0", transform).GetComponent<Animator>();
            // Searched from the parent transform; GetBook moves it to the sprite's position on
            // each book.
            CharacterEffect = BaseView.FindObject("字特效", transform.parent);
        }
    }
}
