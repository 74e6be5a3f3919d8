/*
 * Runs rounds where four scene slips become the answer targets, and each right answer flies its
 * slip into an animated bag. InitItems draws four slips, places each item widget from its slip's
 * position and binds them. A right answer hides the widget and tweens the slip along a three-point
 * path while the bag gets its Put trigger, then parents the slip to the bag. After the last round
 * every unused slip is hidden under a disappear effect, the bag moves to the camera end pose, and
 * only then does the base handling run.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaQian0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaQian0202Block";
        private Camera _targetCamera;
        private Transform _itemAll;
        private Transform _downTran;
        private Animator _bagAnima;
        private Transform _bagShowTran;
        private GameObject _dispearEffect;
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 0.3f;
        private readonly float _offestZ = -1f;
        private List<Transform> _currentItems = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _itemList = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSiMaQian0202ItemWidget>(tran);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _itemAll = FindObjectInGame<Transform>("竹简");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/CameraEnd");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        /// <summary>
        /// This is started from InitGameData without being awaited, so the bag keeps its old
        /// controller until the load returns. A destroyed block stops after the await.
        /// </summary>
        private async void LoadBag()
        {
            var resBag = await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                "historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if(resBag != null)
            {
                AnimatorOverrideController resetBagAnima = new AnimatorOverrideController(resBag.Result);
                _bagAnima.runtimeAnimatorController = resetBagAnima;
            }
        }
        protected override void InitItems(List<string> words)
        {
            _currentItems.Clear();
            _itemList.OutOfOrder();
            // It takes the first four entries after OutOfOrder, so the scene needs at least four
            // slips and Items may hold at most four.
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget is placed by OnSetPos from its slip's world position and the 3D
                // camera.
                Items[i].transform.position = OnSetPos(_currentItems[i].position, _targetCamera);
                (Items[i] as HsSiMaQian0202ItemWidget)!.SetItem(_currentItems[i]);
            }
            base.InitItems(words);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // The bag opens in the same step as the right-answer sound.
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The control point sits 75% of the way to the end, then shifts 0.3 along the drop
            // point's up and -1 along its forward. Start (0,0,0) and end (4,0,0) give (3,0,0)
            // before the shift. The result is written into the shared _paths array.
            var centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsSiMaQian0202ItemWidget;
            item.SpecialHide();
            _currentRoundCount++;
            // Removing the answered slip leaves only unused slips for the cleanup after the last
            // round.
            _itemList.Remove(item.Bamboo);
            // This is timed against the 1.2 s path: the bag gets Put at 0.8 s, and the scale tween
            // runs from 0.5 s to 1.2 s.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.Bamboo.position, _downTran.position);
            item.Bamboo.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.Bamboo.gameObject);
            item.Bamboo.DORotate(_downTran.eulerAngles, 0.5f).SetLink(item.Bamboo.gameObject);
            item.Bamboo.DOPath(_paths, 1.2f, PathType.CatmullRom, resolution: 10).SetLink(item.Bamboo.gameObject).OnStart(() =>
            {
                item.Bamboo.gameObject.SetLayer(LayerMask.NameToLayer("Default"), true);
            }).OnComplete(() =>
            {
                // Parenting to the bag makes the slip follow the bag's final move.
                item.Bamboo.SetParent(_bagAnima.transform);
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        // The last remaining slip reuses the scene effect object, and the others
                        // get copies under the same parent, so an effect plays at each slip.
                        for (int i = 0; i < _itemList.Count; i++)
                        {
                            if (i == _itemList.Count - 1)
                            {
                                _dispearEffect.transform.position = _itemList[i].transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var go = Object.Instantiate(_dispearEffect, _itemList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(go.name, go);
                            }
                            _itemList[i].gameObject.SetActive(false);
                        }
                        _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                        _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                        // The bag scales, turns and moves to CameraEnd over 1 s. Shake and the
                        // base handling wait for the move to finish.
                        _bagAnima.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                        {
                            _bagAnima.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }, 1.6f);
                }
                else
                    base.OnAnswerRight(item);
            });
        }
    }
}
