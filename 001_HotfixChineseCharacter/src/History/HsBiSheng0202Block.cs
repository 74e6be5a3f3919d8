/*
 * Runs a collecting round in which each correct answer flies the answer's scene object along a
 * curve into the _bagAnim animator, and the final answer clears the leftover objects and moves
 * _bagAnim to _showPoint. FindGameObject puts every child of _itemAll into _straws, and InitItems
 * binds four of them to the item widgets. OnAnswerRight removes the answered object from _straws,
 * so once the last round ends _straws holds only objects that were never answered. LoadBag
 * replaces _bagAnim's controller when its load finishes, and the triggers Open, Put and Shake are
 * fired from the answer flow.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBiSheng0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsBiSheng0202Block";

        private Camera _targetCamera;
        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;
        private Transform _itemAll;
        private GameObject _dispearEffect;

        /// <summary>
        /// These three values shape GetPath's middle control point: 0.8 puts it 80% of the way from
        /// start to end, then it is raised 2 units along _endPoint.up and pushed 0.5 along
        /// _endPoint.forward.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;

        /// <summary>
        /// _currentStraws holds this round's picks and matches Items by index, while _straws keeps
        /// every object not yet answered.
        /// </summary>
        private List<Transform> _currentStraws = new List<Transform>();
        /// <summary>
        /// GetPath reuses this one array on every call, and OnAnswerRight passes the field straight
        /// to DOPath.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private List<Transform> _straws = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
            _itemAll = FindObjectInGame<Transform>("草药");
            // Every child of _itemAll becomes a candidate, and InitItems needs at least four of
            // them.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _straws.Add(_itemAll.GetChild(i));
            }
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsBiSheng0202ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Nothing awaits this async void method. The Destroyed check after the await skips the
        /// assignment once the block is gone, and a null result keeps the animator's current
        /// controller.
        /// </summary>
        async void LoadBag()
        {
            IRes<RuntimeAnimatorController> searchRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (searchRes != null)
            {
                AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(searchRes.Result);
                _bagAnim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            // OutOfOrder is applied to the whole pool before the first four entries are taken, and
            // Items must have no more than four entries because _currentStraws[i] is read up to
            // Items.Length - 1.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget is placed at the position OnSetPos derives from its object's world
                // position and _targetCamera, and SetItem then binds that object to the widget.
                Items[i].transform.position = OnSetPos(_currentStraws[i].position, _targetCamera);
                ((HsBiSheng0202ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // For example, with start (0,0,0), end (10,0,0), up (0,1,0) and forward (0,0,1),
            // modeltPos is (8,0,0) and the middle point becomes (8,2,0.5).
            Vector3 modeltPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = modeltPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBiSheng0202ItemWidget item = (HsBiSheng0202ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the object before the tween ends keeps it out of the clearing loop that
            // runs after the final round.
            _straws.Remove(item.StrawTran);
            //播放飞入动画
            AddTimeOut(() =>
            {
                // Put fires 0.8 s in, while the 1.2 s path is still running.
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StrawTran.transform.position, _endPoint.position);
            // The shrink starts at 0.4 s and lasts 0.8 s, so the object reaches zero scale just as
            // the 1.2 s path ends.
            item.StrawTran.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.StrawTran.gameObject);
            // CatmullRom through start, raised middle and end gives a curved arc, and the layer
            // change to 0 is applied once the tween starts.
            item.StrawTran.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.StrawTran.gameObject).OnStart(() =>
            {
                item.StrawTran.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                // The counter rises only when the flight ends, so the last-round test sees a count
                // that includes this answer.
                _currentRoundCount++;
                item.StrawTran.gameObject.SetActive(false);
                if (_currentRoundCount >= RoundCount)
                {
                    //帐篷隐藏
                    for (int i = 0; i < _straws.Count; i++)
                    {
                        // The last leftover reuses the scene's _dispearEffect object itself, while
                        // every other leftover gets a clone under the same parent, so each
                        // position plays its own effect. Scaling to zero hides the objects without
                        // deactivating them.
                        if (i == _straws.Count - 1)
                        {
                            _dispearEffect.transform.position = _straws[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            GameObject eff = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(eff.name, eff);

                            _straws[i].transform.localScale = Vector3.zero;
                        }
                    }
                    // All three tweens share the 0.8 s delay and 1 s duration. Only the move's
                    // OnComplete continues the flow: it fires Shake and calls the base handler 0.5
                    // s later.
                    _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                    _bagAnim.transform.DOMove(_showPoint.position, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                    {
                        _bagAnim.SetTrigger("Shake");
                        AddTimeOut(() =>
                        {
                            base.OnAnswerRight(item);
                        }, 0.5f);
                    });
                }
                else
                {
                    // In rounds before the last, control passes to the base handler as soon as the
                    // flight completes.
                    base.OnAnswerRight(item);
                }
            });
        }
    }
}
