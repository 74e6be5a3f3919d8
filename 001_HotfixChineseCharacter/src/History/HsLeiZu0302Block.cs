/*
 * Turns each correct answer into a scoop-and-pour sequence with the item's animator. The animator
 * moves to a scoop point, waits, moves to a pour point, and raises the water mesh by a fixed step.
 * It then returns, shrunk to zero, to its original parent. After the last round the bucket's
 * parent moves to `EndPos`, and the base handler runs one second later. Earlier rounds hand over
 * to the base handler right away.
 */
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0302Block : HsGameBaseBlock
    {
        public const string NAME = "HsLeiZu0302Block";

        /// <summary>
        /// Cumulative local y target for the water mesh. It starts at 0 whatever height the mesh
        /// has in the scene.
        /// </summary>
        private float _currentWater = 0;
        private float _deltaWater = 0;
        private Transform _targetWaterPoint;
        private Transform _endWaterPoint;
        private Transform _endPos;
        private Transform _tongTransform;
        private Transform _waterTransform;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetWaterPoint = FindObjectInGame<Transform>("Camera/勺子节点/舀水");
            _endWaterPoint = FindObjectInGame<Transform>("Camera/勺子节点/倒水");
            _endPos = FindObjectInGame<Transform>("EndPos");
            _tongTransform = FindObjectInGame<Transform>("新汉字-水桶/TongPos");
            _waterTransform = FindObjectInGame<Transform>("新汉字-水桶/新汉字-水桶水001");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Item at index 0 gets "Camera/勺子1", index 1 gets "Camera/勺子2", and so on.
            Items[index] = AddWidget<HsLeiZu0302ItemWidget>(tran);
            ((HsLeiZu0302ItemWidget)Items[index]).SetItem(FindObjectInGame<Transform>($"Camera/勺子{index + 1}"));
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Spreads a total rise of 0.204 over all rounds. For example, RoundCount 3 gives 0.068
            // per correct answer.
            _deltaWater = 0.204f / RoundCount;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsLeiZu0302ItemWidget)itemBase;
            item.SpecialHide();
            SelectRight(item, _targetWaterPoint, _endWaterPoint, () =>
                {
                    _currentRoundCount++;
                    // Once the count reaches `RoundCount`, the final bucket move replaces the
                    // direct call to the base handler.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _tongTransform.parent.DOMove(_endPos.position, 1f).SetLink(_tongTransform.gameObject)
                            .OnComplete(() =>
                            {
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 1);
                            });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });


        }

        void SelectRight(HsLeiZu0302ItemWidget item, Transform target1, Transform target2, System.Action callback)
        {
            // The original parent is kept so the animator can be put back after it has moved
            // independently under its grandparent.
            var ori = item.ToolAnima.transform.parent;
            item.ToolAnima.transform.SetParent(item.ToolAnima.transform.parent.parent);
            item.ToolAnima.transform.DORotate(target1.eulerAngles, 0.5f).SetLink(item.ToolAnima.gameObject);
            item.ToolAnima.transform.DOScale(target1.localScale, 0.5f).SetLink(item.ToolAnima.gameObject);
            // The move to the scoop point, which runs alongside rotation and scale, takes 0.5 s.
            // Its completion starts the scoop and then waits 2 s before moving 0.5 s to the pour
            // point.
            item.ToolAnima.transform.DOMove(target1.position, 0.5f).SetLink(item.ToolAnima.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync($"hscharacterleizu.seg/audio/sound/lzhd0302001.ogg", Token);
                item.ToolAnima.SetTrigger("舀水");
                App.Main.EffectManager.PlayHolders(item.TakeWaterEffect.name, item.TakeWaterEffect);
                item.ToolAnima.transform.DOMove(target2.position, 0.5f).SetDelay(2).SetLink(item.ToolAnima.gameObject)
                    .OnComplete(() =>
                    {
                        item.ToolAnima.SetTrigger("倒水");
                        App.Main.EffectManager.HideHolders(item.TakeWaterEffect.name, item.TakeWaterEffect);
                        // The pour effect and water rise start 0.8 s after the pour trigger. The
                        // rise lasts 2.56 s, matching the delay before cleanup below.
                        AddTimeOut(() =>
                        {
                            App.Main.EffectManager.PlayHolders(item.PullWaterEffect.name, item.PullWaterEffect);
                            _currentWater += _deltaWater;
                            _waterTransform.DOLocalMoveY(_currentWater, 2.56f)
                                .SetLink(_waterTransform.gameObject);

                        }, 0.8f);
                        AddTimeOut(() =>
                        {
                            App.Main.EffectManager.HideHolders(item.PullWaterEffect.name, item.PullWaterEffect);
                            item.ToolAnima.Play("勺子_互动_舀水 (Idle)");
                            // Slides out along local x before being reparented and shrunk, and the
                            // caller's callback only runs after that.
                            item.ToolAnima.transform.DOLocalMoveX(5, 0.8f).SetLink(item.ToolAnima.gameObject)
                                .OnComplete(() =>
                                {
                                    //让动画后在走Finally方法,将动画隐藏掉
                                    item.ToolAnima.transform.SetParent(ori);
                                    // Zero scale hides the tool until `ShowItem` grows it back.
                                    item.ToolAnima.transform.localScale = Vector3.zero;
                                    callback?.Invoke();
                                });
                        }, 2.56f);
                    });
            });
        }
    }
}
