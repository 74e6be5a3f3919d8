/*
 * Alternates each round between pouring a water bucket and dropping a soil pile into a basin;
 * `_isWater` flips on every right answer and is copied to each item before items are initialised.
 * `Load` fetches a pouring-effect prefab before the base load. `AddItemWidget` then places one
 * copy under each bucket and hands the item its bucket, bucket water, soil pile and effect holder.
 * Each answer raises the basin's water or soil by a fixed step and lowers the green and blue of
 * the water tint. On the final round the camera moves to its end point before `base.OnAnswerRight`
 * runs.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0302Block : HsGameBaseBlock
    {
        private Color _currentColor = new Color(1f,1f,1f,1f);
        /// <summary>
        /// The water tint's green and blue fall from 1 toward this value.
        /// </summary>
        private float _endColorValue = 0.5f;
        private GameObject _effectPre;
        private MeshRenderer _waterMeshRender;
        private float _deltaColor;
        private Transform _water;
        private float _deltaWater;
        private Transform _soil;
        private float _deltaSoil;
        private Transform _waterPoint;
        private Transform _shaPoint;
        private float _endWaterY = 0.208f;
        private float _endSoilY = 0.223f;
        private Transform _soilEffect;
        private MaterialPropertyBlock _materialBlock;
        private Transform _sceneCamera;
        private Transform _cameraEndPoint;

        private bool _isWater = true;
        /// <summary>
        /// Three-point path reused by every soil round and overwritten by `GetPath` each time.
        /// </summary>
        private Vector3[] _path = new Vector3[3];
        public const string NAME = "HsXiuChangCheng0302Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            {
                var task = AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/倒水特效/倒水特效.prefab",Token);
                var res = await task;
                // If the block was destroyed while awaiting, loading stops and the base load is
                // skipped.
                if (Destroyed)
                    return;
                if(res!=null && res.Result!=null)
                    _effectPre = res.Result;
            }
            // Cancellation of the base load is swallowed rather than thrown out of `Load`.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsXiuChangCheng0302ItemWidget>(tran);
            if(_effectPre!=null)
            {
                // Bucket and soil pile are picked by the item's index among the children of their
                // parent objects.
                var bucket = this.FindObjectInGame<Transform>("水桶").GetChild(index);
                var effect =UnityEngine.Object.Instantiate(_effectPre, bucket.Find("倒水特效"));
                 // The effect's parent (the bucket's pour-effect node) is what the item toggles as
                 // `Effect`, so the whole holder is shown during a pour.
                 effect.transform.Find("Eff_02").gameObject.SetActive(false);
                 ((HsXiuChangCheng0302ItemWidget) Items[index]).SetItem(bucket,bucket.Find("新汉字-水桶水001"),
                 this.FindObjectInGame<Transform>("土堆").GetChild(index),effect.transform.parent.gameObject);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Twelve colour steps: 0.5 / 12 ≈ 0.0417, so after twelve answers green and blue reach
            // 0.5.
            _deltaColor = (1 - _endColorValue) / 12f;
            // Six water steps: (0.208 − 0.09) / 6 ≈ 0.0197 rise per water round.
            _deltaWater = (_endWaterY - 0.09f) / 6f;
            // Six soil steps: (0.223 − 0.045) / 6 ≈ 0.0297 rise per soil round.
            _deltaSoil = (_endSoilY - 0.045f) / 6f;
            _materialBlock = new MaterialPropertyBlock();
        }

        /// <summary>
        /// Builds a linear arc: start, then directly above the end at height 1.25, then 0.2 above
        /// the end.
        /// </summary>
        private void GetPath(Vector3 startPos, Vector3 endPos)
        {
             _path[0] = startPos;
            _path[1] = new Vector3(endPos.x, 1.25f, endPos.z);
            _path[2] = endPos + new Vector3(0, 0.2f, 0);
        }
        
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _waterMeshRender = this.FindObjectInGame<MeshRenderer>("盆/新汉字-盆水");
            _water = this.FindObjectInGame<Transform>("盆/新汉字-盆水");
            _soil = this.FindObjectInGame<Transform>("盆/新汉字-土堆");
            _waterPoint = this.FindObjectInGame<Transform>("新汉字-水桶 (结束位置)");
            _shaPoint = this.FindObjectInGame<Transform>("新汉字-土堆 (结束位置)");
            _soilEffect = this.FindObjectInGame<Transform>("盆/泥土粉末特效");
            _sceneCamera = this.FindObjectInGame<Transform>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
        }

        protected override void InitItems(List<string> words)
        {
            // Every item gets the current mode before the base sets the items up, so all items
            // show buckets or all show soil in a round.
            for (var i = 0; i < Items.Length; i++)
            {
                ((HsXiuChangCheng0302ItemWidget) Items[i]).isWater = _isWater;
            }
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsXiuChangCheng0302ItemWidget) itemBase;
            // The count is raised before the animations, so the final-round checks inside the
            // callbacks already see this round counted.
            _currentRoundCount++;
            if (_isWater)
            {
                // The mode flips at once, so the next round shows soil even while this pour is
                // still animating.
                _isWater = false;
                // Pour sequence: the bucket moves to the pour point, then the effect shows, the
                // basin water rises after 0.9 s, the bucket's own water drops 0.168 and the bucket
                // tilts. After that the bucket rights itself, slides 2.5 along X and is hidden.
                item.ShuiTong.DOMove(_waterPoint.position,0.5f).SetLink(item.ShuiTong.gameObject).OnComplete(() =>
                {
                    item.Effect.SetActive(true);
                    _water.DOMove(_water.position + new Vector3(0,_deltaWater,0),0.3f)
                        .SetDelay(0.9f)
                        .SetLink(_water.gameObject);
                    Audio.Sound.PlayAsync(
                        "hscharacterxiuchangcheng.seg/audio/sound/xcc0302001.ogg",Token);
                    item.Water.DOLocalMoveY(-0.168f,1.6f).SetRelative().SetLink(item.Water.gameObject);
                    item.ShuiTong.DOLocalRotate(new Vector3(70, 180, -70), 1f)
                        .SetLink(item.ShuiTong.gameObject)
                        .OnComplete(() =>
                        {
                            item.Effect.SetActive(false);
                            item.ShuiTong.DOLocalRotate(new Vector3(0, 180, 0), 0.3f)
                                .SetDelay(0.6f)
                                .SetLink(item.ShuiTong.gameObject)
                                .OnComplete(() =>
                                {
                                    item.ShuiTong.DOMove(item.ShuiTong.position + new Vector3(2.5f,0,0), 0.5f).SetLink(item.ShuiTong.gameObject)
                                        .OnComplete(() =>
                                        {
                                            // Undoes the −0.168 drop so the bucket looks full
                                            // again when it is next shown.
                                            item.Water.localPosition += Vector3.up * 0.168f;
                                            item.ShuiTong.gameObject.SetActive(false);
                                            if (_currentRoundCount == RoundCount)
                                            {
                                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(
                                                    () =>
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
                GetPath(item.ShaDui.position, _shaPoint.position);
                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0302002.ogg",Token);
                // Hides the soil dust effect now and replays it when the pile lands, so it
                // restarts each soil round.
                App.Main.EffectManager.HideHolders(_soilEffect.name, _soilEffect.gameObject);
                // Shrinking starts at 0.9 s and lasts 0.1 s, so the pile vanishes just as the 1 s
                // path ends.
                item.ShaDui.DOScale(0, 0.1f).SetLink(item.ShaDui.gameObject).SetDelay(0.9f);
                item.ShaDui.DOPath(_path,1f,PathType.Linear,PathMode.Full3D)
                    .SetLink(item.ShaDui.gameObject)
                    .OnComplete(() =>
                    {
                        App.Main.EffectManager.PlayHolders(_soilEffect.name,_soilEffect.gameObject);
                        item.ShaDui.gameObject.SetActive(false);
                        _soil.DOMove(_soil.position + new Vector3(0,_deltaSoil,0),0.3f).SetLink(_soil.gameObject);
                        if (_currentRoundCount == RoundCount)
                        {
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.3f)
                                .SetLink(_sceneCamera.gameObject).OnComplete(
                                    () =>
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
            // Runs right away in both branches, before the animations finish; e.g. the first
            // answer gives (1, 0.958, 0.958, 1).
            _currentColor -= new Color(0,_deltaColor,_deltaColor,0);
            _materialBlock.SetColor("_Color",_currentColor);
            _waterMeshRender.SetPropertyBlock(_materialBlock);
        }

    }
}
