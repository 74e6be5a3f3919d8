/*
 * A tappable figure tied to one character word. Setup hides it at zero scale, attaches a disabled
 * click handler and builds the word's character effect under ChineseEf, and ShowChild scales it in
 * and links it to its controlling widget. TurnBackCamera plays a back pose and polls the
 * Animator's InBack value until it is non-zero, and only then enables clicks. A click removes the
 * figure from the widget's turn list and turns it to face the camera, which shows the effect; once
 * InPositive is non-zero, a pronunciation plays and the widget is asked to check every figure.
 * Each animation change first goes through ResetAnim.
 */
using static Hotfix.Audio;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using XPI;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6b63
{
    public class ZhengChildItem: BaseWidgetWithSObject
    {
        #region 字段
        public Renderer Renderer { get; set; } //人物贴图
        public bool isGirl;
        public GameObject ChineseEf { get; private set; } //字的特效
        public GameObject DisappearEf { get; private set; } //消失的特效
        private Interaction_0x6b63_Widget _zhengChildControl;
        public string _word;
        private Animator _anim;
        private BoxCollider _boxCollider;
        private ClickEvent _gestureEvent;
        /// <summary>
        /// The pose picks and polled Animator values are stored in fields, so the last ones stay
        /// readable after each call.
        /// </summary>
        private int _posNum;
        private int _backPoseNum;
        private CoroutineID _backCor;
        private CoroutineID _positiveCor;
        private float _inBack;
        private float _inPositive;
        #endregion
        
        protected ZhengChildItem(Transform transform) : base(transform)
        {
        }
        
        // 设置Renderer组件引用
        public ZhengChildItem SetRender(string word, Renderer render = null)
        {
            // Renderer is stored before InitializeWord runs, because the girl tint below reads it.
            _word = word;
            Renderer = render;
            
            InitializeWord(word);
            
            return this;
        }
        
        protected void InitializeWord(string word)
        {
            base.Initialize();

            _anim = transform.GetChild(0).GetComponent<Animator>();
            _boxCollider = transform.GetComponent<BoxCollider>();
            // Zero scale keeps the figure invisible until ShowChild scales it to one over 0.3 s.
            transform.localScale = Vector3.zero;
            // An existing ClickEvent is reused, or one is added. It stays disabled until the
            // back-pose poll finishes.
            _gestureEvent = gameObject.GetComponent<ClickEvent>() ?? gameObject.AddComponent<ClickEvent>();
            _gestureEvent.OnClick(ClickDownEvent);
            _gestureEvent.enabled = false;
            ChineseEf.SetActive(false);
            // SetRender assigns Renderer before this runs, so a girl given a renderer has it here.
            if (isGirl && Renderer)
            {
                // Requires at least two materials on the renderer. The second one is tinted white
                // by copying properties from a temporary white copy of itself.
                Material mat = new Material(Renderer.materials[1]);
                mat.SetColor("_Color",Color.white);
                Renderer.materials[1].CopyPropertiesFromMaterial(mat);
            }

            LoadCharacter(word, ChineseEf.transform);
        }
        
        private void LoadCharacter(string name, Transform parent)
        {
            // The parent is switched on for the load and off again at the end, so the new
            // character effect starts hidden until PlayCharacterEFandAudio shows it.
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");

            GameObject chineseEf=AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            var ob = Object.Instantiate(chineseEf, parent);
            var script = this.AddWidget<CharacterEffectWidget>(ob.transform);
            script.GetCharacterEffect(name,CharacterEffectType.少位移字);
            Color faceColor = Color.white;
            Color outLineColor = Color.white;
            ColorUtility.TryParseHtmlString("#F56464", out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out outLineColor);
            script.SetFaceColor(faceColor);
            script.SetOutLineColor(outLineColor);
            ChineseCharacterUtility.ChangeLayer(ob.transform, 15);
            parent.gameObject.SetActive(false);
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            ChineseEf = BaseView.FindObject("字特效", transform);
            DisappearEf = BaseView.FindObject("牛消失特效", transform);
        }
        public void ClickDownEvent()
        {
            // The enabled check accepts only one click per back pose, because the handler switches
            // itself off before acting.
            if (_gestureEvent.enabled)
            {
                _gestureEvent.enabled = false;
                _zhengChildControl.RemoveTurnChild(this);
                TurnToCamera();
            }            
        }
        
        public void TurnBackCamera()
        {
            ResetAnim();
            _anim.SetBool("PutDownPose", true);
            _anim.SetBool("TurnBackCam", true);
            _anim.SetInteger("BackPose",BackPoseIndex());
            _backCor = ChineseCharacterUtility.StartCor(RefSObject, CheckIsInBack());
        }
        IEnumerator CheckIsInBack()
        {
            _inBack = _anim.GetFloat("InBack");
            // Polls once per frame; if the Animator never sets InBack to a non-zero value, clicks
            // stay disabled for good.
            while (_inBack == 0)
            {
                _inBack = _anim.GetFloat("InBack");
                yield return Coro.Wait(Time.deltaTime);
            }
            Log.Info("背面Idle");
            _gestureEvent.enabled = true;
        }
        
        public void TurnToCamera()
        {
            ResetAnim();
            Sound.Play("z_0x6b63.seg/audio/sound/sfxcgxzzheng14602.ogg");
            _anim.SetBool("TurnToCam", true);
            PlayCharacterEFandAudio();
            _positiveCor = ChineseCharacterUtility.StartCor(RefSObject, CheckIsIsPositive());
        }
        
        IEnumerator CheckIsIsPositive()
        {
            _inPositive = _anim.GetFloat("InPositive");
            while (_inPositive == 0)
            {
                _inPositive = _anim.GetFloat("InPositive");
                yield return Coro.Wait(Time.deltaTime); 
            }
            // Reused words send the shared pronunciation notice, and all other words play this
            // step's fixed voice clip.
            if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_word))
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            }
            else
            {
                Voice.Play("z_0x6b63.seg/audio/voice/vxzzheng002.ogg");
            }

            // Runs after every completed turn to the camera, so the widget hears of each figure as
            // it faces forward.
            _zhengChildControl.CheckAllChildTurnState();
        }
        
        public void PoseTurnToIdle()
        {
            // Clicks are turned off so a figure moving to idle cannot be tapped. The null check
            // allows this call before a click handler exists.
            if (_gestureEvent != null)
            {
                _gestureEvent.enabled = false;
            }
            ResetAnim();
            _anim.SetBool("PutDownPose", true);
            _anim.SetBool("TurnToCam", true);
        }
        
        public void IdleToPose()
        {
            ResetAnim();
            _anim.SetInteger("PoseNum",PoseNumIndex());
        }
        
        int PoseNumIndex()
        {
            if (isGirl)
            {
                // Random.Range with ints excludes the upper bound, so girls get pose 1 to 3 and
                // others get pose 1 to 5.
                _posNum = Random.Range(1, 4);
            }
            else
            {
                _posNum = Random.Range(1, 6);
            }
            return _posNum;
        }
        int BackPoseIndex()
        {
            if (isGirl)
            {
                // Girls always use back pose 1, and others get 1 or 2.
                _backPoseNum=1;
            }
            else
            {
                _backPoseNum = Random.Range(1, 3);
            }
            return _backPoseNum;
        }

        public void ShowHappy()
        {
            SetBoolAnim("Happy");
        }
        
        public void SetBoolAnim(string animName)
        {
            ResetAnim();
            _anim.SetBool(animName, true);
        }
        
        private void ResetAnim()
        {
            // Both polls are stopped so that an old poll cannot enable clicks or start audio after
            // the animation has changed.
            if (_positiveCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_positiveCor);
            }
            if (_backCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_backCor);
            }
            // Zero is the cleared value, because both pose pickers return only 1 or more.
            _anim.SetInteger("BackPose",0);
            _anim.SetInteger("PoseNum",0);
            _anim.SetBool("TurnToCam", false);
            _anim.SetBool("TurnBackCam", false);
            _anim.SetBool("Happy", false);
            _anim.SetBool("PutDownPose", false);
        }
        public void PlayCharacterEFandAudio()
        {
            // Switching the effect off before switching it on makes it restart even when it is
            // already showing.
            if (ChineseEf.activeInHierarchy)
            {
                ChineseEf.SetActive(false);
            }
            ChineseEf.SetActive(true);
        }
        
        //展示出来
        public void ShowChild(Interaction_0x6b63_Widget  zhengChildControl)
        {
            // The widget reference set here is used by clicks and turn checks, so ShowChild must
            // run before the figure is clicked.
            _zhengChildControl = zhengChildControl;
            transform.DOScale(Vector3.one, 0.3f).SetLink(transform.gameObject);
        }
        
        //点击后隐藏
        public void HideChild()
        {
            // DisappearEf may be missing. Only the model child at index 0 is hidden, so the root
            // object and its collider stay active.
            if (DisappearEf)
            {
                
                DisappearEf.SetActive(true);
            }
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
