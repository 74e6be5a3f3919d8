/*
 * Loads a bamboo-strip prefab and gives each answer widget an instance of it. After
 * base.InitGameData, the strip holder 道具 is reparented under the UI object with a fixed pose. On
 * each correct answer, the widget's strip scales, turns and flies into the slot for the current
 * round, which is one of the first six children of 道具. When the flight ends, the slot is shown and
 * the animator is triggered. The base handler then runs after a delay. _currentRoundCount both
 * picks the slot and decides the first-round extras.
 */
using System;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using static Hotfix.Audio;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKongZi0404Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public const string NAME = "HsKongZi0404Block";
        /// <summary>
        /// Uniform scale the flying strip reaches over its 1 s flight.
        /// </summary>
        private readonly float _scale = 1008;

        private Animator _animator;
        private Transform _zhuJian;
        private Transform[] _partsPos;
        GameObject[] _rope;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                    "hscharacterkongzi.seg/prefab/item/竹条.prefab",
                      Token)
                  ;
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsKongZi0404ItemWidget>(tran);

            if (_itemPre != null)
            {
                var item = GameObject.Instantiate(_itemPre, tran);
                ((HsKongZi0404ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Moves the holder under the UI object and sets a fixed local pose, once the base game
            // data is set up.
            _zhuJian.SetParent(_uiProfile.uiObj.transform);
            _zhuJian.localPosition = new Vector3(-97, -4, 167);
            _zhuJian.localEulerAngles = Vector3.zero;
            _zhuJian.localScale = Vector3.one * 1.4f;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsKongZi0404ItemWidget)itemBase;
            Sound.PlayAsync("hscharacterkongzi.seg/audio/sound/kz0404001.ogg", Token);
            // Scale, rotation to y -180 and the move all run together over 1; the move's
            // OnComplete drives everything after it.
            item.Effect.DOScale(_scale, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DORotate(new Vector3(0, -180, 0), 1f).SetLink(item.Effect.gameObject);
            item.Effect.DOMove(_partsPos[_currentRoundCount].position, 1f).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                // A zero scale hides the landed strip without deactivating it; ShowItem restores
                // the stored scale.
                item.Effect.localScale = Vector3.zero;
                _partsPos[_currentRoundCount].gameObject.SetActive(true);
                _animator.SetTrigger("Play");
                // Only round 0 turns on the four ropes, 1 s after the strip lands.
                if (_currentRoundCount == 0)
                    AddTimeOut(() =>
                    {
                        for (int i = 0; i < _rope.Length; i++)
                            _rope[i].SetActive(true);
                    }, 1);
                // The delay is chosen before the counter is incremented: round 0 waits 2.5, and
                // later rounds wait 1.5.
                AddTimeOut(() => base.OnAnswerRight(item), _currentRoundCount == 0 ? 2.5f : 1.5f);
                // Incremented after the slot is revealed and the delays are scheduled, so the next
                // answer targets the next slot.
                _currentRoundCount++;
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _zhuJian = FindObjectInGame<Transform>("道具");
            _animator = FindObjectInGame<Animator>("道具/汉字@竹简_互动_串竹简_1");
            // The first six children of 道具, in hierarchy order, are the slots, indexed by round
            // count from 0 to 5.
            _partsPos = new Transform[6];
            for (int i = 0; i < 6; i++)
                _partsPos[i] = _zhuJian.GetChild(i);

            _rope = new GameObject[4];
            _rope[0] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳001");
            _rope[1] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳115");
            _rope[2] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳164");
            _rope[3] = FindObjectInGame("道具/汉字@竹简_互动_串竹简_1/新汉字-孔子关卡-绳165");
        }
    }
    
    public class HsKongZi0404ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRot;

        public Transform Effect { get; private set; }

        protected HsKongZi0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Effect = item;
            // Fixed local pose for the strip; it is captured next as the reset point for ShowItem.
            item.localPosition = new Vector3(-10, 12, 0);
            item.localEulerAngles = new Vector3(0, -180, -18);
            item.localScale = Vector3.one * 537.6f;
            _oriScle = Effect.localScale;
            _oriPos = Effect.localPosition;
            // Rotation is stored in world space, while position and scale are stored as local
            // values.
            _oriRot = Effect.rotation;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            // Undoes the DORotate and the zero scale applied in OnAnswerRight.
            Effect.rotation = _oriRot;
            base.ShowItem();
        }
    }
}
