/*
 * Runs a level in which a dragon blows away wind objects, one per correct answer. AddItemWidget
 * binds each item widget to a scene object named by its index plus one and to that object's wind
 * child. InitGameData, which relies on that binding, saves the dragon's starting rotation, places
 * each widget on screen above its object and stores a horizontal push direction. A right answer
 * turns the dragon toward the item and triggers Blow. The wind is pushed out and then slid back
 * into place before base.OnAnswerRight runs. The final answer instead pushes all winds in
 * sequence, sweeps the dragon across them, then triggers its dance and moves the camera.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 历史活动 - 部落 - 祭风
    /// </summary>
    public class HsBoLe0303Block : HsGameBaseBlock
    {
        public const string NAME = "HsBoLe0303Block";

        private Camera _targetCamera;
        private Transform _dragon;
        private Animator _dragonAnim;
        private Transform _cameraEndPoint;
        private GameObject _dragonBlowEffectObj;
        private Vector3 _oriDragonEuler;

        #region init data

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        #endregion

        #region load

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _dragon = FindObjectInGame<Transform>("亢金龙");
            _dragonAnim = FindObjectInGame<Animator>("亢金龙");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _dragonBlowEffectObj = FindObjectInGame("亢金龙/吹风特效");
        }

        #endregion

        #region item

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Index 0 binds to the scene object "1", index 1 to "2", and so on.
            Items[index] = AddWidget<HsBoLe0303ItemWidget>(tran);
            (Items[index] as HsBoLe0303ItemWidget).SetItem(
                FindObjectInGame<Transform>($"{index + 1}"));
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Every turn-back tween rotates the dragon to this saved rotation.
            _oriDragonEuler = _dragon.eulerAngles;

            _dragonAnim.Play("角木蛟类_通用_待机_短");

            for (int i = 0; i < Items.Length; i++)
            {
                HsBoLe0303ItemWidget widget = Items[i] as HsBoLe0303ItemWidget;

                // The widget is placed from the item's camera-converted position, raised by 50
                // with z cleared.
                Vector3 pos = OnSetPos(widget.ItemTran.position, _targetCamera);
                pos.y += 50;
                pos.z = 0;
                // The dragon's y is replaced by the wind's y, so the vector stays horizontal and
                // its length equals the horizontal distance. For example, a dragon at (0,0,0) and
                // a wind at (4,1,0) give (4,0,0), and the push of direction times 2.5 moves the
                // wind to (14,1,0).
                widget.direction = widget.TornadoTran.position - new Vector3(_dragon.position.x, widget.TornadoTran.position.y, _dragon.position.z);
                widget.transform.position = pos;
            }
        }

        #endregion

        #region answer

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsBoLe0303ItemWidget item = itemBase as HsBoLe0303ItemWidget;
            item.SpecialHide();
            // The count is raised before the comparison, so the answer that reaches RoundCount
            // takes the final branch.
            _currentRoundCount++;

            if (_currentRoundCount == RoundCount)
            {
                _dragonAnim.SetTrigger("Blow");
                // Hiding and then playing the effect holders restarts the blow effect from the
                // beginning.
                App.Main.EffectManager.HideHolders(_dragonBlowEffectObj.name, _dragonBlowEffectObj);
                App.Main.EffectManager.PlayHolders(_dragonBlowEffectObj.name, _dragonBlowEffectObj);

                HsBoLe0303ItemWidget temItem = Items[0] as HsBoLe0303ItemWidget;

                // The Y constraint turns the dragon only about its vertical axis. The first target
                // is Items[0]'s object shifted by -5 on x.
                _dragon.DOLookAt(temItem.ItemTran.position + new Vector3(-5, 0, 0), 0.5f, AxisConstraint.Y)
                    .SetLink(_dragon.gameObject)
                    .OnComplete(() =>
                    {
                        void PlaySound()
                        {
                            Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0303001.ogg", Token);
                        }

                        int index = 0;

                        for (int i = 0; i < Items.Length; i++)
                        {
                            temItem = Items[i] as HsBoLe0303ItemWidget;

                            // The delays are (i+1)*0.2s, so pushes start at 0.2s, 0.4s, 0.6s and
                            // so on, and each start plays the blow sound.
                            temItem.TornadoTran.DOMove(temItem.TornadoTran.position + (temItem.direction * 2.5f), 0.7f)
                                .SetDelay((i + 1) * 0.2f)
                                .SetLink(temItem.TornadoTran.gameObject)
                                .OnStart(PlaySound)
                                .OnComplete(() => index++);
                        }

                        // The final branch reads Items[3], so it needs at least four items.
                        temItem = Items[3] as HsBoLe0303ItemWidget;

                        // This sweep starts 0.2s in and lasts 1s, overlapping the staggered
                        // pushes.
                        _dragon.DOLookAt(temItem.ItemTran.position, 1, AxisConstraint.Y)
                                .SetDelay(0.2f)
                                .SetLink(_dragon.gameObject)
                                .OnComplete(() =>
                                {
                                    _dragon.DORotate(_oriDragonEuler, 0.5f)
                                    .SetLink(_dragon.gameObject);

                                    // Subtracting (-10,0,0) places the wind 10 units further along
                                    // local x, and it then slides back to its saved local
                                    // position. In this branch only Items[3]'s wind is slid back.
                                    temItem.TornadoTran.localPosition = temItem.oriLoTornadoPos - new Vector3(-10, 0, 0);

                                    temItem.TornadoTran.DOLocalMove(temItem.oriLoTornadoPos, 1f)
                                    .SetLink(temItem.TornadoTran.gameObject)
                                    .OnComplete(() =>
                                    {
                                        void PlayDance()
                                        {
                                            _dragonAnim.SetTrigger("跳舞");
                                        }

                                        _dragon.DORotate(_oriDragonEuler, 0.5f)
                                        .SetLink(_dragon.gameObject)
                                        .OnComplete(PlayDance);

                                        // base.OnAnswerRight is called right away, without waiting
                                        // for the dance or for this 0.5s-delayed camera move.
                                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
                                        .SetDelay(0.5f)
                                        .SetLink(_targetCamera.gameObject);

                                        base.OnAnswerRight(item);
                                    });
                                });
                    });
            }
            else
            {
                // For a round that is not the last, the dragon turns toward the answered item over
                // 0.5s before it blows.
                _dragon.DOLookAt(item.ItemTran.transform.position, 0.5f, AxisConstraint.Y)
                    .SetLink(_dragon.gameObject).OnComplete(() =>
                    {
                        _dragonAnim.SetTrigger("Blow");

                        void PlayAnim()
                        {
                            _dragon.DORotate(_oriDragonEuler, 0.5f)
                                .SetLink(_dragon.gameObject);

                            // As in the final branch, the wind is offset 10 along local x and
                            // slides back over 1s.
                            item.TornadoTran.localPosition = item.oriLoTornadoPos - new Vector3(-10, 0, 0);

                            item.TornadoTran.DOLocalMove(item.oriLoTornadoPos, 1f)
                            .SetLink(item.TornadoTran.gameObject)
                            .OnComplete(() =>
                            {
                                // The base flow continues only after the wind is back in place.
                                base.OnAnswerRight(item);
                            });
                        }

                        void PlayDrag()
                        {
                            App.Main.EffectManager.HideHolders(_dragonBlowEffectObj.name, _dragonBlowEffectObj);
                            App.Main.EffectManager.PlayHolders(_dragonBlowEffectObj.name, _dragonBlowEffectObj);

                            // The push waits 1s after the effect restarts and lasts 0.7s, so
                            // PlayAnim begins about 1.7s after the dragon has turned.
                            item.TornadoTran.DOMove(item.TornadoTran.position + (item.direction * 2.5f), 0.7f)
                                .SetDelay(1f)
                                .SetLink(item.TornadoTran.gameObject)
                                .OnComplete(PlayAnim);

                        }

                        Audio.Sound.PlayAsync("hscharacterbole.seg/audio/sound/bl0303001.ogg", Token);
                        PlayDrag();
                    });
            }
        }

        #endregion
    }

    public class HsBoLe0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform ItemTran { get; private set; }

        public Transform TornadoTran { get; private set; }

        /// <summary>
        /// Set in InitGameData from the dragon's position; push distance is this vector times 2.5.
        /// </summary>
        public Vector3 direction;

        /// <summary>
        /// Captured in SetItem before any tween moves the wind, so it marks where the wind returns
        /// to.
        /// </summary>
        public Vector3 oriLoTornadoPos;

        protected HsBoLe0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            ItemTran = item;

            // The item must have this child, because the next line reads its local position.
            TornadoTran = item.Find("特效风");

            oriLoTornadoPos = TornadoTran.localPosition;

            // The base shake fields are pointed at the wind transform, with 0.5 on x and y and
            // none on z.
            _shakeVec3 = new Vector3(0.5f, 0.5f, 0);
            _shakeTran = TornadoTran;
        }
    }
}
