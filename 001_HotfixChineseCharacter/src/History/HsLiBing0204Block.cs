/*
 * Runs a round-based game in which each right answer hides the answered item's bamboo copy, flies
 * one shared effect toward the current round's scene bamboo and reveals that bamboo. Load fetches
 * the bamboo prefab and AddItemWidget gives each item a copy. FindGameObject collects the camera,
 * its end point and the per-round bamboo. OnAnswerRight chains a one-second flight, a sound, a
 * one-second timeout and, on the last round only, a 1.2-second camera move before the base handler
 * runs.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0204Block";


        private GameObject _itemEffectObj;
        /// <summary>
        /// Bamboo prefab from Load; if loading yields nothing it stays null and items get no bamboo
        /// copy.
        /// </summary>
        private GameObject _itemPre;
        private Vector3 _moveEnd;

        private Camera _targetCamera;
        private Transform _cameraEndPoint;
        /// <summary>
        /// Scene bamboo in the group's child order; entry n is revealed on round n, so the group
        /// needs at least RoundCount children.
        /// </summary>
        private Transform[] _bambooList;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.木魔法阵);
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibing.seg/prefab/item/竹子.prefab", Token);
            // Returns early if the block was destroyed during the await, so nothing is assigned
            // after teardown.
            if (Destroyed) return;
            if (res != null && res.Result != null)
            {
                _itemPre = res.Result;
            }

            // SuppressCancellationThrow turns a cancelled base load into a normal return instead
            // of an exception.
            await base.Load().SuppressCancellationThrow();
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBing0204ItemWidget>(tran);
            if (_itemPre != null)
            {
                var pre = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsLiBing0204ItemWidget)Items[index]).SetItem(pre.transform);
            }
        }

        #region C#不写fix

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            var bamboo = FindObjectInGame<Transform>("新汉字-李冰关卡-竹篮");
            _bambooList = new Transform[bamboo.childCount];
            for (var i = 0; i < bamboo.childCount; i++)
            {
                _bambooList[i] = bamboo.GetChild(i);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectObj = _itemEffectTrans[0].gameObject;
        }
        protected override void InitItems(System.Collections.Generic.List<string> words)
        {
            base.InitItems(words);
            // Hides the effect during item setup, so it only shows during a right-answer flight.
            _itemEffectObj.gameObject.SetActive(false);
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsLiBing0204ItemWidget item = (HsLiBing0204ItemWidget)itemBase;
            PlayMagicCircleItemEffectSound(MagicCircleType.木魔法阵);
            // The flight end comes from OnSetPos with the current round's bamboo and
            // _targetCamera.
            _moveEnd = OnSetPos(_bambooList[_currentRoundCount].position, _targetCamera);

            // The effect starts at the answered item while the item's own bamboo hides, so the
            // bamboo seems to leave the item.
            _itemEffectObj.transform.position = item.transform.position;
            _itemEffectObj.gameObject.SetActive(true);
            item.Bamboo.SetActive(false);
            _itemEffectObj.transform.DOMove(_moveEnd, 1f).SetLink(_itemEffectObj).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0204001.ogg", Token);
                // The round index is still unchanged here; it only advances inside the timeout one
                // second later.
                _bambooList[_currentRoundCount].gameObject.SetActive(true);
                AddTimeOut(() =>
                {
                    _currentRoundCount++;
                    // Example: with RoundCount 3, the third answer raises the count from 2 to 3
                    // and waits for the camera to reach the end point's position and rotation.
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1.2f).SetLink(_targetCamera.gameObject);
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });

                        return;
                    }
                    base.OnAnswerRight(item);
                }, 1f);
            });
        }
        #endregion
    }
}
