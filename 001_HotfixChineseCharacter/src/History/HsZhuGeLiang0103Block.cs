/*
 * Runs a planting game in which each right answer flies a shared item effect from the chosen item
 * to the seeding point on 多宝, grows the 白菜 on one plot, then walks 多宝 to the next stop. _index
 * picks the plot and then the stop, counting down from 11 through _lands and _endPointLists, which
 * are both filled in child order. After the last plot, 多宝 faces the camera and cheers while the
 * camera moves to its end point. The base handler runs only when each round's last tween
 * completes.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhuGeLiang0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhuGeLiang0103Block";
        private Transform _endPointAll;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _growEffect;
        private Animator _duoBaoAnim;
        private Transform _handPoint;
        private Transform[] _lands;
        private List<Transform> _endPointLists = new List<Transform>();

        /// <summary>
        /// Round one grows _lands[11] and then walks to _endPointLists[10], so there must be at
        /// least 12 plots and 11 stops; at -1 the final branch runs.
        /// </summary>
        private int _index = 11;
        private Transform _itemEffectTran;
        private Vector3 _screenHandPos;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPointAll = FindObjectInGame<Transform>("移动位置信息");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP (1)");
            _growEffect = FindObjectInGame<Transform>("植物生长特效");
            _duoBaoAnim = FindObjectInGame<Animator>("多宝");
            _handPoint = FindObjectInGame<Transform>("多宝/播种特效");
            var landsTran = FindObjectInGame<Transform>("新汉字-土地");
            _lands = new Transform[landsTran.childCount];
            for (int i = 0; i < _lands.Length; i++)
            {
                _lands[i] = landsTran.GetChild(i);
            }

            foreach (Transform point in _endPointAll)
            {
                _endPointLists.Add(point);
            }
        }

        protected override void InitData()
        {
            base.InitData();
            // One common item effect is requested, and InitGameData takes entry 0.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
        }


        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayItemEffectFlySound();
            _screenHandPos = OnSetPos(_handPoint.position, _sceneCamera);
            // Hiding first restarts the seeding effect even if it is still playing from the last
            // round.
            EffectManager.HideHolders(_handPoint.name, _handPoint.gameObject);
            EffectManager.PlayHolders(_handPoint.name, _handPoint.gameObject)
                ;
            // Switching it off, moving it and switching it on again restarts the effect at the
            // chosen item before its 1 s flight.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_screenHandPos, 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(
                () =>
                {
                    Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0103001.ogg", Token);
                    // Timeline from arrival: a sound at 0 s, the 播种 trigger at 0.7 s, a second
                    // sound at 3 s, and the cabbage grows to 1.35 between 3 s and 3.5 s.
                    AddTimeOut(() => { _duoBaoAnim.SetTrigger("播种"); }, 0.7f);
                    AddTimeOut(() => { Audio.Sound.PlayAsync("hscharacterzhugeliang.seg/audio/sound/zgl0103002.ogg", Token); }, 3f);
                    var land = _lands[_index];
                    Transform vegetable = land.Find("白菜");
                    vegetable.DOScale(1.35f, 0.5f).SetDelay(3f).SetLink(vegetable.gameObject).OnComplete(() =>
                    {
                        _index--;
                        if (_index >= 0)
                        {
                            _duoBaoAnim.SetTrigger("Walk");
                            _duoBaoAnim.transform.DOLookAt(_endPointLists[_index].position, 0.3f);
                            // The 0.3 s look-at turns 多宝 along the path; at 0.9 s it starts
                            // turning to the stop's own facing and ends 0.2 s after the 1 s move.
                            _duoBaoAnim.transform.DORotate(_endPointLists[_index].eulerAngles, 0.3f).SetDelay(0.9f)
                                .SetLink(_duoBaoAnim.gameObject);
                            _duoBaoAnim.transform.DOMove(_endPointLists[_index].position, 1f).SetLink(_duoBaoAnim.gameObject)
                                .OnComplete(() =>
                                {
                                    // Only here, after the walk, does the base handler run.
                                    base.OnAnswerRight(item);
                                    _duoBaoAnim.SetTrigger("Idle");
                                });
                        }
                        else
                        {
                            // Constrained to Y so that 多宝 turns to face the camera without
                            // tilting.
                            _duoBaoAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y)
                                 .SetLink(_sceneCamera.gameObject);
                            _duoBaoAnim.SetTrigger("Happy");
                            PlayDuoBaoHappySound();
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject)
                                .OnComplete(() =>
                                {
                                    base.OnAnswerRight(item);
                                });
                        }
                    });
                });
        }
    }
}
