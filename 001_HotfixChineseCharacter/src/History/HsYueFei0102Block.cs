/*
 * Runs a round-based level in which each correct answer fires one effect from the item at a dog.
 * The dog plays a hurt trigger in the first half of the rounds and also gets its Die flag set in
 * the second half. FindGameObject takes the dog Animators from the children of one object, and
 * InitGameData starts them at random idle offsets. After the last round the camera moves to its
 * end point following a 3 s delay.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYueFei0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsYueFei0102Block";
        Camera _targetCamera;
        private Transform _itemEffect;
        private Vector3 _effectMoveEnd;
        private Animator[] _dogAnim;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            var dogTrans = FindObjectInGame<Transform>("狗");
            // The array has one slot per child, in child order; the round index below picks from
            // it.
            _dogAnim = new Animator[dogTrans.childCount];
            for (int i = 0; i < dogTrans.childCount; i++)
            {
                _dogAnim[i] = dogTrans.GetChild(i).GetComponent<Animator>();
            }

            _cameraEndPoint = FindObjectInGame<Transform>("cep");
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffect.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            for (int i = 0; i < _dogAnim.Length; i++)
            {
                // A random normalized start time between 0 and 1 keeps the dogs' idle loops out of
                // step.
                _dogAnim[i].Play("待机", 0, Random.Range(0, 1f));
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // Rounds wrap every six, so round 6 targets dog 0 again; the object needs at least six
            // children unless RoundCount is smaller.
            int index = _currentRoundCount % 6;
            _effectMoveEnd = OnSetPos(_dogAnim[index].transform.position, _targetCamera);
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_effectMoveEnd, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0102001.ogg", Token, false);
                // This check uses the count before the increment, but the wait below uses it
                // after. With RoundCount 12, round 5 still plays the second sound and keeps Die
                // false, yet the count becomes 6, so it waits 2 s instead of 4 s.
                if (_currentRoundCount < RoundCount * 0.5f)
                {
                    Audio.Sound.PlayAsync("hscharacteryuefei.seg/audio/sound/yf0102002.ogg", Token, false);
                }

                _dogAnim[index].SetTrigger("Hurt");
                _dogAnim[index].SetBool("Die", _currentRoundCount >= RoundCount * 0.5f);
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    _targetCamera.transform.DOMove(_cameraEndPoint.position, 1).SetDelay(3)
                        .SetLink(_targetCamera.gameObject);
                }

                AddTimeOut(() =>
                {
                    // The effect is hidden before the base handler runs, so the next round's shot
                    // starts from a hidden object.
                    _itemEffect.gameObject.SetActive(false);
                    base.OnAnswerRight(item);
                }, _currentRoundCount >= RoundCount * 0.5f ? 2 : 4);
            });
        }
    }
}
