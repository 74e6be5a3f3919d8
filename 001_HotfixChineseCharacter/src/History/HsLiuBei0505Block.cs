/*
 * Runs a table-tidying round game. Each right answer flies an item effect toward the current
 * round's messy table ware. The ware and its children then tween onto the matching neat-table
 * pose. FindGameObject pairs twelve messy and neat transforms into TableWare entries, indexed by
 * _currentRoundCount. PlayRightSound prepares the trail object and the fly target, and
 * OnAnswerRight flies the effect. The SetTheTable coroutine then finishes the round, advances the
 * count and hands control back to the base class, moving the camera first after the last round.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Res;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiuBei0505Block";

        /// <summary>
        /// Single fly effect taken from the base list in InitGameData; hidden in PlayRightSound and
        /// reshown at the answered item in OnAnswerRight.
        /// </summary>
        private Transform _itemEffectTran;
        
        private Camera _targetCamera;
        
        private Transform _cameraEndPoint;

        /// <summary>
        /// One entry per round, in the order added in FindGameObject; _currentRoundCount indexes
        /// it, so the list order is the round order.
        /// </summary>
        private List<TableWare> _tableWares = new List<TableWare>();
        /// <summary>
        /// Target for the fly effect, recomputed in PlayRightSound by OnSetPos from the current
        /// ware's position and _targetCamera.
        /// </summary>
        private Vector3 _moveEnd;

        private GameObject _chickenEffect;
        
        private GameObject _fishEffect;
        
        private GameObject _objEffectObj;
        

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            // InitGameData reads index 0 of the base effect list, so this count must be at least
            // one.
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            
            _chickenEffect = FindObjectInGame("杂乱餐桌/烤鸡特效");
            _fishEffect = FindObjectInGame("杂乱餐桌/鱼特效");
            _objEffectObj = FindObjectInGame("物件拖尾");
            
            // Each call pairs a messy-table path with the neat-table path of the same ware; the
            // order here fixes which ware each round moves, and the positions of 烤鸡盘子 and 烤鱼盘子 tie
            // in with the round 1 and round 3 effects in SetTheTable.
            _tableWares.Add(GetNewTableWare("杂乱餐桌/烤鸡盘子","整齐餐桌/烤鸡盘子"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/桃子盘子","整齐餐桌/桃子盘子"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/烤鱼盘子","整齐餐桌/烤鱼盘子"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (1)/新汉字-刘备关卡-碗01","整齐餐桌/餐具 (1)/新汉字-刘备关卡-碗01"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (2)/新汉字-刘备关卡-碗01","整齐餐桌/餐具 (2)/新汉字-刘备关卡-碗01"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (3)/新汉字-刘备关卡-碗01","整齐餐桌/餐具 (3)/新汉字-刘备关卡-碗01"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (1)/新汉字-刘备关卡-杯","整齐餐桌/餐具 (1)/新汉字-刘备关卡-杯"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (2)/新汉字-刘备关卡-杯","整齐餐桌/餐具 (2)/新汉字-刘备关卡-杯"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (3)/新汉字-刘备关卡-杯","整齐餐桌/餐具 (3)/新汉字-刘备关卡-杯"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (1)/新汉字-李白互动-酒壶","整齐餐桌/餐具 (1)/新汉字-李白互动-酒壶"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (2)/新汉字-李白互动-酒壶","整齐餐桌/餐具 (2)/新汉字-李白互动-酒壶"));
            _tableWares.Add(GetNewTableWare("杂乱餐桌/餐具 (3)/新汉字-李白互动-酒壶","整齐餐桌/餐具 (3)/新汉字-李白互动-酒壶"));
        }

        public TableWare GetNewTableWare(string wrongWarePath, string rightWarePath)
        {
            return new TableWare(FindObjectInGame<Transform>(wrongWarePath),FindObjectInGame<Transform>(rightWarePath));
        }

        /// <summary>
        /// Holds a messy ware and its neat target: child i of the messy parent is paired with child
        /// i of the neat parent, so both hierarchies must list matching children in the same order.
        /// A null parent leaves its child array null.
        /// </summary>
        public class TableWare
        {
            public Transform wrongTableWareParent;
            
            public Transform[] wrongTableWareChild;

            public Transform rightTableWareParent;
            
            public Transform[] rightTableWareChild;

            public TableWare(Transform wrongWare,Transform rightWare)
            {
                wrongTableWareParent = wrongWare;
                if (wrongWare!=null)
                {
                    // Children are read once here; children added or reordered later are not seen
                    // by SetTheTable.
                    wrongTableWareChild = new Transform[wrongWare.childCount];
                    for (int i = 0; i < wrongTableWareChild.Length; i++)
                    {
                        wrongTableWareChild[i] = wrongWare.GetChild(i);
                    }
                }
                
                
                rightTableWareParent = rightWare;
                if (rightWare!=null)
                {
                    rightTableWareChild = new Transform[rightWare.childCount];
                    for (int i = 0; i < rightTableWareChild.Length; i++)
                    {
                        rightTableWareChild[i] = rightWare.GetChild(i);
                    }
                }
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // Both objects are hidden at the start of the round, so the trail only shows once
            // SetTheTable turns it on.
            _objEffectObj.SetActive(false);
            _itemEffectTran.gameObject.SetActive(false);
            // The trail starts at the current round's messy ware, and _moveEnd is derived from
            // that same point. OnAnswerRight therefore flies toward the ware it is about to move,
            // provided this runs before OnAnswerRight in the round.
            _objEffectObj.transform.position =  _tableWares[_currentRoundCount].wrongTableWareParent.position;
            _moveEnd = OnSetPos(_objEffectObj.transform.position,_targetCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            // SetLink ties the tween to the effect object's lifetime; the table step starts only
            // after the one-second flight completes.
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject)
                .OnComplete(() =>
                {
                    // Base OnAnswerRight is deferred to the end of SetTheTable, so the base
                    // handling runs only after the ware has moved.
                    AddCoroutine(SetTheTable(item));
                });
        }

        private IEnumerator SetTheTable(HsGameItemBaseWidget item)
        {
            Transform temp;
            // Two timings. With children, each child first tweens in local space to its neat
            // partner; after 0.5 s the parent moves in world space and a 1 s wait follows, 1.5 s
            // in all. Without children, the same parent move runs and the final wait is 1.5 s, 2 s
            // in all.
            if (_tableWares[_currentRoundCount].wrongTableWareChild.Length!=0)
            {
                for (int i = 0; i < _tableWares[_currentRoundCount].wrongTableWareChild.Length; i++)
                {
                    temp = _tableWares[_currentRoundCount].wrongTableWareChild[i];
                    // Local values are copied rather than world ones, so the children land in the
                    // neat layout once their parent reaches the neat parent's pose.
                    temp.DOLocalMove(_tableWares[_currentRoundCount].rightTableWareChild[i].localPosition, 0.5f).SetLink(temp.gameObject);
                    temp.DOLocalRotate(_tableWares[_currentRoundCount].rightTableWareChild[i].localEulerAngles, 0.5f).SetLink(temp.gameObject);
                }
                _objEffectObj.SetActive(true);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", token: Token);

                yield return Coro.Wait(0.5f);
                temp = _tableWares[_currentRoundCount].wrongTableWareParent;
                temp.DOMove(_tableWares[_currentRoundCount].rightTableWareParent.position,0.5f).SetLink(temp.gameObject);
                temp.DORotate( _tableWares[_currentRoundCount].rightTableWareParent.eulerAngles,0.5f).SetLink(temp.gameObject);
                
                // The trail follows the parent to the neat position over the same 0.5 s.
                _objEffectObj.transform.DOMove(_tableWares[_currentRoundCount].rightTableWareParent.position,0.5f).SetLink(_objEffectObj);
                yield return Coro.Wait(1);
            }
            else
            {
                _objEffectObj.SetActive(true);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", token: Token);

                yield return Coro.Wait(0.5f);
                temp = _tableWares[_currentRoundCount].wrongTableWareParent;
                temp.DOMove(_tableWares[_currentRoundCount].rightTableWareParent.position,0.5f).SetLink(temp.gameObject);
                temp.DORotate( _tableWares[_currentRoundCount].rightTableWareParent.eulerAngles,0.5f).SetLink(temp.gameObject);
                
                _objEffectObj.transform.DOMove(_tableWares[_currentRoundCount].rightTableWareParent.position,0.5f).SetLink(_objEffectObj);
                yield return Coro.Wait(1.5f);
            }
            
            
            // Advanced before the checks, so a value of 1 means the first ware has just finished.
            _currentRoundCount++;
            // On the last round the camera glides to CameraEndPoint over 1.2 s, and the base
            // handling waits for it to arrive.
            if (_currentRoundCount == RoundCount)
            {
                _targetCamera.transform.DOMove(_cameraEndPoint.transform.position,1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                // Example: after the first entry (烤鸡盘子, index 0) the count is 1 and _chickenEffect
                // turns on; after the third entry (烤鱼盘子, index 2) the count is 3 and _fishEffect
                // turns on.
                if (_currentRoundCount == 1)
                {
                    _chickenEffect.SetActive(true);
                }
                else if(_currentRoundCount == 3)
                {
                    _fishEffect.SetActive(true);
                }
                
                base.OnAnswerRight(item);
            }
            


        }
        
    }
}
