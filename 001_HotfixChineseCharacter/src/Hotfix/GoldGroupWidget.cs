/*
 * Runs a chain of coin groups that are collected one at a time. Each group gets a trigger
 * collider, and a car hitting the current group awards coins and asks for the fall sequence to
 * advance. CheckFallingState hides the collected group and plays the preloaded vanish effect if it
 * has loaded. It then drops the next group in, or, after the last group, notifies the map when the
 * key marks a "QR" element. _curGroupNum is the shared cursor that indexes both the collider list
 * and the group list, and it is compared against the count.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix
{
    public class GoldGroupWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/goldgroup/goldgroup.prefab";

        private ResManagerProxy _resProxy;
        private List<Transform> _goldGroups;
        private int _groupCount;
        private int _curGroupNum;
        private List<Tween> _goldFallTList;
        private string _key;
        private List<ColliderWidget> _colliderWidgetList;
        /// <summary>
        /// Null until the async preload finishes. Until then, collections skip the effect.
        /// </summary>
        IRes<GameObject> _goldGroupEffectRes;

        public void SetKey(string key)
        {
            _key = key;
        }
        
        private void UpdateFallCoin()
        {
            // Enables the current group's collider and slides the group to local y 0 over 0.6 s.
            _goldGroups[_curGroupNum].GetComponent<BoxCollider>().enabled = true;
            _goldGroups[_curGroupNum]
                .DOLocalMoveY(0f, 0.6f).SetEase(Ease.Linear).SetLink(_goldGroups[_curGroupNum].gameObject);

            var goldTransList = Utility.GetChildrenTransforms(_goldGroups[_curGroupNum]);
            // Starting at index 1, each entry jumps in place with height 0.1 × index. For example,
            // entry 3 jumps 0.3 over the same 0.6 s.
            for (var i = 1; i < goldTransList.Count; i++)
            {
                var temp = goldTransList[i].localPosition;
                if (null != goldTransList[i])
                {
                    goldTransList[i].DOLocalJump(temp, 0.1f * i,1, 0.6f).SetEase(Ease.Linear);
                }
            }
        }

        public void CheckFallingState()
        {
            if (_goldGroupEffectRes!=null )
            {
                var effect = UnityEngine.Object.Instantiate(_goldGroupEffectRes.Result, _colliderWidgetList[_curGroupNum].transform);

                AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", effect, 0.9f, 0f);
            }
            _colliderWidgetList[_curGroupNum].gameObject.SetActive(false);
            _curGroupNum ++;
            // With _groupCount 1, the first collection moves the cursor to 1 and ends the chain.
            // The key's second '_'-separated part decides the notification, so a key like "a_QR_1"
            // sends it.
            if (_curGroupNum == _groupCount)
            {
                if (_key.Split('_')[1].Equals("QR"))
                {
                    AppCore.Facade.SendNotification("mapcmds_update_goldelement", _key);
                }
            }
            else
            {
                UpdateFallCoin();
            }
            
        }


        private async void PreLoadGroupEffect()
        {
            _goldGroupEffectRes = await _resProxy.mapResManager
                .LoadAsync<GameObject>("vehicleworld/effect/金币消失特效01.prefab",releasePolicy: ReleasePolicy.NoReference);
        }

        private void OnTriggerEnter(object obj, ColliderWidget colWidget)
        {
            // Any collider whose name contains "Car" counts. It awards 4 coins and passes this
            // widget along with the fall-sequence notification.
            if (((Collider)obj).name.Contains("Car"))
            {
                AppCore.Facade.SendNotification("appcmd_get_coin", 4, false);
                AppCore.Facade.SendNotification("mapcmds_update_fall_seq", this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            _resProxy = AppCore.Facade.GetProxy<ResManagerProxy>();
            PreLoadGroupEffect();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _colliderWidgetList = new List<ColliderWidget>();
            _goldFallTList = new List<Tween>();
            _goldGroups = Utility.GetChildrenTransforms(transform);
            _groupCount = _goldGroups.Count;
            // Exactly four children are treated as a single group with one collider on the root.
            // Otherwise each child gets its own collider. The second child's collider starts
            // disabled, and UpdateFallCoin enables it when the cursor reaches 1.
            if (_groupCount == 4)
            {
                _groupCount = 1;
                var col = AddWidget<ColliderWidget>(transform);
                col.SetTriggerEventCallBack(OnTriggerEnter, null);
                _colliderWidgetList.Add(col);
            }
            else
            {
                for (int i = 0; i < _groupCount; i++)
                {
                    var col = AddWidget<ColliderWidget>(_goldGroups[i].transform);
                    col.SetTriggerEventCallBack(OnTriggerEnter, null);
                    _colliderWidgetList.Add(col);
                }
                _colliderWidgetList[1].transform.GetComponent<BoxCollider>().enabled = false;
            }
        }

        protected GoldGroupWidget(Transform transform) : base(transform)
        {
        }
    }
}
