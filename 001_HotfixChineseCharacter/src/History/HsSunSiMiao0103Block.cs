/*
 * Runs a digging level in which every answer slot gets an instantiated tool prefab carrying a dig
 * effect, wrapped in a HsSunSiMiao0103ItemWidget. Load fetches both prefabs before base.Load, so
 * they are available when AddItemWidget builds the slots. On each correct answer the tool flies to
 * a drop point, plays its dig trigger, and blend shape 0 of the pit mesh is tweened down by 100 /
 * RoundCount. On the last round the ginseng object arcs to a display point before the base answer
 * handling runs.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0103Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private SkinnedMeshRenderer _skinMesh;
        private Transform _ginseng;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _itemEffect;
        private float _changeDelta;
        /// <summary>
        /// Blend weights start at 100 and fall by _changeDelta each round, reaching 0 on the final
        /// round.
        /// </summary>
        private float _lastValue = 100f;
        private float _currentValue = 100f;

        public const string NAME = "HsSunSiMiao0103Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var pre = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/item/铲子.prefab", Token);
            // If the block is destroyed during the await, it returns at once, which also skips
            // base.Load.
            if (Destroyed)
            {
                return;
            }

            // A missing asset leaves _itemPre null, and AddItemWidget then builds the widget
            // without a tool.
            if(pre != null && pre.Result != null)
            {
                _itemPre = pre.Result;
            }

            var effect = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/铲土特效/铲土特效.prefab", Token);
            if (Destroyed)
            {
                return;
            }

            if (effect != null && effect.Result != null)
            {
                _itemEffect = effect.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        #region 重写widget生成

        protected override void AddItemWidget(int index, Transform tran)
        {
            // This replaces the default item widget with the tool-carrying subclass that
            // OnAnswerRight casts to.
            Items[index] = AddWidget<HsSunSiMiao0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                var instantiateObj = Object.Instantiate(_itemPre, tran);
                var effectObj = Object.Instantiate(_itemEffect, instantiateObj.transform);

                ((HsSunSiMiao0103ItemWidget)Items[index]).SetItem(instantiateObj.transform, effectObj);
            }
        }
        #endregion

        protected override void InitGameData()
        {
            base.InitGameData();
            AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform).HideHole();
            // Example: RoundCount 4 gives a delta of 25, so the weight goes 100→75→50→25→0. This
            // is float division, so a RoundCount of 0 yields infinity rather than an exception.
            _changeDelta = 100f / RoundCount;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();

            var item = (HsSunSiMiao0103ItemWidget)itemBase;
            // The counter is incremented before any animation, so the final-round check inside the
            // 1.6 s timeout sees the updated count.
            _currentRoundCount++;

            // The from/to pair is captured now; the tween below interpolates between these two
            // fields.
            _lastValue = _currentValue;
            _currentValue -= _changeDelta;

            item.ToolAnima.transform.DORotate(_endPoint.eulerAngles, 0.8f).SetLink(item.ToolAnima.gameObject);
            item.ToolAnima.transform.DOMove(_endPoint.position, 0.8f).SetLink(item.ToolAnima.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg",Token);
                item.ToolAnima.SetTrigger("挖土");

                // 0.3 s after the dig trigger, the effect appears and the pit weight tweens from
                // _lastValue to _currentValue over 0.5 s.
                AddTimeOut(() =>
                {
                    item.Effect.SetActive(true);
                    DOTween.To(()=> _lastValue, x=>
                    {
                        _skinMesh.SetBlendShapeWeight(0, x);
                    },_currentValue,0.5f).SetLink(_skinMesh.gameObject);
                }, 0.3f);

                // After 1.6 s, the tool and effect are hidden; ShowItem on the widget reactivates
                // the tool later.
                AddTimeOut(() =>
                {
                    item.Effect.SetActive(false);
                    item.ToolAnima.gameObject.SetActive(false);

                    if(_currentRoundCount == RoundCount)
                    {
                        var path = new Vector3[3];
                        path[0] = _ginseng.position;
                        path[2] = _showPoint.position;
                        // The middle control point lies 30% of the way from start to end and is
                        // raised 1.5 units. For example, (0,0,0)→(10,0,0) gives (3,1.5,0), so the
                        // linear path forms a two-segment arch.
                        path[1] = (path[2] - path[0]) * 0.3f + path[0] + Vector3.up * 1.5f;
                        // The scale tween runs in parallel with the 1 s path move, ending at the
                        // show point's local scale.
                        _ginseng.DOScale(_showPoint.localScale, 1).SetLink(_ginseng.gameObject);
                        _ginseng.DOPath(path, 1,PathType.Linear,PathMode.Full3D).SetEase(Ease.InOutQuad).SetLink(_ginseng.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }

                }, 1.6f);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _skinMesh = FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
            _ginseng = FindObjectInGame<Transform>("汉字@土坑_互动_挖土_NOani_0/新汉字-孙思邈关卡-人参花");
            _showPoint = FindObjectInGame<Transform>("汉字@土坑_互动_挖土_NOani_0/新汉字-孙思邈关卡-人参花 (1)");
            _endPoint = FindObjectInGame<Transform>("铲子落点");
        }
    }
}
