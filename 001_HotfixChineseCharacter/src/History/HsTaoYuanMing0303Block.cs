/*
 * Animates a puzzle round: each correct answer flies a shared item effect from the answered item
 * to a part's mapped position, then moves, rotates and scales that part onto its matching slot
 * while a trailing effect follows it. FindGameObject pairs the children of two scene containers by
 * index into _tools, and OnAnswerRight picks the pair for the current round. The base
 * OnAnswerRight runs only after the animations finish, later on the final round so the camera can
 * reach its end point first.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsTaoYuanMing0303Block : HsGameBaseBlock
    {
        /// <summary>
        /// Pairs a part in its starting pose with the transform whose rotation, local scale and
        /// position it must reach.
        /// </summary>
        private struct Tool
        {
            public Transform wrongTran;
            public Transform rightTran;
        }

        public const string NAME = "HsTaoYuanMing0303Block";

        private Transform _itemEffectTran;
        private Vector3 _newPos;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        private GameObject _dragEffect;
        /// <summary>
        /// Indexed by round: after the increment, round n uses entry n-1.
        /// </summary>
        private Tool[] _tools;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // One item effect instance is requested, and InitGameData takes it as _itemEffectTran.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            LoadDragEffect();
        }

        /// <summary>
        /// Fire-and-forget from InitGameData; it needs _dragEffect already set by FindGameObject,
        /// and the Destroyed check after the await stops work on a block torn down while loading.
        /// </summary>
        private async void LoadDragEffect()
        {
            var mres = await AppCore.Res.LoadAsync<GameObject>(
                "historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
            if (Destroyed)
                return;
            if (mres != null && mres.Result != null)
            {
                // The prefab is parented under the drag effect, so its "Eff_baokai" child follows
                // that object as it moves.
                var trans = Object.Instantiate(mres.Result, _dragEffect.transform).transform.Find("Eff_baokai");
                if (trans != null)
                {
                    trans.localPosition = Vector3.zero;
                    trans.localEulerAngles = new Vector3(0, 180, 0);
                    trans.localScale = Vector3.one * 2.2f;
                }
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Both effects are hidden before the item-effect sound plays.
            _dragEffect.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Increment comes before indexing, so the first correct answer makes the count 1 and
            // uses _tools[0].
            _currentRoundCount++;
            PutTogether(_tools[_currentRoundCount - 1], item);
        }

        private void PutTogether(Tool tool, HsGameItemBaseWidget item)
        {
            // The flying effect's target is the part's world position passed through OnSetPos with
            // the scene camera.
            _newPos = OnSetPos(tool.wrongTran.position, _targetCamera);
            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_newPos, 0.8f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                _dragEffect.gameObject.SetActive(true);
                _dragEffect.transform.position = tool.wrongTran.position;
                tool.wrongTran.DORotateQuaternion(tool.rightTran.rotation, 1.2f).SetLink(tool.wrongTran.gameObject);
                tool.wrongTran.DOScale(tool.rightTran.localScale, 1.2f).SetLink(tool.wrongTran.gameObject);
                // One second into the 1.2-second move, the part goes to layer 8 and pulses to
                // scale 1.2 and back in two 0.07 s yoyo loops.
                AddTimeOut(() =>
                {
                    tool.wrongTran.gameObject.SetLayer(8, true);
                    tool.wrongTran.DOScale(1.2f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(tool.wrongTran.gameObject);
                }, 1);
                // Set at once, so the part stays on layer 2 during the move until the timeout
                // switches it to layer 8.
                tool.wrongTran.gameObject.SetLayer(2, true);
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                _dragEffect.transform.DOMove(tool.rightTran.position, 1.2f).SetLink(_dragEffect.gameObject);
                tool.wrongTran.DOMove(tool.rightTran.position, 1.2f).SetLink(tool.wrongTran.gameObject).OnComplete(() =>
                {
                    // On the last round the camera starts after a 2 s delay and moves for 1 s, so
                    // base completion waits 3.5 s to land after it.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetDelay(2)
                            .SetLink(_targetCamera.gameObject);
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 3.5f);
                    }
                    else
                    {
                        AddTimeOut(() => { base.OnAnswerRight(item); }, 0.5f);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dragEffect = FindObjectInGame("拖尾特效");
            var transform = this.FindObjectInGame<Transform>("小船零件");
            // Sibling order matters, because parts and slots are matched by child index.
            var wrongArray = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                wrongArray[i] = transform.GetChild(i).gameObject;
            }

            transform = this.FindObjectInGame<Transform>("小船");
            var rightArray = new GameObject[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                rightArray[i] = transform.GetChild(i).gameObject;
            }

            // Sized by the part container, so the slot container must have at least as many
            // children or the indexing below throws.
            _tools = new Tool[wrongArray.Length];
            for (int i = 0; i < _tools.Length; i++)
            {
                _tools[i] = new Tool();
                _tools[i].wrongTran = wrongArray[i].transform;
                _tools[i].rightTran = rightArray[i].transform;
            }
        }
    }
}
