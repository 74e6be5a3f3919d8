/*
 * Runs a round in which each correct answer shakes a tree, drops a stick and puts it into a bag.
 * InitGameData reads the camera and path found in FindGameObject, works out the effect's target
 * above the tree, copies the path waypoints and starts loading the bag's animator controller. Each
 * right answer chains the effect's flight, the tree shake, the stick's fall, its path and shrink,
 * and then the base answer. After the last round the bag first moves to a show point.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0303Block : HsGameBaseBlock
    {
        private Transform _itemEffect;
        private Transform _tree;
        private Vector3 _effectEndPos;
        private Vector3 _oriPos;

        /// <summary>
        /// Holds the path waypoints passed to DOPath; it has room for three.
        /// </summary>
        private readonly Vector3[] _wps = new Vector3[3];

        public const string NAME = nameof(HsSuiRen0303Block);
        private Camera _sceneCamera;
        private DOTweenPath _path;
        private Transform _stickParent;
        private Animator _bagAnima;
        private Transform _showPoint;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath= GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            _tree = _sceneObj.transform.Find("场景/新汉字-燧人关卡3-燧木神树");
            // The effect's target is a point 2.5 units above the tree, mapped by OnSetPos and
            // flattened to z 0.
            _effectEndPos = OnSetPos(_tree.position + Vector3.up * 2.5f,_sceneCamera);
            _effectEndPos.z = 0;
            for (var i = 0; i < _path.wps.Count; i++)
            {
                _wps[i] = _path.wps[i];
            }
            // Start position of the stick, restored at the beginning of each right answer.
            _oriPos = _stickParent.position;
            LoadBag();
        }

        /// <summary>
        /// As an async void method, nothing awaits it; the Destroyed check keeps it from touching
        /// the animator after the block is gone. The loaded controller is wrapped in an override
        /// controller before it is assigned.
        /// </summary>
        private async void LoadBag()
        {
            var res = await AppCore.Res.LoadAsync<RuntimeAnimatorController>
                ("historystory.seg/animator/背包.controller", Token);
            if (Destroyed) return;
            if (res != null)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController(res.Result);
                _bagAnima.runtimeAnimatorController = overrideController;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed x offsets for the four item parents, set before the base lays out the words;
            // this needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // The bag opens together with the right-answer sound, well before the stick reaches
            // it.
            _bagAnima.SetTrigger("Open");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Killing its tweens and resetting the position makes every round start the stick from
            // the same place.
            _stickParent.DOKill();
            _stickParent.position = _oriPos;
            PlayItemEffectFlySound();
            _itemEffect.transform.position = item.transform.position;
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_effectEndPos, 1f).SetLink(_itemEffect.gameObject).OnComplete(delegate ()
            {
                Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0303002.ogg", Token, false);
                // The shake lasts 0.3 s, reaches up to 10 degrees per axis, uses vibrato 30 and
                // randomness 90, and fades out.
                _tree.DOShakeRotation(0.3f, Vector3.one * 10,30,90,true).SetLink(_tree.gameObject).OnComplete(()=> 
                {
                    // Restores the scale that the previous round shrank to 0.
                    _stickParent.localScale = Vector3.one;
                    _stickParent.DOMove(_path.wps[0], 0.5f).SetLink(_stickParent.gameObject).OnComplete(()=> 
                    {
                        // Times count from the stick reaching the first waypoint: the path runs
                        // from 0.5 to 1.7 s, the shrink from 1.1 to 1.9 s, and the Put trigger
                        // fires at 1.3 s while the stick is still moving.
                        AddTimeOut(() =>
                        {
                            _bagAnima.SetTrigger("Put");
                        },1.3f);
                        _stickParent.DOScale(0, 0.8f).SetLink(_stickParent.gameObject).SetDelay(1.1f).OnStart(()=> 
                        {
                            PlayPutBagSound();
                        });
                        _stickParent.DOPath(_wps, 1.2f, PathType.CatmullRom)
                            .SetLink(_stickParent.gameObject).SetDelay(0.5f).OnComplete(()=> 
                            {
                                _currentRoundCount++;
                                // On the last round, after 0.8 s the bag scales, rotates and moves
                                // to the show point over 1 s, then shakes before the base call.
                                if (_currentRoundCount>= RoundCount)
                                {
                                    AddTimeOut(() =>
                                    {
                                        _bagAnima.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnima.gameObject);
                                        _bagAnima.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnima.gameObject);
                                        _bagAnima.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnima.gameObject).OnComplete(() =>
                                        {
                                            _bagAnima.SetTrigger("Shake");
                                            base.OnAnswerRight(item);
                                        });

                                    }, 0.8f);
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            });
                    });
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _path = FindObjectInGame<DOTweenPath>("树枝路径");
            _stickParent = FindObjectInGame<Transform>("树枝路径/树枝");
            _bagAnima = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _showPoint = FindObjectInGame<Transform>("Camera/展示点 (1)");
        }
    }
}
