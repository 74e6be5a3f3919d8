/*
 * Runs a level where herbs from the scene are bound to the answer items, and each correct answer
 * flies its herb along a curve into a backpack. InitGameData starts loading the backpack's
 * animator controller without waiting for it. InitItems reorders the herb pool, takes four herbs
 * for the round and places each item widget over its herb. A correct answer removes the herb from
 * the pool and tweens it into the backpack. After RoundCount answers the remaining herbs vanish
 * with an effect, and the backpack moves to a show point and shakes before base handling. _straws
 * is shared state: FindGameObject fills it, each round reorders it and each correct answer shrinks
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using DG.Tweening;
using App.Main;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0202Block : HsGameBaseBlock
    {
        #region 组件或属性
        /// <summary>
        /// Scratch position reused for each item in InitItems.
        /// </summary>
        private Vector3 _newPos;
        public const string NAME = "HsLiBai0202Block";
        #endregion

        #region 悬浮按钮组件或属性
        #endregion

        #region 左上角字体组件或属性
        #endregion

        #region 关卡组件或属性
        Camera _sceneCamera;
        Animator _bagAnim;
        Transform _showPoint;
        Transform _endPoint;
        Transform _itemAll;
        GameObject _dispearEffect;
        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// 添加item
        /// </summary>
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsLiBai0202ItemWidget>(tran);
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Nothing waits for this load; the controller is wrapped in an override controller and
        /// assigned only if the block still exists and the result is not null.
        /// </summary>
        private async void LoadBag(){
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",Token);
            if(this.Destroyed)
                return;
            if(res!=null)
            {
                AnimatorOverrideController aoc = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = aoc;
            }
        }

        /// <summary>
        /// 初始化item
        /// </summary>
        /// <param name="words"></param>
        protected override void InitItems(List<string> words)
        {

            _currentStraws.Clear();
            // After OutOfOrder the first four herbs make up the round, so the pool must hold at
            // least four and Items may have no more than four entries.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget goes to its herb's position as mapped by OnSetPos, then 70 units up
                // scaled by the UI root's x scale; a root scale of 0.01 lifts it 0.7 world units.
                _newPos = OnSetPos(_currentStraws[i].position, _sceneCamera);
                _newPos.y += 70 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                (Items[i] as HsLiBai0202ItemWidget).SetItem(_currentStraws[i]);
            }

            // Base setup runs only after the items are placed and bound to their herbs.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The correct-answer sound also opens the backpack and plays its open sound.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        /// <summary>
        /// 答对删除物品
        /// </summary>
        /// <param name="itemBase"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLiBai0202ItemWidget item = itemBase as HsLiBai0202ItemWidget;

            item.SpecialHide();
            // Taking the herb out of the pool keeps it out of later rounds and out of the final
            // vanish effect.
            _straws.Remove(item.StrawTran);

            // Put fires 0.8s in, while the 1.2s flight is still running.
            AddTimeOut(()=> {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            // Fills the shared _paths array that DOPath reads below.
            GetPath(item.StrawTran.transform.position, _endPoint.position);
            
            // Shrinks to zero from 0.4s to 1.2s, so it ends with the flight.
            item.StrawTran.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.StrawTran.gameObject);

            item.StrawTran.transform.
                DOPath(_paths, 1.2f, PathType.CatmullRom).
                        SetLink(item.StrawTran.gameObject).
                                OnStart(() =>
                                {
                                    item.StrawTran.gameObject.SetLayer(0);
                                })
                                .OnComplete(() =>
                                {
                                    // The round counter goes up only when a flight completes.
                                    _currentRoundCount++;
                                    item.StrawTran.gameObject.SetActive(false);
                                    if(_currentRoundCount >= RoundCount)
                                    {
                                        // Every herb left in the pool vanishes: the scene effect
                                        // object itself moves to the last herb and plays, and the
                                        // others get clones under the same parent, while each herb
                                        // is hidden by zero scale.
                                        for(int i = 0; i < _straws.Count; i++)
                                        {
                                            if(i == _straws.Count - 1)
                                            {
                                                _dispearEffect.transform.position = _straws[i].transform.position;
                                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                                _straws[i].transform.localScale = Vector3.zero;
                                                continue;
                                            }
                                            GameObject dspE = UnityEngine.Object.Instantiate(_dispearEffect, _straws[i].transform.position,
                                                UnityEngine.Quaternion.identity, _dispearEffect.transform.parent);
                                            EffectManager.PlayHolders(dspE.name, dspE);
                                            _straws[i].transform.localScale = Vector3.zero;
                                        }

                                        // After 0.8s the backpack tweens over 1s to the show
                                        // point's scale, rotation and position; when the move ends
                                        // it shakes, and base handling follows 0.5s later.
                                        _bagAnim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                                        _bagAnim.transform.DOMove(_showPoint.position, 1).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                                        {
                                            _bagAnim.SetTrigger("Shake");
                                            AddTimeOut(()=> { base.OnAnswerRight(item); }, 0.5f);
                                        });
                                        // In the final round this return skips the immediate base
                                        // call below.
                                        return;
                                    }

                                    base.OnAnswerRight(item);
                                });
        }

        /// <summary>
        /// GetPath overwrites this array for every answer.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private List<Transform> _straws = new List<Transform>();
        private List<Transform> _currentStraws = new List<Transform>();
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            // The control point sits 75% of the way, raised 2 along the end point's up and 0.5
            // along its forward; start (0,0,0), end (4,0,0), up = y and forward = z give
            // (3,2,0.5).
            Vector3 pos = ((endPos - starPos) * _scale) + starPos;

            _paths[0] = starPos;
            _paths[1] = pos + _endPoint.up*_offestY + _endPoint.forward*_offestZ;
            _paths[2] = endPos;

            return _paths;
        }

        #region 深度接口

        protected override void FindGameObject()
        {
            base.FindGameObject();
            #region 关卡

            _sceneCamera = FindObjectInGame<Camera>("Camera");

            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");

            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");

            // Every child of this root joins the herb pool.
            _itemAll = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _straws.Add(_itemAll.GetChild(i));
            }

            // The last herb reuses this effect, and the other herbs get clones of it.
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            #endregion

        }
        #endregion
    }

    public class HsLiBai0202ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        protected HsLiBai0202ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Binds the herb to the item and makes it the shake target with a shake of (0.3,0.3,0).
        /// </summary>
        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f,0.3f,0);
            _shakeTran = item;
        }
    }
}
