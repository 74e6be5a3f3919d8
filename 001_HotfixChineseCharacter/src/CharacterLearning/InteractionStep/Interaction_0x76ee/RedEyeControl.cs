/*
 * Controls one eye of a character during an eye-drop interaction. Each DropOnce call advances a
 * shader _Transitions value on the eye's SkinnedMeshRenderer, plays a feedback effect and reports
 * when targetCount drops have landed. Start is hooked to the object's start event in Initialize
 * and sets up the property block and the step per drop. FindOutside picks the left or right
 * feedback effect and must run before the first drop so the effect holder is set.
 */
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76ee
{
    public class RedEyeControl : BaseWidgetWithSObject
    {
        #region Model
        public GameObject EyeObj { get; set; }
        public SkinnedMeshRenderer Renderer { get; private set; }
        public int targetCount = 2;
        public bool isDropEnough;
        public Vector2[] ranges;
        public int currentCount;
        private MaterialPropertyBlock _block;
        private SkinnedMeshRenderer _mats;
        private float[] _factors;
        private float _endValue;

        public GameObject FeedbackEffect { get; private set; }

        #endregion

        #region Constructor

        protected RedEyeControl(Transform transform) : base(transform)
        {
        }
        #endregion
        
        #region Private Methods
        
        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleStartEvent(Start);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Renderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        }
        #endregion
        #region Public Methods
        private void Start()
        {
            _mats = Renderer;
            _block = new MaterialPropertyBlock();
            // _Transitions starts at 1 on material index 0 and falls toward 0 as drops land.
            _block.SetFloat("_Transitions", 1);
            _mats.SetPropertyBlock(_block, 0);
            _factors = new float[2];
            ranges = new Vector2[2];
            for (var i = 0; i < 2; i++)
            {
                ranges[i] = Vector2.up;
                // Each range is (0, 1), so with targetCount 2 the step is 0.5. targetCount is read
                // only here, so changing it after Start leaves the step unchanged.
                _factors[i] = (ranges[i].y - ranges[i].x) / targetCount;
            }
        }
        public bool DropOnce()
        {
            // Trace with targetCount 2: the first call gives an end value of 0.5 and _Transitions
            // 0.5. The second gives 1 and 0 and sets isDropEnough. Later calls skip the shader
            // update and keep returning true.
            currentCount++;
            if (currentCount <= targetCount)
            {
                for (var i = 0; i < 2; i++)
                {
                    _endValue = ranges[i].x + currentCount * _factors[i];
                    _block.SetFloat("_Transitions", 1 - _endValue);
                    _mats.SetPropertyBlock(_block, 0);
                }
                isDropEnough = currentCount == targetCount;
            }
            // The feedback effect is shown only on the first drop but replayed on every call.
            if (currentCount == 1)
            {
                App.Main.EffectManager.ShowHolders("眼药水反馈", FeedbackEffect);
            }
            App.Main.EffectManager.PlayHolders("眼药水反馈", FeedbackEffect);
            return isDropEnough;
        }
        public void FindOutside(Transform outParent)
        {
            // Uses the Eye_R path when this object's name contains "右", otherwise the Eye_L path.
            if (transform.name.Contains("右"))
            {
                FeedbackEffect = FindObject(
                    "pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/head_Face_Point/Eye_R/眼药水反馈",
                    outParent);
            }
            else
            {
                FeedbackEffect = FindObject(
                    "pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/head_Face_Point/Eye_L/眼药水反馈",
                    outParent);
            }
        }
        #endregion
    }
}
