/*
 * Runs a herb stage where answer items are paired with herbs in the scene, and each right answer
 * flies the picked herb along a curve into a backpack. FindGameObject collects every herb under
 * the herb parent. InitItems takes four herbs and places each item above its herb. OnAnswerRight
 * drops the herb from _straws, animates it into the bag and counts the round. After the last
 * round, every herb left in _straws is hidden behind a disappear effect. The backpack then moves
 * to the show point and shakes before the base handler runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunBin0103Block";
        private Transform _showPoint;
        private Transform _endPoint;
        private List<Transform> _straws = new List<Transform>();
        private List<Transform> _currentStraws = new List<Transform>();
        /// <summary>
        /// Fraction of the start-to-end distance where GetPath puts its middle point.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private Animator _anim;
        private Camera _scecneCamera;
        private Vector3 _newPos;
        private GameObject _dispearEffect;
        // 所有草药的父节点
        private Transform _itemAll;
        /// <summary>
        /// Reused buffer of start, middle and end points, filled by GetPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Items are created as HsSunBin0103ItemWidget, which the casts in InitItems and
            // OnAnswerRight depend on.
            Items[index] = AddWidget<HsSunBin0103ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (!Destroyed && res != null)
            {
                // The loaded controller is wrapped in an AnimatorOverrideController before being
                // assigned to the bag animator.
                AnimatorOverrideController controller = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = controller;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _scecneCamera = FindObjectInGame<Camera>("Camera");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _itemAll = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++) {
                _straws.Add(_itemAll.GetChild(i));
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            _straws.OutOfOrder();
            // Needs at least four herbs, and Items.Length must not exceed four or
            // _currentStraws[i] goes out of range.
            for (int i = 0; i < 4; i++) {
                _currentStraws.Add(_straws[i]);
            }
            for (int i = 0; i < Items.Length; i++) {
                // 计算坐标同比例缩放
                _newPos = OnSetPos(_currentStraws[i].position + Vector3.up * 0.8f * AppCore.UI.UIRoot.transform.localScale.x, _scecneCamera);
                // The lift scales with the UI root: at a root scale of 0.01, the item sits 0.008
                // above its herb before OnSetPos converts the position.
                Items[i].transform.position = _newPos;
                ((HsSunBin0103ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }
            // Items are positioned before the base initialisation runs.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // 得到item 并隐藏它
            HsSunBin0103ItemWidget item = (HsSunBin0103ItemWidget)itemBase;
            item.SpecialHide();

            // 在list中移除该item并隐藏
            _straws.Remove(item.StrawTran);
            // After the Remove above, _straws holds only the unpicked herbs, which the final round
            // clears.
            item.Hide();

            // 0.8秒后背包反馈放置草药行为开始
            AddTimeOut(() => {
                _anim.SetTrigger("Put");
            }, 0.8f);

            // 为草药计算飞入背包的路线坐标
            GetPath(item.StrawTran.position, _endPoint.position);

            // 0.5秒后草药开始缩小
            item.StrawTran.DOScale(0, 0.7f).SetDelay(0.5f)
            .SetLink(item.StrawTran.gameObject).OnStart(()=>
            {
                // Shrinking runs from 0.5 s to 1.2 s and ends with the 1.2 s path, so the herb
                // vanishes as it reaches the bag.
                PlayPutBagSound();
            });
            
            // 草药沿起点、修正后的中点、终点的轨迹飞入背包
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D)
            .SetLink(item.StrawTran.gameObject).OnStart(()=>
            {
                // The herb moves to layer 0 as soon as its flight starts.
                item.StrawTran.gameObject.SetLayer(0, true);
            }).OnComplete(()=>
            {
                // Only the completed flight counts the round.
                _currentRoundCount++;
                // 最后一个草药放入后先将剩余草药全部消失，再执行背包的相关行为
                if (_currentRoundCount == RoundCount)
                {
                    // If _straws is empty, no disappear effect plays.
                    for (int i = 0; i < _straws.Count; i++)
                    {
                        // The last remaining herb reuses the scene effect object itself. Every
                        // other herb gets a clone under the same parent.
                        if (i == _straws.Count - 1)
                        {
                            _dispearEffect.transform.position = _straws[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            var obj = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(obj.name, obj);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                    }
                    
                    // 背包切换到展示位置功能
                    _anim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_anim.gameObject);
                    // Scale, rotation and move all start 0.8 s after the last herb lands and take
                    // 1 s.
                    _anim.transform.DORotate(_showPoint.eulerAngles, 1).SetDelay(0.8f).SetLink(_anim.gameObject);
                    _anim.transform.DOMove(_showPoint.position, 1).SetDelay(0.8f).SetLink(_anim.gameObject).OnComplete(() =>
                    {
                        _anim.SetTrigger("Shake");
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        /// <summary>
        /// Example: from (0,0,0) to (10,0,0), the centre is (8,0,0). With _endPoint up (0,1,0) and
        /// forward (0,0,1), the middle point becomes (8,2,0.5). CatmullRom passes through all three
        /// points.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
