/*
 * Animates a pot filling up as strokes are written. InitPot sets the liquid low by one increment
 * per stroke, shuffles one element type into place for each stroke, and hides the pot effects.
 * Each FlyMethod call claims the next stroke index and starts a coroutine. That coroutine flies a
 * copy of the stroke's element into the pot, plays splash and dissolve effects, raises the liquid
 * one increment, and turns on pot effects at set fractions; the last stroke also plays the
 * completion effects and calls finish. InitPot must run before FlyMethod, because it sets the
 * effect player, the type list and the effect transforms; CompleteGame tears down whatever is
 * still flying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using App.Main.Effects;
using Babybus.CodingTools;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MagicLiquidMgrWidget : BaseWidgetWithSObject
    {


        #region 组件

        public GameObject MagicObjsParent { get; private set; }
        public GameObject MagicPot { get; private set; }
        public GameObject Pot { get; private set; }
        public Animator Pot_Animator { get; private set; }
        public Transform LiquidHighTransform { get; private set; }
        public GameObject Liquid { get; private set; }
        public SkinnedMeshRenderer Liquid_MeshRenderer { get; private set; }
        public GameObject Liquid1 { get; private set; }
        public SkinnedMeshRenderer Liquid1_MeshRenderer { get; private set; }
        public GameObject FlyObjs { get; private set; }
        public GameObject ChangeObjParent { get; private set; }

        #endregion

        #region 数据

        private int _totalStrokeCount; //总笔画数
        private int _currentStrokeCount;

        private Vector3 _liquidHighVector3;
        /// <summary>
        /// Shader property ID looked up once and shared by both liquid renderers' property blocks.
        /// </summary>
        private readonly int _highID = Shader.PropertyToID("_high");
        /// <summary>
        /// Liquid height after the last stroke; Initialize sets it to 1.15 and the level only
        /// climbs toward it.
        /// </summary>
        private float _totalHigh; //液体最高处
        /// <summary>
        /// With _totalHigh 1.15 and 5 strokes, the start level is 1.15 - 5 * 0.03 = 1.00 and each
        /// stroke adds 0.03.
        /// </summary>
        private readonly float _oneStrokeHigh = 0.03f; //一笔液体上升的高度
        private Color _startColor;

        #endregion

        /// <summary>
        /// Every enum value once; SetChangeTypeList shuffles this list in place each time it builds
        /// a sequence.
        /// </summary>
        private List<MagicLiquidType> _magicLiquidTypes;
        /// <summary>
        /// One type per stroke, indexed by the zero-based stroke index in FlyToPot.
        /// </summary>
        private List<MagicLiquidType> _magicLiquidTypeList;
        /// <summary>
        /// Children of MagicObjsParent in hierarchy order; FlyToPot indexes this list by the enum's
        /// integer value, so child order must match the enum order.
        /// </summary>
        private List<GameObject> _magicLiquidTypeObjs;
        private MaterialPropertyBlock _matBlock;
        private MaterialPropertyBlock _mat1Block;
        /// <summary>
        /// IDs of the started fly coroutines, kept so CompleteGame can stop any that are still
        /// running.
        /// </summary>
        private List<ILRSCoroutine.CoroutineID> _flyCorList;

        private EffectPlayer _effectPlayer;

        private Transform _potLightEffect;
        private Transform _lightParticleEffect;
        private Transform _bubbleEffect;
        private Transform _completeEffect;


        protected MagicLiquidMgrWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MagicObjsParent = BaseView.FindObject("魔法元素", transform);
            MagicPot = BaseView.FindObject("魔法锅", transform);
            ChangeObjParent = BaseView.FindObject("魔法锅/道具节点", transform);
            Pot = BaseView.FindObject("魔法锅/汉字@药水锅_魔法药水_NOani_0", transform);
            Pot_Animator = Pot.GetComponent<Animator>();
            LiquidHighTransform =
                BaseView.FindObject("魔法锅/汉字@药水锅_魔法药水_NOani_0/液体表面", transform).transform;
            Liquid =
                BaseView.FindObject("魔法锅/汉字@药水锅_魔法药水_NOani_0/魔法药水", transform);
            Liquid_MeshRenderer = Liquid.GetComponent<SkinnedMeshRenderer>();
            Liquid1 = BaseView.FindObject("魔法锅/汉字@药水锅_魔法药水_NOani_0/魔法药水 (1)", transform);
            Liquid1_MeshRenderer = Liquid1.GetComponent<SkinnedMeshRenderer>();
            FlyObjs = BaseView.FindObject("FlyObjs", LiquidHighTransform);
        }


        protected override void Initialize()
        {
            base.Initialize();
            _matBlock = new MaterialPropertyBlock();
            _mat1Block = new MaterialPropertyBlock();
            _totalHigh = 1.15f;

            var type = Enum.GetValues(typeof(MagicLiquidType)) as MagicLiquidType[];

            // The null check means the full type list is only built on the first Initialize.
            if (type != null && _magicLiquidTypes == null)
            {
                _magicLiquidTypes = new List<MagicLiquidType>(type);
            }

            _magicLiquidTypeObjs = new List<GameObject>();
            for (int i = 0; i < MagicObjsParent.transform.childCount; i++)
            {
                _magicLiquidTypeObjs.Add(
                    MagicObjsParent.transform.GetChild(i).gameObject);
            }

            _flyCorList = new List<ILRSCoroutine.CoroutineID>();

            // The pot starts at zero scale, so it stays invisible until it is scaled up; InitPot
            // resets it to zero again.
            MagicPot.transform.localScale = Vector3.zero;
            _liquidHighVector3 = Vector3.zero;
        }

        #region 魔法锅的初始化动画

        /// <summary>
        /// Resets the stroke counter and type sequence, so the same widget can be reused for
        /// another character.
        /// </summary>
        public void InitPot(int total, EffectPlayer effectPlayer)
        {
            _effectPlayer = effectPlayer;
            _totalStrokeCount = total;
            _currentStrokeCount = 0;
            if (_magicLiquidTypeList == null)
            {
                _magicLiquidTypeList = new List<MagicLiquidType>();
            }

            _magicLiquidTypeList.Clear();

            // Starts the level total * 0.03 below the top, so after all strokes have been added it
            // reaches exactly _totalHigh.
            float high = _totalHigh - (_oneStrokeHigh * _totalStrokeCount);
            //高度调整
            SetLiquidMat(high);
            SetChangeTypeList();

            //初始化药水锅
            MagicPot.transform.localScale = Vector3.zero;
            // The results of Find are used without a null check, so these four children must exist
            // under Pot.
            _completeEffect = Pot.transform.Find("完成药水反馈特效");
            _potLightEffect = Pot.transform.Find("药水锅发光特效");
            _lightParticleEffect = Pot.transform.Find("药水发光粒子特效");
            _bubbleEffect = Pot.transform.Find("药水冒泡特效");

            _completeEffect.gameObject.SetActive(false);
            _potLightEffect.gameObject.SetActive(false);
            _bubbleEffect.gameObject.SetActive(false);
            _lightParticleEffect.gameObject.SetActive(false);
        }


        //设置魔法药水种类的顺序
        private void SetChangeTypeList()
        {
            // If there are 5 types and 7 strokes, index is 1 and rest is 2. That gives one
            // shuffled pass of all 5, then the first 2 of a fresh shuffle, for 7 entries.
            int index = _totalStrokeCount / _magicLiquidTypes.Count;
            int rest = _totalStrokeCount % _magicLiquidTypes.Count;
            for (int i = 0; i < index; i++)
            {
                ChineseCharacterUtility.OutOfOrder(_magicLiquidTypes);

                _magicLiquidTypeList.AddRange(_magicLiquidTypes);
            }

            // Within each full pass every type appears once, and the remainder takes distinct
            // types from one new shuffle.
            if (rest > 0)
            {
                ChineseCharacterUtility.OutOfOrder(_magicLiquidTypes);
                for (int i = 0; i < rest; i++)
                {
                    _magicLiquidTypeList.Add(_magicLiquidTypes[i]);
                }
            }
        }

        #endregion

        #region 魔法水的高度

        public void SetLiquidMat(float high)
        {
            // Stops tweens that target the liquid transforms before the height is written
            // directly.
            Liquid.transform.DOKill();
            // Reads the renderer's current block first, so other per-renderer properties already
            // set in it are kept when the block is written back.
            Liquid_MeshRenderer.GetPropertyBlock(_matBlock);
            _matBlock.SetFloat(_highID, high);
            Liquid_MeshRenderer.SetPropertyBlock(_matBlock);

            Liquid1.transform.DOKill();
            Liquid1_MeshRenderer.GetPropertyBlock(_mat1Block);
            _mat1Block.SetFloat(_highID, high);
            Liquid1_MeshRenderer.SetPropertyBlock(_mat1Block);

            // Keeps the surface transform's local y equal to the shader height, so FlyObjs and the
            // surface children follow the visible level.
            _liquidHighVector3.y = high;
            LiquidHighTransform.localPosition = _liquidHighVector3;
        }

        #endregion

        #region 改变魔法药水的高度

        /// <summary>
        /// 改变魔法药水高度
        /// </summary>
        /// <param name="curStroke"></param>
        public void ChangLiquid(int curStroke)
        {
            // The tween starts from the height currently stored in the block, not from a computed
            // value, so it continues from wherever the level is.
            Liquid_MeshRenderer.GetPropertyBlock(_matBlock);
            float startH = _matBlock.GetFloat(_highID);
            // For 5 strokes, curStroke 0 gives 1.15 - 4 * 0.03 = 1.03 and curStroke 4 gives 1.15.
            float end = _totalHigh - ((_totalStrokeCount - 1 - curStroke) * _oneStrokeHigh);
            // Each tween step goes through SetLiquidMat, so both renderers and the surface
            // transform move together over 0.3 s. SetLink ties the tween's lifetime to Liquid.
            DOTween.To(() => startH, (x) =>
                {
                    SetLiquidMat(x);
                }, end, 0.3f)
                .SetLink(Liquid);
        }

        #endregion

        #region 魔法元素飞入到道具飞入的位置

        public void FlyMethod(Vector3 pos, Action cb, Action finish)
        {
            // The index is captured before the increment, so each call gets its own stroke even
            // when earlier flights are still running.
            var tepIndex = _currentStrokeCount;
            _currentStrokeCount += 1;
            // Calls beyond the stroke total are logged and ignored, so _magicLiquidTypeList is
            // never indexed past its end.
            if (_currentStrokeCount > _totalStrokeCount)
            {
                XPI.Log.Error("笔画超出！！！");
                return;
            }

            // The coroutine runs on RefSObject and its ID is stored for CompleteGame.
            _flyCorList.Add(ChineseCharacterUtility.StartCor(RefSObject,
                FlyToPot(tepIndex, pos, cb, finish)));
        }

        public IEnumerator FlyToPot(int strokeIndex, Vector3 pos, Action cb, Action finish)
        {
            var type = _magicLiquidTypeList[strokeIndex];
            var parent = _magicLiquidTypeObjs[(int)type];
            // The copy is parented under FlyObjs, which sits under the surface transform, so its
            // destination rises with the liquid.
            var curFlyTF = UnityEngine.Object.Instantiate(parent, FlyObjs.transform).transform;
            // The copy is on layer 13 while it appears and flies, and is switched back to 0
            // shortly before the splash.
            ChineseCharacterUtility.ChangeLayer(curFlyTF, 13);
            curFlyTF.position = pos;
            Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie018.ogg", false);
            Vector3 flyEndPos = FlyObjs.transform.position; //飞行目标
            curFlyTF.localScale = Vector3.zero;
            curFlyTF.DOScale(1, 0.25f).SetLink(curFlyTF.gameObject).SetEase(Ease.OutBounce);
            // Waits slightly longer than the 0.25 s pop-in scale before the flight starts.
            yield return Coro.Wait(0.27f);
            //飞往目标
            var curFlyChild = curFlyTF.GetChild(1).gameObject;
            EffectManager.PlayHolders(curFlyChild.name, curFlyChild);
            CurveMover.Move(curFlyTF.gameObject, flyEndPos, 0.6f, null, 0.7f);
            Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie019.ogg", false);
            yield return Coro.Wait(0.45f);
            ChineseCharacterUtility.ChangeLayer(curFlyTF, 0);
            yield return Coro.Wait(0.1f);
            // Hiding before playing makes the splash restart even if a previous splash is still
            // showing.
            _effectPlayer.Hide("通用水花效果01"); //防止水花显示不出来
            _effectPlayer.Play("通用水花效果01");

            yield return Coro.Wait(0.03f);
            PlayDissolveEffect(type); //溶解效果
            yield return Coro.Wait(0.02f);
            //溶解到漂浮物完成
            curFlyTF.gameObject.SetActive(false);
            // cb runs before the level starts rising, and runs for every stroke.
            cb?.Invoke();
            ChangLiquid(strokeIndex); //改变液面
            yield return Coro.Wait(0.3f);
            //开始出特效

            int index = strokeIndex + 1; //当前笔画数

            PlayPotEffect(index);

            // Only the final stroke turns on all three pot effects plus the completion effect,
            // regardless of what PlayPotEffect already turned on.
            if (index == _totalStrokeCount)
            {
                _potLightEffect.gameObject.SetActive(true);
                _bubbleEffect.gameObject.SetActive(true);
                _lightParticleEffect.gameObject.SetActive(true);
                PlayParticle(_potLightEffect);
                PlayParticle(_bubbleEffect);
                PlayParticle(_lightParticleEffect);
                _completeEffect.gameObject.SetActive(true);
                //开始
                Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie024.ogg", false);
                Pot_Animator.Play("药水锅_魔法药水_抖动", 0, 0);
                // Moves this surface child up by 0.097 and shifts its first child down by the same
                // local amount.
                LiquidHighTransform.Find("汉字马-木桶-液面").localPosition = new Vector3(0f, 0.097f, 0f);
                //修改液体的高度

                LiquidHighTransform.Find("汉字马-木桶-液面").GetChild(0).localPosition -= new Vector3(0f, 0.097f, 0f);


                // finish is only invoked on the last stroke.
                finish?.Invoke();
            }
        }

        #endregion

        #region 播放药水锅壶的特效

        private void PlayPotEffect(int strokeCount)
        {
            // For 1 stroke nothing happens here, because FlyToPot's last-stroke branch handles
            // everything.
            switch (_totalStrokeCount)
            {
                case 1:

                    break;
                case 2:
                    if (strokeCount == 1)
                    {
                        _potLightEffect.gameObject.SetActive(true);
                        _bubbleEffect.gameObject.SetActive(true);
                        PlayParticle(_potLightEffect);
                        PlayParticle(_bubbleEffect);
                    }

                    break;
                default:
                    // For 6 strokes, stroke 4 (round of 4.0) gets light and bubbles, and stroke 2
                    // (round of 2.0) gets light only. For 4 strokes the thresholds are 3 and 1.
                    // The 2/3 check comes first, so it wins if both round to the same count.
                    if (strokeCount == (int)Mathf.Round(_totalStrokeCount / 3f * 2))
                    {
                        _potLightEffect.gameObject.SetActive(true);
                        _bubbleEffect.gameObject.SetActive(true);
                        PlayParticle(_potLightEffect);
                        PlayParticle(_bubbleEffect);
                    }
                    else if (strokeCount == (int)Mathf.Round(_totalStrokeCount / 3f))
                    {
                        _potLightEffect.gameObject.SetActive(true);
                        PlayParticle(_potLightEffect);
                    }

                    break;
            }
        }

        private void PlayParticle(Transform effect)
        {
            // GetComponentsInChildren skips inactive objects by default, which is why callers
            // activate the effect before calling this.
            var partices = effect.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in partices)
            {
                p.Play();
            }
        }

        #endregion

        #region 魔法液体变化的特效

        private void PlayDissolveEffect(MagicLiquidType type)
        {
            // Stays empty for any type not listed, in which case no effect is played, though the
            // hide timer below still runs.
            string effectName = "";
            switch (type)
            {
                case MagicLiquidType.羽毛:
                    effectName = "羽毛溶解特效";
                    Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie020.ogg", false);
                    break;
                case MagicLiquidType.彩虹露珠:
                    effectName = "彩虹露珠溶解特效";
                    Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie022.ogg", false);

                    break;
                case MagicLiquidType.星星:
                    effectName = "星星溶解特效";
                    Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie023.ogg", false);

                    break;
                case MagicLiquidType.花瓣:
                    effectName = "花朵溶解特效";
                    Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie020.ogg", false);

                    break;
                case MagicLiquidType.火花:
                    effectName = "火花溶解特效";
                    Audio.Sound.Play("writestep_magicliquid.seg/audio/sound/sfxcgxie021.ogg", false);

                    break;
            }

            if (!string.IsNullOrEmpty(effectName))
            {
                _effectPlayer.Hide(effectName);
                _effectPlayer.Play(effectName);
            }

            // A no-op tween used as a 2 s timer, linked to this widget's object, that hides the
            // dissolve effect afterward.
            DOTween.To(() => 0, (x) => { }, 1, 2f).SetLink(gameObject).OnComplete(() =>
            {
                HideDissolveEffect(type);
            });
        }

        /// <summary>
        /// Uses the same name mapping as PlayDissolveEffect, so the two switches must be kept in
        /// step.
        /// </summary>
        private void HideDissolveEffect(MagicLiquidType type)
        {
            string effectName;
            switch (type)
            {
                case MagicLiquidType.羽毛:
                    effectName = "羽毛溶解特效";
                    break;
                case MagicLiquidType.彩虹露珠:
                    effectName = "彩虹露珠溶解特效";

                    break;
                case MagicLiquidType.星星:
                    effectName = "星星溶解特效";

                    break;
                case MagicLiquidType.花瓣:
                    effectName = "花朵溶解特效";

                    break;
                case MagicLiquidType.火花:
                    effectName = "火花溶解特效";

                    break;
                // Unlisted types have no effect to hide.
                default:
                    return;
            }

            _effectPlayer.Hide(effectName);
        }

        #endregion

        /// <summary>
        /// Hides every type's dissolve effect, destroys spawned copies, and stops fly coroutines.
        /// </summary>
        public void CompleteGame()
        {
            if (_magicLiquidTypeList != null)
            {
                foreach (var type in _magicLiquidTypeList)
                {
                    HideDissolveEffect(type);
                }
            }

            if (FlyObjs != null && FlyObjs.transform.childCount > 0)
            {
                // Iterates from the end so the child indexes of the remaining items stay valid
                // during the loop.
                for (int i = FlyObjs.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject.Destroy(FlyObjs.transform.GetChild(i).gameObject);
                }
            }

            if (_flyCorList != null && _flyCorList.Count > 0)
            {
                for (int i = _flyCorList.Count - 1; i >= 0; i--)
                {
                    ChineseCharacterUtility.RemoveCor(_flyCorList[i]);
                }

                _flyCorList.Clear();
            }
        }
    }
}
