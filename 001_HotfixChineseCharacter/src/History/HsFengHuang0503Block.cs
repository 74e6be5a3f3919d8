/*
 * Plays a cloud-clearing round in the UI layer: each item widget is tied to one cloud transform,
 * which is also its shake target. The block gathers every child of the cloud container once.
 * InitItems reorders that list, gives its first four clouds to the items and moves each item over
 * its cloud. A right answer runs a timed chain: cast animation and sound, a projectile flight to
 * the item, hiding its cloud, and a figure popping up below it. After the final round all clouds
 * vanish and the figure moves to the end point; otherwise the figure is hidden with an effect and
 * the cloud returns.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0503ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// Assigned by SetItem; OnAnswerRight hides and reshows this cloud.
        /// </summary>
        public Transform Cloud { get; private set; }

        protected HsFengHuang0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Cloud = item;
            _shakeTran = item;
        }
    }
    public class HsFengHuang0503Block : HsGameBaseBlock
    {
        private Transform _cloudAll;
        private Transform _guYu;
        private Animator _guYuAnima;
        private Animator _daShuAnima;

        public const string NAME = "HsFengHuang0503Block";
        private Transform _attackEffect;
        private Transform _moveEffect;
        private Transform _dispearEffect;
        private Vector3 _oriMoveEffectPos;

        private List<Transform> _currentCloudLists = new List<Transform>();
        private List<Transform> _cloudAllLists = new List<Transform>();
        private Transform _endShowPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = Hotfix.ChineseCharacter.Misc.UIs.FrmFengHuang0503;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items must hold this widget type because InitItems and OnAnswerRight cast them to
            // it.
            Items[index] = AddWidget<HsFengHuang0503ItemWidget>(tran);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _cloudAll = FindObjectInUI<Transform>("云");
            _guYu = FindObjectInUI<Transform>("谷雨");
            _guYuAnima = FindObjectInUI<Animator>("谷雨/谷雨_NOani_0");
            _daShuAnima = FindObjectInUI<Animator>("大暑_NOani_0");
            _attackEffect = FindObjectInUI<Transform>("大暑_NOani_0/施法特效");
            _moveEffect = FindObjectInUI<Transform>("施法弹道");
            _dispearEffect = FindObjectInUI<Transform>("谷雨/通用变身效果01_UI层");
            _endShowPoint = FindObjectInUI<Transform>("EndShowPoint");

            foreach (Transform tran in _cloudAll)
            {
                _cloudAllLists.Add(tran);
            }
            
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Only for the 汉字复习 and 随堂练习 entry methods is each item's right or wrong object set
            // up.
            if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
                _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
            {
                for (var i = 0; i < Items.Length; i++)
                {
                    Items[i].SetRightObjOrWrongObj();
                }
            }

            // Captured once so every shot starts from the same world position.
            _oriMoveEffectPos = _moveEffect.position;
        }

        protected override void InitItems(List<string> words)
        {
            _currentCloudLists.Clear();
            _cloudAllLists.OutOfOrder();
            // Needs at least four clouds, and Items.Length may not exceed four because the next
            // loop indexes this list.
            for (var i = 0; i < 4; i++)
            {
                _currentCloudLists.Add(_cloudAllLists[i]);
            }

            for (var i = 0; i < Items.Length; i++)
            {
                ((HsFengHuang0503ItemWidget) Items[i]).SetItem(_currentCloudLists[i]);
                Vector3 pos = _currentCloudLists[i].position;
                // Takes the cloud's x and y but keeps the item's depth: a cloud at (120, 40, 0)
                // and an item at z 5 give (120, 40, 5).
                pos.z = Items[i].transform.position.z;
                Items[i].transform.position = pos;
            }

            // Base setup runs after the items are placed over their clouds.
            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsFengHuang0503ItemWidget) itemBase;
            item.SpecialHide();
            // The round is counted at once, so the later final-round check already includes this
            // answer.
            _currentRoundCount++;
            _daShuAnima.SetTrigger("Attack");
            Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0503001.ogg",Token);
            EffectManager.PlayHolders(_attackEffect.name, _attackEffect.gameObject);
            AddTimeOut(() =>
            {
                // Resetting first lets each shot start from the saved point.
                _moveEffect.position = _oriMoveEffectPos;
                EffectManager.PlayHolders(_moveEffect.name, _moveEffect.gameObject);
                _moveEffect.DOMove(item.transform.position, 1f).
                    SetLink(_moveEffect.gameObject).OnComplete(() =>
                    {
                        item.Cloud.gameObject.SetActive(false);
                        // The disappear effect's parent and local pose are saved so they can be
                        // restored after it is borrowed below.
                        Transform oriParent = _dispearEffect.parent;
                        Vector3 oriScale = _dispearEffect.localScale;
                        Vector3 oriPos = _dispearEffect.localPosition;
                        // The figure appears 50 world units below the hit item.
                        _guYu.position = item.transform.position + new Vector3(0, -50, 0);
                        _guYu.DOScale(2f, 0.5f).SetLink(_guYu.gameObject).OnComplete(() =>
                        {
                            _guYuAnima.SetTrigger("惊吓");
                            AddTimeOut(() =>
                            {
                                if (_currentRoundCount == RoundCount)
                                {
                                    // Every cloud is hidden, including those not used this round.
                                    foreach (var t in _cloudAllLists)
                                    {
                                        t.gameObject.SetActive(false);
                                    }
                                    _guYu.DOMove(_endShowPoint.position, 1)
                                        .SetLink(_guYu.gameObject);
                                    _guYu.DOScale(2.5f, 1f).SetLink(_guYu.gameObject).OnComplete((() =>
                                    {
                                        base.OnAnswerRight(item);
                                    }));
                                }
                                else
                                {
                                
                                    // Hiding then playing restarts the effect, now placed beside
                                    // the figure.
                                    _dispearEffect.SetParent(_guYu.parent);
                                    EffectManager.HideHolders(_dispearEffect.name,_dispearEffect.gameObject);
                                    EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect.gameObject);
                                    // Zero scale hides the figure until the next hit scales it to
                                    // 2 again.
                                    _guYu.localScale = Vector3.zero;
                                    // The hit cloud is shown again for non-final rounds.
                                    item.Cloud.gameObject.SetActive(true);
                                    AddTimeOut(() =>
                                    {
                                        // After 0.5 the effect goes back under its original parent
                                        // with its saved pose, and the cast and projectile effects
                                        // stop.
                                        _dispearEffect.SetParent(oriParent);
                                        _dispearEffect.localScale = oriScale;
                                        _dispearEffect.localPosition = oriPos;
                                        EffectManager.HideHolders(_attackEffect.name,_attackEffect.gameObject);
                                        EffectManager.HideHolders(_moveEffect.name,_moveEffect.gameObject);
                                        base.OnAnswerRight(item);
                                    },0.5f);
                                }
                            },1.5f);
                        });
                    });
            },1.5f);
        }
    }
}
