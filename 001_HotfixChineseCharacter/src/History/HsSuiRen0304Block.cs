/*
 * Runs one quiz round in which every answer item carries its own instance of a prefab that is
 * loaded before the base load. On a correct answer that instance flies to a random strike point,
 * plays a sound and an animator trigger, shows a hit effect there and then slides away to the
 * right. Only after that does the base class finish the answer. Load fills _itemPre, AddItemWidget
 * attaches the instances, and FindGameObject supplies the strike points and the effect that
 * OnAnswerRight uses.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSuiRen0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsSuiRen0304Block";

        private GameObject _itemPre;
        private Transform _endPoints;
        private GameObject _effectBoom;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmSuiRen0304;
        }

        protected async override UniTask Load()
        {
            // The block can be torn down while it waits, so each await is followed by this check
            // before any field is touched.
            if (Destroyed)
                return;
            var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharactersuiren.seg/prefab/item/木棍.prefab", Token);
            if (Destroyed)
                return;
            // If loading fails, _itemPre stays null and AddItemWidget adds the widgets with no
            // attached instance.
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }

            // Cancellation through Token during the base load ends that await quietly instead of
            // throwing out of this method.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsSuiRen0304ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The instance is parented under the item's transform, so SetItem can place it in
                // that item's local space.
                var itemObj = GameObject.Instantiate(_itemPre, tran);
                ((HsSuiRen0304ItemWidget)Items[index]).SetItem(itemObj.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var currentItem = (HsSuiRen0304ItemWidget)itemBase;
            // The integer Random.Range excludes its upper bound. With 4 strike points the index is
            // 0 to 3, so any child can be picked.
            var hitPos = _endPoints.GetChild(Random.Range(0, _endPoints.childCount)).position;
            currentItem.MuGunAniam.transform.DOMove(hitPos, 0.5f).SetLink(currentItem.MuGunAniam.gameObject).OnComplete
            (() =>
            {
                Audio.Sound.PlayAsync("hscharactersuiren.seg/audio/sound/srhd0304001.ogg", Token);
                currentItem.MuGunAniam.SetTrigger("敲击");
                AddTimeOut(() =>
                {
                    _effectBoom.transform.position = hitPos;
                    // Hiding before playing restarts the effect if it is still running from an
                    // earlier answer.
                    EffectManager.HideHolders(_effectBoom.name, _effectBoom);
                    EffectManager.PlayHolders(_effectBoom.name, _effectBoom);
                }, 0.3f);
                // This is blendable, so it adds 1200 units to the right over 1 s after a 0.5 s
                // delay. The base answer handling starts about 2 s after the click (0.5 s flight,
                // 0.5 s delay, 1 s slide).
                currentItem.MuGunAniam.transform.DOBlendableMoveBy(Vector3.right * 1200, 1f)
                    .SetDelay(0.5f).SetLink(currentItem.MuGunAniam.gameObject).OnComplete(() => { base.OnAnswerRight(currentItem); });
            }
            );
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _endPoints = FindObjectInUI<Transform>("木棍敲击点");
            _effectBoom = FindObjectInUI("敲击特效");
        }
    }

    public class HsSuiRen0304ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        public Animator MuGunAniam { get; private set; }

        protected HsSuiRen0304ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Places the instance with a fixed local transform and records that transform as the
        /// original. It also hands the instance to _shakeTran, so the base class's shake moves it.
        /// </summary>
        public void SetItem(Transform item)
        {
            MuGunAniam = item.GetComponent<Animator>();
            MuGunAniam.transform.localPosition = new Vector3(32.5f, -125.1f, 27f);
            MuGunAniam.transform.localEulerAngles = new Vector3(-34.333f, -19.585f, 16.739f);
            MuGunAniam.transform.localScale = Vector3.one * 375.2f;
            _oriScle = MuGunAniam.transform.localScale;
            _oriPos = MuGunAniam.transform.localPosition;
            _shakeTran = item;
        }

        /// <summary>
        /// Puts back the position and scale recorded in SetItem, which undoes the flight and slide
        /// from the previous answer.
        /// </summary>
        public override void ShowItem()
        {
            base.ShowItem();
            MuGunAniam.transform.localPosition = _oriPos;
            MuGunAniam.transform.localScale = _oriScle;
        }
    }
}
