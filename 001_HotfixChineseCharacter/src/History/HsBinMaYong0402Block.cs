/*
 * Runs a level in which right answers take turns pouring a bucket of water into a basin and
 * throwing a heap of soil into it. Each item slot has one bucket and one heap. Load fetches a
 * pour-effect prefab, AddItemWidget clones it into each bucket and hands the props to the item
 * widget, and FindGameObject caches the basin, the end points and the camera. The shared _isWater
 * flag is pushed to every item by InitItems and flips on each right answer, so the items switch
 * between bucket and heap. Each right answer also darkens the basin water tint, and the base
 * OnAnswerRight waits until the animations finish.
 */
using App.Main;

using Cysharp.Threading.Tasks;

using DG.Tweening;

using DG.Tweening.Plugins.Options;

using UnityEngine;

using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 兵马俑倒水浇土
    /// </summary>
    public class HsBinMaYong0402Block : HsGameBaseBlock
    {
        /// <summary>
        /// 预制体
        /// </summary>
        private GameObject _effectPre;

        /// <summary>
        /// 颜色插值
        /// </summary>
        private float _deltaColor;

        /// <summary>
        /// 水Y插值
        /// </summary>
        private float _deltaWater;

        /// <summary>
        /// 土Y插值
        /// </summary>
        private float _deltaSoil;

        /// <summary>
        /// 材质属性块
        /// </summary>
        private MaterialPropertyBlock _materialBlock;

        /// <summary>
        /// 块名称
        /// </summary>
        public const string NAME = "HsBinMaYong0402Block";

        /// <summary>
        /// 当前颜色
        /// </summary>
        private Color _currentColor = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// 盆渲染
        /// </summary>
        private MeshRenderer _waterMeshRender;

        /// <summary>
        /// 水Transform
        /// </summary>
        private Transform _water;

        /// <summary>
        /// 土Transform
        /// </summary>
        private Transform _soil;

        /// <summary>
        /// 水位置
        /// </summary>
        private Transform _waterPoint;

        /// <summary>
        /// 土位置
        /// </summary>
        private Transform _shaPoint;

        /// <summary>
        /// 土特效
        /// </summary>
        private Transform _soilEffect;

        /// <summary>
        /// 场景相机
        /// </summary>
        private Camera _sceneCamera;

        /// <summary>
        /// 相机终止点
        /// </summary>
        private Transform _cameraEndPoint;

        /// <summary>
        /// 终止颜色
        /// </summary>
        private float _endColorValue = 0.5f;

        /// <summary>
        /// 终止水Y值
        /// </summary>
        private float _endWaterY = 0.208f;

        /// <summary>
        /// 终止土Y值
        /// </summary>
        private float _endSoilY = 0.223f;

        /// <summary>
        /// 浇水
        /// </summary>
        private bool _isWater = true;

        /// <summary>
        /// 路径
        /// </summary>
        private Vector3[] _path = new Vector3[3];

        /// <summary>
        /// 初始化块数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// 加载块内容（预加载页面的资源，非UniTask中执行会导致页面切换动画卡顿）
        /// </summary>
        protected async override UniTask Load()
        {
            IRes<GameObject> iRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/倒水特效/倒水特效.prefab", Token);
            // The block may be destroyed while the load is awaited, and returning here keeps the
            // result from being stored on a dead block.
            if (Destroyed) return;
            if (null != iRes && null != iRes.Result)
            {
                // If loading fails, _effectPre stays null and AddItemWidget skips SetItem, so that
                // widget's bucket, water, heap and effect are never set.
                _effectPre = iRes.Result;
            }
            // Cancellation of the base load is swallowed rather than thrown.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBinMaYong0402ItemWidget>(tran);
            if (null != _effectPre)
            {
                // Bucket and heap are paired by child index: the index-th child of the bucket
                // group and the index-th child of the heap group belong to the same item.
                Transform shuiTong = FindObjectInGame<Transform>("GameObject/水桶").GetChild(index);
                GameObject effect = GameObject.Instantiate(_effectPre, shuiTong.Find("倒水特效"));

                GameObject shuiEffect = effect.transform.Find("Eff_02").gameObject;
                shuiEffect.SetActive(true);
                // The holder is hidden rather than the clone, so the widget's Effect, which is
                // this holder, shows and hides the pour during a right answer.
                effect.transform.parent.gameObject.SetActive(false);

                ((HsBinMaYong0402ItemWidget)Items[index]).SetItem(shuiTong, shuiTong.Find("新汉字-水桶水001"), FindObjectInGame<Transform>("GameObject/土堆").GetChild(index), effect.transform.parent.gameObject);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Worked values: the colour step is (1 − 0.5) / 12 ≈ 0.0417, the water step is (0.208
            // − 0.09) / 6 ≈ 0.0197 and the soil step is (0.223 − 0.045) / 6 ≈ 0.0297. Twelve
            // colour steps take green and blue from 1 to 0.5, six water steps add 0.118 in Y and
            // six soil steps add 0.178.
            _deltaColor = (1f - _endColorValue) / 12f;
            _deltaWater = (_endWaterY - 0.09f) / 6f;
            _deltaSoil = (_endSoilY - 0.045f) / 6f;
            _materialBlock = new MaterialPropertyBlock();
        }

        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            // Copies the current mode into every item before the base initialisation, so each
            // item's ShowItem reveals the bucket or the heap for the next action.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsBinMaYong0402ItemWidget)Items[i]).isWater = _isWater;
            }
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            _currentRoundCount++;

            var item = itemBase as HsBinMaYong0402ItemWidget;
            if (_isWater)
            {
                // The flag flips at once, before any tween runs, so the next round's items are
                // already set to the other action.
                _isWater = false;
                item.ShuiTong.DOMove(_waterPoint.position, 0.5f).SetLink(item.ShuiTong.gameObject).OnComplete(() =>
                {
                    item.Effect.SetActive(true);

                    // The basin level rises one step 0.9 s after the pour starts, partway through
                    // the tilt.
                    _water.DOMove(_water.position + new Vector3(0, _deltaWater, 0), 0.3f).SetDelay(0.9f).SetLink(_water.gameObject);
                    Audio.Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0402001.ogg", Token);
                    // The bucket's own water drops by 0.168 while it pours, and the same amount is
                    // added back once the bucket has left, so it looks full the next time it is
                    // shown.
                    item.Water.DOLocalMoveY(-0.168f, 1.6f).SetRelative().SetLink(item.Water.gameObject);
                    // The bucket tilts, holds for 0.6 s, returns to the (0, 180, 0) rotation that
                    // ShowItem also uses, and then slides 2.5 units along X out of view.
                    item.ShuiTong.DOLocalRotate(new Vector3(70f, 180f, -70f), 1f).SetLink(item.ShuiTong.gameObject).OnComplete(() =>
                    {
                        item.ShuiTong.DOLocalRotate(new Vector3(0f, 180f, 0f), 0.3f).SetDelay(0.6f).SetLink(item.ShuiTong.gameObject).OnComplete(() =>
                        {
                            item.Effect.SetActive(false);
                            item.ShuiTong.DOMove(item.ShuiTong.position + new Vector3(2.5f, 0, 0), 0.5f).SetLink(item.ShuiTong.gameObject).OnComplete(() =>
                            {
                                item.Water.localPosition += Vector3.up * 0.168f;
                                item.ShuiTong.gameObject.SetActive(false);

                                // On the last round the camera first moves to its end point, and
                                // only then does the base handler run.
                                if (_currentRoundCount == RoundCount)
                                {
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    });
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            });
                        });
                    });
                });
            }
            else
            {
                _isWater = true;
                // The heap's path starts at its own position, rises to an apex at world Y 1.25
                // above the basin target, and ends 0.2 above the target.
                GetPath(item.ShaDui.position, _shaPoint.position);
                Audio.Sound.PlayAsync("hscharacterbinmayong.seg/audio/sound/bmy0402002.ogg", Token);
                // Hiding the effect now and playing it when the path ends restarts the dust effect
                // on every soil round.
                EffectManager.HideHolders(_soilEffect.name, _soilEffect.gameObject);
                // The heap shrinks to nothing during the last 0.1 s of its flight, which is a 0.9
                // s delay on a 1 s path.
                item.ShaDui.DOScale(0f, 0.1f).SetDelay(0.9f).SetLink(item.ShaDui.gameObject);
                item.ShaDui.DOPath(_path, 1f).SetLink(item.ShaDui.gameObject).OnComplete(() =>
                {
                    EffectManager.PlayHolders(_soilEffect.name, _soilEffect.gameObject);
                    item.ShaDui.gameObject.SetActive(false);

                    _soil.DOMove(_soil.position + new Vector3(0, _deltaSoil, 0), 0.3f).SetLink(_soil.gameObject);
                    if (_currentRoundCount == RoundCount)
                    {
                        // The extra 0.3 s delay lets the basin soil finish rising before the
                        // camera moves.
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.3f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }
            // This runs synchronously in both branches, before any animation ends. Green and blue
            // drop by one step while red and alpha stay the same; for example, after the first
            // answer the tint is (1, 0.958, 0.958, 1).
            _currentColor -= new Color(0f, _deltaColor, _deltaColor, 0f);
            // A property block overrides the colour on this renderer only and leaves the shared
            // material unchanged.
            _materialBlock.SetColor("_Color", _currentColor);
            _waterMeshRender.SetPropertyBlock(_materialBlock);
        }

        /// <summary>
        /// Fills the shared _path array in place, so the same three-point array is reused on every
        /// soil round.
        /// </summary>
        private void GetPath(Vector3 startPos, Vector3 endPos)
        {
            _path[0] = startPos;
            _path[1] = new Vector3(endPos.x, 1.25f, endPos.z);
            _path[2] = endPos + new Vector3(0f, 0.2f, 0f);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // The renderer and the rising transform come from the same basin-water object.
            _waterMeshRender = FindObjectInGame<MeshRenderer>("GameObject/盆/新汉字-盆水");
            _water = FindObjectInGame<Transform>("GameObject/盆/新汉字-盆水");
            _soil = FindObjectInGame<Transform>("GameObject/盆/新汉字-土堆");
            _waterPoint = FindObjectInGame<Transform>("GameObject/新汉字-水桶 (结束位置)");
            _shaPoint = FindObjectInGame<Transform>("GameObject/新汉字-土堆 (结束位置)");
            _soilEffect = FindObjectInGame<Transform>("GameObject/盆/泥土粉末特效");
            _sceneCamera = FindObjectInGame<Camera>("GameObject/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("GameObject/CameraEndPoint");
        }
    }
}
