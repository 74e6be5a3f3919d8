/*
 * Controls one flower in the planting interaction. SeedOpen reparents it under a pit and shows its
 * model, FlowerOpenOne and FlowerOpenTwo play the two bloom stages, and LoadCharacterEffect builds
 * the character effect that PlayCharacterEFandAudio replays with a pronunciation notification.
 * Several behaviours branch on substrings of the GameObject name: which renderers are collected,
 * the delay before the second feedback effect, the character face colour and extra sounds.
 * Initialize depends on a fixed child order: child 0 is the animated model and child 2 is the
 * optional insects object.
 */
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    public class KaiFlowerItem : BaseWidgetWithSObject
    {
        #region 属性 字段 
        public GameObject ChineseEF { get; private set; }
        public GameObject WateringFlowerEF { get; private set; }
        public GameObject OpenOneFlowerEF { get; private set; }
        public GameObject OpenTwoFlowerEF { get; private set; }
        /// <summary>
        /// Filled in Initialize and faded by FlowerOpenOne, which tweens each material's
        /// "_Transitions" value to 1.
        /// </summary>
        public Renderer[] renders;
        public Texture texture;
        private Animator _flowerAnim;
        /// <summary>
        /// Delay in seconds between the first and second bloom effects in PlayShowTwoFlower. It
        /// starts at 0.8 and InitInterTime may replace it based on the object name.
        /// </summary>
        public float intervalTime = 0.8f;
        private GameObject _insects;
        #endregion

        #region 构造方法+初始化
        /// <summary>
        /// Expects ChineseEF to be assigned already, because it is hidden here. The model stays
        /// hidden until SeedOpen activates it.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _flowerAnim = transform.GetChild(0).GetComponent<Animator>();
            _insects = transform.GetChild(2).gameObject;
            transform.GetChild(0).gameObject.SetActive(false);
            ChineseEF.SetActive(false);
            if (gameObject.name.Contains("玫瑰"))
            {
                // For a name containing "玫瑰", the loop runs i = 1..19 and stores child i at slot
                // i-1, so the model's child 0 is skipped and all 19 slots are filled. Any other
                // name takes only child 0.
                renders = new Renderer[19];
                for (int i = 1; i < 20; i++)
                {
                    renders[i - 1] = transform.GetChild(0).GetChild(i).GetComponent<SkinnedMeshRenderer>();
                }
            }
            else
            {
                renders = new Renderer[1];
                renders[0] = transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>();
            }
            InitInterTime();
        }

        private void InitInterTime()
        {
            // The checks run in sequence, so a name matching several substrings keeps the last
            // match. For example, "向日葵" gives 1.46 seconds.
            if (gameObject.name.Contains("百合花")) { intervalTime = 1.2f; }
            if (gameObject.name.Contains("玫瑰花")) { intervalTime = 0.6f; }
            if (gameObject.name.Contains("向日葵")) { intervalTime = 1.46f; }
        }

        protected KaiFlowerItem(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The bloom effect paths are built from the object's own name. For a name X, the
            // lookup is "汉字新字教学@X_NOani_0/开花特效_X" under this transform.
            ChineseEF = BaseView.FindObject("字特效", transform);
            WateringFlowerEF = BaseView.FindObject("开花特效2", transform);
            OpenOneFlowerEF = BaseView.FindObject($"汉字新字教学@{gameObject.name}_NOani_0/开花特效_{gameObject.name}", transform);
            OpenTwoFlowerEF = BaseView.FindObject($"汉字新字教学@{gameObject.name}_NOani_0/开花特效_反馈{gameObject.name}", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion

        #region 花生长动画
        /// <summary>
        /// Moves the flower to the pit's origin and shows the model. After 0.3 seconds it replays
        /// the character effect and pronunciation.
        /// </summary>
        public void SeedOpen(Transform pitTF)
        {
            transform.SetParent(pitTF);
            transform.localPosition = Vector3.zero;
            transform.GetChild(0).gameObject.SetActive(true);
            ChineseCharacterUtility.Invoke(RefSObject, PlayCharacterEFandAudio, 0.3f);
        }

        public void FlowerOpenOne()
        {
            // SetLink ties each tween to this GameObject's lifetime. Accessing renderer.material
            // gives each renderer its own material instance, so other objects sharing the material
            // are not faded. The sound is delayed 1.6 seconds after the trigger.
            _flowerAnim.SetTrigger("OpenOne");
            ChineseCharacterUtility.Invoke(RefSObject, () => 
            { Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11105.ogg", false); }, 1.6f);
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].material.DOFloat(1, "_Transitions", 0.5f).SetLink(gameObject);
            }
            PlayCharacterEFandAudio();
            EffectManager.ShowHolders("开花特效2", WateringFlowerEF);
        }

        public void FlowerOpenTwo()
        {
            // The second stage adds insects and two staged bloom effects, then replays the
            // character and pronunciation.
            _flowerAnim.SetTrigger("OpenTwo");
            Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11107.ogg", false);
            ShowInsects();
            PlayShowTwoFlower();
            PlayCharacterEFandAudio();
        }

        private void ShowInsects()
        {
            // Unity's implicit bool check, so flowers without an insects object are skipped.
            if (_insects)
            {
                _insects.SetActive(true);
            }
        }

        /// <summary>
        /// async void: callers continue immediately and cannot await it. ChineseEF is switched on
        /// while the prefab is instantiated and configured under it, then switched off again. If
        /// the load returns null, it stays active.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            ChineseEF.gameObject.SetActive(true);
            IRes<GameObject> result = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if(result!=null)
            {
                GameObject effectObj=GameObject.Instantiate(result.Result,ChineseEF.transform);
                CharacterEffectWidget effectWidget = AddWidget<CharacterEffectWidget>(effectObj.transform);
                effectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                // Sunflower and lily names get a yellow face colour, RGB about (0.99, 0.83, 0.32).
                // Every other flower gets a red one, about (0.81, 0.31, 0.24).
                if (gameObject.name.Contains("向日葵") || gameObject.name.Contains("百合花"))
                {
                    effectWidget.SetFaceColor(new Color(0.9921f, 0.8313f, 0.3215f,1));
                }
                else
                {
                    effectWidget.SetFaceColor(new Color(0.8117f,0.3058f,0.2431f,1));
                }
                effectWidget.SetOutLineColor(ColorType.白色);
                ChineseEF.SetActive(false);
            }
        }

        public void PlayCharacterEFandAudio()
        {
            if (ChineseEF)
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                // Deactivating before reactivating restarts the effect even when it is already
                // visible.
                ChineseEF.SetActive(false);
                ChineseEF.SetActive(true);
            }
        }

        private void PlayShowTwoFlower()
        {
            //开花特效
            EffectManager.ShowHolders("开花特效_" + gameObject.name, OpenOneFlowerEF);
            // Names containing "食人花" get the same extra sound twice, at 3 and 3.9 seconds.
            if (gameObject.name.Contains("食人花"))
            {
                ChineseCharacterUtility.Invoke(RefSObject, () => { Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11106.ogg", false); }, 3f);
                ChineseCharacterUtility.Invoke(RefSObject, () => { Audio.Sound.Play("z_0x5f00.seg/audio/sound/sfxcgxzkai11106.ogg", false); }, 3.9f);
            }
            // The feedback effect follows the first bloom effect after intervalTime. A sunflower
            // waits 1.46 seconds, for example.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                EffectManager.ShowHolders("开花特效_反馈" + gameObject.name, OpenTwoFlowerEF);
            }, intervalTime);
        }

        public void StopAnim()
        {
            // Speed 0 freezes the animator on its current frame. Nothing here restores the speed.
            _flowerAnim.speed = 0;
        }
        #endregion
    }
}
