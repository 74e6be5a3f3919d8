/*
 * Runs a level where each item widget hovers over one of four straws in the scene, and a right
 * answer flies that straw along a curved path into an animated bag. FindGameObject collects the
 * camera, the bag, every straw child, the show point and the vanish effect. InitItems then takes
 * four straws and places the widgets over them. Each answered straw leaves the shared _straws
 * list, so on the final round the straws still in it get the vanish effect. The bag then moves to
 * the show point and shakes before the base answer handling runs.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Animator = UnityEngine.Animator;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDuFu0402Block : HsGameBaseBlock
    {
        public const string NAME = "HsDuFu0402Block";
        //当前物品屏幕坐标的偏移值
        readonly float _scale = 0.75f;
        readonly float _offestY = 1.3f;
        readonly float _offestZ = 0.8f;

        private Camera _sceneCamera;
        private Animator _packageAnim;
        private Transform _endPoint;

        private Transform _strawAll;
        private List<Transform> _straws = new List<Transform>();
        private List<Transform> _currentStraw = new List<Transform>();
        private Transform _showPoint;
        private GameObject _dispearEffect;
        private Transform _wrongEffet;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsDuFu0402ItemWidget>(tran);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            LoadBag();

        }

        private async void LoadBag()
        {
           // The Destroyed check after the await stops the load from touching an animator that was
           // torn down meanwhile; the loaded controller is wrapped in an
           // AnimatorOverrideController before being assigned.
           var baoAni = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed)
            {
                return;
            }

            if (baoAni!=null)
            {
                AnimatorOverrideController ani= new AnimatorOverrideController(baoAni.Result);
                _packageAnim.runtimeAnimatorController = ani;
            }
        }

        protected override void InitItems(List<string> words)
        {
            _currentStraw.Clear();
            // After OutOfOrder the first four entries become this round's straws, so _straws must
            // hold at least four and Items may have at most four entries.
            _straws.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentStraw.Add(_straws[i]);
            }

            for (int i = 0; i < Items.Length; i++)
            {
                //存草的坐标
                Vector3 scPos = OnSetPos(_currentStraw[i].position, _sceneCamera);
                // Lifts the widget 50 units scaled by the UI root's scale, e.g. 0.5 when that
                // scale is 0.01, so it sits above its straw.
                scPos.y += 50f * AppCore.UI.UIRoot.transform.localScale.x;
                Items[i].transform.position = scPos;
                ((HsDuFu0402ItemWidget)Items[i]).SetItem(_currentStraw[i]);
            }

            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _packageAnim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = itemBase as HsDuFu0402ItemWidget;
            item.SpecialHide();

            _currentRoundCount++;
            // Removing the answered straw leaves _straws holding only the unanswered ones, which
            // the final-round vanish loop relies on.
            _straws.Remove(item.StrawTran);

            this.AddTimeOut(() =>
            {
                _packageAnim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);

            // GetPath fills the shared _paths array that DOPath reads below, so it must run first;
            // the shrink starts at 0.5 s and lasts 0.7 s, ending with the 1.2 s flight.
            GetPath(item.StrawTran.position, _endPoint.position);
            item.StrawTran.DOScale(0, 0.7f).SetDelay(0.5f).SetLink(item.StrawTran.gameObject);
            item.StrawTran.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.StrawTran.gameObject).OnStart(
                () => { item.StrawTran.gameObject.SetLayer(0, true); }).OnComplete(() =>
                {
                    //如果是最后一根草了，让草消失
                    item.StrawTran.SetParent(_packageAnim.transform);
                    // The counter was raised as soon as the answer came in, so equality here means
                    // this was the level's last straw.
                    if (_currentRoundCount == RoundCount)
                    {
                        //草消失
                        for (int i = 0; i < _straws.Count; i++)
                        {
                            // The last remaining straw reuses the scene's effect object itself;
                            // every other straw gets a clone under the same parent so all play
                            // together.
                            if (i==_straws.Count-1)
                            {
                                _dispearEffect.transform.position = _straws[i].transform.position;
                                App.Main.EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                var effect = Object.Instantiate(_dispearEffect, _straws[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                                App.Main.EffectManager.PlayHolders(effect.name, effect);
                            }
                            
                            _straws[i].DOScale(0, 0.3f).SetLink(_straws[i].gameObject);
                        }

                        //背包展示
                        this.AddTimeOut(() =>
                        {
                            // 0.8 s after the last straw lands, the bag scales, rotates and moves
                            // to the show point over one second, shakes, and only then passes the
                            // answer on.
                            _packageAnim.transform.DOScale(_showPoint.lossyScale, 1)
                                .SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_packageAnim.gameObject);
                            _packageAnim.transform.DOMove(_showPoint.position, 1).SetLink(_packageAnim.gameObject)
                                .OnComplete(() =>
                                {
                                    _packageAnim.SetTrigger("Shake");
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

        private Vector3[] _paths = new Vector3[3];

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // Example: start (0,0,0) and end (4,0,0) give a center of (3,0,0) before the up and
            // forward offsets are added.
            var centerPos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = centerPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _packageAnim = FindObjectInGame<Animator>("Camera/背包");
            _endPoint = FindObjectInGame<Transform>("Camera/背包/落点位置");

            _strawAll = FindObjectInGame<Transform>("草");
            for (int i = 0; i < _strawAll.childCount; i++)
            {
                _straws.Add(_strawAll.GetChild(i));
            }

            _showPoint = FindObjectInGame<Transform>("Camera/背包展示点");

            _dispearEffect = this.FindObjectInGame("帐篷消失特效");
        }
    }
}
