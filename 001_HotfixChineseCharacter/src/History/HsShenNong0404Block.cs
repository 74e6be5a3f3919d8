/*
 * Runs the planting rounds of a game block. Each correct answer sends the single item effect from
 * the chosen item to a point OnSetPos derives from the hand point. Timers then play sounds, fire
 * the character's planting trigger and grow the current round's land patch from zero scale to
 * full. The round counter indexes both the six lands and the six end points that FindGameObject
 * collects. Between rounds the character walks to the next end point. After the last round it
 * turns to the camera while the camera moves, and only then does the base OnAnswerRight run.
 */
using App.Main;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    // 种子/发芽/长大/播种
    public class HsShenNong0404Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0404Block";
        private UnityEngine.Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _duoBaoAnim;
        private Transform _handPoint;
        private Transform[] _endPointLists;
        private Transform[] _lands;
        private GameObject _effect;
        private Vector3 _screenHandPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharactershennong.seg/effect/魔法种子特效.prefab";
            // One effect instance is enough, because OnAnswerRight reuses _itemEffectTrans[0]
            // every round.
            _itemEffectNum = 1;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _screenHandPos = OnSetPos(_handPoint.position, _sceneCamera);
            // Turning the hand point off and then on re-enables it, so anything that starts on
            // enable plays again each round.
            _handPoint.gameObject.SetActive(false);
            _handPoint.gameObject.SetActive(true);
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_screenHandPos, 1f)
                .SetLink(_itemEffectTrans[0].gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync(
                        "hscharactershennong.seg/audio/sound/snhd0404002.ogg", Token, false);
                    // 播种
                    AddTimeOut(() =>
                    {
                        Audio.Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0404001.ogg", Token, false);
                        _duoBaoAnim.SetTrigger("播种");
                    }, 0.7f);
                    // 小麦发芽
                    AddTimeOut(() =>
                    {
                        // The counter still holds the current round here, because it is only
                        // advanced once the land has scaled up.
                        _effect.transform.position = _lands[_currentRoundCount].position;
                        EffectManager.PlayHolders(_effect.name, _effect);
                        _lands[_currentRoundCount].DOScale(1f, 0.5f)
                            .SetLink(_lands[_currentRoundCount].gameObject).OnComplete(() =>
                        {
                            ++_currentRoundCount;
                            // With six rounds, finishing land 5 raises the counter to 6, which
                            // fails this test and takes the final branch.
                            if (_currentRoundCount < RoundCount)
                            {
                                _duoBaoAnim.SetTrigger("Walk");
                                // 角色走路
                                _duoBaoAnim.transform.DOLookAt(_endPointLists[_currentRoundCount].position, 0.3f)
                                    .SetLink(_duoBaoAnim.gameObject);
                                // The look-at ends at 0.3, the move ends at 1.0, and this rotation
                                // runs from 0.9 to 1.2, so the character faces along its path
                                // while walking and takes the end point's own rotation just after
                                // arriving.
                                _duoBaoAnim.transform.DORotate(_endPointLists[_currentRoundCount].eulerAngles, 0.3f)
                                    .SetLink(_duoBaoAnim.gameObject)
                                    .SetDelay(0.9f);
                                _duoBaoAnim.transform.DOMove(_endPointLists[_currentRoundCount].position, 1f)
                                    .SetLink(_duoBaoAnim.gameObject)
                                    .OnComplete(() =>
                                    {
                                        EffectManager.HideHolders(_effect.name, _effect);
                                        base.OnAnswerRight(item);
                                        _duoBaoAnim.SetTrigger("Idle");
                                    });
                            }
                            else
                            {
                                _duoBaoAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f,
                                    AxisConstraint.Y).SetLink(_duoBaoAnim.gameObject);
                                _duoBaoAnim.SetTrigger("Happy");
                                PlayDuoBaoHappySound();
                                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                                    .SetLink(_sceneCamera.gameObject)
                                    .OnComplete(() => { base.OnAnswerRight(item); });
                            }
                        });
                    }, 3);
                });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<UnityEngine.Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP (1)");
            _duoBaoAnim = FindObjectInGame<Animator>("多宝");
            _handPoint = FindObjectInGame<Transform>("多宝/播种特效");
            _effect = FindObjectInGame("植物生长特效");

            // Both arrays are filled by child index, so the first six children of each parent must
            // exist, in round order.
            _endPointLists = new Transform[6];
            var endPoint = FindObjectInGame<Transform>("移动位置信息");
            for (var i = 0; i < _endPointLists.Length; i++)
            {
                _endPointLists[i] = endPoint.GetChild(i);
            }

            _lands = new Transform[6];
            var lands = FindObjectInGame<Transform>("新汉字-土地");
            for (var i = 0; i < _lands.Length; i++)
            {
                var land = lands.GetChild(i).Find("新汉字-水稻02"); // 田
                _lands[i] = land;
                // Lands start at zero scale, so each stays hidden until its round's DOScale grows
                // it to 1.
                land.localScale = Vector3.zero;
            }
        }
    }
}
