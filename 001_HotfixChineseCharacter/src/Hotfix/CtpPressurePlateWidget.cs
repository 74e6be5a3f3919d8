/*
 * Drives a rollable pressure mat that unrolls when a car enters its trigger. Two paused
 * blend-shape tweens and a staggered pop-up of the press items animate the mat from the entry
 * side, a walkable object and a nav mesh update make it drivable, and the car's moved event is
 * subscribed. On each car move, UpdateWithCarMove pushes down items that touch layer 18 and raises
 * items that are clear, and each press plays one of four sounds without repeating the last. With
 * _isOneTime set, the first entry spreads the mat and later entries and exits only toggle the
 * walkable, the wheel collider and the subscription.
 */
using Hotfix;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Aud;
using App;
using static Hotfix.AppCore;
using Babybus.Uno;

namespace Hotfix.VehicleWorld
{
    public class CtpPressurePlateWidget : ContraptionWidget
    {
        public const string AB = "vehicleworld/prefab/contraptions/ctppressureplate.prefab";

        public GameObject walkable;
        public Transform plateTrans;
        public SkinnedMeshRenderer plateRenderer;
        public Transform[] pressItems;

        /// <summary>
        /// Y scale of the plate when rolled up; entering scales it to 1.
        /// </summary>
        public float rollScale = 0.69f;
        /// <summary>
        /// Delay step between items popping up or down; with 8 items the last starts 7 × 0.0625 =
        /// 0.4375 s after the first.
        /// </summary>
        public float itemShowInterval = 0.0625f;

        /// <summary>
        /// Reusable 1 s tweens driving blend shape 0 (left) or 1 (right) from 100 to 0. They are
        /// paused and never auto-killed, so they can be played forward and backward repeatedly.
        /// </summary>
        private Tween _spreadTweenL;
        private Tween _spreadTweenR;

        private bool _isFromLeft;
        private bool _isCarIn;
        /// <summary>
        /// Per item: 1 means raised, 0 means pressed; InitFinder starts every item at 1.
        /// </summary>
        private int[] _pressItemStates;
        private SimpleEvent _updateWithCarMove;
        /// <summary>
        /// Length 1 is enough because only whether OverlapSphereNonAlloc finds any collider
        /// matters.
        /// </summary>
        private Collider[] _hitColls;
        private bool _isSpread;
        private bool _isOneTime = true;

        private int _index;
        private int _itemCount;
        private int _pressCount;
        private int _lastPressSoundIndex;
        private int _curPressSoundIndex;
        private IAudioPlaybackInfo _pressSoundInfo;

        protected override void Initialize()
        {
            base.Initialize();

            _lastPressSoundIndex = -1;

            _isOneTime = true;
            _isSpread = false;
            walkable.SetActive(false);
            plateTrans.localScale = new Vector3(1, rollScale, 1);

            _spreadTweenL = DOTween
                .To(() => { return 100f; }, x => { plateRenderer.SetBlendShapeWeight(0, x); }, 0f, 1)
                .Pause()
                .SetAutoKill(false);

            _spreadTweenR = DOTween
                .To(() => { return 100f; }, x => { plateRenderer.SetBlendShapeWeight(1, x); }, 0f, 1)
                .Pause()
                .SetAutoKill(false);

            // Jumps the right tween to its end, so blend shape 1 starts at weight 0.
            _spreadTweenR.Goto(1);

            var localScale = new Vector3(1, 0, 1);
            // Uses _itemCount and pressItems from InitFinder; with a count of 0 the loop does
            // nothing. Items start flat and hidden.
            for (int i = 0; i < _itemCount; i++)
            {
                pressItems[i].localScale = localScale;
                pressItems[i].gameObject.SetActive(false);
            }

            _isCarIn = false;
            _isFromLeft = true;
            _updateWithCarMove = new SimpleEvent();
            _updateWithCarMove.AddListener(UpdateWithCarMove);
            _hitColls = new Collider[1];
        }

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);

            // Once spread while _isOneTime is set, re-entry skips the animation and only makes the
            // mat drivable again and resubscribes to car moves.
            if (_isOneTime && _isSpread)
            {
                walkable.SetActive(true);
                Facade.SendNotification("movecarcmds_set_car_wheel_collider", true);
                Facade.GetProxy<CarProxy>("CarProxy").moved.AddListener(UpdateWithCarMove);
                return;
            }

            _isSpread = true;
            _isCarIn = true;
            // Stops any running spread, plate or item tweens so the new tweens do not fight them.
            Pause();

            // Items pop up in order from the entry side: index 0 first from the left, the last
            // index first from the right.
            if (_isFromLeft)
            {
                _spreadTweenL.PlayForward();
                for (int i = 0; i < _itemCount; i++)
                {
                    var itemTrans = pressItems[i];
                    itemTrans.DOScaleY(1.13f, 0.3f)
                        .SetDelay(i * itemShowInterval)
                        .OnStart(() =>
                        {
                            itemTrans.gameObject.SetActive(true);
                        });
                }
            }
            else
            {
                _spreadTweenR.PlayForward();
                for (int i = 0; i < _itemCount; i++)
                {
                    var itemTrans = pressItems[_itemCount - i - 1];
                    itemTrans.DOScaleY(1, 0.3f)
                        .SetDelay(i * itemShowInterval)
                        .OnStart(() =>
                        {
                            itemTrans.gameObject.SetActive(true);
                        });
                }
            }

            // Enabling the walkable before the nav mesh update makes the rebuilt mesh include the
            // spread mat.
            plateTrans.DOScaleY(1, 0.3f).SetEase(Ease.OutQuad);
            walkable.SetActive(true);
            Facade.SendNotification("mapcmds_update_nav_mesh");
            Facade.SendNotification("movecarcmds_set_car_wheel_collider", true);
            Facade.GetProxy<CarProxy>("CarProxy").moved.AddListener(UpdateWithCarMove);

            if (_isOneTime)
            {
                // Makes the base's off-mesh link two-way and refreshes its endpoints once the mat
                // is spread.
                _offMeshLink.biDirectional = true;
                _offMeshLink.UpdatePositions();
            }

            // Range(0, 2) returns 0 or 1, picking one of the two unroll sounds evenly.
            if (Random.Range(0, 2) == 0)
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902017.ogg", false);
            }
            else
            {
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902018.ogg", false);
            }
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);

            // Mirrors the early branch in TriggerEnterPerform: only the wheel collider and the
            // move subscription are undone, and the mat stays spread.
            if (_isOneTime && _isSpread)
            {
                Facade.SendNotification("movecarcmds_set_car_wheel_collider", false);
                Facade.GetProxy<CarProxy>("CarProxy").moved.RemoveListener(UpdateWithCarMove);
                return;
            }

            // Ignores an exit that has no matching spread entry.
            if (!_isCarIn)
            {
                return;
            }

            _isCarIn = false;
            Pause();

            // The car counts as leaving on the left when its offset from the plate is more than
            // 90° from the plate's right axis; this also picks the side the next spread plays
            // from.
            _isFromLeft = Vector3.Angle((exitTrans.position - transform.position), transform.right) > 90;

            if (_isFromLeft)
            {
                // Rolling back reverses the spread: items drop from the far end toward the exit
                // side and hide when their shrink completes.
                _spreadTweenL.PlayBackwards();
                for (int i = 0; i < _itemCount; i++)
                {
                    var itemTrans = pressItems[_itemCount - i - 1];
                    itemTrans.DOScaleY(0, 0.3f)
                        .SetDelay(i * itemShowInterval)
                        .OnComplete(() =>
                        {
                            itemTrans.gameObject.SetActive(false);
                        });
                }
            }
            else
            {
                _spreadTweenR.PlayBackwards();
                for (int i = 0; i < _itemCount; i++)
                {
                    var itemTrans = pressItems[i];
                    itemTrans.DOScaleY(0, 0.3f)
                        .SetDelay(i * itemShowInterval)
                        .OnComplete(() =>
                        {
                            itemTrans.gameObject.SetActive(false);
                        });
                }
            }

            // The plate rolls up 0.7 s after the items start shrinking.
            plateTrans.DOScaleY(rollScale, 0.3f).SetDelay(0.7f);
            Facade.SendNotification("movecarcmds_set_car_wheel_collider", false);
            Facade.GetProxy<CarProxy>("CarProxy").moved.RemoveListener(UpdateWithCarMove);
            _isSpread = false;
        }

        private void Pause()
        {
            _spreadTweenL.Pause();
            _spreadTweenR.Pause();
            plateTrans.DOKill();
            if (_isFromLeft)
            {
                for (int i = 0; i < _itemCount; i++)
                {
                    pressItems[i].DOKill();
                }
            }
            else
            {
                for (int i = 0; i < _itemCount; i++)
                {
                    pressItems[i].DOKill();
                }
            }
        }

        public void UpdateWithCarMove()
        {
            _pressCount = 0;
            for (_index = 0; _index < _itemCount; _index++)
            {
                // 1 << 18 is 262144, a mask for layer 18 only, tested with a 0.2-unit sphere at
                // each item.
                var contactNum = Physics.OverlapSphereNonAlloc(pressItems[_index].position, 0.2f, _hitColls, 1 << 18);
                if (contactNum > 0)
                {
                    // An item moves only on a state change: down 0.05 local units when first
                    // touched, back up when first clear, so a car resting on it is not pushed
                    // further.
                    if (_pressItemStates[_index] == 1)
                    {
                        pressItems[_index].Translate(0, -0.05f, 0, Space.Self);
                        _pressItemStates[_index] = 0;
                        _pressCount++;
                        PlayPressSound();
                    }
                }
                else if (_pressItemStates[_index] == 0)
                {
                    pressItems[_index].Translate(0, +0.05f, 0, Space.Self);
                    _pressItemStates[_index] = 1;
                }

                // At most 5 new presses are handled per call; later items are checked on the next
                // move.
                if (_pressCount >= 5)
                {
                    return;
                }
            }
        }

        private void PlayPressSound()
        {
            // A press sound already playing is not interrupted or layered.
            if (_pressSoundInfo != null && _pressSoundInfo.IsPlaying)
            {
                return;
            }

            // Range(0, 4) returns 0 to 3. A repeat is bumped to the next index, e.g. last 3 rolled
            // again gives (3 + 1) % 4 = 0. The starting -1 never matches.
            _curPressSoundIndex = Random.Range(0, 4);
            if (_curPressSoundIndex == _lastPressSoundIndex)
            {
                _curPressSoundIndex = (_lastPressSoundIndex + 1) % 4;
            }

            _lastPressSoundIndex = _curPressSoundIndex;
            switch (_lastPressSoundIndex)
            {
                case 0: _pressSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902019.ogg", false); break;
                case 1: _pressSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902020.ogg", false); break;
                case 2: _pressSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902021.ogg", false); break;
                default: _pressSoundInfo = Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902022.ogg", false); break;
            }
        }

        /// <summary>
        /// Instances are built by passing the plate's root transform to the base widget.
        /// </summary>
        protected CtpPressurePlateWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            walkable = FindObject("Walkable", transform);
            plateTrans = FindObject("宝莎拉蒂@指压板_NOani_0", transform).transform;
            plateRenderer = FindObject("caotan", plateTrans).GetComponent<SkinnedMeshRenderer>();
            var itemsT = FindObject("PressItems", transform).transform;
            // Every child of "PressItems" becomes a press item, and the state array is sized to
            // match.
            _itemCount = itemsT.childCount;
            pressItems = new Transform[_itemCount];
            _pressItemStates = new int[_itemCount];
            for (int i = 0; i < _itemCount; i++)
            {
                pressItems[i] = itemsT.GetChild(i);
                _pressItemStates[i] = 1;
            }
        }
    }
}
