/*
 * Runs a straw-collecting round with a bag. In each InitItems call, _straws is reordered, the
 * first four straws are taken, and each item is placed just above its straw on screen. A right
 * answer removes that straw from the scene pool, flies it along a three-point curve into the bag
 * while shrinking it, and parents it to the bag. On the last round every straw still left fades
 * out with a disappear effect. The bag then moves to the show point and shakes before the base
 * handler runs. The bag's animator controller is loaded asynchronously and wrapped in an override
 * controller.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using App.Main;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiShi0402Block";
        private Camera _targetCamera;
        private Transform _showPoint;
        private Transform _endPoint;

        /// <summary>
        /// GetPath puts the curve's middle point at this fraction of the straight line from the
        /// straw to the bag.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// These offsets lift the middle point along _endPoint's up and forward axes to make the
        /// arc.
        /// </summary>
        private readonly float _offestY = 2;
        private readonly float _offestZ = 0.5f;

        private Transform _strawAll;
        private List<Transform> _currentStraw = new List<Transform>();
        /// <summary>
        /// A shared three-point buffer that each GetPath call overwrites.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        /// <summary>
        /// Straws still in the scene. Collected straws are removed, so reshuffles and the final
        /// cleanup skip them.
        /// </summary>
        private List<Transform> _straws = new List<Transform>();

        private Animator _anim;

        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsXiShi0402ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            LoadBag();
        }

        /// <summary>
        /// This is async void, so InitGameData does not wait for it and the controller may be
        /// assigned after play starts. Failures are not returned to the caller.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (!Destroyed && res != null)
            {
                var controller = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = controller;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraw.Clear();

            // The list is reordered in place by OutOfOrder. It needs at least four straws, and
            // Items.Length must be four or fewer.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraw.Add(_straws[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                Vector3 itemPos = OnSetPos(_currentStraw[i].position, _targetCamera);
                // The 30-unit lift is multiplied by the UI root's x scale, so the gap stays
                // proportional when the UI is scaled.
                itemPos.y = itemPos.y + 30 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = itemPos;

                ((HsXiShi0402ItemWidget)Items[i]).SetItem(_currentStraw[i]);
            }

            // Items are positioned and bound to straws before the base sets their words.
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
            HsXiShi0402ItemWidget item = (HsXiShi0402ItemWidget)itemBase;

            item.SpecialHide();

            _currentRoundCount++;

            _straws.Remove(item.StrawTran);

            // The Put trigger fires at 0.8 s, which falls within the 1.2 s flight.
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");

                PlayPutBagSound();

            }, 0.8f);

            // The return value is ignored because DOPath reads the same _paths array.
            GetPath(item.StrawTran.position, _endPoint.position);

            // The shrink runs from 0.5 s to 1.2 s, so it ends as the path ends.
            item.StrawTran.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);

            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).OnStart(() =>
            {
                // Layer 0 is Unity's Default layer, applied when the flight begins.
                item.StrawTran.gameObject.SetLayer(0);
            }).SetLink(item.StrawTran.gameObject).OnComplete(() =>
            {
                // Parenting to the bag makes the straw follow the bag's later move to the show
                // point.
                item.StrawTran.SetParent(_anim.transform);

                if (_currentRoundCount == RoundCount)
                {
                    for (int i = 0; i < _straws.Count; i++)
                    {
                        // The last straw left reuses the original effect, and the others get
                        // copies under the same parent. For example, with three straws left, two
                        // copies are made.
                        if (i == _straws.Count - 1)
                        {
                            _dispearEffect.transform.position = _straws[i].transform.position;

                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            GameObject go = Object.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);

                            EffectManager.PlayHolders(go.name, go);
                        }

                        _straws[i].DOScale(0, 0.3f).SetLink(_straws[i].gameObject);
                    }

                    // After 0.8 s, the bag scales, rotates and moves to the show point over 1
                    // second. The base handler runs once the move completes.
                    AddTimeOut(() =>
                    {
                        _anim.transform.DOScale(_showPoint.lossyScale, 1).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1).SetLink(_anim.gameObject).OnComplete(() =>
                        {
                            _anim.SetTrigger("Shake");

                            base.OnAnswerRight(item);
                        });
                    }, 0.8f);

                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: with a start of (0,0,0), an end of (4,0,0), up of (0,1,0) and forward of
            // (0,0,1), secPos is (3,0,0) and the middle point is (3,2,0.5).
            Vector3 secPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = secPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _strawAll = FindObjectInGame<Transform>("草");

            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _straws.Add(_strawAll.GetChild(i));
            }

            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
