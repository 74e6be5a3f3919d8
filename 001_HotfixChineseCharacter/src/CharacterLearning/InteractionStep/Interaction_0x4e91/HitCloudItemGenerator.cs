/*
 * Spawns the targets for the cloud step. It owns six spawn points, two rule stages and two item
 * pools, one for clouds and one for dark clouds. Generate creates an item at a free point on each
 * rule's interval. OnHitCloud counts hits against the current rule's target and moves to the next
 * rule. After the last rule it hides every listed item and raises the hit-enough callback.
 * _itemList holds the items currently out, in spawn order, and is shared by the guide lookup, the
 * TV Ok button handler and the final hide. Items leave it when hit or hidden.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e91
{
    /// <summary>
    /// One stage of generation: how many cloud hits end it, the seconds between spawns, how long a
    /// spawned item stays, and the chance that a spawn is a dark cloud.
    /// </summary>
    public class HitTargetGeneratorRules
    {
        public int targetCount;
        public float interval;
        public float showTime;
        public float bombRate;
    }
    public class HitCloudItemGenerator : BaseWidgetWithSObject
    {
        public HitTargetGeneratorRules[] rules;
        public ItemPoolWidget[] pools;
        public Transform[] generatePointList;
        /// <summary>
        /// Shape indices handed out in turn by GetCloudShapeIndex, which reorders this array each
        /// time it reaches the end.
        /// </summary>
        public int[] shapeCloudIndexList = new int[] { 0, 1, 2, 3 };
        private int _currentRuleIndex;
        private int _currentHitCloudCount;
        private Transform _lastGeneratePoint;
        private Action<CloudItem> _onHitCloud;
        private Action _hitEnoughCallback;
        private int _bombCount = 0;
        /// <summary>
        /// Increasing counter used only to give each spawned cloud a distinct object name.
        /// </summary>
        private int _mark = 0;
        private string _character;
        /// <summary>
        /// At -1, the first GetCloudShapeIndex call steps to index 0.
        /// </summary>
        private int _lastShapeIndex = -1;
        private List<HitTargetItemBase> _itemList = new List<HitTargetItemBase>();
        private bool _isTV;
        private bool _isBindTVButton;

        protected HitCloudItemGenerator(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTV = ChineseCharacterUtility.IsTV();
        }
        public void InitPointList(Transform parent,string character)
        {
            _character = character;
            // Children 9 to 14 of the parent each give their first child as a spawn point, for six
            // points in total.
            generatePointList = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                generatePointList[i] = parent.GetChild(i + 9).GetChild(0);

            }
            // Stage 0 needs 2 hits, spawns every 1.3 s, shows each item for 1.5 s and never spawns
            // dark clouds. Stage 1 needs 3 hits, spawns every 0.8 s, shows for 1 s and makes about
            // half the spawns dark.
            rules = new HitTargetGeneratorRules[2];
            InitRules(0, 2, 1.3f, 1.5f, 0f);
            InitRules(1, 3, 0.8f, 1f, 0.5f);
            pools = new ItemPoolWidget[2];
            for (int i = 0; i < 2; i++)
            {
                // Pool 0 supplies CloudItem objects and pool 1 supplies DarkCloudItem objects,
                // built from this widget's first two children.
                pools[i] = this.AddWidget<ItemPoolWidget>(transform.GetChild(i));
            }
        }
        private void InitRules(int index,int count,float intervals,float time,float rate)
        {
            rules[index] = new HitTargetGeneratorRules { targetCount = count, interval = intervals, showTime = time, bombRate = rate };
        }
        public void InitGenerator(Action<CloudItem> onHitCloud, Action hitEnoughCallback)
        {
            _onHitCloud = onHitCloud;
            _hitEnoughCallback = hitEnoughCallback;
        }
        /// <summary>
        /// Sums targetCount over all rules, which is 2 + 3 = 5 here. The control uses this as the
        /// number of progress bar steps.
        /// </summary>
        public int GetTotalTargetCount()
        {
            int totalCount = 0;
            for(int i = 0; i < rules.Length; i++)
            {
                totalCount += rules[i].targetCount;
            }
            return totalCount;
        }

        /// <summary>
        /// Shows one cloud at point 4 with duration -1. Because OnShowEnd only starts a hide timer
        /// for a positive duration, this cloud stays until hit. The TV button listener is attached
        /// once its rise ends. The returned position is 1.2 above the point, matching the rise
        /// distance.
        /// </summary>
        public Vector3 ShowGuideCloud()
        {
            var item=pools[0].GetItemByType<CloudItem>();
            var point = generatePointList[4].transform;
            _lastGeneratePoint = generatePointList[4];
            item.InitItem(_character, OnHitCloud, OnCloudHide);
            item.ShowFromPoint(point, -1,()=> {
                AddRemoteControlButtonListen();
                });
            if (!_itemList.Contains(item))
            {
                _itemList.Add(item);
            }
            // Bump on the spawn point: it squashes to 1.25 by 0.9 in 0.15 s, then springs back to
            // 1 in 0.3 s. SetLink ties the tween to the point's object.
            DOTween.Sequence().SetLink(point.gameObject)
                .Append(point.DOScale(new Vector3(1.25f, 0.9f, 1), 0.15f).SetEase(Ease.OutQuad).SetLink(point.gameObject))
                .Append(point.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack).SetLink(point.gameObject));
            return point.position + Vector3.up * 1.2f;
        }
        /// <summary>
        /// Scans from newest to oldest and returns the first cloud whose hide countdown is running.
        /// On an empty list it returns null, which makes ShowGuide start polling.
        /// </summary>
        public CloudItem GetGuideCloud()
        {
            CloudItem item=null;
            for(int i=_itemList.Count-1;i>=0;i--)
            {
                item = _itemList[i] as CloudItem;
                if (item!=null&& item.isCountToHide)
                {
                    return item;
                }
            }
            return item;
        }
        /// <summary>
        /// These persist between loop passes. If no spawn point is free, the already chosen item
        /// and type wait for the next frame instead of being drawn again.
        /// </summary>
        CoroutineID _generateCor;
        HitTargetItemBase _item;
        int _type = -1;
        public void StartGenerate()
        {
            // Stopping first ensures only one Generate loop runs, even when StartGenerate is
            // called again.
            StopGenerate();
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, Generate());
        }
        IEnumerator Generate()
        {
            while (true)
            {
                if (_item == null)
                {
                    _type = -1;
                    // After three dark clouds in a row, the next spawn is forced to be a normal
                    // cloud. A normal cloud resets the streak to zero.
                    if (_bombCount >= 3)
                    {
                        _type = 0;
                    }
                    else
                    {
                        // A roll at or below bombRate makes a dark cloud. With stage 0's rate of
                        // 0, only an exact 0 roll would do so. With 0.5, it happens about half the
                        // time.
                        _type = UnityEngine.Random.Range(0f, 1f) <= rules[_currentRuleIndex].bombRate ? 1 : 0;
                    }                   
                    if (_type == 1)
                    {
                        _item = pools[1].GetItemByType<DarkCloudItem>();

                        _bombCount++;
                        
                    }
                    else
                    {
                        _item = pools[0].GetItemByType<CloudItem>();
                        _bombCount = 0;
                    }
                }

                Transform point = GetGeneratePoint();

                // The interval wait happens only after a real spawn. Without a free point, the
                // loop retries every frame.
                if (point != null && _item != null)
                {
                    if (_type == 0)
                    {
                        // Normal clouds report to OnHitCloud. Dark clouds report to handlers that
                        // only drop them from the list, so hitting them never counts toward a
                        // rule.
                        _item.InitItem(_character, OnHitCloud,OnCloudHide);
                        _item.gameObject.name = "CCC" + _mark.ToString();
                        _mark++;
                    }
                    else
                    {
                        _item.InitItem(_character,OnHitDarkCloud,OnDarkCloudHide);
                    }

                    _type = -1;

                    // The current rule's showTime becomes the item's hide countdown.
                    _item.ShowFromPoint(point, rules[_currentRuleIndex].showTime, () => { });
                    if (!_itemList.Contains(_item))
                    {
                        _itemList.Add(_item);
                    }
                    _item = null;

                    DOTween.Sequence().SetLink(point.gameObject)
                        .Append(point.DOScale(new Vector3(1.25f, 0.9f, 1), 0.15f).SetEase(Ease.OutQuad).SetLink(point.gameObject))
                        .Append(point.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack).SetLink(point.gameObject));

                    yield return Coro.Wait(rules[_currentRuleIndex].interval);
                }
                else
                {
                    yield return null;
                }
            }
        }

        private void OnDarkCloudHide(HitTargetItemBase item)
        {
            _itemList.Remove(item);
        }

        private void OnHitDarkCloud(HitTargetItemBase item)
        {
            _itemList.Remove(item);
        }

        public void StopGenerate()
        {
            ChineseCharacterUtility.RemoveCor(_generateCor);
        }

        /// <summary>
        /// Removes the cloud, tells the control, counts the hit and gives the cloud its next shape.
        /// </summary>
        private void OnHitCloud(HitTargetItemBase item)
        {
            _itemList.Remove(item);
            CloudItem cloud = item as CloudItem;
            _onHitCloud?.Invoke(cloud);
            _currentHitCloudCount++;
            cloud.ChangeToCloud(GetCloudShapeIndex());
            if (_currentRuleIndex < rules.Length)
            {
                // Example: two hits in stage 0 move to stage 1. The third hit in stage 1 makes the
                // index 2, equal to rules.Length. Generation stops, every remaining item is hidden
                // and hit-enough is raised.
                if (_currentHitCloudCount >= rules[_currentRuleIndex].targetCount)
                {
                    _currentHitCloudCount = 0;
                    _currentRuleIndex++;
                    if (_currentRuleIndex >= rules.Length)
                    {
                        StopGenerate();
                        for (int i = 0; i < _itemList.Count; i++)
                        {
                            _itemList[i].Hide();
                        }
                        _hitEnoughCallback?.Invoke();
                    }
                }
            }
            else
            {
                // A hit arriving after all stages are done takes this branch. It also detaches the
                // TV button listener before ending the same way.
                RemoveRemoteControlButtonListen();
                StopGenerate();
                for (int i = 0; i < _itemList.Count; i++)
                {
                    _itemList[i].Hide();
                }
                _hitEnoughCallback?.Invoke();
            }
        }

        private void OnCloudHide(HitTargetItemBase item)
        {
            _itemList.Remove(item);
        }

        /// <summary>
        /// A point is free when it has no children, since a shown item is parented under its point
        /// until WaitToRecycle moves it back. After the OutOfOrder call, the first free point other
        /// than the previous one is used. The previous point is used again only when it is the sole
        /// free one. With none free, it returns null and forgets the previous point.
        /// </summary>
        private Transform GetGeneratePoint()
        {
            ChineseCharacterUtility.OutOfOrder(generatePointList);
            for (int i = 0; i < generatePointList.Length; i++)
            {
                if (generatePointList[i].childCount == 0 && generatePointList[i] != _lastGeneratePoint)
                {
                    _lastGeneratePoint = generatePointList[i];
                    return _lastGeneratePoint;
                }
            }
            if (_lastGeneratePoint != null && _lastGeneratePoint.childCount == 0)
            {
                return _lastGeneratePoint;
            }
            else
            {
                _lastGeneratePoint = null;
                return null;
            }
        }
        /// <summary>
        /// Returns the next index in turn. After the last one, the array goes through OutOfOrder
        /// and restarts at position 0. If the new first entry equals the shape just used, it swaps
        /// with the last entry. For example, if the last shape was 2 and the new order is 2,0,3,1,
        /// it becomes 1,0,3,2.
        /// </summary>
        private int GetCloudShapeIndex()
        {
            if (_lastShapeIndex == shapeCloudIndexList.Length - 1)
            {
                int last = shapeCloudIndexList[_lastShapeIndex];
                ChineseCharacterUtility.OutOfOrder(shapeCloudIndexList);
                if (last == shapeCloudIndexList[0])
                {
                    shapeCloudIndexList[0] = shapeCloudIndexList[shapeCloudIndexList.Length - 1];
                    shapeCloudIndexList[shapeCloudIndexList.Length - 1] = last;
                }
                _lastShapeIndex = 0;
            }
            else
            {
                _lastShapeIndex++;
            }
            return shapeCloudIndexList[_lastShapeIndex];
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            RemoveRemoteControlButtonListen();
        }
        /// <summary>
        /// Attached only on TV, and only after the guide cloud's rise ends. It is removed by the
        /// late-hit branch of OnHitCloud and by OnDispose.
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }
        /// <summary>
        /// Handles presses only while the default remote manifest is current. On Ok, it hits the
        /// oldest listed item whose collider is enabled, which means one that has finished rising
        /// and is not hiding.
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Ok)
            {
                for(int i = 0; i < _itemList.Count; i++)
                {
                    if (_itemList[i].coll.enabled)
                    {
                        _itemList[i].OnPointerDown(null);
                        break;
                    }
                }
            }
        }
    }
}
