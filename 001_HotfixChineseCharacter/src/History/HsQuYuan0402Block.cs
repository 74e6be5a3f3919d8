/*
 * Runs a round-based picking game. Each correct answer hides the chosen item and flies one shared
 * effect from it to the screen position of the next bamboo slip. That slip then travels a straight
 * three-point path into an animated bag. Slips are taken in child order by round index. After the
 * final round the bag moves to its show point and shakes, and the base answer handler runs only
 * after these animations finish.
 */
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQuYuan0402Block : HsGameBaseBlock
    {
        Transform _itemEffectTran;
        public const string NAME = nameof(HsQuYuan0402Block);

        Animator _bagAnim;
        Transform  _showPoint;
        Transform  _endPoint;


        Transform[] _showLealves;
        Camera _sceneCamera;
        readonly float _scale = 0.75f;

        readonly float _offestY = 180f;
        readonly float _offestZ = 0.5f;
        Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            // Requests one common item effect instance; InitGameData keeps it and reuses it every
            // round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void InitGameData()
        {
            base.InitGameData();

            _itemEffectTran = _itemEffectTrans[0];
            LoadBag();
        }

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
          // Fixed local x offsets spread the first four item parents across the row, so at least
          // four items must exist.
          Items[0].transform.parent.localPosition=new Vector3(-510,0,0);
          Items[1].transform.parent.localPosition=new Vector3(-225,0,0);
          Items[2].transform.parent.localPosition=new Vector3(55,0,0);
          Items[3].transform.parent.localPosition=new Vector3(340,0,0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
       
                base.PlayRightSound();
                _bagAnim.SetTrigger("Open");
                PlayOpenBagSound();
        
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            // The counter has not yet risen, so round 0 uses the first slip, and RoundCount must
            // not exceed the twelve slips collected.
            var leave = _showLealves[_currentRoundCount];
            var vpo = OnSetPos(leave.GetChild(0).position, _sceneCamera);
            // Switching the effect off and on re-activates it each round before it is placed on
            // the item and tweened for 1 s.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.DOMove(vpo, 1).SetLink(_itemEffectTran.gameObject).OnComplete(()=> {

                AddTimeOut(() =>
                {
                    _bagAnim.SetTrigger("Put");  
                    PlayPutBagSound();
                }, 0.8f);
                GetPath(leave.position);

                // The slip shrinks from 0.4 s over 0.8 s, reaching zero as its 1.2 s linear path
                // ends.
                leave.DOScale(0f, 0.8f).SetLink(leave.gameObject).SetDelay(0.4f);
                leave.DOPath(_paths, 1.2f, PathType.Linear, PathMode.Full3D).SetLink(leave.gameObject).OnComplete(() =>
                {
                    // The counter rises only after the slip lands, so the next answer reads the
                    // next slip.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        // The final move uses the show point's local scale and waits 0.8 s before
                        // the 1 s tweens.
                        _bagAnim.transform.DORotate(_showPoint.eulerAngles, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOScale(_showPoint.localScale, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject);
                        _bagAnim.transform.DOMove(_showPoint.position, 1f).SetDelay(0.8f).SetLink(_bagAnim.gameObject).OnComplete(() =>
                          {
                              _bagAnim.SetTrigger("Shake");
                              base.OnAnswerRight(item);
                          });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }

                });

            });
        }

        Vector3[] GetPath(Vector3 starPos)
        {

            // The middle point lies 75% of the way to _endPoint, then moves 180 units along its up
            // and 0.5 along its forward. Start (0,0,0) and end (400,0,0) with up (0,1,0) and
            // forward (0,0,1) give (300,180,0.5).
            var point = (_endPoint.position - starPos) * _scale + starPos;

            _paths[0] = starPos;
            _paths[1] = point + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            _paths[2] = _endPoint.position;
            return _paths;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bagAnim = FindObjectInGame<Animator>("背包/汉字@背包_剧情_NOani_0 (1)");
            _showPoint = FindObjectInGame<Transform>("背包/展示点");
            _endPoint = FindObjectInGame<Transform>("背包/木头落点位置");
            _sceneCamera=FindObjectInGame<Camera>("Camera");

            _showLealves = new Transform[12];

            var bambooParent = FindObjectInGame<Transform>("竹子");
            // Twelve children are read by index, so the bamboo parent needs at least twelve.
            for (int i = 0; i < 12; i++)
            {
                _showLealves[i]= bambooParent.GetChild(i);
            }


        }
    }
}
