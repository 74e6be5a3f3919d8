/*
 * Shows and switches visual effects on an interactive figure, chosen by ZTestProxy.EffectType.
 * InitSprite stores SpriteId and initialises from the first child before activating the object.
 * PlayEffect hides the previous effect, then finds or builds the holder for the chosen one and
 * caches it in a field, so later calls only reactivate it. _currentEffect records what is showing
 * so the next PlayEffect can hide it. Bubble and fire placement read per-figure data from the
 * HlSpriteInfo table keyed by the lowercased SpriteId. The fire-breathing effect also starts an
 * animation with a timed return to idle.
 */
using Animancer;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class ZTestSpriteWidget : HlInteractiveSpriteBaseWidget
    {
        /// <summary>
        /// Shared by two effects: whichever of LoadHuoYanEffect and LoadPenHuoEffect runs first
        /// finds and sets up this holder.
        /// </summary>
        private GameObject _huoYanEffectHolder;
        private GameObject _bingKuaiEffectHolder;
        private GameObject _fangPiEffectHolder;
        private GameObject _penHuoEffectHolder;
        private GameObject _jiaoDiZhaoHuoEffectHolder;
        private GameObject _paoPaoAllParent;
        /// <summary>
        /// Null until the first PlayEffect with a type that shows something.
        /// </summary>
        private GameObject _currentEffect;

        public async UniTask InitSprite(string id)
        {
            // SpriteId has to be set here before any PlayEffect, because placement choices and
            // table lookups read it.
            SpriteId = id;
            //获取本套的第一个精灵
            await NormalInitData(transform.GetChild(0));
            // The object is activated only if the widget was not disposed during the await.
            if (!IsDisposed)
            {
                this.gameObject.SetActive(true);
            }
        }

        public void PlayEffect(ZTestProxy.EffectType effectType)
        {
            //先隐藏上一次的效果，要不然会有残留
            if (_currentEffect != null)
            {
                _currentEffect.SetActive(false);
                // The fire-breathing effect turns on this fire holder too but records only its own
                // holder in _currentEffect, so the fire is switched off here explicitly or it
                // would stay lit.
                if (_huoYanEffectHolder != null)
                {
                    _huoYanEffectHolder.SetActive(false);
                }
            }

            switch (effectType)
            {
                case ZTestProxy.EffectType.火焰特效:
                    LoadHuoYanEffect();
                    break;
                case ZTestProxy.EffectType.冰块特效:
                    LoadBingKuaiEffect();
                    break;
                case ZTestProxy.EffectType.放屁特效:
                    LoadFangPiEffect();
                    break;
                case ZTestProxy.EffectType.喷火特效:
                    LoadPenHuoEffect();
                    break;
                case ZTestProxy.EffectType.泡沫特效:
                    // The bubble tree is built only once and is just reactivated on later calls.
                    if (_paoPaoAllParent == null)
                    {
                        LoadPaoPaoParent();
                    }

                    _paoPaoAllParent.SetActive(true);
                    _currentEffect = _paoPaoAllParent;
                    break;
                case ZTestProxy.EffectType.脚底着火特效:
                    LoadJiaoDiZhaoHuoEffect();
                    break;
                // 空 and unknown types only hide the previous effect, and _currentEffect keeps
                // pointing at that now-hidden holder.
                case ZTestProxy.EffectType.空:
                default:
                    break;
            }
        }

        //加载自己的肥皂泡父节点
        private void LoadPaoPaoParent()
        {
            Transform paoPaoParent;

            // This is an exact, case-sensitive match on "R01", while the table lookups below use
            // the lowercased id.
            if (SpriteId == "R01")
            {
                //蚯蚓要特殊处理
                paoPaoParent = GetTransform(transform, "Spine1");
            }
            else
            {
                // Tried in order ribcage, Head, head, and the first bone found wins.
                paoPaoParent = GetTransform(transform, "ribcage");
                if (paoPaoParent == null)
                {
                    paoPaoParent = GetTransform(transform, "Head");
                }

                if (paoPaoParent == null)
                {
                    paoPaoParent = GetTransform(transform, "head");
                }
            }

            // When no bone is found, an error is logged and the bubbles attach to the root, so the
            // effect still appears.
            if (paoPaoParent == null)
            {
                Log.Error($"{transform.name}没有肥皂泡挂载节点");
                paoPaoParent = transform;
            }

            // The bubble prefab name comes from the figure's table row, looked up by the
            // lowercased SpriteId.
            var washEffectType = Finder.Get<HlSpriteInfo>(SpriteId.ToLower()).WashEffectName;
            Log.Info("当前选择精灵：" + SpriteId + " 预制体类型：" + washEffectType, Color.green);
            var paoPaoParentPrefab =
                AppCore.Res.Load<GameObject>(
                    $"homelandspritehouse.seg/prefab/浴室/{washEffectType}.prefab");
            // Instantiated under the chosen bone so the bubbles follow it as the figure animates.
            _paoPaoAllParent = Object.Instantiate(paoPaoParentPrefab.Result, paoPaoParent);

            int childCount = _paoPaoAllParent.transform.childCount;
            // Each direct child of the instantiated prefab gets its own holder, so the prefab
            // decides how many bubble spots there are.
            for (int i = 0; i < childCount; i++)
            {
                LoadPaoPao(_paoPaoAllParent.transform.GetChild(i));
            }
        }

        //加载自己的肥皂泡
        private void LoadPaoPao(Transform parent)
        {
            var paoPaoHolderPrefab =
                AppCore.Res.Load<GameObject>("homelandspritehouse.seg/prefab/浴室/泡沫特效白_holder.prefab");
            GameObject paoPaoHolder = Object.Instantiate(paoPaoHolderPrefab.Result,
                parent);
            // Like the prefab lookup above, this one lowercases SpriteId before using it as the
            // table key.
            var positionKey = Finder.Get<HlSpriteInfo>(SpriteId.ToLower()).WashEffectPosName;
            XPI.Log.Info(positionKey);
            // positionKey is set before ShowHolders, so the holder is handed over with its key
            // already in place.
            paoPaoHolder.GetComponent<EffectHolder>().positionKey = positionKey;
            EffectManager.ShowHolders(paoPaoHolder.name, paoPaoHolder);
        }

        private void LoadHuoYanEffect()
        {
            // Found and passed to ShowHolders only on first use; later calls just reactivate it.
            if (_huoYanEffectHolder == null)
            {
                _huoYanEffectHolder = FindObject("InteractivePoint/精灵火焰特效_Holder", transform);
                EffectManager.ShowHolders(_huoYanEffectHolder.name, _huoYanEffectHolder);
            }

            _huoYanEffectHolder.SetActive(true);
            _currentEffect = _huoYanEffectHolder;
        }

        private void LoadBingKuaiEffect()
        {
            if (_bingKuaiEffectHolder == null)
            {
                _bingKuaiEffectHolder = FindObject("InteractivePoint/精灵冰块特效_Holder", transform);
                EffectManager.ShowHolders(_bingKuaiEffectHolder.name, _bingKuaiEffectHolder);
            }

            _bingKuaiEffectHolder.SetActive(true);
            _currentEffect = _bingKuaiEffectHolder;
        }

        private void LoadFangPiEffect()
        {
            if (_fangPiEffectHolder == null)
            {
                _fangPiEffectHolder = FindObject("InteractivePoint/精灵放屁特效_Holder", transform);
                EffectManager.ShowHolders(_fangPiEffectHolder.name, _fangPiEffectHolder);
            }

            _fangPiEffectHolder.SetActive(true);
            _currentEffect = _fangPiEffectHolder;
        }

        //因为要加载两次特效(1.副喷火粒子特效（喷出空气，无火） 2.着火的火焰)，所以这里是另一个方法写特效粒子
        private void LoadPenHuoEffect()
        {
            if (_penHuoEffectHolder == null)
            {
                _penHuoEffectHolder = FindObject("InteractivePoint/精灵喷火特效_Holder", transform);
                //挂载到口腔上,并调一下角度和位置
                _penHuoEffectHolder.transform.SetParent(MouthTransform);
                _penHuoEffectHolder.transform.LocalIdentity();

                // For example, lu03 sits 0.031 below the mouth and se02 sits 0.178 to the left,
                // while other ids keep the zero position reset above.
                switch (SpriteId)
                {
                    case "lu01":
                    case "lu02":
                    case "lu03":
                    case "lu04":
                    case "lu05":
                        _penHuoEffectHolder.transform.localPosition = new Vector3(0, -0.031f, 0);
                        break;
                    case "se01":
                    case "se02":
                    case "se03":
                    case "se04":
                        _penHuoEffectHolder.transform.localPosition = new Vector3(-0.178f, 0f, 0);
                        break;
                    default:
                        break;
                }

                EffectManager.ShowHolders(_penHuoEffectHolder.name, _penHuoEffectHolder);
            }


            // If LoadHuoYanEffect created this holder first, it is reused where it was found,
            // without reparenting or a positionKey; only a holder created here is moved to the
            // pelvis.
            if (_huoYanEffectHolder == null)
            {
                _huoYanEffectHolder = FindObject("InteractivePoint/精灵火焰特效_Holder", transform);
                // The pelvis is searched under the animancer's transform, with the figure root as
                // fallback.
                var pelvis = GetTransform(_animancer.transform, "pelvis");
                if (pelvis == null)
                {
                    pelvis = transform;
                }

                _huoYanEffectHolder.transform.SetParent(pelvis);
                _huoYanEffectHolder.transform.LocalIdentity();
                var positionKey = Finder.Get<HlSpriteInfo>(SpriteId.ToLower()).FireEffectPosName;
                XPI.Log.Info(positionKey);
                _huoYanEffectHolder.GetComponent<EffectHolder>().positionKey = positionKey;
                EffectManager.ShowHolders(_huoYanEffectHolder.name, _huoYanEffectHolder);
            }

            // The fire shows at once, while the breath holder turns on only when PlayGush invokes
            // the callback given to it.
            _huoYanEffectHolder.SetActive(true);

            //播放喷火动画，播放完后回到待机
            SGlobal.CurrentScene.Time.AddTimeout(_refObj, () =>
            {
                PlayIdle(0.25f);
            }, PlayGush(() => { _penHuoEffectHolder.SetActive(true); }), true);

            // Only the breath holder is recorded here, which is why PlayEffect hides the fire
            // holder separately.
            _currentEffect = _penHuoEffectHolder;
        }

        private void LoadJiaoDiZhaoHuoEffect()
        {
            if (_jiaoDiZhaoHuoEffectHolder == null)
            {
                _jiaoDiZhaoHuoEffectHolder = FindObject("InteractivePoint/精灵脚底着火特效_Holder", transform);
                EffectManager.ShowHolders(_jiaoDiZhaoHuoEffectHolder.name, _jiaoDiZhaoHuoEffectHolder);
            }

            _jiaoDiZhaoHuoEffectHolder.SetActive(true);
            _currentEffect = _jiaoDiZhaoHuoEffectHolder;
        }

        protected ZTestSpriteWidget(Transform transform) : base(transform)
        {
        }
    }
}
