/*
 * Round game in which the scene's 道具 children are reordered and the first four are bound to item
 * widgets placed over them on screen. A correct pick flies that prop along a three-point curve
 * into the box opening. On the last round the remaining props are hidden behind disappearance
 * effects, and the box animator is moved to a display point and shaken before the base
 * correct-answer handling runs. FindGameObject must fill _itemList before InitItems reads from it.
 */
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsMengMu0203Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsMengMu0203ItemWidget>(tran);
        }

        private Camera _sceneCamera;
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 1 ;
        private readonly float _offestZ = 0.2f;
        private List<Transform> _currentItems = new List<Transform>();
        
        /// <summary>
        /// Expects at least four props and no more than four widgets. Each widget is placed over
        /// its prop's first grandchild, converted through the scene camera, and base InitItems runs
        /// only after that.
        /// </summary>
        protected override void InitItems(List<string> words)
        {
            
            _currentItems.Clear();
            _itemList.OutOfOrder();
            for (int i = 0; i < 4; i++)
            {
                _currentItems.Add(_itemList[i]);
            }
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].transform.position = OnSetPos(_currentItems[i].GetChild(0).GetChild(0).position, _sceneCamera);
                ((HsMengMu0203ItemWidget)Items[i]).SetItem(_currentItems[i]);
            }
            
            base.InitItems(words);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _anim = this.FindObjectInGame<Animator>("Camera/汉字@炮弹箱_互动_开箱子_1");
            _showPoint = this.FindObjectInGame<Transform>("Camera/背包显示点 (3)");
            _endPoint = this.FindObjectInGame<Transform>("Camera/汉字@炮弹箱_互动_开箱子_1/箱子口");
            _dispearEffect = FindObjectInGame("帐篷消失特效");
            _itemAll = this.FindObjectInGame<Transform>("道具");
            // Every direct child of 道具 becomes a candidate prop.
            for (int i = 0; i < _itemAll.childCount; i++)
            {
                _itemList.Add(_itemAll.GetChild(i));
            }
        }

        private Vector3[] _paths = new Vector3 [3];
        private Animator _anim;
        private Transform _showPoint;
        private Transform _endPoint;
        private GameObject _dispearEffect;
        private List<Transform> _itemList = new List<Transform>();
        private Transform _itemAll;
        /// <summary>
        /// The middle point sits 75% of the way from start to end, raised by _endPoint.up and
        /// nudged along _endPoint.forward. With start (0,0,0), end (4,0,0), up along y and forward
        /// along z, the middle is (3,1,0.2). The shared array is returned and is overwritten on the
        /// next call.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos,Vector3 endPos)
        {
            var middlePos = (endPos - starPos) * _scale + starPos;
            _paths[0] = starPos;
            _paths[1] = middlePos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = endPos;

            return _paths;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _anim.SetTrigger("Next");
           
            Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0203001.ogg",Token);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            HsMengMu0203ItemWidget mItem = (HsMengMu0203ItemWidget)item;
            mItem.SpecialHide();
            // Dropping the picked prop from _itemList keeps the final cleanup from touching it.
            _itemList.Remove(mItem.Item);
            GetPath(mItem.Item.position,_endPoint.position);
            // The shrink to 20% runs from 0.5 s to 1.2 s, so it ends together with the 1.2 s path.
            mItem.Item.DOScale(mItem.Item.localScale * 0.2f, 0.7f).SetDelay(0.5f);
            // A Catmull-Rom path through the three points. The prop moves to layer 0 when the
            // flight starts.
            mItem.Item.DOPath(_paths, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).OnStart(() =>
            {
                mItem.Item.gameObject.SetLayer(0);
                Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0203002.ogg",Token);
            }).SetDelay(0).OnComplete(() =>
            {
                _anim.SetTrigger("Next");
                // The round counts only after the prop lands, and the rest waits a further 0.5 s.
                _currentRoundCount++;
                AddTimeOut(() =>
                {
                    Sound.PlayAsync("hscharactermengmu.seg/audio/sound/mm0203003.ogg",Token);
                    mItem.Item.gameObject.SetActive(false);
                    if (_currentRoundCount>= RoundCount)
                    {
                        foreach (var t in _itemList)
                        {
                            // The last prop in the list reuses the original effect object, and
                            // every other prop gets a copy spawned at its position. If the list is
                            // empty, no effect plays.
                            if (t == _itemList[_itemList.Count -1])
                            {
                                _dispearEffect.transform.position = t.transform.position;
                                EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
                            }
                            else
                            {
                                GameObject eff = Object.Instantiate(_dispearEffect,t.transform.position,Quaternion.identity,_dispearEffect.transform.parent);
                                EffectManager.PlayHolders(eff.name, eff);
                            }

                            // Remaining props are hidden by scaling them to zero, not by
                            // deactivating them.
                            t.localScale = Vector3.zero;
                        }
                        // After a 0.8 s delay the box scales, rotates and moves to the display
                        // point over 1 s, and the shake starts only once the move completes.
                        _anim.transform.DOScale(_showPoint.localScale, 1).SetDelay(0.8f).SetLink(_anim.gameObject);
                        _anim.transform.DORotate( _showPoint.eulerAngles, 1).SetDelay(0.8f).SetLink(_anim.gameObject);
                        _anim.transform.DOMove(_showPoint.position, 1).SetDelay(0.8f).SetLink(_anim.gameObject).OnComplete(() =>
                        {
                            _anim.transform.DOShakeRotation(0.6f,new Vector3(0.8f,0.8f,0.8f),10,90,true).SetLink(_anim.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(mItem);
                            });
                        });
                        // This return makes the base handler run once, after the shake, and not
                        // again below.
                        return;
                    }
                    base.OnAnswerRight(mItem);
                },0.5f);
            });
        }
    }
}
