/*
 * Plays one round of a picking game in which each correct answer fires a single projectile effect
 * from the chosen item toward a pair of scene objects, then shrinks a water object by a fixed
 * step. FindGameObject collects the targets, and InitGameData derives the shrink step and starts a
 * background sound. OnAnswerRight runs the per-round animation and passes control to the base
 * handler only after its tween and delay finish. Each round uses two targets in child order, so
 * the round counter decides which pair is hit.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Sirenix.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;
using static Hotfix.AppCore;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using XPI;
using static XPI.Aud;
using Sequence = DG.Tweening.Sequence;
using static XPI.Res;
using Graphic = UnityEngine.UI.Graphic;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsFengHuang0505Block";

        private Camera _targetCamera;
        private Vector3 _oriScale;
        private Vector3 _deltaScale;
        private Vector3 _currentScale;
        private MaterialPropertyBlock _materialPropertyBlock;
        /// <summary>
        /// Filled in child order by FindGameObject, and indexed in pairs per round, so the
        /// container needs at least two children per round.
        /// </summary>
        private List<Transform> _endLists = new List<Transform>();
        private Transform _cameraEndPoint;
        private Transform _waterTrans;
        private Transform _itemEffect;
        private Transform _waterEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            // Only one effect instance is needed because each answer launches a single projectile.
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _waterTrans = FindObjectInGame<Transform>("新汉字-司马光关卡-水");
            _waterEffect = FindObjectInGame<Transform>("滴水特效_All");
            Transform tmpList = FindObjectInGame<Transform>("新汉字-百鸟朝凤-羽衣");
            // Iterating a Transform yields its direct children in hierarchy order, and that order
            // fixes which pair each round targets.
            foreach (Transform trans in  tmpList)
            {
                _endLists.Add(trans);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Cached here because the base class has filled the effect list by this point, which
            // FindGameObject precedes.
            _itemEffect = _itemEffectTrans[0];
            _oriScale = _waterTrans.localScale;
            // Each correct answer removes one twelfth of the original scale, so an original scale
            // of (1.2, 1.2, 1.2) steps down by (0.1, 0.1, 0.1) per round.
            _deltaScale = _oriScale / 12;
            _currentScale = _oriScale;
            _materialPropertyBlock = new MaterialPropertyBlock();
            // The flag is true here, and this same sound path is stopped in the final round.
            Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0505002.ogg", Token, true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {

            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            _itemEffect.position = item.transform.position;
            // Deactivating then reactivating restarts the effect when the same instance is reused
            // in a later round.
            _itemEffect.gameObject.SetActive(false);
            _itemEffect.gameObject.SetActive(true);
            // Round r aims at the midpoint of targets 2r and 2r+1, so round 1 aims between indices
            // 2 and 3.
            Vector3 tarPos = (_endLists[_currentRoundCount * 2].position + _endLists[_currentRoundCount * 2 + 1].position) * 0.5f;
            // SetLink ties the tween to the effect object's lifetime, so destroying that object
            // kills the tween.
            _itemEffect.DOMove(OnSetPos(tarPos,_targetCamera),1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0303001.ogg", Token,false);
                // One shared property block sets the color on both renderers of the pair without
                // creating new material instances.
                _materialPropertyBlock.SetColor("_Color",new Color(1,1,1,1));
                _endLists[_currentRoundCount * 2].GetComponent<MeshRenderer>().SetPropertyBlock(_materialPropertyBlock);
                _waterEffect.GetChild(_currentRoundCount * 2).GetComponent<ParticleSystem>().Stop();
                _endLists[_currentRoundCount * 2 + 1].GetComponent<MeshRenderer>().SetPropertyBlock(_materialPropertyBlock);
                _waterEffect.GetChild(_currentRoundCount * 2 + 1).GetComponent<ParticleSystem>().Stop();
                // The counter advances only after the current pair has been indexed, so moving
                // this line earlier would target the next pair.
                _currentRoundCount++;
                _currentScale = _currentScale - _deltaScale;
                _waterTrans.DOScale(_currentScale, 1).SetLink(_waterTrans.gameObject);
                // The final round stops the background sound, moves the camera, and waits 2.4
                // seconds instead of 1.2 before base handling continues.
                if(_currentRoundCount == RoundCount)
                {
                    Audio.Sound.GetInfo("hscharacterfenghuang.seg/audio/sound/fhhd0505002.ogg")?.Stop(true, true);
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                    AddTimeOut(() =>
                    {
                        base.OnAnswerRight(item);
                    }, 2.4f);
                    return;
                }
                AddTimeOut(() =>
                {
                    base.OnAnswerRight(item);
                }, 1.2f);
            });
        }
    }
}
