/*
 * Runs a round-based game in which each correct answer flies an item effect from the answered item
 * to one point of an earth magic circle and lights that point. The magic circle prefab is loaded
 * after the base load and wrapped in a MagicCircleWidget. Its Points are indexed by
 * _currentRoundCount, so it needs at least RoundCount points. On the last round the circle plays
 * its finish effect, a summoned object grows in, and the camera moves to an end point before the
 * base answer handling runs.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// （灌）与魔法阵结合发射炮弹
    /// </summary>
    public class HsSunSiMiao0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunSiMiao0404Block";

        /// <summary>
        /// Chooses both the magic circle prefab and the item effect path.
        /// </summary>
        private MagicCircleType _magicType = MagicCircleType.土魔法阵;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _summonedObj = this.FindObjectInGame<Transform>("新汉字-孙思邈关卡-喇叭");
        }
        
        private MagicCircleWidget _magicCircle;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _summonedObj;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
            // Only one item effect is used; OnAnswerRight reuses it for every answer.
            _itemEffectNum = 1;
        }
        
        protected override async UniTask Load()
        {
          await  base.Load().SuppressCancellationThrow(); 
          IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType),
              Token);
          // If the block is destroyed during the load, no magic circle is created; a failed load
          // also leaves _magicCircle null.
          if (Destroyed)
                {return;}
            if (res != null && res.Result != null)
            {
             GameObject ingItem = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
             ingItem.transform.localScale = Vector3.one;
             ingItem.transform.localPosition = new Vector3(0, 0, 6.07f);
             ingItem.transform.localEulerAngles = Vector3.zero;
             _magicCircle = AddWidget<MagicCircleWidget>(ingItem.transform);
          }
        }

        protected override void InitItems(List<string> words)
        {
            base.InitItems(words);
            // The effect stays hidden until an answer moves it to the answered item.
            _itemEffectTrans[0].gameObject.SetActive(false);
        }
        
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(_magicType);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The target is the circle point for the current round, passed through OnSetPos with
            // the scene camera.
            _itemEffectTrans[0].DOMove(
                OnSetPos(_magicCircle.Points[_currentRoundCount].position,_sceneCamera),1).
                SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    _magicCircle.PlayPoint(_currentRoundCount);
                    // The counter is raised before the last-round check, so after the final answer
                    // it equals RoundCount.
                    _currentRoundCount ++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _magicCircle.PlayFinishEffect();
                        _summonedObj.gameObject.SetActive(true);
                        // From() makes the summoned object grow from scale 0 to its set scale over
                        // 1 s, and its first child is shown after that.
                        _summonedObj.DOScale(0, 1).From().SetLink(
                            _summonedObj.gameObject).OnComplete(() =>
                        {
                            _summonedObj.transform.GetChild(0).gameObject.SetActive(true);
                        });
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).
                            SetLink(_sceneCamera.gameObject);
                        // The 1.5 s delay lets the 1 s camera move and the summon play out,
                        // against 1.2 s for other rounds.
                        AddTimeOut(()=>
                        {
                            base.OnAnswerRight(item);
                        },1.5f);
                    }
                    else
                    {
                        AddTimeOut(()=>
                        {
                            base.OnAnswerRight(item);
                        },1.2f);
                    }
                });
        }
    }
}
