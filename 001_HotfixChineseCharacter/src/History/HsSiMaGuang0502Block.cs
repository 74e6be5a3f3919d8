/*
 * Rebuilds a catapult piece by piece. Each correct answer flies an item effect to the screen point
 * of the next scattered part, and that part then tweens to the position, rotation and scale of the
 * matching child in the assembled reference while a trail follows it. _parts and _partsPos are
 * paired by child index and both read at _currentRoundCount, so the two groups need matching child
 * order and at least RoundCount children. The trail prefab loads asynchronously and is placed
 * under _dragEffect, which is reused for every part.
 */
using static Hotfix.Audio;
using DG.Tweening;
using App.Main;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSiMaGuang0502Block : HsGameBaseBlock
    {
        public const string NAME = "HsSiMaGuang0502Block";

        private Camera _targetCamera;
        private Animator _carAnimator;
        private Transform _cameraEndPoint;
        private Transform[] _parts;
        private Transform[] _partsPos;
        private GameObject _dragEffect;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _carAnimator = FindObjectInGame<Animator>("汉字@新投石车_互动_砸石头");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPOINT");
            Transform tran = FindObjectInGame<Transform>("投石车散乱");
            // The array is sized from the child count and filled in sibling order. That order is
            // what pairs a scattered part with its target.
            _parts = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _parts[i] = tran.GetChild(i);
            }
            tran = FindObjectInGame<Transform>("投石车完整");
            _partsPos = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _partsPos[i] = tran.GetChild(i);
            }
            _dragEffect = FindObjectInGame("拖尾特效");
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            LoadDragEffect();
        }

        private async void LoadDragEffect()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            // The await can outlast the block, so nothing is created under a destroyed view.
            if (Destroyed)
            {
                return;
            }

            // If the load fails, _dragEffect stays empty, but the round logic still moves it.
            if (res != null && res.Result != null)
            {
                Object.Instantiate(res.Result, _dragEffect.transform);
                _dragEffect.SetLayer(2);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTrans[0].gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The screen target is computed from the current part before the counter changes.
            Vector3 pos = OnSetPos(_parts[_currentRoundCount].position, _targetCamera);

            PlayItemColorEffectFlySound();

            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(pos, 1.0f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
            {
                // The counter is still unchanged here, because it is incremented only after the
                // part's own move completes.
                Transform tran = _parts[_currentRoundCount];

                // Parenting to the part and zeroing the local transform snaps the trail onto the
                // part. Toggling it off and on restarts the trail, and reparenting to the game
                // root lets it move freely.
                _dragEffect.transform.SetParent(tran);
                _dragEffect.transform.localPosition = Vector3.zero;
                _dragEffect.transform.localScale = Vector3.one;
                _dragEffect.gameObject.SetActive(false);
                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.SetParent(_view.GamePrefab.transform);
                // Uses the same 1 second linear move and target as the part, so the trail stays on
                // it the whole way.
                _dragEffect.transform.DOMove(_partsPos[_currentRoundCount].position, 1.0f).SetEase(Ease.Linear).SetLink(_dragEffect.transform.gameObject);
                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                // The part uses layer 2 while flying and switches to layer 8 when it lands.
                tran.gameObject.SetLayer(2);
                tran.DORotateQuaternion(_partsPos[_currentRoundCount].rotation, 1.0f).SetLink(tran.gameObject);
                tran.DOScale(_partsPos[_currentRoundCount].localScale, 1.0f).SetLink(tran.gameObject);
                tran.DOMove(_partsPos[_currentRoundCount].position, 1.0f).SetEase(Ease.Linear).SetLink(tran.gameObject).OnComplete( () =>
                {
                    tran.gameObject.SetLayer(8);
                    _currentRoundCount++;
                    AddTimeOut(() =>
                    {
                        // The check runs 0.2 seconds after the last part lands. The scattered
                        // group, which is the parent of the last part, is then swapped for the
                        // animated catapult before the camera moves.
                        if (_currentRoundCount == RoundCount)
                        {
                            _parts[_currentRoundCount - 1].parent.gameObject.SetActive(false);
                            _carAnimator.gameObject.SetActive(true);
                            _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                // Speed is set to 0 once the camera arrives, and only then does
                                // the base answer handling run.
                                _carAnimator.SetFloat("Speed", 0f);
                                base.OnAnswerRight(item);
                            });
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }, 0.2f);
                });
            });
        }
    }
}
