/*
 * Runs a fire-magic round game. Each right answer flies a single fire magic-circle effect from the
 * item to the next fire point, then plays a sound and the holder effect named after that point
 * before advancing the round. InitGameData reads fire points and camera stops from the children of
 * FirePos and CameraPos in child order, so it relies on FindGameObject having found those parents.
 * After the fourth and seventh right answers the scene camera moves to the next stop, and the base
 * handler waits for that move.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiuChangCheng0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiuChangCheng0304Block";
        
        private Transform _itemEffectTran;
        private Transform _partParent;
        private Transform _camPosParent;
        private Camera _sceneCamera;
        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _camPos = new List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            // Asks for one item effect; InitGameData keeps _itemEffectTrans[0] as the single
            // effect reused every round.
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _partParent = FindObjectInGame<Transform>("FirePos");
            _camPosParent = FindObjectInGame<Transform>("CameraPos");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            for (int i = 0; i < _partParent.childCount; i++)
            {
                _parts.Add(_partParent.GetChild(i));
            }
            
            for (int i = 0; i < _camPosParent.childCount; i++)
            {
                _camPos.Add(_camPosParent.GetChild(i));
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            
            // Deactivating and then activating gives the reused effect a fresh enable each round,
            // even if it is still active from the last one.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.transform.position = item.transform.position;
            // The target is the current fire point passed through OnSetPos with the scene camera;
            // _currentRoundCount still indexes that point when the callback runs.
            _itemEffectTran.DOMove(OnSetPos(_parts[_currentRoundCount].position,_sceneCamera), 1).SetLink(_itemEffectTran.gameObject).OnComplete(()=>
            {
                
                Audio.Sound.PlayAsync("hscharacterxiuchangcheng.seg/audio/sound/xcc0304001.ogg", Token,false);
                App.Main.EffectManager.PlayHolders(_parts[_currentRoundCount].name,_parts[_currentRoundCount].gameObject);
                _currentRoundCount++;
                // Integer division picks the camera stop: round 4 gives _camPos[1] and round 7
                // gives _camPos[2], so CameraPos needs at least three children.
                if (_currentRoundCount == 4 || _currentRoundCount  == 7)
                {
                    // The move starts after 1 s and lasts 1.5 s before the base handler runs.
                    _sceneCamera.transform.DOMove(_camPos[_currentRoundCount / 3].position, 1.5f).SetDelay(1).SetLink(_sceneCamera.gameObject)
                    .OnComplete(()=>
                    {
                        base.OnAnswerRight(item);
                    });
                    return;
                }
                
                base.OnAnswerRight(item);
            });
        }
    }
}
