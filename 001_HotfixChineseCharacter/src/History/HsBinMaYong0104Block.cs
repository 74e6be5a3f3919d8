/*
 * Runs each correct answer in a carriage-assembly round. A magic effect flies from the answered
 * item to the current loose part. That part then moves in a straight line onto the pose of the
 * matching assembled part, with a trail effect following it, and gives a short pulse on arrival.
 * Loose parts and targets come from two containers paired by child index, and _currentRoundCount
 * picks the pair. The counter advances when the part lands, and after 0.2 s the base answer
 * handling runs; on the last round a camera move to the end point comes first.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsBinMaYong0104Block";
        Camera _sceneCamera;
        Transform _cameraEndPoint;
        GameObject _dragEffect;

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Hides the flying effect when the right-answer sound plays.
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        private List<Transform> _parts = new List<Transform>();
        private List<Transform> _partsPos = new List<Transform>();

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            // The effect's target is worked out by OnSetPos from the current part's position and
            // the scene camera. The part index is read at the moment of this call.
            _itemEffectTrans[0].DOMove(OnSetPos(_parts[_currentRoundCount].position, _sceneCamera), 1)
                .SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                    var mask = _parts[_currentRoundCount];
                    // The trail starts at the part and moves to the target with the same 1 s
                    // linear timing as the part, so the two travel together.
                    _dragEffect.transform.position = mask.position;
                    App.Main.EffectManager.PlayHolders(_dragEffect.name, _dragEffect);
                    _dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear)
                        .SetLink(_dragEffect);
                    mask.gameObject.SetLayer(0, true);
                    // After the 1 s move, the part grows to 1.25 times its scale over 0.07 s and
                    // yoyos back. This makes a 0.14 s pulse that ends at the original size.
                    mask.DOScale(mask.localScale * 1.25f, 0.07f).SetDelay(1).SetLink(mask.gameObject).SetLoops(2, LoopType.Yoyo);

                    mask.DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1)
                        .SetLink(mask.gameObject);
                    mask.DOMove(_partsPos[_currentRoundCount].position, 1).SetEase(Ease.Linear)
                        .SetLink(mask.gameObject).OnComplete(() =>
                        {
                            // The counter advances only after landing, so every callback above
                            // uses the same part index.
                            _currentRoundCount++;
                            AddTimeOut(() =>
                            {
                                if (_currentRoundCount == RoundCount)
                                {
                                    // On the last round, the camera takes 1.5 s to reach the end
                                    // point before the base handling runs.
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.5f)
                                        .SetLink(_sceneCamera.gameObject).OnComplete(() =>
                                        {
                                            base.OnAnswerRight(item);
                                        });
                                    return;
                                }

                                base.OnAnswerRight(item);
                            }, 0.2f);
                        });
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("物件拖尾");
            var beginParts = FindObjectInGame<Transform>("新汉字-秦始皇关卡-马车_拆分 (1)");
            for (int i = 0; i < beginParts.childCount; i++)
            {
                _parts.Add(beginParts.GetChild(i));
            }

            var endParts = FindObjectInGame<Transform>("新汉字-秦始皇关卡-马车_拆分");
            for (int i = 0; i < endParts.childCount; i++)
            {
                _partsPos.Add(endParts.GetChild(i));
            }
        }
    }
}
