/*
 * Raises a sunken floating bridge when the car reaches its entry box, then makes its middle planks
 * bob. InitFinder records each plank's placed position and lowers it by 2 units. The bridge's
 * child at index Count-1 is not treated as a plank; its name, split on '_', sets the range of
 * plank indices that bob. On the first car entry, EnterBoxCallBack raises the planks in a stagger,
 * sweeps a water ripple along them and opens the off-mesh link. After that, WoodMoveSelf starts
 * the endless jumps. While the car is on the trigger, or until the object is disabled, a
 * notification keeps vehicle rotation updating.
 */
using Babybus.Uno;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Sys;

namespace Hotfix.VehicleWorld
{
    public class CtpFloatBridgeWidget : ContraptionWidget
    {
        public const string AB = "vehicleworld/prefab/contraptions/ctpfloatbridge.prefab";
        private GameObject _enterBox;
        private List<Transform> _woodList;
        /// <summary>
        /// Default range, replaced by SetInfo; planks whose name index is strictly between x and y
        /// bob. With (2,7), indices 3 to 6 are chosen.
        /// </summary>
        private Vector2 _spaceLimit = new Vector2(2, 7);
        /// <summary>
        /// One stored position per plank, with the same index as in _woodList; the last _woodList
        /// entry has none.
        /// </summary>
        private List<Vector3> _vector3s;
        private Transform _waterEffect;
        private Tween _waterEffectMoveT;
        private Tween _waterEffectDisT;

        public override void TriggerEnterPerform(Transform enterTrans)
        {
            base.TriggerEnterPerform(enterTrans);
            AppCore.Facade.SendNotification("movecarcmds_always_update_vehicle_rotate", true);
        }

        public override void TriggerExitPerform(Transform exitTrans)
        {
            base.TriggerExitPerform(exitTrans);
            AppCore.Facade.SendNotification("movecarcmds_always_update_vehicle_rotate", false);
        }

        private void WoodMoveSelf()
        {
            List<Transform> temp = new List<Transform>();
            // Plank names must have an integer after the first '_', or int.Parse throws.
            for (int i = 0; i < _woodList.Count - 1; i++)
            {
                int index = int.Parse(_woodList[i].name.Split('_')[1]);
                if (index > _spaceLimit.x && index < _spaceLimit.y)
                {
                    temp.Add(_woodList[i].transform);
                }
            }
            for (int i = 0; i < temp.Count; i++)
            {
                // halfNum is the middle index, used for height falloff; for example 4 chosen
                // planks give halfNum 2.
                WoodMove(temp[i], i, temp.Count / 2, 0);
            }
        }

        /// <summary>
        /// With checkNum 0, one jump runs after a delay of num*0.05s, then calls itself with 1 to
        /// start an undelayed endless loop, so the stagger stays as a phase offset. Height is
        /// (1-0.1*|num-halfNum|)*0.08: the centre plank gets 0.08 and num 0 with halfNum 2 gets
        /// 0.064.
        /// </summary>
        private void WoodMove(Transform trans, int num, int halfNum, int checkNum)
        {
            if (checkNum == 0)
            {
                trans.DOJump(trans.position, (1 - 0.1f * Mathf.Abs(num - halfNum)) * 0.08f,
                                              1, 1.7f).SetEase(Ease.Linear).SetDelay(num * 0.05f).OnComplete(() =>
                                              {
                                                  WoodMove(trans, num, halfNum, 1);
                                              });
            }
            else
            {
                trans.DOJump(trans.position, (1 - 0.1f * Mathf.Abs(num - halfNum)) * 0.08f,
                    1, 1.7f).SetEase(Ease.Linear).SetLoops(-1);
            }
        }

        private void SetInfo(string name)
        {
            var temp = name.Split('_');
            // A name like "3_9" gives (3,9); it needs two integer parts.
            _spaceLimit = new Vector2(int.Parse(temp[0]), int.Parse(temp[1]));
        }

        private void EnterBoxCallBack(object obj, ColliderWidget widget)
        {
            if (((Collider)obj).name.Contains("Car"))
            {
                _waterEffect.gameObject.SetActive(true);
                // The ripple starts at the first plank's x/z at a fixed height of -0.85 and moves
                // in Z to the last plank. Its speed matches the plank stagger: (Count-2)*0.05s
                // after a 0.17s delay.
                var tempEndPos = _woodList[0].position;
                var tempStartPos = _woodList[_woodList.Count - 2].position;
                _waterEffect.position = new Vector3(tempEndPos.x, -0.85f, tempEndPos.z);
                _waterEffectMoveT = _waterEffect.DOMoveZ(tempStartPos.z, (_woodList.Count - 2) * 0.05f).SetEase(Ease.Linear).SetDelay(0.17f);

                var waterEffectDisT = DOTween.Sequence();
                // Hides the ripple 0.5s after its sweep ends. For example, with Count 11 that is
                // 0.17+0.45+0.5 = 1.12s.
                waterEffectDisT.AppendInterval(0.17f + (_woodList.Count - 2) * 0.05f + 0.5f).AppendCallback(() =>
                {
                    _waterEffect.gameObject.SetActive(false);
                });
                _waterEffectDisT = waterEffectDisT;

                // Hiding the entry box means the raise happens only once.
                _enterBox.SetActive(false);
                Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902040.ogg");
                var woodSequence = DOTween.Sequence();
                for (int i = 0; i < _woodList.Count - 1; i++)
                {
                    // Plank i rises to its stored position starting at i*0.05s, over 0.8s with an
                    // OutBack overshoot.
                    woodSequence.Insert(i * 0.05f, _woodList[i].DOMove(_vector3s[i], 0.8f).SetEase(Ease.OutBack));
                }
                // Fires when the last plank finishes rising, then starts the bobbing.
                woodSequence.InsertCallback((_woodList.Count - 2) * 0.05f + 0.8f, WoodMoveSelf);
                // The link is made two-way and its positions refreshed once the bridge is usable.
                _offMeshLink.biDirectional = true;
                _offMeshLink.UpdatePositions();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Unregistered in OnDispose.
            gameObject.HandleOnDisableEvent(OnDisable);
        }

        private void OnDisable()
        {
            AppCore.Facade.SendNotification("movecarcmds_always_update_vehicle_rotate", false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnDisableEvent(OnDisable);
            _waterEffectMoveT?.Kill();
            _waterEffectDisT?.Kill();
        }

        protected CtpFloatBridgeWidget(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            _vector3s = new List<Vector3>();
            var bridge = BaseView.FindObject("浮桥", transform);
            bridge.gameObject.SetActive(true);
            _woodList = Utility.GetChildrenTransforms(bridge.transform, true);
            for (int i = 0; i < _woodList.Count - 1; i++)
            {
                _vector3s.Add(_woodList[i].position);
                // Each plank's position is recorded before it is lowered, so the stored values are
                // the raised targets.
                _woodList[i].position -= new Vector3(0, 2, 0);
            }
            // The child at the last index supplies the range name instead of acting as a plank.
            SetInfo(bridge.transform.GetChild(_woodList.Count - 1).name);
            _enterBox = BaseView.FindObject("enterBox", transform);
            AddWidget<ColliderWidget>(_enterBox.transform).SetTriggerEventCallBack(EnterBoxCallBack, null);
            _waterEffect = App.Main.EffectManager.Load("vehicleworld/effect/木板桥水波纹.prefab", transform);
            _waterEffect.gameObject.SetActive(false);
        }
    }
}
