/*
 * Runs a collecting game in which each right answer flies the common item effect from the item to
 * the position OnSetPos returns for the current round's tool. The tool then follows a curve into
 * the bag's EndPoint while shrinking, and the bag plays "Put". _currentRoundCount indexes the tool
 * children and increments only when a tool has landed. After the last round, the bag moves,
 * rotates and scales to the show point, shakes, and only then reaches base.OnAnswerRight.
 * PlayRightSound opens the bag.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static XPI.Res;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsWangXiMeng0202Block";

        private Camera _targetCamera;
        private Transform _itemEffectTran;
        private Transform _downTran;
        private Transform _bagShowTran;
        private Animator _bagAni;
        private Transform[] _toolTrans;

        private Vector3[] _paths = new Vector3[3];
        private Vector3 _moveEnd;

        private readonly float _scale = 0.8f;
        private readonly float _offestY = 0.5f;
        private readonly float _offestZ = 0.3f;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // A single effect instance is requested, and it is reused for every round.
            _itemEffectNum = 1;
        }

        /// <summary>
        /// 节点绑定
        /// </summary>
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _downTran = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _bagShowTran = FindObjectInGame<Transform>("Camera/展示点");
            _bagAni = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            Transform tempTran = FindObjectInGame<Transform>("道具");
            // The child order of the tools node sets the round order.
            _toolTrans = new Transform[tempTran.childCount];
            for (int i = 0; i < tempTran.childCount; i++)
            {
                _toolTrans[i] = tempTran.GetChild(i);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // LoadBag is async void, so InitGameData returns before the bag's controller is
            // assigned.
            LoadBag();
        }

        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token, default(ReleasePolicy));
            if (Destroyed)
                return;
            if (res != null)
            {
                // The loaded controller is wrapped in an override controller before the bag
                // Animator gets it.
                AnimatorOverrideController anim = new AnimatorOverrideController(res.Result);
                _bagAni.runtimeAnimatorController = anim;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Fixes the x positions of the first four items' parents before the base layout runs.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // Hides the flying effect and triggers the bag's "Open".
            _itemEffectTran.gameObject.SetActive(false);
            PlayOpenBagSound();
            _bagAni.SetTrigger("Open");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The tool is chosen by the round being answered, before the counter moves on inside
            // the completion callback.
            _moveEnd = OnSetPos(_toolTrans[_currentRoundCount].position, _targetCamera);
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // "Put" fires 1.3 s after arrival, while the tool is still on its path (the path
                // runs from 0.5 s to 1.7 s; the shrink runs from 1 s to 1.7 s).
                AddTimeOut(() =>
                {
                    _bagAni.SetTrigger("Put");
                    PlayPutBagSound();
                }, 1.3f);
                Transform tran = _toolTrans[_currentRoundCount];
                GetPath(tran.position);
                tran.DOScale(0, 0.7f).SetDelay(1).SetLink(tran.gameObject);
                // A Catmull-Rom curve through the three points that GetPath writes into _paths.
                // The tool moves to the Default layer when the curve starts.
                tran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D,10).SetDelay(0.5f).SetLink(tran.gameObject).
                    OnStart(()=> 
                    {
                        tran.gameObject.SetLayer(ChineseCharacterLayerType.Default,true);
                    }).
                    OnComplete(() =>
                    {
                        // Parenting the tool to the bag makes it follow the bag's later move to
                        // the show point.
                        tran.SetParent(_bagAni.transform);
                        _currentRoundCount++;
                        // The last round waits 1.6 s, then tweens the bag for one second to
                        // _bagShowTran's world scale, rotation and position.
                        if (_currentRoundCount == RoundCount)
                        {
                            AddTimeOut(() => 
                            {
                                _bagAni.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAni.gameObject);
                                _bagAni.transform.DORotate(_bagShowTran.eulerAngles, 1, RotateMode.Fast).SetLink(_bagAni.gameObject);
                                _bagAni.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAni.gameObject).OnComplete(()=> 
                                {
                                    _bagAni.SetTrigger("Shake");
                                    base.OnAnswerRight(item);
                                });
                            }, 1.6f);
                        }
                        else
                            base.OnAnswerRight(item);
                    });
            });
        }

        /// <summary>
        /// The middle point lies 80% of the way from the start to the EndPoint, raised 0.5 along
        /// its up and 0.3 along its forward. For example, start (0,0,0) and end (10,0,0) with up =
        /// y and forward = z give a middle point of (8, 0.5, 0.3).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos)
        {
            Vector3 centerPos = (_downTran.position - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = _downTran.position;
            return _paths;
        }
    }
}
