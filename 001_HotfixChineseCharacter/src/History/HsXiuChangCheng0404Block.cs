/*
 * Loads a stone prefab and attaches an instance to each answer item. On a right answer the item's
 * stone grows and moves to a gathering point, then the catapult stone flies along a curved path to
 * the current round's end point, and an explosion plays there before the base handling runs.
 * FindGameObject collects the end points as ordered children of a container. InitGameData computes
 * the gathering point and saves the launch position so the catapult stone can be put back after
 * each shot.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0404Block: HsGameBaseBlock
    {
        private          GameObject _itemPre;
        /// <summary>
        /// Fraction of the way from launch to end point at which the path's middle point is placed.
        /// </summary>
        private readonly float      _upScale = 0.9f;
        /// <summary>
        /// Upward lift of the middle point. Example: launch (0,0,0) and end (10,0,0) give a middle
        /// point of (9,11,0).
        /// </summary>
        private readonly float      _upTime  = 11f;
        private readonly float      _flyTime = 1.2f;
        /// <summary>
        /// Uniform scale the item's stone grows to while it moves to the gathering point.
        /// </summary>
        private readonly float      _scale   = 160f;
        private          Vector3    _targetPos;
        private          Vector3    _oldPos;
        /// <summary>
        /// Reused for every shot; all three points are rewritten before each DOPath.
        /// </summary>
        private          Vector3[]  _path    = new Vector3[3];

        public const string NAME = nameof(HsXiuChangCheng0404Block);
        private Camera        _sceneCamera;
        private Animator      _anim;
        private GameObject    _shootObj;
        private Transform     _boomEffect;
        private Transform[]   _endPoint;


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim        = FindObjectInGame<Animator>("汉字@投石机_互动_投石");
            _shootObj    = FindObjectInGame("汉字@投石机_互动_投石/新汉字-石头");
            _boomEffect  = FindObjectInGame<Transform>("轰炸特效");
            Transform effect = FindObjectInGame<Transform>("Pos");
            // End point i is the landing spot for round i, indexed by _currentRoundCount.
            _endPoint = new Transform[effect.childCount];
            for (int i = 0; i < effect.childCount; i++) 
            { 
                _endPoint[i] = effect.GetChild(i);
            }
        }  

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _targetPos = OnSetPos(_shootObj.transform.position, _sceneCamera);
            // The depth is fixed at 100 whatever OnSetPos returns for z.
            _targetPos.z = 100f;
            _oldPos    = _shootObj.transform.position;
        }

        protected override async UniTask Load()
        {

            var res = await Res.LoadAsync<GameObject>("hscharacterxiuchangcheng.seg/prefab/item/石头.prefab", Token);
            if (Destroyed == false)
            {
                if (res != null && res.Result != null)
                {
                    this._itemPre = res.Result;
                }
                // SuppressCancellationThrow returns cancellation as a result instead of throwing
                // it. A missing prefab leaves _itemPre null, so widgets are created without a
                // stone.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiuChangCheng0404ItemWidget>(tran);
            if (this._itemPre != null)
            {
                var obj = Object.Instantiate(this._itemPre, tran);
                ((HsXiuChangCheng0404ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsXiuChangCheng0404ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0404001.ogg", Token);
            item.Effect.DOScale(_scale, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_targetPos, 1f).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                _path[0] = _shootObj.transform.position;
                _path[1] = (_endPoint[_currentRoundCount].position - _shootObj.transform.position) * _upScale + Vector3.up * _upTime + _shootObj.transform.position;
                _path[2] = _endPoint[_currentRoundCount].position;
                // Zero scale hides the item's stone once the catapult stone takes over; the item
                // widget's ShowItem restores its scale.
                item.Effect.localScale = Vector3.zero;
                _shootObj.SetActive(true);
                _anim.SetTrigger("投石");
                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0404002.ogg", Token);
                // A Catmull-Rom path through the three points makes a smooth arc from the launch
                // point over the raised middle to the end point. It starts 0.15 s after the throw
                // trigger.
                _shootObj.transform.DOPath(_path, _flyTime, PathType.CatmullRom).SetDelay(0.15f).SetLink(_shootObj.gameObject).OnComplete(() =>
                {
                    _boomEffect.position = _endPoint[_currentRoundCount].position;
                    App.Main.EffectManager.PlayHolders(_boomEffect.name, _boomEffect.gameObject);
                    // Advanced after the explosion is placed, so the next shot aims at the next
                    // end point.
                    _currentRoundCount++;
                    _shootObj.SetActive(false);
                    // Putting the stone back at the launch point ensures the next _path[0] starts
                    // from the same place.
                    _shootObj.transform.position = _oldPos;
                    base.OnAnswerRight(item);
                });
            });
        }
    }
}
