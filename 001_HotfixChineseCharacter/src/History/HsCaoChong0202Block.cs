/*
 * Runs rounds in which four pieces, drawn from the wooden pieces under the scene's piece group,
 * are offered as answers. A right piece flies along a curve into an animated bag and leaves the
 * pool. InitGameData wraps every piece once and starts loading the bag's animator. InitItems then
 * draws a fresh four from the remaining pool each round. On the final round every piece still left
 * vanishes with an effect, and the bag moves to a show point and shakes. The base right-answer
 * handling runs only after those animations, or straight after the flight in earlier rounds.
 */
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaoChong0202Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = .5f;
        private Vector3[] _paths = new Vector3[3];
        private List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        private List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        private GameObject _dispearEffect;

        public const string NAME = "HsCaoChong0202Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            // Items come from the scene pieces wrapped in InitGameData and are not loaded by the
            // base.
            _proxy.isLoadItem = false;
            _shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }
        protected override void InitGameData()
        {
            base.InitGameData();

            for (int i = 0; i < _itemAll.childCount; i++)
            {
                HsWoodenItemWidget widget = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(widget);
                // Each piece's show effect is moved under the UI object and placed at the position
                // OnSetPos gives for the piece's word text through the scene camera.
                widget.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 point = this.OnSetPos(widget.WordText.transform.position, _sceneCamera);
                widget.ShowEffect.transform.position = point;
                widget.ShowEffect.transform.localEulerAngles = Vector3.zero;
                widget.ShowEffect.transform.localScale = Vector3.one;
                widget.SetClickCallback(ItemOnClick);
            }

            LoadBag();
        }
        private async void LoadBag()
        {
            // This runs without being awaited, so animator triggers set before the load finishes
            // go to the scene's existing controller.
            IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController newControl = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = newControl;
            }
        }
        protected override void InitItems(List<string> words)
        {
            // The last round's pieces are hidden before a new set is drawn.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();
            
            // After ListExtension.OutOfOrder the first four entries become this round's items. The
            // pool must therefore hold at least four, and it shrinks by one per right answer.
            ListExtension.OutOfOrder(_itemAllList);
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }
            Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }
        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            _anim.SetTrigger("Open");
            this.PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // A right piece leaves the pool, so it is never drawn again and is not counted among
            // the leftovers on the final round.
            _itemAllList.Remove(item);
            // The "Put" trigger fires at 0.8 seconds. The shrink runs from 0.4 to 1.2 seconds,
            // ending with the 1.2-second flight.
            AddTimeOut(new Action(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }), 0.8f);
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            // Writes the curve into _paths, which DOPath reads directly; the return value is
            // unused.
            GetPath(item.transform.position, _endPoint.position);
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.gameObject).OnStart(() =>
            {
                item.gameObject.SetLayer(0, true);
            }).OnComplete(() =>
            {
                _currentRoundCount++;
                item.gameObject.SetActive(false);
                // The round is counted only when the flight ends, not when the answer is given.
                if (_currentRoundCount >= RoundCount)
                {
                    // Every leftover piece gets a disappear effect at its spot and is scaled to
                    // zero. The last one reuses the scene's effect object; the others get clones
                    // under the same parent. With no leftovers, no effect plays.
                    for (int i = 0; i < _itemAllList.Count; i++)
                    {
                        if (i == _itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = _itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            GameObject effect = GameObject.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effect.name, effect);
                        }
                        _itemAllList[i].transform.localScale = Vector3.zero;

                    }
                    // The bag moves to the show point 0.8 seconds after the effects start, then
                    // shakes before the base handling runs.
                    AddTimeOut(new Action(() =>
                    {
                        _anim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate(_showPoint.eulerAngles, 1f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1f).SetLink(_anim.gameObject).OnComplete(() =>
                        {
                            _anim.SetTrigger("Shake");
                            base.OnAnswerRight(item);
                        });
                    }), 0.8f);
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            // The curve's middle point lies 75% of the way from start to end, raised along the end
            // point's up and pushed along its forward. For example, start (0,0,0) and end (4,0,0),
            // with up (0,1,0) and forward (0,0,1), gives beyData (3,0,0) and a middle point of
            // (3,2,0.5).
            Vector3 beyData = ((endPos - starPos) * _scale) + starPos;
            _paths[0] = starPos;
            _paths[1] = beyData + (_endPoint.up * _offestY) + (_endPoint.forward * _offestZ);
            _paths[2] = endPos;
            return _paths;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // The bag and its drop point are children of the camera, so the flight target follows
            // the camera.
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/BagShowPos");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/木头落点");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
        }
    }
}
