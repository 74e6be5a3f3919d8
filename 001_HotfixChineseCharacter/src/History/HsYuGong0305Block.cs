/*
 * Melts two ice blocks for each right answer. Each answer sends two fireball effects from the item
 * to a pair of blocks, and when one lands a melt burst plays and the block fades out. InitData
 * asks the base for two item effects, InitGameData picks them up, and FindGameObject collects the
 * blocks in child order. The round count advances only when the second fireball lands, and on the
 * last round the camera moves to its end point before the base handler runs.
 */
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0305Block : HsGameBaseBlock
    {
        private Transform _itemEffect1;
        private Transform _itemEffect2;
        private Vector3 _endPos;
        
        public const string NAME = "HsYuGong0305Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _effectBoom1;
        private Transform _effectBoom2;
        private Transform[] _iceList;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Both transforms come from the base list sized by _itemEffectNum, so that value must
            // stay at least 2.
            _itemEffect1 = _itemEffectTrans[0];
            _itemEffect2 = _itemEffectTrans[1];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }


        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
                PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
                _itemEffect1.transform.position = item.transform.position;
                // Round r melts blocks 2r and 2r+1, for example blocks 4 and 5 in round 2, so the
                // ice container needs at least 2 * RoundCount children.
                Melt(_currentRoundCount * 2, _itemEffect1, _effectBoom1);
                _itemEffect2.transform.position = item.transform.position;
                // Only this second melt carries the callback; both flights last 1 second, so it
                // fires as the pair lands.
                Melt(_currentRoundCount * 2 + 1, _itemEffect2, _effectBoom2,
                    () =>
                    {
                        Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0305001.ogg", Token);
                        _currentRoundCount++;
                        if (_currentRoundCount == RoundCount)
                        {
                            // The camera waits 1.5 seconds while the last blocks fade, then moves
                            // for 1 second; only then does the base handler run.
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(1.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    });
        }

        void Melt(int index,Transform itemEffect,Transform effectBoom,System.Action callback = null)
        {
                // Switching the object off and on restarts it each time it is reused.
                itemEffect.gameObject.SetActive(false);
                itemEffect.gameObject.SetActive(true);
                itemEffect.transform.DOMove(OnSetPos(_iceList[index].position, _sceneCamera), 1f).SetLink(itemEffect.gameObject).OnComplete(() =>
                    {    
                        effectBoom.gameObject.SetActive(false);
                        effectBoom.transform.position = _iceList[index].position;
                        effectBoom.gameObject.SetActive(true);
                        // Reading material gives this renderer its own instance, so only this
                        // block fades to transparent over 2.5 seconds; the callback fires as the
                        // fade starts, not when it ends.
                        _iceList[index].GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 0), 2.5F).SetLink(_iceList[index].gameObject);
                        callback?.Invoke();
                    });
        }
        
        protected override void FindGameObject()
        {
                base.FindGameObject();
                _sceneCamera = FindObjectInGame<Camera>("Camera");
                _cameraEndPoint = FindObjectInGame<Transform>("CamereEndPoint");
                _effectBoom1 = FindObjectInGame<Transform>("融化特效");
                _effectBoom2 = FindObjectInGame<Transform>("融化特效 (1)");

                Transform ice = FindObjectInGame<Transform>("冰块");
                // Child order of the container sets the melt order.
                _iceList = new Transform[ice.childCount];
                for (int i = 0; i < ice.childCount; i++)
                {
                    _iceList[i] = ice.GetChild(i);
                }
        }
    }
}
