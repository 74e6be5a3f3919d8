/*
 * Runs a round-based picking game in which each item widget is tied to a straw object in the 3D
 * scene. FindGameObject gathers the straws, and InitItems pins each widget to a straw's screen
 * position. A correct answer flies that straw along a curved path into an animated bag and removes
 * it from the shared _straws list. After the final round, the straws left in that list vanish with
 * an effect, the bag flies to its show point and shakes, and only then does the base answer
 * handler run.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0304Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsQuYuan0304Block);
        Camera _targetCamera;
        GameObject _dispearEffect;
        Transform _downTran;
        Animator _bagAnim;
        Transform _bagShowTran;

        Transform _strawAll;
        readonly float _scale = 0.75f;

        readonly float _offestY = 3.1f;
        readonly float _offestZ = 1.3f;
        readonly List<Transform> _currentStraws= new List<Transform>();
        Vector3[] _paths = new Vector3[3];
        readonly List<Transform> _straws = new List<Transform>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsQuYuan0304ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();
        }

        /// <summary>
        /// Because this is async void, callers do not wait for it. The Destroyed check after the
        /// await stops a late load from touching a torn-down block, and a null result leaves the
        /// bag's controller unchanged.
        /// </summary>
        async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);

            if (Destroyed)
                return;
            if (res != null)
            {
                AnimatorOverrideController bagController = new AnimatorOverrideController(res.Result);
                _bagAnim.runtimeAnimatorController = bagController;
            }
        }
        protected override void InitItems(List<string> words)
        {


            // After OutOfOrder is applied to the full straw list, its first four entries are
            // taken, so _straws needs at least four entries and Items at most four, or the
            // indexing below throws.
            _currentStraws.Clear();
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraws.Add(_straws[i]);
            }


            for (int i = 0; i < Items.Length; i++)
            {
                // Each widget sits at the screen position that OnSetPos computes from its straw
                // and the scene camera, and keeps that straw for the answer animation.
                Items[i].transform.position = OnSetPos(_currentStraws[i].position, _targetCamera);
                ((HsQuYuan0304ItemWidget)Items[i]).SetItem(_currentStraws[i]);
            }
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _bagAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }
        /// <summary>
        /// 设置路线
        /// </summary>
        Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {

            // The path has three points: the start, a control point 75% of the way to the end
            // lifted by _offestY along _downTran.up and _offestZ along its forward, then the end.
            // With start (0,0,0), end (4,0,0), up (0,1,0) and forward (0,0,1), the middle point is
            // (3,3.1,1.3).
            var point = (endPos - starPos) * _scale + starPos;

            _paths[0] = starPos;
            _paths[1] = point + _downTran.up * _offestY + _downTran.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {


            var item = (HsQuYuan0304ItemWidget)itemBase;

            // The counter rises before the animation, and removing the straw leaves _straws
            // holding only straws never answered.
            _currentRoundCount++;
            _straws.Remove(item.StrawTran);

            AddTimeOut(() =>
            {
                _bagAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            GetPath(item.StrawTran.position, _downTran.position);

            // Shrinking starts at 0.5 s and lasts 0.7 s, reaching zero just as the 1.2 s
            // Catmull-Rom path ends; the bag's Put trigger fires at 0.8 s.
            item.StrawTran.DOScale(Vector3.zero, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D).SetLink(item.StrawTran.gameObject)
                .OnStart(() =>
                {
                    item.StrawTran.gameObject.SetLayer(0, true);
                }).OnComplete(() =>
                {
                    item.StrawTran.SetParent(_bagAnim.transform);
                    // On the final round only: after 0.5 s each remaining straw plays a disappear
                    // effect and is scaled to zero. The last one reuses the scene effect object;
                    // the others use clones under the same parent.
                    if (_currentRoundCount == RoundCount)
                    {
                        AddTimeOut(() =>
                        {
                            for (int i = 0; i < _straws.Count; i++)
                            {
                                if (i == _straws.Count - 1)
                                {
                                    _dispearEffect.transform.position = _straws[i].transform.position;
                                    EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);

                                }
                                else
                                {
                                    var effect = GameObject.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                    EffectManager.PlayHolders(effect.name, effect);

                                }
                                _straws[i].localScale = Vector3.zero;

                            }

                            // The bag takes the show point's world scale, rotation and position
                            // over 1 s. Shake and the base handler wait for the move to complete.
                            _bagAnim.transform.DOScale(_bagShowTran.lossyScale, 1f).SetDelay(0.5f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DORotate(_bagShowTran.eulerAngles, 1f).SetDelay(0.5f).SetLink(_bagAnim.gameObject);
                            _bagAnim.transform.DOMove(_bagShowTran.position, 1f).SetDelay(0.5f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                            {
                                _bagAnim.SetTrigger("Shake");

                                base.OnAnswerRight(item);
                            });
                        }, 0.5f);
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
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _downTran = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/落点位置");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _bagShowTran = FindObjectInGame<Transform>("Camera/展示点");
            _strawAll = FindObjectInGame<Transform>("竹片");
            // Every child of the straw parent, in hierarchy order, becomes a candidate straw.
            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _straws.Add(_strawAll.GetChild(i));
            }
        }
    }


}
