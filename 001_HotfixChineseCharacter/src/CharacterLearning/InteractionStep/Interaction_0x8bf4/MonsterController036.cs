/*
 * Drives one monster in the interaction. It is tinted with a colour, scaled, and slid along X
 * toward the prince. When the slide finishes it attacks; if a matching collider enters its trigger
 * first, it is knocked out. SetData gathers the four-colour effect arrays and the skinned
 * renderers, Initialize loads the four skin textures and subscribes the trigger handler, and Init
 * then picks the colour, plays the spawn effect and starts the move. _state goes from Move to
 * Attack when the move sequence completes, or to Hit on a trigger, which kills the sequence so
 * that Attack never follows.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8bf4
{
    public class MonsterController036 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Starts as MonsterState.Move because _state defaults to 0. The move sequence's completion
        /// sets it to Attack, and OnTriggerEnter sets it to Hit.
        /// </summary>
        public int State => _state;

        /// <summary>
        /// The values State takes.
        /// </summary>
        public static class MonsterState
        {
            public const int Move = 0;
            public const int Hit = 1;
            public const int Attack = 2;
        }
        
        public GameObject ChangeEffect { get; private set; }
        public GameObject TailEffect { get; private set; }
        public GameObject TailEffectDis { get; private set; }
        public Transform P { get; private set; }
        /// <summary>
        /// When false, every effect lookup uses index 0 instead of the colour index _returnNum.
        /// </summary>
        public bool isColorType = true;//是有颜色类型  主要是坐标问题
        public GameObject[] instanceEffect;//生成角色时的特效
        public GameObject[] hitEffect;//怪物被王子攻击的特效
        public GameObject[] attackEffect;//怪物产生的攻击特效
        public GameObject Shadow { get; private set; }
        public Transform Shadown { get; private set; }
        public BoxCollider Box { get; private set; }

        public Animator Anim { get; private set; }
        
        /// <summary>
        /// OnTriggerEnter reacts only to colliders whose GameObject name contains this text,
        /// matched as a substring.
        /// </summary>
        public string hitName = "说";
        /// <summary>
        /// When true, MoveToPrince uses a fixed 1.2 scale and reports no scale index; otherwise it
        /// picks an entry from scale.
        /// </summary>
        public bool isFirst = true;
        /// <summary>
        /// Seconds after a hit before the body and shadow are hidden, so the Hit animation shows
        /// first.
        /// </summary>
        public float hitAnimTime;
        
        private int _state;

        /// <summary>
        /// Candidate uniform scales, indexed by the choice made in MoveToPrince; SetData fills it
        /// with 2, 1.5 and 1.
        /// </summary>
        public float[] scale;
        public GameObject[] outLooks;
        public bool isOutLookRandom = false;//外观随机
        public bool isChangeOutLookTex = true;//外观随机 -- 是否为替换图片
        public bool isNeedAnim = true;
        public float animTime = 0.3f;
        public float moveDis = 2f;
        public SkinnedMeshRenderer[] skins;
        public Texture[] texes;

        private bool _isAppend = false;
        private bool _isNeedChange;
        /// <summary>
        /// Colour index chosen by RandomOutLook; it picks the skin texture and outLooks activation.
        /// </summary>
        private int _randomNum;
        private int _instanceNum;
        /// <summary>
        /// Holds the same value as _randomNum once Init has run, and -1 before that; effect arrays
        /// are indexed with it.
        /// </summary>
        private int _returnNum = -1;
        private int _progressState;
        private float _moveTime;
        private Transform _thisTrans;
        /// <summary>
        /// The move sequence from MoveToPrince, kept so a hit can kill it and PauseMove and
        /// ContinueMove can control it.
        /// </summary>
        private Tween _moveT;
        private Action<MonsterController036> _hitCallBack;
        private Action _moveOverCallBack;

        private Action<int> _updateRandomData;
        private Action<MonsterController036> _removeSelf;
        private Camera _mainCamera;
        public Transform princeCtrl;

        /// <summary>
        /// Must run before Init. Init, the hit path and the attack path index instanceEffect,
        /// hitEffect, attackEffect and skins, and the attack aims at princeCtrl.
        /// </summary>
        public MonsterController036 SetData(Interaction_0x8bf4_Widget widget)
        {
            princeCtrl = widget.PrinceCtrl.transform;
            
            // Each effect array follows the pink, green, blue, yellow order of texes in
            // Initialize, so one colour index picks matching effects and skin.
            instanceEffect = new GameObject[]
            {
                BaseView.FindObject("出现特效-粉色", transform),
                BaseView.FindObject("出现特效-绿色", transform),
                BaseView.FindObject("出现特效-蓝色", transform),
                BaseView.FindObject("出现特效-黄色", transform),
            };

            hitEffect = new GameObject[]
            {
                BaseView.FindObject("小怪物受击消失特-粉色效", transform),
                BaseView.FindObject("小怪物受击消失特效-绿色", transform),
                BaseView.FindObject("小怪物受击消失特效-蓝色", transform),
                BaseView.FindObject("小怪物受击消失特效-黄色", transform),
            };

            attackEffect = new GameObject[]
            {
                BaseView.FindObject("小怪物攻击特效-粉色", transform),
                BaseView.FindObject("小怪物攻击特效-绿色", transform),
                BaseView.FindObject("小怪物攻击特效-蓝色", transform),
                BaseView.FindObject("小怪物攻击特效-黄色", transform),
            };
            
            scale = new []
            {
                2f, 1.5f, 1f
            };

            skins = new SkinnedMeshRenderer[]
            {
                BaseView.FindObject("汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-疼痛03", transform).GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@小怪物_NOani_0/新汉字-新字教学-汉字切-小怪物-绿", transform).GetComponent<SkinnedMeshRenderer>()
            };
            
            return this;
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            // Each texture is loaded synchronously by reading Result; the order in texes defines
            // what each colour index means.
            var pinkTex = AppCore.Res.Load<Texture>("z_0x8bf4.seg/texture/monsterskin_pink.jpg", ReleasePolicy.AutoStrong).Result;
            var greenTex = AppCore.Res.Load<Texture>("z_0x8bf4.seg/texture/monsterskin_green.jpg", ReleasePolicy.AutoStrong).Result;
            var blueTex = AppCore.Res.Load<Texture>("z_0x8bf4.seg/texture/monsterskin_blue.jpg", ReleasePolicy.AutoStrong).Result;
            var yellowTex = AppCore.Res.Load<Texture>("z_0x8bf4.seg/texture/monsterskin_yellow.jpg", ReleasePolicy.AutoStrong).Result;
            
            texes = new[] { pinkTex, greenTex, blueTex, yellowTex};
            
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            
            // The handler only fires while Box is enabled, which MoveToPrince does as the move
            // begins.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Starts one monster's run. randomCallBack receives the colour index, and updateRandomData
        /// the chosen scale index; scaleData is the previous scale index, which MoveToPrince avoids
        /// repeating. hitCallBack fires on a hit. moveOverCallBack fires when the attack lands.
        /// removeSelf fires on a hit and at the end of the non-animated attack.
        /// </summary>
        public void Init(int progressState, float moveTime, int scaleData, int instanceNum, bool isNeedChange, Action<int> randomCallBack, Action<MonsterController036> hitCallBack, Action moveOverCallBack, Action<int> updateRandomData, Action<MonsterController036> removeSelf)
        {
            _isNeedChange = isNeedChange;
            _thisTrans = transform;
            _instanceNum = instanceNum;
            _moveTime = moveTime;
            _hitCallBack = hitCallBack;
            _progressState = progressState;
            _moveOverCallBack = moveOverCallBack;
            _removeSelf = removeSelf;
            int ran = 0;
            ran = 0;//先强行制定为粉色 
            
            // Passing 0 selects the range of all texes in RandomOutLook.
            _randomNum = RandomOutLook(ran);
            
            randomCallBack?.Invoke(_randomNum);
            
            if (isChangeOutLookTex)
            {
                RandomOutLookTex();
            }

            // The spawn effect for this colour is re-parented to this monster at zero local
            // offset, rotation and unit scale, then turned off before being turned on.
            if (instanceEffect != null)
            {
                int index = 0;
                if (isColorType)
                {
                    index = _returnNum;
                }
                instanceEffect[index].SetActive(false);
                instanceEffect[index].transform.SetParent(_thisTrans);
                instanceEffect[index].transform.localPosition = Vector3.zero;
                instanceEffect[index].transform.localEulerAngles = Vector3.zero;
                instanceEffect[index].transform.localScale = Vector3.one;
                instanceEffect[index].SetActive(true);
                Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14506.ogg");
            }
            
            MoveToPrince(scaleData);

            _updateRandomData = updateRandomData;
        }

        /// <summary>
        /// Picks the colour index. changeType 0 draws from 0 to texes.Length-1 and 1 draws 0 or 1.
        /// With _isNeedChange the draw is replaced by spawn order, e.g. four textures and
        /// _instanceNum 3 give (3+1)%4 = 0, so successive monsters cycle colours.
        /// </summary>
        private int RandomOutLook(int changeType)
        {
            int r = -1;
            int m = -1;
            switch (changeType)
            {
                case 0:
                    m = texes.Length;//自己的是4
                    break;
                
                case 1:
                    m = 2;
                    break;
                
                default:
                    break;
            }
            r = UnityEngine.Random.Range(0, m);

            if (_isNeedChange)
            {
                r = (_instanceNum+1) % m;
            }

            _returnNum = r;
            return r;
        }

        /// <summary>
        /// Renderer.materials returns this renderer's own material instances, so only this
        /// monster's first material receives the texture.
        /// </summary>
        private void RandomOutLookTex()
        {
            for (int i = 0; i < skins.Length; i++)
            {
                var skin = skins[i];

                skin.materials[0].SetTexture("_MainTex", texes[_randomNum]);
            }
        }

        /// <summary>
        /// Only colour index 0 fires the Has trigger and shows every outLooks object; other colours
        /// leave them unchanged.
        /// </summary>
        private void RandomOutLookActive()
        {
            if (_randomNum == 0)
            {
                _isAppend = true;
                Anim.SetTrigger("Has");
                for (int i = 0; i < outLooks.Length; i++)
                {
                    outLooks[i].SetActive(true);
                }   
            }
        }

        /// <summary>
        /// The sequence first enables Box, sets the scale and shows body and shadow. It then slides
        /// linearly to world X = -moveDis over _moveTime; on completion the state becomes Attack
        /// and the attack starts.
        /// </summary>
        private void MoveToPrince(int scaleData)
        {
            var seq = DOTween.Sequence().SetLink(gameObject);
            seq.AppendCallback(()=> {
                Box.enabled = true;
                int r = 2;
                if (isFirst)
                {
                    _thisTrans.localScale = Vector3.one * 1.2f;
                }
                else
                {
                    // Integer Random.Range excludes the upper bound, so r is 0 to 2. A repeat of
                    // the previous index is bumped to the next one, e.g. scaleData 2 and r 2 give
                    // (2+1)%3 = 0, scale 2.
                    r = UnityEngine.Random.Range(0, scale.Length);
                    if (r == scaleData)
                    {
                        r = (scaleData + 1) % scale.Length;
                    }
                    _thisTrans.localScale = Vector3.one * scale[r];
                    _updateRandomData?.Invoke(r);
                }
                
                // Shadown is the same shadow object as Shadow, reset to its parent's origin before
                // being shown.
                Shadown.localPosition = Vector3.zero;
                _thisTrans.GetChild(0).gameObject.SetActive(true);
                Shadow.SetActive(true);
                if(isOutLookRandom){
                    RandomOutLookActive();
                }
            }).Append(_thisTrans.DOMoveX(-moveDis, _moveTime).SetEase(Ease.Linear).SetLink(gameObject)).OnComplete(() =>
            {
                _state = MonsterState.Attack;
                MoveEffectToPrince();
            });

            _moveT = seq;
        }
        
        /// <summary>
        /// Only names containing hitName count. A hit hides the striking object and disables Box so
        /// later contacts are ignored. It kills the move so the Attack completion never runs, and
        /// notifies the owners before the Hit sound and animation play.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            var coll = obj as Collider;
            
            if (coll.gameObject.name.Contains(hitName))
            {
                if (hitEffect != null)
                {
                    int index = 0;
                    if (isColorType)
                    {
                        index = _returnNum;
                    }
                    hitEffect[index].SetActive(true);
                }
                
                Anim.speed = 1;
                
                Box.enabled = false;
                coll.gameObject.SetActive(false);

                _moveT?.Pause();
                _moveT?.Kill();

                _state = MonsterState.Hit;
                
                _hitCallBack?.Invoke(this);
                _removeSelf?.Invoke(this);
                Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14505.ogg");
                PlayAnimState("Hit");
                // The body (first child) and shadow are hidden only after hitAnimTime.
                RefSObject.Invoke(hitAnimTime, () =>
                {
                    _thisTrans.GetChild(0).gameObject.SetActive(false);
                    Shadow.SetActive(false);
                });
            }
        }

        /// <summary>
        /// Has two endings. With isNeedAnim the monster faces the prince and lunges 0.2 units over
        /// animTime; after animTime it parks its colour's attack effect on the prince and hides
        /// itself, without calling removeSelf. Otherwise its body shrinks to zero in 0.2 s, and the
        /// attack effect flies to 0.8 above the prince in 0.3 s. Both callbacks then fire and the
        /// monster is deactivated.
        /// </summary>
        private void MoveEffectToPrince()
        {
            if (isNeedAnim)
            {
                Audio.Sound.Play("z_0x8bf4.seg/audio/sound/sfxcgxzshuo14503.ogg");
                PlayAnimState("Attack");
                //攻击王子
                _thisTrans.forward = princeCtrl.position - _thisTrans.position;
                _thisTrans.DOMove(_thisTrans.position + _thisTrans.forward * 0.2f, animTime).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
                RefSObject.Invoke(animTime, () =>
                {
                    _moveOverCallBack?.Invoke();
                    int index = 0;
                    if (isColorType)
                    {
                        index = _returnNum;
                    }
                    attackEffect[index].transform.SetParent(princeCtrl.transform);
                    attackEffect[index].transform.localPosition = Vector3.zero;
                    attackEffect[index].transform.localEulerAngles = Vector3.zero;
                    attackEffect[index].transform.localScale = Vector3.one;

                    attackEffect[index].SetActive(true);
                    Box.enabled = false;
                    _thisTrans.GetChild(0).gameObject.SetActive(false);
                    Shadow.SetActive(false);
                });
                return;
            }
            else
            {
                ChangeEffect.SetActive(true);
            }
            Box.enabled = false;
            _thisTrans.GetChild(0).DOScale(0, 0.2f).SetLink(_thisTrans.gameObject).OnComplete(() =>
            {
                int index = 0;
                if (isColorType)
                {
                    index = _returnNum;
                }
                ChangeEffect.SetActive(false);
                attackEffect[index].SetActive(true);
                attackEffect[index].transform.DOMove(princeCtrl.position + new Vector3(0, 0.8f, 0), 0.3f).SetLink(attackEffect[index].gameObject).OnComplete(() =>
                {
                    _moveOverCallBack?.Invoke();
                    _removeSelf?.Invoke(this);
                    gameObject.SetActive(false);
                });
            });
        }
        
        /// <summary>
        /// Pauses the current approach sequence; ContinueMove resumes it with PlayForward.
        /// </summary>
        public void PauseMove()
        {
            _moveT?.Pause();
        }

        public void ContinueMove()
        {
            _moveT?.PlayForward();
        }

        private void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }

        /// <summary>
        /// Hides the tail effect when one is set and shrinks the whole monster to zero over 0.2 s.
        /// </summary>
        public void SetEffectEnable()
        {
            if(null != TailEffect){
                TailEffect.SetActive(false);
            }
            _thisTrans.DOScale(0, 0.2f).SetLink(_thisTrans.gameObject);
        }

        /// <summary>
        /// Finds the shadow, the collider on this object and the Animator on the model child; the
        /// move, hit and attack steps all use them.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Shadow = BaseView.FindObject("影子", transform);
            Shadown = BaseView.FindObject("影子", transform).transform;
            Box = gameObject.GetComponent<BoxCollider>();
            Anim = BaseView.FindObject("汉字新字教学@小怪物_NOani_0", transform).GetComponent<Animator>();
        }

        protected MonsterController036(Transform transform) : base(transform)
        {
        }
    }
}
