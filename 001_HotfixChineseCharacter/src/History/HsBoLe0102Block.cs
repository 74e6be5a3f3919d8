/*
 * Runs a level in which each correct answer hides the picked item and sends a water-drop trail to
 * a screen point over the drop's start. A drop object then falls into a cup, the cup effect shows
 * and two animators play "Happy". On the final round, both animators also loop their happy state
 * and the camera moves to an end point. In every round the cup effect is hidden and the base class
 * is called 2.8s after the drop lands. InitGameData needs the transforms found by FindGameObject.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0102Block : HsGameBaseBlock
    {
        private const string ItemEffPath = "hscharacterbole.seg/effect/水滴特效_拖尾/水滴特效_拖尾.prefab";

        public const string NAME = "HsBoLe0102Block";

        private Animator _duoBaoAni;

        private Animator _cupAnim;

        private Transform _dropTran;

        private Transform _dropEndTran;

        private Transform _cameraEndPoint;

        private Vector3 _oriDropPos;

        private Vector3 _effectMoveEnd;

        private GameObject _cupEffectObj;

        public Camera TargetCamera { get; private set; }

        protected override void InitData()
        {
            base.InitData();
            this._itemEffectPath = ItemEffPath;
            this._itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // The drop's start is recorded before any round moves it, so every round can put it
            // back there.
            _oriDropPos = _dropTran.position;

            // The trail ends at the drop's start, mapped through OnSetPos with the target camera.
            _effectMoveEnd = OnSetPos(_oriDropPos, TargetCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count is raised before the animations start, so the check inside the callback
            // already includes this answer. With RoundCount 3, the third correct answer makes it 3
            // and takes the final branch.
            this._currentRoundCount++;
            Transform transform = this._itemEffectTrans[0];
            GameObject gameObject = transform.gameObject;
            transform.position = item.transform.position;
            // Turning the effect off and on again restarts it for every answer.
            gameObject.gameObject.SetActive(false);
            gameObject.gameObject.SetActive(true);
            transform.DOMove(_effectMoveEnd, 1f)
                .SetLink(gameObject)
                .OnComplete(delegate ()
                {
                    GameObject dropObj = _dropTran.gameObject;
                    dropObj.SetActive(true);
                    Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0102001.ogg", Token);
                    // The drop falls for 0.5s from its start to the cup's "shuibei1" transform.
                    _dropTran.DOMove(_dropEndTran.position, 0.5f).SetLink(dropObj)
                .OnComplete(delegate ()
                {
                    _dropTran.gameObject.SetActive(false);
                    // The drop is hidden and put back at its start, ready for the next round.
                    _dropTran.position = this._oriDropPos;
                    _cupEffectObj.SetActive(true);
                    _cupAnim.SetTrigger("Happy");
                    _duoBaoAni.SetTrigger("Happy");

                    if (_currentRoundCount == RoundCount)
                    {
                        _cupAnim.SetBool("HappyLoop", true);
                        _duoBaoAni.SetBool("HappyLoop", true);

                        TargetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(TargetCamera.gameObject);
                    }

                    // This wait runs in every round, final or not. It is linked to the cup effect
                    // object, so it dies with it.
                    DOTween.Sequence()
                        .AppendInterval(2.8f)
                        .AppendCallback(() =>
                        {
                            _cupEffectObj.SetActive(false);
                            base.OnAnswerRight(item);
                        })
                        .SetLink(_cupEffectObj);

                }).SetLink(dropObj);
                }).SetLink(gameObject);

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            TargetCamera = base.FindObjectInGame<Camera>("Camera");
            _duoBaoAni = base.FindObjectInGame<Animator>("多宝_NOani_0");
            _cupAnim = base.FindObjectInGame<Animator>("多宝_NOani_0/水杯_NOani_0");
            _dropTran = base.FindObjectInGame<Transform>("水滴");
            _dropEndTran = base.FindObjectInGame<Transform>("多宝_NOani_0/水杯_NOani_0/shuibei1");
            _cupEffectObj = base.FindObjectInGame<Transform>("多宝_NOani_0/水杯_NOani_0/shuibei1/水滴特效").gameObject;
            _cameraEndPoint = base.FindObjectInGame<Transform>("CameraEndPoint");
        }
    }
}
