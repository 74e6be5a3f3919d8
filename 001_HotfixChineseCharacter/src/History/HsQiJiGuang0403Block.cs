/*
 * On a correct answer, the cannon mesh is bent by a blend-shape tween and the character and shell
 * animators are triggered. Meanwhile the item's shell copy flies to a fixed point taken from the
 * shell marker, growing and turning as it goes. On arrival the copy is hidden at zero scale and
 * the scene shell is shown for 2 seconds. At 2.8 seconds the cannon eases back and the round
 * advances. On the final round a happy animation plays and the camera moves to its end point
 * before the base handler runs.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;

namespace Hotfix.ChineseCharacter.History
{
    // ReSharper disable once IdentifierTypo
    public class HsQiJiGuang0403Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// The world scale the flying shell reaches at arrival, matched with the rotation in _rot.
        /// </summary>
        private readonly float _scale = 340f;
        private readonly Vector3 _rot = new Vector3(0f, 180f, 0f);
        private Vector3 _fixedStonePos;

        private SkinnedMeshRenderer _cannon;
        private Animator _characterAnim;
        private Animator _shellAnim;
        private Transform _shellPoint;
        private GameObject _shell;

        public const string NAME = "HsQiJiGuang0403Block";
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var request = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/prefab/item/炮弹.prefab", Token);
            if (Destroyed)
                return;
            if (request?.Result != null)
                _itemPre = request.Result;
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index,Transform tran)
        {
            Items[index] = AddWidget<HsQiJiGuang0403ItemWidget>(tran);
            if (_itemPre != null)
            {
                var obj = Object.Instantiate(_itemPre,tran);
                ((HsQiJiGuang0403ItemWidget)Items[index]).SetItem(obj.transform);
            }

        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("Camera/Camera Pos");
            _cannon = FindObjectInGame<SkinnedMeshRenderer>("汉字@虎蹲炮_互动_发射炮弹/新汉字-戚继光关卡-炮");
            _characterAnim = FindObjectInGame<Animator>("多宝");
            _shellAnim = FindObjectInGame<Animator>("多宝/炮弹");
            _shellPoint = FindObjectInGame<Transform>("多宝/炮弹/help_point001");
            _shell = FindObjectInGame("多宝/炮弹/炮弹");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The target sits 0.3 below the shell marker, converted with OnSetPos through the
            // scene camera, and its z is then forced to 100; it is computed once and reused every
            // round.
            _fixedStonePos = OnSetPos(_shellPoint.position-Vector3.up*0.3f, _targetCamera);
            _fixedStonePos.z = 100f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = (HsQiJiGuang0403ItemWidget)itemBase;
            Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0403001.ogg", Token, false);
            // The getter always returns 0, so the weight restarts from 0 rather than its current
            // value. Because the tween is over ints, the weight steps in whole numbers up to 100.
            DOTween.To(() => 0, x => _cannon.SetBlendShapeWeight(0,x), 100, 1f).SetLink(_cannon.gameObject);
            _characterAnim.SetTrigger("放炮弹");
            _shellAnim.SetTrigger("放炮弹");
            // Scale, rotation and move run in parallel for 1 second, and only the move has the
            // completion callback.
            item.Effect.DOScale(_scale, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DORotate(_rot, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_fixedStonePos, 1f).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0403002.ogg", Token, false);
                // Zero scale hides the copy; the widget's ShowItem restores its scale, position
                // and rotation.
                item.Effect.localScale = Vector3.zero;
                _shell.SetActive(true);
                // Both timers count from the arrival, so the scene shell hides at 2 seconds and
                // the round step follows at 2.8 seconds.
                AddTimeOut(() =>
                {
                    _shell.SetActive(false);
                },2f);
                AddTimeOut(() =>
                {
                    // A fixed 100 start reverses the earlier bend from full weight back to 0.
                    DOGetter<int> getter = () => 100;
                    DOTween.To(getter, x => _cannon.SetBlendShapeWeight(0, x), 0, 1f).SetLink(_cannon.gameObject);
                    ++_currentRoundCount;
                    // With RoundCount 2, the second answer raises the count to 2 and takes the
                    // final camera branch.
                    if (_currentRoundCount == RoundCount)
                    {
                        _characterAnim.SetTrigger("Happy");
                        PlayDuoBaoHappySound();
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                            .SetLink(_targetCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                                
                            });
                        return;
                    }
                    base.OnAnswerRight(item);

                },2.8f);
            });
        }

    }
}
