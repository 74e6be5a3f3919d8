/*
 * Runs a round-based game in which each answer item is pinned over one of the scissor children in
 * the scene. FindGameObject gathers those scissors, InitItems picks four and places the items over
 * them, and the bag's animator controller is swapped in asynchronously. On a right answer the
 * linked scissor flies along a curved three-point path into the bag, which opens, takes it in and,
 * after the final round, moves to a display pose and shakes. Meanwhile every scissor that was
 * never answered vanishes with an effect. _currentRoundCount and the shared _paths buffer carry
 * state between answers.
 */
using App.Main;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using System;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsCaoChong0404Block";
        private Camera _targetCamera;
        private Transform _scissorTran;
        private Animator _bagAnima;
        private Transform _downTran;
        private Transform _bagShowTran;
        private GameObject _dispearEffect;//帐篷消失特效
        /// <summary>
        /// Shape of the flight curve in GetPath: the middle point sits 75% of the way from start to
        /// landing point, then is lifted 1 unit along the landing point's up and 0.5 along its
        /// forward.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 1f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// The four scissors chosen for this round, index-matched to Items.
        /// </summary>
        private List<Transform> _currentScissor = new List<Transform>();
        /// <summary>
        /// Reused buffer that GetPath overwrites on every answer before the path tween is built
        /// from it.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// Scissors not yet flown into the bag; each right answer removes one, so at the end it
        /// holds exactly the ones to make vanish.
        /// </summary>
        private List<Transform> _scissor = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;//禁止创建驻留特效
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCaoChong0404ItemWidget>(tran);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _scissorTran = FindObjectInGame<Transform>("剪刀");
            _bagAnima = FindObjectInGame<Animator>("汉字@背包_剧情_NOani_0");
            _downTran = FindObjectInGame<Transform>("汉字@背包_剧情_NOani_0/落点位置");
            _bagShowTran = FindObjectInGame<Transform>("背包展示位置");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            for (int i = 0; i < _scissorTran.childCount; i++)
            {
                _scissor.Add(_scissorTran.GetChild(i));
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }
        /// <summary>
        /// Not awaited by callers; the Destroyed check stops it writing to a torn-down block, and
        /// on a null result the bag keeps its current controller.
        /// </summary>
        private async void LoadBag()
        {
            var res = await Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController overrideVer = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = overrideVer;
            }
        }
        protected override void InitItems(List<string> words)
        {
            _currentScissor.Clear();
            _scissor.OutOfOrder();
            // Takes the first four entries of _scissor after OutOfOrder, so _scissor must hold at
            // least four here.
            for (int i = 0; i < 4; i++)
            {
                _currentScissor.Add(_scissor[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                // Item i is placed at the camera-mapped position of scissor i, and SetItem links
                // the widget to that same scissor for the later flight.
                Items[i].transform.position = OnSetPos(_currentScissor[i].position, _targetCamera);
                (Items[i] as HsCaoChong0404ItemWidget).SetItem(_currentScissor[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();//打开背包音效
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsCaoChong0404ItemWidget)itemBase;
            item.SpecialHide();
            _currentRoundCount++;
            // Removing the answered scissor keeps it out of the vanishing loop in the finale.
            _scissor.Remove(item.Scissor);
            // Must run before DOPath below, which builds its path from _paths.
            GetPath(item.Scissor.position, _downTran.position);
            // The Put trigger fires at 0.8s, partway through the 1.2s flight.
            AddTimeOut(() =>
            {
                _bagAnima.SetTrigger("Put");
                PlayPutBagSound();//放入背包音效
            }, 0.8f);
            // Scaling starts at 0.5s and lasts 0.7s, so it ends with the 1.2s path at the landing
            // point's world scale.
            item.Scissor.DOScale(_downTran.lossyScale, 0.7f).SetDelay(0.5f).SetLink(item.Scissor.gameObject);
            item.Scissor.DOPath(_paths, 1.2f, PathType.CatmullRom).SetLink(item.Scissor.gameObject).OnStart(() =>
            {
                //开始时设置为默认图层
                item.Scissor.gameObject.SetLayer(0, true);
            }).OnComplete(
                () =>
                {
                    // Only the final round runs the finale; earlier rounds complete as soon as the
                    // scissor lands.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            for (int i = 0; i < _scissor.Count; i++)
                            {
                                // The last leftover scissor reuses the scene's effect object and
                                // each other one gets an instantiated copy under the same parent,
                                // so every leftover gets its own effect; an empty list plays none.
                                if (i == _scissor.Count - 1)
                                {
                                    _dispearEffect.transform.position = _scissor[i].transform.position;
                                    EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);

                                }
                                else
                                {
                                    var dispearEffect = GameObject.Instantiate(_dispearEffect, _scissor[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                    EffectManager.PlayHolders(dispearEffect.name, dispearEffect);
                                }
                                _scissor[i].gameObject.SetActive(false);
                            }
                            // Parenting the landed scissor to the bag makes it follow the bag's
                            // move, scale and rotation.
                            item.Scissor.SetParent(_bagAnima.transform);
                            _bagAnima.transform.DOScale(_bagShowTran.lossyScale, 1).SetLink(_bagAnima.gameObject);
                            _bagAnima.transform.DORotate(_bagShowTran.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                            // Scale and rotation take world values from the display transform,
                            // while position copies its local position.
                            _bagAnima.transform.DOLocalMove(_bagShowTran.localPosition, 1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                            {
                                //摇晃
                                _bagAnima.SetTrigger("Shake");
                                // Round completion waits until the bag reaches its display pose.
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

        /// <summary>
        /// Example: start (0,0,0), end (4,0,0), landing up (0,1,0), forward (0,0,1) gives middle
        /// (3,0,0) and control point (3,1,0.5).
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var midPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = midPos + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
