/*
 * Runs a word-choice round in which wooden posts show word effects on the UI, and a right answer
 * flies the chosen post along a curved path into a bag held by the camera. InitGameData wraps each
 * child of the post group as a widget and pins its word effect onto the UI. It then starts loading
 * the bag's animator controller without waiting for it. Each round, InitItems hides the last four
 * posts and takes four new ones from the shared pool _itemAllList. Right answers are removed from
 * that pool, so after the last round only the posts that were never answered remain, and they
 * vanish behind disappear effects. The bag then moves to a show point before the base class moves
 * on.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHouYi0402Block : HsGameBaseBlock
    {
        public new const string NAME = "HsHouYi0402Block";

        /// <summary>
        /// Fraction of the straight line from start to end where the path's middle point sits. For
        /// example, start (0,0,0) and end (4,0,0) give a middle of (3,0,0) before the offsets are
        /// added.
        /// </summary>
        private readonly float _scale = 0.75f;
        /// <summary>
        /// Height added to the middle point along the end point's up axis. This gives the flight
        /// its arc.
        /// </summary>
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        /// <summary>
        /// Three-point buffer that GetPath overwrites on each call and DOPath flies through.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private Camera _sceneCamera;
        private Animator _anim;
        private Transform _itemAll;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;
        
        protected override void InitData()
        {
            base.InitData();
            this._proxy.isLoadStayItemEffect = false;
            this._proxy.isLoadItem = false;
            this._shakePosDelta = new Vector3(0.1f, 0.1f, 0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _anim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _itemAll = FindObjectInGame<Transform>("木桩");
            _showPoint = FindObjectInGame<Transform>("Camera/背包显示点 (1)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _dispearEffect = this.FindObjectInGame("帐篷消失特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            for (int i = 0; i < _itemAll.childCount; i++)
            {
                HsWoodenItemWidget item = AddWidget<HsWoodenItemWidget>(_itemAll.GetChild(i));
                _itemAllList.Add(item);
                // Moves each word effect under the UI object and places it where OnSetPos maps the
                // word text through the scene camera. Rotation and scale are reset so the
                // reparenting leaves no leftover transform.
                item.ShowEffect.transform.SetParent(_uiProfile.uiObj.transform);
                Vector3 pos = OnSetPos(item.WordText.transform.position, this._sceneCamera);
                item.ShowEffect.transform.position = pos;
                item.ShowEffect.transform.localEulerAngles = Vector3.zero;
                item.ShowEffect.transform.localScale = Vector3.one;
                item.SetClickCallback(ItemOnClick);
            }

            // Not awaited, so the posts are ready before the bag controller has finished loading.
            LoadBag();
        }

        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
            // The block may be destroyed while the load is pending, and returning here keeps the
            // code from touching _anim afterwards.
            if (Destroyed)
            {
                return;
            }

            if (res != null)
            {
                // The bag's Open, Put and Shake triggers act on this controller. If the load
                // returns null, the animator keeps whatever controller it had.
                AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(res.Result);
                _anim.runtimeAnimatorController = animatorOverrideController;
            }
        }

        List<HsWoodenItemWidget> _itemAllList = new List<HsWoodenItemWidget>();
        List<HsWoodenItemWidget> _currentShowItemList = new List<HsWoodenItemWidget>();
        protected override void InitItems(List<string> words)
        {
            // Hides the posts shown last round before choosing new ones.
            for (int i = 0; i < _currentShowItemList.Count; i++)
            {
                _currentShowItemList[i].Hide();
            }
            _currentShowItemList.Clear();

            // The first four entries of the pool after OutOfOrder become this round's items. The
            // pool must hold at least four posts or the indexer throws.
            _itemAllList.OutOfOrder<HsWoodenItemWidget>();
            for (int i = 0; i < 4; i++)
            {
                _currentShowItemList.Add(_itemAllList[i]);
            }

            this.Items = _currentShowItemList.ToArray();
            base.InitItems(words);
        }
        protected override void PlayRightSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302001.ogg", Token);
            // A right answer also opens the bag, ready for the Put animation in OnAnswerRight.
            _anim.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void PlayWrongSound()
        {
            Sound.PlayAsync("historystory.seg/audio/sound/zcz0302002.ogg", Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsWoodenItemWidget item = (HsWoodenItemWidget)itemBase;
            // Removing the answered post keeps it out of later rounds and out of the final
            // disappear pass.
            _itemAllList.Remove(item);
            this.AddTimeOut(() =>
            {
                _anim.SetTrigger("Put");
                PlayPutBagSound();
            }, 0.8f);
            // The shrink starts at 0.4 s and lasts 0.8 s, so it ends at 1.2 s, together with the
            // path flight.
            item.transform.DOScale(0, 0.8f).SetDelay(0.4f).SetLink(item.gameObject);
            GetPath(item.transform.position, _endPoint.position);
            // Catmull-Rom flight through start, raised middle and bag end point over 1.2 s. The
            // switch to layer 0 happens as the flight starts.
            item.transform.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.gameObject).OnStart(() =>
            {
                item.gameObject.SetLayer(0);
            }).OnComplete(() =>
            {
                // The round counts only when the flight completes, so base.OnAnswerRight always
                // runs after the post has reached the bag.
                this._currentRoundCount++;
                item.gameObject.SetActive(false);
                if(this._currentRoundCount >= this.RoundCount)
                {
                    // Every remaining post gets a disappear effect and is scaled to zero. The last
                    // one reuses the scene effect object, and the others get copies under the same
                    // parent.
                    for(var i = 0; i < this._itemAllList.Count; i ++)
                    {
                        if(i == this._itemAllList.Count - 1)
                        {
                            _dispearEffect.transform.position = this._itemAllList[i].transform.position;
                            EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                        }
                        else
                        {
                            var effectObj = GameObject.Instantiate(_dispearEffect, this._itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
                            EffectManager.PlayHolders(effectObj.name, effectObj);
                        }
                        this._itemAllList[i].transform.localScale = Vector3.zero;
                    }
                    // After 0.8 s the bag takes the show point's local scale and world rotation
                    // and position over 1 s. It then shakes and hands over to the base class.
                    this.AddTimeOut(() =>
                    {
                        this._anim.transform.DOScale(_showPoint.localScale, 1).SetLink(this._anim.gameObject);
                        this._anim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(this._anim.gameObject);
                        this._anim.transform.DOMove(_showPoint.position, 1).SetLink(this._anim.gameObject).OnComplete(() =>
                        {
                            this._anim.SetTrigger("Shake");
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
            // Middle point = start + (end − start) × 0.75, then lifted 2 along _endPoint.up and
            // pushed 0.5 along _endPoint.forward.
            Vector3 middlePoint = ((endPos - starPos) * this._scale) + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePoint + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;
            return _paths;
        }
    }
}
