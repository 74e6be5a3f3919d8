/*
 * Loads a dirt-pile prefab, puts one copy into every item slot, and on a correct answer flies that
 * slot's pile along an arc into the basket, where a pile already in the scene is shown in its
 * place. If rounds remain, the basket then leaves to the right, jumps to a point on the left,
 * empties and slides back before the base class moves on; on the last round it stays full and the
 * base class is called after 0.5 s. InitGameData reads _target and _targetItem, so FindGameObject
 * must already have filled them.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0204Block : HsGameBaseBlock
    {
        #region 初始化

        public const string NAME = nameof(HsYuGong0204Block);

        private GameObject _itemPre;

        private Transform _target;
        private Transform _targetItem;
        private Vector3 _endPos;
        private Vector3 _oriPos;
        private Vector3 _initPos;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>(
                $"hscharacteryugong.seg/prefab/item/土堆.prefab",
                Token
            );
            // If the block was destroyed during the await, base.Load is skipped entirely; a failed
            // load leaves _itemPre null.
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }
                // SuppressCancellationThrow lets a cancelled Token end the load quietly instead of
                // raising.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsYuGong0204ItemWidget>(tran);
            // Without the prefab SetItem is never called, so the widget's Dirt stays null.
            if (_itemPre != null)
            {
                GameObject obj = Object.Instantiate(_itemPre, tran);
                ((HsYuGong0204ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            
            // The basket is moved under the UI object and posed here; _oriPos below records this
            // pose so the return tween ends at it.
            _target.SetParent(_uiProfile.uiObj.transform);
            _target.localPosition = new(-8, 17, 500);
            _target.localEulerAngles = new(-25, 0, 0);
            _target.localScale = Vector3.one * 1.4f;

            // Taken once as the landing point, so every flight ends where the basket pile stood at
            // setup.
            _endPos = _targetItem.position;
            // Off to the left, where the basket re-enters from after leaving at x = 1000.
            _initPos = new(-750, 17, 0);
            _oriPos = _target.localPosition;
            
            RenderSettings.fog = false;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsYuGong0204ItemWidget item = (HsYuGong0204ItemWidget)itemBase;
            // 播放特效
            item.DirtEffect.SetActive(true);
            // Grows over the same 1.2 s as the flight, to 1.4 times the basket pile's local scale.
            item.Dirt.DOScale((_targetItem.localScale * 1.4f), 1.2f).SetLink(item.Dirt.gameObject);
            // 移动到篮子
            _wps[0] = item.Dirt.position;
            _wps[2] = _endPos;
            // Control point 40% of the way from start to end, lifted 420 units; e.g. start
            // (0,0,0), end (100,0,0) gives (40,420,0), so the Catmull-Rom path through the three
            // points arcs upward.
            _wps[1] = (_wps[2]-_wps[0]) * 0.4f + _wps[0] + Vector3.up * 420;
            item.Dirt.DOPath(_wps, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10).SetLink(item.Dirt.gameObject).OnComplete(() =>
            {
                // 关闭土堆
                item.DirtObj.SetActive(false);
                // The flown pile is hidden and the basket's own pile shown, so it looks as if it
                // landed.
                _targetItem.gameObject.SetActive(true);

                Audio.Sound.PlayAsync($"hscharacteryugong.seg/audio/sound/yghd0204001.ogg", Token);
                // 回答轮数++;
                _currentRoundCount++;
                // 如果还有剩余轮数，就让篮子开始动
                if (_currentRoundCount < RoundCount)
                {
                    // After a 0.8 s pause the basket takes 0.8 s out, is reset empty at _initPos,
                    // then 0.8 s back; only then does the base class start the next round.
                    _target.DOLocalMoveX(1000, 0.8f).SetDelay(0.8f).SetLink(_target.gameObject).OnComplete(() =>
                    {
                        _target.localPosition = _initPos;
                        _targetItem.gameObject.SetActive(false);
                        Audio.Sound.PlayAsync($"hscharacteryugong.seg/audio/sound/yghd0204002.ogg", Token);
                        _target.DOLocalMove(_oriPos, 0.8f).SetLink(_target.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    });
                }
                else
                {
                    AddTimeOut(()=>base.OnAnswerRight(item), 0.5f);
                }
            });
        }
        #endregion

        /// <summary>
        /// Waypoint buffer reused by each answer: start, control point, end.
        /// </summary>
        private Vector3[] _wps = new Vector3[3];

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _target = this.FindObjectInGame<Transform>("篮子");
            _targetItem = this.FindObjectInGame<Transform>("篮子/新汉字-大禹关卡-土堆 (1)");
        }
    }
}
