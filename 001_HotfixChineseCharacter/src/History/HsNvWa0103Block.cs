/*
 * Runs a round game in which right answers alternate between a water step and a soil step on a
 * basin. Each right answer hides the chosen item and starts a scripted coroutine: one branch tilts
 * its ShuiTong and pours into the basin, the other flies its ShaDui into the basin along a
 * three-point path. Either branch then raises the basin's water or soil mesh, and after 1.5 s the
 * water tint darkens. The shared _isWater flag picks the branch and flips as each answer starts,
 * and InitItems copies it to every item so they show the matching object.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsNvWa0103Block:HsGameBaseBlock
    {
        
        public const string NAME = "HsNvWa0103Block";
        
        //水渲染的材质
        private MeshRenderer _waterMeshRender;
        
        private GameObject _effectPre;

        /// <summary>
        /// Tint pushed to the water renderer; green and blue fall by _deltaColor per right answer
        /// while red and alpha stay at 1.
        /// </summary>
        private Color _currentColor = new Color(1, 1, 1, 1);

        private float _endColorValue = 0.5f;

        private float _endWaterY = 0.208f;

        private float _endSoilY = 0.223f;

        private float _deltaColor;

        private float _deltaWater;

        private float _deltaSoil;

        private Transform _water;

        private Transform _soil;

        private Transform _waterPoint;

        private Transform _shaPoint;

        private Transform _soilEffect;

        private MaterialPropertyBlock _materialBlock;

        private bool _isWater = true;

        /// <summary>
        /// Reused buffer for the soil flight: the start, a point 1.25 high straight above the end,
        /// and a point 0.2 above the end; GetPath overwrites it each soil round.
        /// </summary>
        private Vector3[] _path = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _water = FindObjectInGame<Transform>("盆/新汉字-盆水");
            _waterMeshRender = _water.GetComponent<MeshRenderer>();
            _soil = FindObjectInGame<Transform>("盆/新汉字-土堆");
            _waterPoint = FindObjectInGame<Transform>("新汉字-水桶 (结束位置)");
            _shaPoint = FindObjectInGame<Transform>("新汉字-土堆 (结束位置)");
            _soilEffect = FindObjectInGame<Transform>("盆/泥土粉末特效");
        }
            
        /// <summary>
        /// Sets _effectPre before base.Load is awaited, because AddItemWidget instantiates it.
        /// Eff_02 is switched off on the loaded prefab itself, so each copy starts with that child
        /// inactive. The method returns early if the block was destroyed while loading.
        /// </summary>
        protected override async UniTask Load()
        {
            var effectPreTask = AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/倒水特效/倒水特效.prefab",Token);
            await effectPreTask;
            if (Destroyed) return;
            if (effectPreTask.Result != null)
            {
                _effectPre = effectPreTask.Result.Result;
                _effectPre.transform.Find("Eff_02").gameObject.SetActive(false);
            }
            await base.Load();
        }

        /// <summary>
        /// The item at index i is paired with the i-th child of each of the two group objects, and
        /// gets its own copy of the pour effect parented under its pour-effect child.
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsNvWa0103ItemWidget>(tran);
            Transform shuiTong = FindObjectInGame<Transform>("水桶").GetChild(index);
            Transform shaDui = FindObjectInGame<Transform>("土堆").GetChild(index);
            GameObject effect = shuiTong.Find("倒水特效").gameObject;
            Transform waterPlane = shuiTong.Find("新汉字-水桶水001");
            ((HsNvWa0103ItemWidget)Items[index]).SetItem(shuiTong, shaDui, effect, waterPlane);
            GameObject.Instantiate(_effectPre, effect.transform);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _materialBlock = new MaterialPropertyBlock();
            // The tint change is spread over all rounds, but each rise is spread over half of
            // them, since answers alternate. With RoundCount 4: _deltaColor = 0.5/4 = 0.125, so
            // green and blue end at 0.5; _deltaWater = (0.208-0.09)/2 = 0.059; _deltaSoil =
            // (0.223-0.045)/2 = 0.089.
            _deltaColor = (1f - _endColorValue) / RoundCount;
            _deltaWater = (_endWaterY - 0.09f) / (this.RoundCount * 0.5f);
            _deltaSoil = (_endSoilY - 0.045f) / (this.RoundCount * 0.5f);
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // Every item gets the current mode, so all choices in a round show the same kind of
            // object.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsNvWa0103ItemWidget)Items[i]).isWater = _isWater;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsNvWa0103ItemWidget item = (HsNvWa0103ItemWidget)itemBase;
            item.SpecialHide();
            AddCoroutine(Opera(item));
            // The tint step subtracts from the stored color, so each right answer darkens it
            // further; the 1.5 s delay lands it partway through the pour or soil animation.
            AddTimeOut(() =>
            {
                 _currentColor -= new Color(0f, _deltaColor, _deltaColor, 0f);
                _materialBlock.SetColor("_Color", _currentColor);
                this._waterMeshRender.SetPropertyBlock(_materialBlock);
                return;
            },1.5f);
        }

        private void GetPath(Vector3 startPos, Vector3 endPos)
        {
            _path[0] = startPos;
            _path[1] = new Vector3(endPos.x, 1.25f, endPos.z);
            _path[2] = endPos + new Vector3(0f, 0.2f, 0f);
        }

        private IEnumerator Opera(HsNvWa0103ItemWidget item)
        {
            if (_isWater)
            {
                // Flipped first, before base.OnAnswerRight runs at the end, so items set up
                // afterwards receive the other mode.
                _isWater = false;
                item.ShuiTong.DOMove(_waterPoint.position,0.5f).SetLink(item.ShuiTong.gameObject);
                yield return  Coro.Wait(0.5f);
                item.DownWaterPlane();
                // The 0.9 s delay starts the rise about 1.4 s after the answer, while the 1 s tilt
                // is still pouring.
                _water.DOMove(_water.position+ new Vector3(0f, _deltaWater, 0f), 0.3f).SetDelay(0.9f).SetLink(_water.gameObject);
                item.ShuiTong.DOLocalRotate(new Vector3(70f, 180f, -70f), 1f).SetLink(item.ShuiTong.gameObject);
                yield return  Coro.Wait(0.3f);
                Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0103001.ogg",Token);
                item.Effect.SetActive(true);
                yield return Coro.Wait(0.7f);
                // The effect is on from about 0.8 s to 2.4 s; the tilt is undone in the last 0.3 s
                // before it switches off.
                item.ShuiTong.DOLocalRotate(new Vector3(0f, 180f, 0f),0.3f).SetDelay(0.6f).SetLink(item.ShuiTong.gameObject);
                yield return Coro.Wait(0.9f);
                item.Effect.SetActive(false);
                item.ShuiTong.DOMove(item.ShuiTong.position + new Vector3(4f,0f,0f), 0.5f).SetLink(item.ShuiTong.gameObject);
                yield return Coro.Wait(0.5f);
                item.ShuiTong.gameObject.SetActive(false);
                // The base handler runs only after ShuiTong has slid 4 units along x and been
                // hidden.
                base.OnAnswerRight(item);
            }
            else
            {
                _isWater = true;
                GetPath(item.ShaDui.position, _shaPoint.position);
                Audio.Sound.PlayAsync("hscharacternvwa.seg/audio/sound/nwhd0103002.ogg",Token);
                // Shrinks to zero in the last 0.1 s of the 1 s path, so it vanishes as it reaches
                // the basin.
                item.ShaDui.DOScale(0f,0.1f).SetDelay(0.9f).SetLink(item.ShaDui.gameObject);
                item.ShaDui.DOPath(_path, 1f, PathType.Linear,PathMode.Full3D).SetLink(item.ShaDui.gameObject);
                yield return Coro.Wait(1f);
                App.Main.EffectManager.PlayHolders(_soilEffect.name, _soilEffect.gameObject);
                item.ShaDui.gameObject.SetActive(false);
                _soil.DOMove(_soil.position + new Vector3(0f, _deltaSoil, 0f),0.3f).SetLink(_soil.gameObject);
                base.OnAnswerRight(item);
            }
        }
    }
}
