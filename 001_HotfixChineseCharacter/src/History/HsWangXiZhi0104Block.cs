/*
 * Runs a round-based picking game: each round, four scene objects chosen from one parent are
 * paired with UI items placed just above their projected screen positions. On a right answer, the
 * picked object flies along a three-point curve into an animated bag and then becomes a child of
 * it. After the last round, the objects still left are hidden, some with disappear effects, and
 * the bag moves to a show pose before the base class finishes the answer. _currentRoundCount, the
 * _straws list and the reused _paths array are shared across rounds.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 王羲之(0104) - 游戏部分Block
    /// </summary>
    public class HsWangXiZhi0104Block : HsGameBaseBlock
    {
        /// <summary>
        /// Fraction of the start-to-end distance at which the curve's middle point sits; 0.75 puts
        /// it three quarters of the way to the bag.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// Lift of the middle curve point along the drop target's up axis, in world units.
        /// </summary>
        private readonly float _offestY = 2.0f;
        /// <summary>
        /// Shift of the middle curve point along the drop target's forward axis; being negative, it
        /// pulls the point backwards.
        /// </summary>
        private readonly float _offestZ = -2.0f;

        private Vector3 _newPos;
        private List<Transform> _currentStraws = new();
        /// <summary>
        /// Filled again by GetPath on every right answer, so only one flight's points are held at a
        /// time.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        public const string NAME = "HsWangXiZhi0104Block";

        private Camera _targetCamera;
        private Transform _starwParent;
        private List<Transform> _straws = new();
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;
        private GameObject[] _disappearEffects;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWangXiZhi0104ItemWidget>(tran);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _starwParent = FindObjectInGame<Transform>("草药");
            // Every child of this parent is a candidate. Right answers remove entries later, so
            // the list shrinks over the game.
            for (int i = 0; i < _starwParent.childCount; i++)
            {
                _straws.Add(_starwParent.GetChild(i));
            }
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("BagShow");
            var _disappearEffectParent = FindObjectInGame<Transform>("消失特效");
            // The effects are paired with the remaining objects by index when the game ends.
            // Objects beyond this count are hidden with no effect.
            _disappearEffects = new GameObject[_disappearEffectParent.childCount];
            for (int i = 0; i < _disappearEffectParent.childCount; i++)
            {
                _disappearEffects[i] = _disappearEffectParent.GetChild(i).gameObject;
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        async void LoadBag()
        {
           // After the await, the Destroyed check keeps a block torn down during loading from
           // touching _bagAnim. If the load returns null, the bag keeps the controller it already
           // has.
           var overr = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }
            if (overr != null)
            {
                var myOverace = new AnimatorOverrideController(overr.Result);
                _bagAnim.runtimeAnimatorController = myOverace;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            // The first four entries are taken after OutOfOrder is applied, so _straws must hold
            // at least four, and Items.Length must not exceed four.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }
            // 设置华丽UI位置
            for (int i = 0; i < Items.Length; i++)
            {
                _newPos = OnSetPos(_currentStraws[i].position, _targetCamera);
                // The item is lifted by 70 units scaled by the UI root's x scale; with a scale of
                // 0.01 that is 0.7 world units above the object's screen point.
                _newPos.y +=  70f * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                (Items[i] as HsWangXiZhi0104ItemWidget).SetItem(_currentStraws[i]);
            }
            // The base call comes only after every item has been positioned and given its object.
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWangXiZhi0104ItemWidget item = itemBase as HsWangXiZhi0104ItemWidget;
            // The count rises before the flight, so the check in OnComplete already includes this
            // answer.
            _currentRoundCount++;
            // Removing the answered object leaves only unpicked objects for the end-of-game hide
            // loop.
            _straws.Remove(item.StrawTran);
            // The Put trigger fires at 0.8 s, while the 1.2 s flight is still running.
            AddTimeOut(() => 
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StrawTran.position, _downTran.position);
            // Scale and rotation start 0.5 s in and last 0.7 s, so they end at 1.2 s together with
            // the path tween.
            item.StrawTran.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DORotate(_downTran.eulerAngles, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.StrawTran.gameObject)
                .OnStart(() => 
                {
                    // The object's layer is set to 0 when the flight begins.
                    item.StrawTran.gameObject.SetLayer(0);
                })
                .OnComplete(() => 
                {
                    // Parenting to the bag makes the object follow the bag's later move to the
                    // show pose.
                    item.StrawTran.SetParent(_bagAnim.transform);
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() => 
                        {
                            // Only objects that were never picked remain in _straws here.
                            for (int i = 0; i < _straws.Count; i++)
                            {
                                if (i < _disappearEffects.Length)
                                {
                                    _disappearEffects[i].transform.position = _straws[i].position;
                                    _disappearEffects[i].SetActive(true);
                                }
                                _straws[i].gameObject.SetActive(false);
                            }

                            _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                            // In the final round, base.OnAnswerRight waits until the 1.6 s delay
                            // and the 1 s bag move are over. In other rounds it runs as soon as
                            // the flight ends.
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() => {
                                _bagAnim.SetTrigger("Shake"); 
                                base.OnAnswerRight(item);
                            });

                        }, 1.6f);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                    
                });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // With a start of (0,0,0), an end of (4,0,0) and a scale of 0.75, the center is
            // (3,0,0). That point is then offset by 2 along _downTran.up and by -2 along
            // _downTran.forward.
            var center = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = center + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }

    public class HsWangXiZhi0104ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsWangXiZhi0104ItemWidget(Transform transform) : base(transform)
        {
           
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            // The shake target is the scene object rather than the UI item, so the base widget's
            // shake applies to that object.
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
