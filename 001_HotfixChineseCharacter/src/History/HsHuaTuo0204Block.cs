/*
 * Runs a round-based game in which each correct answer sends a flying effect to the next needle.
 * That needle moves to a fixed spot, shakes with a glow effect, and returns to near where it
 * started. The needles are collected once, from the children of one scene object, and
 * OnAnswerRight uses them front-first, one per round. The base answer handler is called only at
 * the end of each needle's tween chain, and on the final round only after a camera move.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

using UnityEngine;
using DG.Tweening;

using XPI;
using static XPI.Res;

using App.Main;
using static Hotfix.Audio;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuaTuo0204Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _oriPos;
        private Vector3 _oriEuier;
        private Vector3 _moveEnd;
        private readonly Vector3 _neeleEndOffest= new Vector3(0, 0, -0.85f);
        private List<Transform> _needleList = new List<Transform>();
        public const string NAME = "HsHuaTuo0204Block";
        private Camera _targetCamera;
        private Transform _needlePos;
        private Transform _cameraEndPoint;
        private GameObject _needleEffectObj;
        protected override void InitData()
        {
            base.InitData();
            // One shared item effect is requested here, and InitGameData takes its transform from
            // _itemEffectTrans.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0204001.ogg", Token, true);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect before its own right-answer sound is played.
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _currentRoundCount++;
            // The target is the first child of the front needle, mapped through OnSetPos with the
            // scene camera. The list must still hold an entry here, so the needle root needs at
            // least RoundCount children.
            _moveEnd = OnSetPos(_needleList[0].GetChild(0).position, _targetCamera);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd , 1f).SetLink(_itemEffectTran.gameObject).OnComplete(()=> 
            {
                var needle = _needleList[0];
                // The pose is captured when the effect arrives and is used for the return move
                // below.
                _oriPos = needle.position;
                _oriEuier = needle.eulerAngles;
                // The single glow object is reparented to whichever needle is active, so it
                // follows that needle through its moves.
                _needleEffectObj.transform.SetParent(needle);
                _needleEffectObj.transform.localPosition = Vector3.zero;
                // Move and rotate share the 0.5 s delay and the 0.8 s duration, and only the
                // rotation's OnComplete continues the chain.
                needle.DOMove(_needlePos.position, 0.8f).SetDelay(0.5f).SetLink(needle.gameObject).OnStart(() =>
                {
                    Sound.PlayAsync("hscharacterhuatuo.seg/audio/sound/ht0204002.ogg", Token, false);
                });
                needle.DORotate(_needlePos.eulerAngles, 0.8f).SetDelay(0.5f).SetLink(needle.gameObject).OnComplete(()=> 
                {
                    EffectManager.PlayHolders(_needleEffectObj.name, _needleEffectObj);
                    // Six Yoyo loops of a relative -0.1 local X step take 6 × 0.4 = 2.4 s. Because
                    // the count is even, the needle ends where it started.
                    needle.DOLocalMoveX(-0.1f, 0.4f).SetRelative(true).SetLoops(6, LoopType.Yoyo).SetLink(needle.gameObject)
                    .OnComplete(() =>
                    {
                        // The needle returns to its saved rotation, but its position is the saved
                        // one shifted by _neeleEndOffest, which is 0.85 world units toward -Z.
                        needle.DOMove(_oriPos+ _neeleEndOffest, 0.8f).SetLink(needle.gameObject);
                        needle.DORotate(_oriEuier, 0.8f).SetLink(needle.gameObject).OnComplete(()=> 
                        {
                            // Removing the front needle makes the next round use the following
                            // child.
                            _needleList.RemoveAt(0);
                            EffectManager.HideHolders(_needleEffectObj.name, _needleEffectObj);
                            if (_currentRoundCount == RoundCount)
                            {
                                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject)
                                .OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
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
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _needlePos = this.FindObjectInGame<Transform>("消毒位置");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _needleEffectObj = FindObjectInGame("针发红");
            var needle = this.FindObjectInGame<Transform>("针");
            // Children are added in hierarchy order, and that order decides which needle each
            // round uses.
            for (int i = 0; i < needle.childCount; i++)
            {
                _needleList.Add(needle.GetChild(i));
            }
        }
    }
}
