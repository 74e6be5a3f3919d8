/*
 * Runs a lock-opening round. InitGameData tweens the camera's near clip plane from 9 to 3 and
 * moves the camera to the near point, both after a 0.3 second delay. Each right answer flies one
 * fire magic circle effect from the item to the front lock light. It then lights that light and
 * drops it from the pending list. When no lights remain, the lock shakes, the camera returns to
 * the far point with the near clip back at 9, and the lock and cage open before the base handler
 * runs. Earlier answers call the base handler straight away.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXiShi0305Block : HsGameBaseBlock
    {
        public const string NAME = "HsXiShi0305Block";

        private Transform _lockLights;

        private Animator _lockAnim;

        private Transform _farCamPoint;
        private Transform _nearCamPoint;

        /// <summary>
        /// Lights not yet lit, in child order. The front entry is the next target, and one entry is
        /// removed per right answer.
        /// </summary>
        private List<Transform> _lockLightList = new List<Transform>();

        private Animator _cageAnim;

        private GameObject _openEffect;

        private Transform _itemEffectTran;

        private Camera _mainCamera;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            // Only one item effect is used; InitGameData takes it from index 0.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];

            // The getter returns a constant, so the tween always starts at 9 whatever the current
            // value is, and reaches 3 over 1 second.
            DOTween.To(() => 9f, (x) => _mainCamera.nearClipPlane = x, 3f, 1).SetDelay(0.3f).SetLink(_mainCamera.gameObject);

            _mainCamera.transform.DOMove(_nearCamPoint.position, 1).SetDelay(0.3f).SetLink(_mainCamera.gameObject);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();

            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The target comes from the front light, so at least one pending light must remain
            // when this runs.
            Vector3 targetPos = OnSetPos(_lockLightList[0].position, _mainCamera);

            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);

            _itemEffectTran.position = item.transform.position;
            // Deactivating and then reactivating the object restarts components that begin when
            // enabled, so the effect replays from the item's position.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(targetPos, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _lockLightList[0].gameObject.SetActive(true);
                // Removing the front entry makes the next child the target for the next answer.
                _lockLightList.RemoveAt(0);

                // For example, with three lock light children the third right answer empties the
                // list and starts the opening sequence.
                if (_lockLightList.Count <= 0)
                {
                    Audio.Sound.PlayAsync("hscharacterxishi.seg/audio/sound/xs0305001.ogg", Token);
                    _lockAnim.transform.DOShakeRotation(0.5f, 12, 10, 90, true).SetDelay(0.5f).SetLink(_lockAnim.gameObject).OnComplete(() =>
                    {
                        // This tween starts from the current near clip value, unlike the one in
                        // InitGameData.
                        DOTween.To(() => _mainCamera.nearClipPlane, (x) => _mainCamera.nearClipPlane = x, 9, 1).SetLink(_mainCamera.gameObject);

                        _mainCamera.transform.DOMove(_farCamPoint.position, 1).SetLink(_mainCamera.gameObject).OnComplete(() =>
                        {
                            _lockAnim.SetTrigger("Open");

                            _openEffect.SetActive(true);
                            // Timings count from the moment the camera reaches the far point: the
                            // effect hides at 0.6 s, the cage opens at 1 s and the round completes
                            // at 1.5 s.
                            AddTimeOut(() => { _openEffect.SetActive(false); }, 0.6f);

                            AddTimeOut(() => { _cageAnim.SetTrigger("Open"); }, 1);

                            AddTimeOut(() => { base.OnAnswerRight(item); }, 1.5f);
                        });
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _lockLights = FindObjectInGame<Transform>("汉字@牢笼锁_互动_开锁/laolongsuo_00/laolongsuo_01/laolongsuo_003/锁灯");
            _lockAnim = FindObjectInGame<Animator>("汉字@牢笼锁_互动_开锁");

            _farCamPoint = FindObjectInGame<Transform>("FarPoint");
            _nearCamPoint = FindObjectInGame<Transform>("NearPoint");
            _cageAnim = FindObjectInGame<Animator>("汉字@西施笼子_NOani_0 (1)");

            _openEffect = FindObjectInGame("汉字@牢笼锁_互动_开锁/锁的特效");

            _mainCamera = FindObjectInGame<Camera>("Camera");

            // Every light starts hidden. Index i matches the newly added entry only while the list
            // is filled here and nowhere else.
            for (int i = 0; i < _lockLights.childCount; i++)
            {
                _lockLightList.Add(_lockLights.GetChild(i));
                _lockLightList[i].gameObject.SetActive(false);
            }
        }
    }
}
