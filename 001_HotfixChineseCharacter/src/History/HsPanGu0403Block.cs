/*
 * Runs an answer game in which each item rides a bobbing cloud and a correct answer swaps that
 * cloud for its vanish effect. InitGameData collects the clouds and starts their motion, and
 * InitItems pairs each item with one cloud. OnAnswerRight removes the answered cloud from _clouds,
 * so the list holds only clouds still on screen. After the final round every item, then every
 * leftover cloud, vanishes on a staggered timer before the base handler runs.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using DG.Tweening;
    using System.Collections.Generic;
    using UnityEngine;
    using static Hotfix.Audio;

    public class HsPanGu0403Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0403Block";
        private List<Transform> _clouds = new List<Transform>();
        private ManGu_OpenHeavenWidget _sceneWidget;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Misc.UIs.FrmPanGu0403;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ManGu_OpenHeavenWidget>(_sceneObj.transform);
            _sceneWidget.yeZis = new RectTransform[2] { FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-草左"), FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-草右") };
            _sceneWidget.clouds = new RectTransform[4] { FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-雾左"), FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-雾右"), 
                FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-云左"), FindObjectInUI<RectTransform>("云雾/新汉字-开天辟地-云右") };
            _sceneWidget.Init(1);
            foreach (Transform cloud in FindObjectInUI<Transform>("工具"))
            {
                _clouds.Add(cloud);
            }
            for (int i = 0; i < _clouds.Count; i++)
            {
                // Each cloud bobs 10 units up and back over a random 1 to 1.5 s, and Goto jumps to
                // a random point in the first second and keeps playing so the clouds move out of
                // step.
                _clouds[i].DOBlendableLocalMoveBy(Vector3.up * 10, (1+Random.Range(0f,0.5f))).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo).SetLink(_clouds[i].gameObject).Goto(Random.Range(0f,1f), true);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsPanGu0403ItemWidget>(tran);
        }

        protected override void InitItems(List<string> words)
        {
            // _clouds passes through OutOfOrder before pairing and must hold at least Items.Length
            // clouds.
            _clouds.OutOfOrder();
            for (int i = 0; i < Items.Length; i++)
            {
                (Items[i] as HsPanGu0403ItemWidget).SetItem(_clouds[i]);
                Vector3 item_pos = _clouds[i].transform.position;
                // Keeps the item's own z so only x and y move onto the cloud.
                item_pos.z = Items[i].transform.position.z;
                Items[i].transform.position = item_pos;
            }
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Stops tweens on the item's transform before its cloud is taken away.
            item.transform.DOKill();
            OnJudgeIsDown(true, item as HsPanGu0403ItemWidget);
            _sceneWidget.OnTakeChange(() =>
            {
                _currentRoundCount++;
                // Last round: item i clears at (1 + i/2) × 0.3 s, so items 0, 1 and 2 go at 0.3,
                // 0.45 and 0.6 s; the last item's timer also sweeps the unpaired clouds, and the
                // base handler follows at 1.5 s.
                if (_currentRoundCount == RoundCount)
                {
                    for (int i = 0; i < Items.Length; i++)
                    {
                        var temp = Items[i] as HsPanGu0403ItemWidget;
                        // Per-iteration copies, because the for loop's i is one variable shared by
                        // every closure.
                        var index = i;
                        AddTimeOut(() =>
                        {
                            OnJudgeIsDown(true, temp);
                            if (index == Items.Length - 1)
                            {
                                OnJudgeIsDown();
                            }
                        }, (1 + i / 2f) * 0.3f);
                    }
                    AddTimeOut(() => base.OnAnswerRight(item), 1.5f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }
        protected override void OnAnswerWrong(HsGameItemBaseWidget item)
        {
            base.OnAnswerWrong(item);
            OnJudgeIsDown(false, item as HsPanGu0403ItemWidget);
        }

        void OnJudgeIsDown(bool isRight, HsPanGu0403ItemWidget item)
        {
            if (isRight)
            {
                // Removing the cloud here keeps it out of the final sweep done by the
                // parameterless overload.
                _clouds.Remove(item.Cloud);
                Sound.PlayAsync(item.Cloud.name.Contains("黑云") ? "hscharacterpangu.seg/audio/sound/pghd0403003.ogg" : "hscharacterpangu.seg/audio/sound/pghd0403002.ogg", Token);
                item.ShowEffect();
            }
        }

        /// <summary>
        /// Clears every cloud still in _clouds with the same staggered timing; the effect moves to
        /// the cloud's parent first because deactivating the cloud would also hide its children.
        /// </summary>
        void OnJudgeIsDown()
        {
            for (int i = 0; i < _clouds.Count; i++)
            {
                var cloud = _clouds[i];
                GameObject effect = null;
                if (cloud.name.Contains("白云"))
                {
                    effect = cloud.Find("气团消失特效").gameObject;
                }
                else
                {
                    effect = cloud.Find("黑云消失").gameObject;
                }
                AddTimeOut(() =>
                {
                    effect.transform.SetParent(cloud.parent);
                    effect.SetActive(true);
                    cloud.gameObject.SetActive(false);
                    Sound.PlayAsync(cloud.name.Contains("黑云") ? "hscharacterpangu.seg/audio/sound/pghd0403003.ogg" : "hscharacterpangu.seg/audio/sound/pghd0403002.ogg", Token);
                }, (1 + i / 2f) * 0.3f);
            }
        }
    }
}
