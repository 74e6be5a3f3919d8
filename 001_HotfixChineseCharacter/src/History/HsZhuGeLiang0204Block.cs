/*
 * Runs a round-based answer game in which four randomly chosen children of a root become the
 * answer items, each placed over its object's screen position. A correct answer sends that object
 * along a three-point curve into a bag while shrinking it. After the final round, the remaining
 * objects vanish with a disappear effect and the bag moves to a display point. Base handling runs
 * only then. The bag's animator controller loads asynchronously from InitGameData.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using DG.Tweening;
using UnityEngine.Animations;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0204Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsZhuGeLiang0204Block);

        /// <summary>
        /// _scale puts the curve's middle point 80% of the way from start to end, and the offsets
        /// then lift it along the drop point's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 0.5f;
        private readonly float _offestZ = 0.5f;

        private List<Transform> _currentStraws = new List<Transform>();
        private Vector3[] _paths = new Vector3[3];
        private Camera _targetCamera;
        private Transform _root;
        private List<Transform> _straws = new List<Transform>();
        private GameObject _dispearEffect;
        private Transform _downTran;
        private Animator _bagAnim;
        private Transform _bagShowTran;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhuGeLiang0204ItemWidget>(tran);
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Because this is async void, the controller arrives later. The Destroyed check keeps a
        /// block torn down during the load from touching _bagAnim, and the loaded controller is
        /// wrapped in an AnimatorOverrideController.
        /// </summary>
        private async void LoadBag()
        {
            var animator = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if (animator != null)
            {
                var animatorOverrideController = new AnimatorOverrideController(animator.Result);
                _bagAnim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            // The list is shuffled and its first four entries are taken. This needs at least four
            // children under the root and no more than four Items, since each item indexes
            // _currentStraws.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_currentStraws[i].position, _targetCamera);
                ((HsZhuGeLiang0204ItemWidget)Items[i]).SetItem(_currentStraws[i]);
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
            // Example: a start of (0,0,0) and an end of (10,0,0) give a middle of (8,0,0) before
            // the 0.5 offsets. The same _paths array is overwritten on every call, and
            // OnAnswerRight reads the field instead of the return value.
            var middePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middePos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhuGeLiang0204ItemWidget item = (HsZhuGeLiang0204ItemWidget)itemBase;
            item.SpecialHide();
            // The round is counted and the object leaves _straws immediately, so at the end
            // _straws holds only objects that were never answered.
            _currentRoundCount++;
            _straws.Remove(item.StrawTran);
            this.AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            GetPath(item.StrawTran.position, _downTran.position);
            item.StrawTran.DOScale(0.05f, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            // The object and its children are set to layer 0 when the tween starts. The shrink
            // runs from 0.5 s to 1.2 s and ends together with the path.
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.StrawTran.gameObject).OnStart(() =>
            {
                item.StrawTran.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                item.StrawTran.SetParent(_bagAnim.transform);

                if (_currentRoundCount == RoundCount)
                {
                    this.AddTimeOut(()=>
                    {
                        // Each remaining object gets a disappear effect: the last one reuses the
                        // scene effect object, and the others get instantiated copies under the
                        // same parent. Every one of them is then scaled to zero.
                        for (int i = 0; i < _straws.Count; i++)
                        {
                            if (i == _straws.Count - 1)
                            {
                                _dispearEffect.transform.position = _straws[i].transform.position;
                                App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var tempEffect = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                EffectManager.PlayHolders(tempEffect.name, tempEffect);
                            }
                            _straws[i].localScale = Vector3.zero;
                        }
                        // After 0.8 s the bag scales, rotates and moves to the display point over
                        // 1 s. Only the move's completion triggers the shake and then, 0.5 s
                        // later, the base handling.
                        _bagAnim.transform.DOScale(_bagShowTran.localScale, 1.0f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1.0f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_bagShowTran.position, 1.0f).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                        {
                            _bagAnim.SetTrigger("Shake");
                            this.AddTimeOut(() =>
                            {
                                base.OnAnswerRight(item);
                            }, 0.5f);
                        });
                    }, 0.6f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _root = FindObjectInGame<Transform>("文具");

            for (int i = 0; i < _root.childCount; i++)
            {
                _straws.Add(_root.GetChild(i));
            }

            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _downTran = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _bagShowTran = FindObjectInGame<Transform>("Camera/背包显示点 (3)");
        }
    }
}
