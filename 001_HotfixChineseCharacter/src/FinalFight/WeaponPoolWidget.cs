/*
 * Keeps a growing pool of WeaponWidget clones made from one template, chosen by the proxy's
 * isBenBen flag. ChooseWeapon tops the pool up to a count, and MoveWeapon launches the first
 * entries from given start points at staggered times. The pause and continue methods act on every
 * pooled weapon.
 */
using System.Collections.Generic;
using App.Main;

namespace Hotfix.ChineseCharacter.FinalFight
{
    using UnityEngine;
 
    public class WeaponPoolWidget : BaseWidget
    {
        public const string AB = @"finalfight.seg/prefab/weaponpool.prefab";
        private GameObject _weaponPre_Monster;

        private FinalFightDataProxy _dataProxy;
        private List<WeaponWidget> _weaponList_Monster;
        public Transform weaponInstancePoint;

        public void Init()
        {
        }

        /// <summary>
        /// Only grows the pool: with 3 pooled, asking for 5 creates 2 and asking for 2 creates
        /// none. Clones are parented to this widget and initialised before being added.
        /// </summary>
        public void ChooseWeapon(int weaponNum)
        {
            int creatNum = 0;
            List<WeaponWidget> weaponList = _weaponList_Monster;
        
            GameObject weaponPre = _weaponPre_Monster;
            if (weaponList.Count < weaponNum)
            {
                creatNum = weaponNum - weaponList.Count;
            }

            for (int i = 0; i < creatNum; i++)
            {
                GameObject perInstance = Object.Instantiate(weaponPre, transform);
                WeaponWidget perWidget = AddWidget<WeaponWidget>(perInstance.transform);
                perWidget.Init();
                weaponList.Add(perWidget);
            }

            _weaponList_Monster = weaponList;
        }

        /// <summary>
        /// Needs at least oriPosList.Count pooled weapons, for example via ChooseWeapon first.
        /// Start times step by 0.5 s from moveTime, so moveTime 1 with three points gives 1, 1.5
        /// and 2. The type is 1 for exactly five points, else 2.
        /// </summary>
        public void MoveWeapon(List<Transform> oriPosList , Vector3 targetPos, float moveTime)
        {
            var weaponList = _weaponList_Monster;
            List<float> startTime = new List<float>();
            for (int i = 0; i < oriPosList.Count; i++)
            {
                startTime.Add(moveTime + i * 0.5f);
            }
            
            for (int i = 0; i < oriPosList.Count; i++)
            {
                int weaponType = oriPosList.Count == 5 ? 1 : 2;
                weaponList[i].Move(oriPosList[i], targetPos, startTime[i], weaponType);
            }
        }

        public void PauseMonsterWeapon()
        {
            for (int i = 0; i < _weaponList_Monster.Count; i++)
            {
                _weaponList_Monster[i].PauseMove();
            }
            // Reads the first pooled weapon, so the pool must not be empty; that weapon's
            // transform is shared through the proxy.
            _dataProxy.SetWeaponTrans(_weaponList_Monster[0].transform);
        }
        public void ContinueMonsterWeapon()
        {
            for (int i = 0; i < _weaponList_Monster.Count; i++)
            {
                _weaponList_Monster[i].ContinueMove();
            }
        }
        
        protected WeaponPoolWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            _weaponList_Monster = new List<WeaponWidget>();
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy");
            // isBenBen is read once here, so the template stays fixed for this widget.
            if (_dataProxy.isBenBen) 
            {
                _weaponPre_Monster = BaseView.FindObject("武器_辣椒", transform);
            }
            else
            {
                _weaponPre_Monster = BaseView.FindObject("武器_水弹", transform);
            }
            
            weaponInstancePoint = BaseView.FindObject("ToolInstancePoint", transform).transform;
        }
    }
}
