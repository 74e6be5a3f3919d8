/*
 * Loads a shovel prefab and a dig effect, and gives every item slot a shovel with the effect
 * attached under it. Each correct answer sends the shovel to a dig point, plays its dig animation,
 * lowers blend shape 0 of the pit mesh by one equal step, then moves the shovel off and hides it.
 * The weight starts at 100 and drops by 100 / RoundCount per answer, reaching 0 on the last round,
 * when the animal is scaled up before the base class is called.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0302Block : HsGameBaseBlock
    {
        #region 初始化

        public const string NAME = nameof(HsYuGong0302Block);

        private Camera _uICamera;
        private GameObject _itemPre;
        private GameObject _itemEffect;

        private SkinnedMeshRenderer _skinMesh;
        /// <summary>
        /// Blend-shape weight before and after the current answer's step; the tween runs from the
        /// first to the second.
        /// </summary>
        private float _lastValue = 100;
        private float _currentValue = 100;
        private float _changeDelta = 0;
        private Animator _ziShuAnim;
        private Transform _endPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                $"historystory.seg/prefab/item/铲子.prefab",
                Token
            );
            // If destroyed after the first load, return without starting the second.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }
            }
            else
            {
                return;
            }
            // The effect loads only after the shovel, and base.Load runs last so both are set
            // before AddItemWidget.
            res = await AppCore.Res.LoadAsync<GameObject>(
                $"historystory.seg/effect/铲土特效/铲土特效.prefab",
                Token
            );
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemEffect = res.Result;
                }
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYuGong0302ItemWidget>(tran);
            if (_itemPre != null)
            {
                GameObject obj = Object.Instantiate(_itemPre, tran);
                // Parented under the shovel so the effect follows it to the dig point.
                GameObject effect = Object.Instantiate(_itemEffect, obj.transform);
                ((HsYuGong0302ItemWidget)Items[index]).SetItem(obj.transform, effect);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Adds a forest widget on the scene object and calls its HideHole.
            AddWidget<XinShiQi_Forest1Widget>(_sceneObj.transform).HideHole();
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // 每轮变化度
            _changeDelta = 100f / RoundCount;
            _ziShuAnim.SetTrigger("缩成球");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // The count and weights update at once, before any tween, so the end check after the
            // shovel leaves already counts this answer.
            itemBase.SpecialHide();
            HsYuGong0302ItemWidget item = (HsYuGong0302ItemWidget)itemBase;
            _currentRoundCount++;
            _lastValue = _currentValue;
            _currentValue -= _changeDelta;

            // A world-space move of 0.8 s to the dig point; the rest of the sequence is timed from
            // arrival.
            item.Tool.DOMove(_endPoint.position, 0.8f).SetLink(item.Tool.gameObject).OnComplete(()=>{
                Audio.Sound.PlayAsync($"historystory.seg/audio/sound/hdty08001.ogg", Token);
                // 播放动画
                item.ToolAnim.SetTrigger("挖土");
                // 0.3s后开始播放特效
                AddTimeOut(() =>
                {
                    item.Effect.SetActive(true);
                    // Starts 0.3 s after the dig trigger, lowering the pit over 0.5 s.
                    DOTween.To(() => _lastValue, value => _skinMesh.SetBlendShapeWeight(0, value), _currentValue, 0.5f).SetLink(_skinMesh.gameObject);
                }, 0.3f);

                AddTimeOut(() =>
                {
                    // 1.6 s after arrival the shovel moves 1200 units to the right of where it is,
                    // over 1 s, and is then hidden with its effect.
                    item.Tool.DOMove(Vector3.right * 1200, 1f).SetRelative().SetLink(item.Tool.gameObject).OnComplete(() =>
                    {
                        item.Effect.SetActive(false);
                        item.Tool.gameObject.SetActive(false);
                        // 如果所有轮都完成了就改变子鼠
                        if (_currentRoundCount == RoundCount)
                        {
                            // Final round: sound, then the animal scales to 5 over 1.5 s before
                            // the base class proceeds.
                            Audio.Sound.PlayAsync($"hscharacteryugong.seg/audio/sound/yghd0302001.ogg", Token);
                            _ziShuAnim.transform.DOScale(5f, 1.5f).SetLink(_ziShuAnim.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
                }, 1.6f);
            });
        }
        #endregion

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // Found by path under the game object; the block relies on these being present.
            _uICamera = this.FindObjectInGame<Camera>("Camera");
            _skinMesh = this.FindObjectInGame<SkinnedMeshRenderer>("汉字@土坑_互动_挖土_NOani_0/土坑");
            _ziShuAnim = this.FindObjectInGame<Animator>("子鼠_NOani_0");
            _endPoint = this.FindObjectInGame<Transform>("铲子/铲子落点");
        }
    }
}
