/*
 * Runs a round-based game in which each correct answer sends its straw object flying into an
 * animated bag. FindGameObject collects the bag animator, the scene camera and every child of the
 * straw parent. InitItems picks four straws and pins one answer widget above each. OnAnswerRight
 * tweens the answered straw along a three-point curve into the bag. The shared _paths array and
 * the _straws list carry state from round to round, and after the last round every straw still in
 * _straws vanishes before the bag moves to its show point.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsQuYuan0103Block";
        /// <summary>
        /// GetPath puts the curve's middle point at this fraction of the way from start to end,
        /// then lifts it by _offestY along the end point's up axis and by _offestZ along its
        /// forward axis.
        /// </summary>
        private readonly float _scale = 0.8f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private Transform _endPoint;
        private Animator _anim;
        private Camera _scecneCamera;
        private Transform _itemAll;
        private Vector3 _newPos;
        /// <summary>
        /// Holds the four straws chosen for the current items, indexed the same way as Items.
        /// </summary>
        private List<Transform> _currentStraws = new List<Transform>();
        private Transform _showPoint;
        private GameObject _dispearEffect;
        private Vector3[] _paths = new Vector3[3];

        /// <summary>
        /// Holds every straw not yet answered; each correct answer removes its straw, so the final
        /// hide pass touches only unanswered ones.
        /// </summary>
        private List<Transform> _straws = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _scecneCamera = FindObjectInGame<Camera>("Camera");
            _itemAll = FindObjectInGame<Transform>("草药");
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _straws.Add(_itemAll.GetChild(i));
            }

            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (2)");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0103ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// The load is fire-and-forget, and the Destroyed check keeps it from touching _anim once
        /// the block is gone. The Open, Put and Shake triggers fire on this override controller; if
        /// the load returns null, the animator keeps its previous controller.
        /// </summary>
        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> req =
                await AppCore.Res.LoadAsync<RuntimeAnimatorController>(
                    "historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
                return;
            if (req != null)
            {
                var animatorOverrideController =
                    new AnimatorOverrideController(req.Result);
                _anim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraws.Clear();
            // After OutOfOrder reorders the list, the first four entries are taken. _straws needs
            // at least four entries and Items no more than four, since item i is placed over straw
            // i.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                _newPos = OnSetPos(_currentStraws[i].position, _scecneCamera);
                // Lifts the widget 70 units above the converted straw position, scaled by the UI
                // root's x scale; at a root scale of 0.01 this is 0.7 world units.
                _newPos.y += 70 * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = _newPos;
                ((HsQuYuan0103ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }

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
            var item = (HsQuYuan0103ItemWidget)itemBase;
            item.SpecialHide();
            // Removing the answered straw keeps it out of the hide-all pass that runs after the
            // final round.
            _straws.Remove(item.StrawTran);
            AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            // Fills _paths in place; the return value is ignored because DOPath below reads the
            // same array.
            GetPath(item.StrawTran.transform.position, _endPoint.position);

            // The shrink starts 0.4 s in and lasts 0.8 s, so it ends together with the 1.2 s path
            // tween.
            item.StrawTran.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.StrawTran
                .gameObject).OnStart(() =>
            {
                item.StrawTran.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                item.StrawTran.gameObject.SetActive(false);
                // On the final round the remaining straws vanish and the bag moves before
                // base.OnAnswerRight runs; on any other round it runs as soon as the straw lands.
                if (_currentRoundCount >= RoundCount)
                {
                    // The last straw reuses the scene effect object itself, and each earlier straw
                    // gets an instantiated copy under the same parent, so n remaining straws play
                    // n effects; with none left, no effect plays.
                    for (int i = 0; i < _straws.Count; i++)
                    {
                        //隐藏其他草药
                        if (i == _straws.Count - 1)
                        {
                            _dispearEffect.transform.position = _straws[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                        else
                        {
                            GameObject straw = Object.Instantiate(_dispearEffect, _straws[i].transform.position,
                                Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(straw.name, straw);
                            _straws[i].transform.localScale = Vector3.zero;
                        }
                    }

                    // These three 1 s tweens start 0.8 s after the effects and bring the bag to
                    // the show point's scale, rotation and position; Shake then fires, and the
                    // base handling follows 0.5 s later.
                    _anim.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.8f).SetLink(_anim.gameObject);
                    _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.8f).SetLink(_anim.gameObject);
                    _anim.transform.DOMove(_showPoint.position, 1f).SetDelay(0.8f).SetLink(_anim.gameObject).
                        OnComplete(() =>
                        {
                            _anim.SetTrigger("Shake");
                            AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                        });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0), end (10,0,0), end-point up (0,1,0) and forward (0,0,1) give
            // vec (8,0,0) and a middle point of (8,2,0.5).
            Vector3 vec = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = vec + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
