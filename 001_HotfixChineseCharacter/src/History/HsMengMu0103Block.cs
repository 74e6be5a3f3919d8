/*
 * Each round picks four herb straws, places the item widgets over their screen positions and, on a
 * right answer, flies the chosen straw along a curve into a backpack under the camera while it
 * shrinks. Answered straws leave _straws, so later rounds choose from the rest. After the last
 * round, each remaining straw vanishes with a disappear effect. The backpack then moves to a
 * display point and shakes, and only then does base.OnAnswerRight run. The backpack's animator
 * controller loads asynchronously during game-data setup.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using System;
    using App.Main;
    using UnityEngine;
    using DG.Tweening;
    using Cysharp.Threading.Tasks;
    using static XPI.Res;
    using static Hotfix.AppCore;

    public class HsMengMu0103Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsMengMu0103Block);
        // 组件
        private Camera _targetCamera;
        private Animator _bagAnim;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;
        private Transform _itemAll;
        /// <summary>
        /// Fraction of the way to the bag's end point where the curve's middle point sits.
        /// </summary>
        private readonly float _scale = 0.8f;
        /// <summary>
        /// Offsets for that middle point along _endPoint's up and forward axes.
        /// </summary>
        private readonly float _offestY = 2.0f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// The straws for the current round; entry i belongs to Items[i].
        /// </summary>
        private List<Transform> _currentStraws = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];

        private List<Transform> _straws = new List<Transform>();

        
        private Vector3 _newPos;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _endPoint=FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect=FindObjectInGame("帐篷消失特效");
            _itemAll = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _straws.Add(_itemAll.GetChild(i));
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsMengMu0103ItemWidget>(tran);
            
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Called from InitGameData without being awaited, so the controller is assigned later; if
        /// the block is destroyed first, nothing is assigned.
        /// </summary>
        private async void LoadBag()
        {
            var resObj = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            var res = resObj as IRes<RuntimeAnimatorController>;
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }
            // Only four straws are taken, so Items.Length must not exceed four, and _straws must
            // hold at least four entries.
            for (int i = 0; i < Items.Length; i++)
            {
                _newPos = OnSetPos(_currentStraws[i].position, _targetCamera);
                // Raises the widget by 70 UI units times the root scale; a scale of 0.01 gives 0.7
                // world units.
                _newPos.y += 70 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                ((HsMengMu0103ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Opens the backpack; OnAnswerRight fires the Put trigger 0.8 s later.
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsMengMu0103ItemWidget item = (HsMengMu0103ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the straw keeps it out of later rounds and out of the final disappear pass.
            _straws.Remove(item.StrawTran);
            AddTimeOut(() => {  _bagAnim.SetTrigger("Put"); PlayPutBagSound(); }, 0.8f);
            GetPath(item.StrawTran.transform.position,  _endPoint.position);
            // Shrinking starts at 0.4 s and lasts 0.8 s, so it ends at 1.2 s together with the
            // path.
            item.StrawTran.transform.DOScale(0, 0.8f).SetLink(item.StrawTran.gameObject).SetDelay(0.4f);
            item.StrawTran.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.StrawTran.gameObject).
                OnStart(() =>
                {
                    item.StrawTran.gameObject.SetLayer(0);
                }).OnComplete(() =>
                {
                    _currentRoundCount++;
                    item.StrawTran.gameObject.SetActive(false);
                    if (_currentRoundCount >= RoundCount)
                    {
                        for (int i = 0; i < _straws.Count; i++)
                        {
                            // The last straw reuses the scene's own effect moved into place, while
                            // the others get copies under the same parent, so each straw has its
                            // own effect; straws are scaled to zero, not deactivated.
                            if (i==_straws.Count-1)
                            {
                                _dispearEffect.transform.position=_straws[i].transform.position;
                                App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                                _straws[i].transform.localScale = Vector3.zero;
                                continue;
                            }
                            var effect=GameObject.Instantiate(_dispearEffect, _straws[i].transform.position,Quaternion.identity, _dispearEffect.transform.parent);
                            App.Main.EffectManager.PlayHolders(effect.name, effect);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                        // Scale, rotation and move run in parallel after a 0.8 s delay, and only
                        // the move's completion continues the flow.
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_bagAnim.gameObject).SetDelay(0.8f);
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_bagAnim.gameObject).SetDelay(0.8f);
                        _bagAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_bagAnim.gameObject).SetDelay(0.8f).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Shake");
                            AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            
        }
        /// <summary>
        /// The middle point is start + (end - start) * 0.8 + up * 2 + forward * 0.5; with start
        /// (0,0,0), end (10,0,0), up (0,1,0) and forward (0,0,1) it is (8,2,0.5), and CatmullRom
        /// passes through all three points.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            Vector3 pos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] =pos+_endPoint.up* _offestY+ _endPoint.forward* _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }


    public class HsMengMu0103ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }

        protected HsMengMu0103ItemWidget(Transform transform) : base(transform)
        {
        }


        /// <summary>
        /// Makes the straw the shake target, shaking 0.3 on x and y only.
        /// </summary>
        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;
        }
    }
}
