/*
 * Drives one walking monster in a tap-to-shoot round. Init sets up the monster and starts a
 * DOTween sequence that walks it along world X toward -moveDis. A projectile whose name contains
 * hitName can stop the monster through the trigger handler, which reports through the hit and
 * remove callbacks. If the walk finishes first, MoveEffectToPrince plays an attack on PrinceCtrl
 * and then calls the move-over callback. InitFinder and FindOutside must both run before Init,
 * because the sequence and the attack use Box, Shadow, Anim, Point and PrinceCtrl. The owner can
 * hold, resume or stop everything through PauseMove, ContinueMove, Finish and SetEffectEnable.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter;
using System;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    /// <summary>
    /// Built around an existing Transform; the scene objects it drives are looked up by child path
    /// in InitFinder and Initialize.
    /// </summary>
    public class MonsterController_036 : BaseWidgetWithSObject {
        public GameObject[] instanceEffect;
        public EffectHolder hitEffect;
        public EffectHolder[] attackEffect;
        /// <summary>
        /// When true, the attack effect index is the random look chosen in RandomOutLook, so
        /// attackEffect needs one entry per look.
        /// </summary>
        [Header("特效是否多个颜色区分")]
        public bool isColorType = false;
        [Header("倒地时间")]
        public float hitAnimTime = 0;

        /// <summary>
        /// 0 while walking (StateType.runingHead), 1 once hit by a projectile, 2 once the walk has
        /// finished; read through State.
        /// </summary>
        private int _state;
        public int State { get {
                return _state;
            } }

        /// <summary>
        /// Values of State that the game checks: still walking, so it can be hit.
        /// </summary>
        public static class StateType
        {
            public const int runingHead = 0;
        }
        public float[] scale;
        /// <summary>
        /// Indexed as scaleIndex + progressState*6 + appendState*3, giving twelve entries for three
        /// sizes, two looks and two stages.
        /// </summary>
        [Header("动作速率 3（大小）*2（转变动作）*2（阶段）")]
        public float[] animSpeed;
        public GameObject[] outLooks;
        public bool isChangeOutLookTex = false;
        public bool isNeedAnim;
        public float animTime;
        public SkinnedMeshRenderer[] skins;
        public Texture[] texes;
        /// <summary>
        /// Set by RandomOutLookActive when look 0 shows the extra parts; it selects the second
        /// group of three speeds in animSpeed.
        /// </summary>
        bool _isAppend;
        bool _isNeedChange;
        int _randomNum;
        int _instanceNum;
        int _progressState;
        float _moveTime;
        Transform _thisTrans;
        Tween _moveT;
        ClassState _classState;
        Action<MonsterController_036> _hitCallBack;
        Action _moveOverCallBack;
        Action<int> _updateRandomData;
        Action<MonsterController_036> _removeSelf;

        [Header("随机结果")]
        int _returnNum = -1;
        Camera _mainCamera;

        public EffectHolder ChangeEffect { get; private set; }
        public EffectHolder TailEffect { get; private set; }
        public EffectHolder TailEffectDis { get; private set; }
        public Transform Point { get; private set; }
        public GameObject Shadow { get; private set; }
        /// <summary>
        /// Same object as Shadow, kept as a Transform so the walk can reset its local position.
        /// </summary>
        public Transform Shadown { get; private set; }
        public BoxCollider Box { get; private set; }
        public Transform PrinceCtrl { get; private set; }
        public Animator Anim { get; private set; }

        public string hitName = "Sphere";
        public bool isFirst = true;
        public bool isOutLookRandom = true;
        public float moveDis = 2;

        EffectHolder _creeatEffect;
        protected MonsterController_036(Transform transform) : base(transform) {
        }
        protected override void InitFinder() {
            base.InitFinder();
            ChangeEffect = BaseView.FindObject("怪物变身特效", this.transform).GetComponent<EffectHolder>();
            TailEffect = BaseView.FindObject("光球拖尾", this.transform).GetComponent<EffectHolder>();
            Shadow = BaseView.FindObject("TrainingShadow", this.transform);
            Shadown = BaseView.FindObject("TrainingShadow", this.transform).transform;
            Box = gameObject.GetComponent<BoxCollider>();

            Anim = BaseView.FindObject("汉字新字教学@怪物_NOani_0", this.transform).GetComponent<Animator>();
        }
        public void FindOutside(Transform outParent) {
            Point = BaseView.FindObject("She_interaction/UIPointPart", outParent).transform;
            PrinceCtrl = BaseView.FindObject("She_interaction/王子", outParent).transform;
        }
        /// <summary>
        /// Fills the look, speed and effect arrays with fixed values, overwriting anything set on
        /// the public fields, and subscribes the trigger handler that OnDispose removes.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            instanceEffect = new GameObject[1];
            attackEffect = new EffectHolder[1];
            scale = new float[] {0.6f,0.8f,1.2f };
            // Example: smallest size, stage 0, no extra parts gives index 0 and speed 1; middle
            // size, stage 1, with extra parts gives 1+6+3 = 10 and speed 1.55.
            animSpeed = new float[12] { 1,1.1f,1.2f,1.45f,1.5f, 1.55f, 1.2f, 1.25f, 1.3f, 1.5f, 1.55f, 1.6f };
            outLooks = new GameObject[3];

            outLooks[0] = transform.Find("汉字新字教学@怪物_NOani_0/怪物女孩-帽子").gameObject;
            outLooks[1] = transform.Find("汉字新字教学@怪物_NOani_0/怪物女孩-翅膀").gameObject;
            outLooks[2] = transform.Find("汉字新字教学@怪物_NOani_0/魔法怪物的魔杖").gameObject;

            hitEffect = transform.Find("怪物受击特效").GetComponent<EffectHolder>();
            attackEffect[0] = transform.Find("怪物攻击特效").GetComponent<EffectHolder>();
            _creeatEffect = transform.Find("怪物生成特效").GetComponent<EffectHolder>();

            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            
        }
        protected override void OnDispose() {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        /// <summary>
        /// Call once per spawn. scaleData is the scale index used by the previous monster, so this
        /// one can pick a different size. instanceNum drives the look when isNeedChange is set.
        /// randomCallBack receives the chosen look at once, and updateRandomData receives the
        /// chosen scale index later.
        /// </summary>
        public void Init(ClassState state, int progressState, float moveTime, int scaleData, int instanceNum, bool isNeedChange,Action<int> randomCallBack, Action<MonsterController_036> hitCallBack, Action moveOverCallBack, Action<int> updateRandomData, Action<MonsterController_036> removeSelf) {

            _isNeedChange = isNeedChange;
            _classState = state;
            _thisTrans = transform;
            _instanceNum = instanceNum;
            _moveTime = moveTime;
            _hitCallBack = hitCallBack;
            _progressState = progressState;
            _moveOverCallBack = moveOverCallBack;
            _removeSelf = removeSelf;
            int typeData = 0;

            switch (state) {
                case ClassState.她:
                    typeData = 1;
                    // The 她 variant is raised by 0.1 on local Y; the 说 variant keeps its position.
                    _thisTrans.localPosition += new Vector3(0, 0.1f, 0);
                    break;
                case ClassState.说:
                    typeData = 0;
                    break;
            }
            _randomNum = RandomOutLook(typeData);
            randomCallBack?.Invoke(_randomNum);

            if (isChangeOutLookTex) {
                RandomOutLookTex();
            }

            // Hiding the spawn effect before showing it lets the effect play again on a reused
            // monster.
            _creeatEffect.Hide();
            _creeatEffect.Show();
            Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13604.ogg");
            MoveToPrince(scaleData);
            _updateRandomData = updateRandomData;

            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }
        /// <summary>
        /// changeType is compared with the integer values of ClassState. The 说 case picks from
        /// texes.Length looks and the 她 case picks from 2. With _isNeedChange the draw is replaced
        /// by (_instanceNum + 1) % count, so consecutive instances cycle: instance 2 with two looks
        /// gives 1.
        /// </summary>
        int RandomOutLook(int changeType) {
            int returnData = -1;
            int computerId = -1;
            switch (changeType) {
                case (int)ClassState.说:
                    computerId = texes.Length;
                    break;
                case (int)ClassState.她:
                    computerId = 2;
                    break;
            }
            returnData = UnityEngine.Random.Range(0, computerId);
            if (_isNeedChange) {
                returnData = (_instanceNum + 1) % computerId;
            }
            _returnNum = returnData;
            return returnData;
        }
        /// <summary>
        /// Puts the chosen texture on the first material of each skin; _randomNum must be a valid
        /// index into texes.
        /// </summary>
        void RandomOutLookTex() {
            for (int i = 0; i < skins.Length; i++) {
                skins[i].materials[0].SetTexture("_MainTex", texes[_randomNum]);
            }
        }
        /// <summary>
        /// Only look 0 gets the hat, wings and wand, plus the "Has" trigger; other looks leave them
        /// as they are.
        /// </summary>
        void RandomOutLookActive() {
            if(_randomNum == 0) {
                _isAppend = true;
                Anim.SetTrigger("Has");
                for (int i =0;i< outLooks.Length; i++) {
                    outLooks[i].SetActive(true);
                }
            }
            
          }
        /// <summary>
        /// The first callback runs before the walk, so scale, speed and visibility are set when the
        /// monster starts moving. Completion is skipped if the tween is killed on a hit, so _state
        /// only becomes 2 for a monster that reached the end.
        /// </summary>
        void MoveToPrince(int scaleData) {
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);

            sequence.AppendCallback(() => {
                Box.enabled = true;
                int scaleIndex = 2;
                // The first monster always uses 1.2, which is scale[2], and does not report a
                // scale index.
                if (isFirst) {
                    _thisTrans.localScale = Vector3.one * 1.2f;
                }
                else {
                    scaleIndex = UnityEngine.Random.Range(0, scale.Length);
                    // This avoids repeating the previous size: previous 2 and draw 2 gives (2+1)%3
                    // = 0.
                    if(scaleIndex == scaleData) {
                        scaleIndex = (scaleData + 1) % scale.Length;
                    }
                    _thisTrans.localScale = Vector3.one * scale[scaleIndex];
                    _updateRandomData?.Invoke(scaleIndex);
                }
                Shadown.localPosition = Vector3.zero;
                int state = _isAppend?1:0;
                if (_classState == ClassState.说) {
                    // Speed is tuned only for 说; 她 keeps the animator's current speed.
                    Anim.speed = animSpeed[scaleIndex + _progressState*6 + state * 3];
                }
                _thisTrans.GetChild(0).gameObject.SetActive(true);
                Shadow.SetActive(true);
                if (isOutLookRandom) {
                    RandomOutLookActive();
                }
            }).Append(_thisTrans.DOMoveX(-moveDis, _moveTime).SetEase(Ease.Linear).SetLink(gameObject)).OnComplete(() => {
                _state = 2;
                MoveEffectToPrince();
            });

            _moveT = sequence;
        }
        /// <summary>
        /// The first check needs a Collider; the name test matches hitName, so clones of a "Sphere"
        /// object also match. Disabling Box stops a second hit. Killing _moveT drops the walk and
        /// its completion. The model and shadow stay visible for hitAnimTime so the fall can play,
        /// and then hide.
        /// </summary>
        private void OnTriggerEnter(object obj) {

            var colider = obj as Collider;

            if (colider.gameObject.name.Contains(hitName)) {

                hitEffect.Show();
                // Moves the hit effect into layer 12, presumably the layer the effect cameras
                // render.
                ChineseCharacterUtility.ChangeLayer(hitEffect.transform, 12);
                Anim.speed = 1;
                Box.enabled = false;
                colider.gameObject.SetActive(false);
                if (_moveT != null) {
                    _moveT.Pause();
                    _moveT.Kill();
                }
                _state = 1;
                _hitCallBack?.Invoke(this);
                _removeSelf?.Invoke(this);
                ChineseCharacterUtility.Invoke(RefSObject, hitAnimTime, () => {
                    _thisTrans.GetChild(0).gameObject.SetActive(false);
                    Shadow.SetActive(false);
                });
            }
        }
        /// <summary>
        /// Flies the glowing tail from its current position toward pos and calls callBack when it
        /// arrives. The target comes from a camera ray through the screen point 0.5 above pos, so
        /// the orb lands on the first surface seen there.
        /// </summary>
        public void MoveEffectToPrincess(Vector3 pos, Action callBack) {
            TailEffect.Show();
            Point.position = new Vector3(0, 0, TailEffect.transform.position.z);
            Vector3 targetPos = Vector3.zero;
            Ray screenRay = _mainCamera.ScreenPointToRay(_mainCamera.WorldToScreenPoint(pos + new Vector3(0, 0.5f, 0)));
            // The nearest hit is used; with no hit the orb flies to pos itself.
            RaycastHit hitInfo;
            targetPos = Physics.Raycast(screenRay, out hitInfo) ? hitInfo.point : pos;

            //撞击公主
            if (Mathf.Abs(pos.x - TailEffect.transform.position.x) < 0.5f) {
                Vector3 mid = (targetPos - TailEffect.transform.position)*0.5f + TailEffect.transform.position + new Vector3(-1, 0, 0);
                Vector3[] paths = new Vector3[] { mid, targetPos};
                TailEffect.Show();
                Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13605.ogg");
                TailEffect.transform.DOPath(paths, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(()=> {
                    TailEffect.Hide();
                    callBack?.Invoke();
                });
            }
            else {
                TailEffect.Show();
                TailEffect.transform.DOMove(targetPos, 0.5f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() => {
                    TailEffect.Hide();
                    callBack?.Invoke();
                });
            }
        }
        /// <summary>
        /// With isNeedAnim the monster plays "Attack", turns to face the prince and steps 0.2
        /// forward over animTime. After that time it reports the move is over, parents the attack
        /// effect to the prince and hides itself. Without isNeedAnim the model shrinks in 0.2 s,
        /// and the attack effect flies to the prince in 0.3 s. Only then does it report, call the
        /// remove callback and deactivate the whole object.
        /// </summary>
        void MoveEffectToPrince() {
            if (isNeedAnim) {
                PlayAnimState("Attack");
                _thisTrans.forward = PrinceCtrl.position - _thisTrans.position;
                _thisTrans.DOMove(_thisTrans.position + _thisTrans.forward * 0.2f, animTime).SetEase(Ease.Linear).SetLink(gameObject);
                ChineseCharacterUtility.Invoke(RefSObject, animTime, () => {
                    _moveOverCallBack?.Invoke();
                    int effectIndex = 0;
                    if (isColorType) {
                        effectIndex = _returnNum;
                    }
                    attackEffect[effectIndex].transform.SetParent(PrinceCtrl.transform);
                    attackEffect[effectIndex].Show();
                    Box.enabled = false;
                    _thisTrans.GetChild(0).gameObject.SetActive(false);
                    Shadow.SetActive(false);
                });
            }
            else {
                ChangeEffect.Show();
                Box.enabled = false;
                _thisTrans.GetChild(0).DOScale(0, 0.2f).SetLink(gameObject).OnComplete(() => {
                    int effectIndex = 0;
                    if (isColorType) {
                        effectIndex = _returnNum;
                    }
                    ChangeEffect.Hide();
                    attackEffect[effectIndex].Show();
                    Audio.Sound.Play("z_0x5979.seg/audio/sound/sfxcgxzta13607.ogg");
                    attackEffect[effectIndex].transform.DOMove(PrinceCtrl.position, 0.3f).SetLink(gameObject).OnComplete(() => {
                        _moveOverCallBack?.Invoke();
                        _removeSelf?.Invoke(this);
                        this.gameObject.SetActive(false);
                    });
                });
            }
        }
        /// <summary>
        /// Pause and resume only affect the walk sequence, not the attack or effect tweens.
        /// </summary>
        public void PauseMove() {
            _moveT?.Pause();
        }
        public void ContinueMove() {
            _moveT?.PlayForward();
        }
        void PlayAnimState(string stateName) {
            Anim.SetTrigger(stateName);
        }
        /// <summary>
        /// Stops the attack effect tweens, the shrink and the walk without firing their
        /// completions, and then hides every attack effect.
        /// </summary>
        public void Finish() {
            for (int i = 0; i < attackEffect.Length; i++) {
                attackEffect[i].transform.DOKill();
            }
            _thisTrans.GetChild(0).DOKill();
            if (_moveT != null) {
                _moveT.Kill();
            }
            for (int i = 0; i < attackEffect.Length; i++) {
                attackEffect[i].Hide();
            }

        }
        /// <summary>
        /// Hides the tail orb if it was found and shrinks the whole monster to zero over 0.2 s.
        /// </summary>
        public void SetEffectEnable() {
            if (null != TailEffect) {
                TailEffect.Hide();
            }
            _thisTrans.DOScale(0, 0.2f).SetLink(gameObject);
        }
    }
}
