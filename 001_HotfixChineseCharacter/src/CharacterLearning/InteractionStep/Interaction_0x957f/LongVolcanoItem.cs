/*
 * Makes a volcano erupt when the train head lingers in its trigger: SetTrigger plays a sound, the
 * Explore animation and the spray effect, sends a camera shake notice, and schedules the effect
 * and animation to stop after the length of the named clip. _isExplore limits this to once per
 * visit, since it is set on eruption and cleared only when the head leaves. Dispose cancels a
 * pending stop.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x957f
{
    using App.Main;
    using ILRuntime.Redstone;
    using UnityEngine;

    public class LongVolcanoItem : BaseWidgetWithSObject
    {
        public GameObject AirBubbleEF { get; private set; }

        public GameObject ExploreEF { get; private set; }

        private Animator _anim;

        private bool _isExplore;

        private BoxTriggerWidget _triggerWidget;
        private ITimeHandler _invoke;

        protected override void Initialize()
        {
            base.Initialize();
            _triggerWidget = AddWidget<BoxTriggerWidget>(transform);
            // Only exit and stay handlers are registered; enter is passed as null.
            _triggerWidget.Init(null, OnTriggerExit, OnTriggerStay);
            // Start is called here to fetch the Animator of the first child.
            Start();
        }

        private void Start()
        {
            _anim = transform.GetChild(0).GetComponent<Animator>();
        }

        protected LongVolcanoItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ExploreEF = FindObject("火山01/火山02/火山05/可乐山喷射",
                transform.GetChild(0));
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void SetTrigger()
        {
            _isExplore = true;
            Audio.Sound.Play("z_0x957f.seg/audio/sound/sfxcgxzchang14803.ogg");
            _anim.SetBool("Explore", true);
            IsPlayExploreEF(true);
            AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
            _invoke = RefSObject.Invoke(
                () =>
                {
                    IsPlayExploreEF(false);
                    _anim.SetBool("Explore", false);
                }
                , _anim.GetAnimatorLength("火山_汉字-长_运行动作")
            );
        }

        private void OnTriggerStay(Collider other)
        {
            // Stay fires every physics step while inside, so the flag turns repeated calls into
            // one eruption.
            if (other.name.Contains("火车头") && !_isExplore)
            {
                SetTrigger();
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name.Contains("火车头") && _isExplore)
            {
                _isExplore = false;
            }
        }

        private void IsPlayExploreEF(bool isShow)
        {
            if (isShow)
            {
                EffectManager.PlayHolders("可乐山喷射", ExploreEF);
            }
            else
            {
                EffectManager.StopHolders("可乐山喷射", ExploreEF);
            }
        }

        public void IsPlayAirBubbleEF(bool isShow)
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_invoke != null)
            {
                // Cancelling keeps the scheduled stop from running after disposal.
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
        }
    }
}
