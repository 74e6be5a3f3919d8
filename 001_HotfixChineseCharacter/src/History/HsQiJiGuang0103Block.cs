/*
 * Plays a spear-strikes-stone answer. Load fetches a spear prefab before base loading, and
 * AddItemWidget puts one copy into each item widget. On a correct answer, the item's spear is
 * hidden and the scene tool appears at the same screen spot. The tool then flies to the left or
 * right end point chosen by item.isLeft. On arrival it plays the hit effect, attack animation and
 * sound, triggers the stone after a delay, and slides off-screen before base handling. _endQua,
 * _endPos, _endScale and _outPosX are overwritten on every answer.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0103Block : HsGameBaseBlock
    {
        /// <summary>
        /// Seconds between the tool's Attack trigger and the stone's Attacked trigger.
        /// </summary>
        private readonly float _stoneAnimDelay = 0.8f;
        /// <summary>
        /// Added to the scene camera's z to form the depth passed to ScreenToWorldPoint.
        /// </summary>
        private readonly float _dep = 20;
        private GameObject _itemPre;
        private Vector3 _fixedStonePos;
        /// <summary>
        /// World x the tool exits to after striking; set to -7 or 7 on each answer.
        /// </summary>
        private float _outPosX = 7;
        private Vector3 _endQua;
        private Vector3 _endPos;
        private Vector3 _endScale;

        protected override void InitData()
        {
            base.InitData();
            // The spear instance stands in for the item's own stay effect.
            _proxy.isLoadStayItemEffect = false; //不播放item自身特效
        }


        protected override async UniTask Load()
        {
            // Awaited before base.Load, so _itemPre is set by the time base loading runs. If
            // loading fails, items are created without a spear.
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterqijiguang.seg/prefab/item/红缨枪.prefab", Token);
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }

                // UniTask returns instead of throwing if the token is cancelled.
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Uses the spear-aware widget type, which OnAnswerRight later casts to.
            Items[index] = this.AddWidget<HsQiJiGuang0103ItemWidget>(tran);
            if (_itemPre != null)
            {
                var obj = GameObject.Instantiate(_itemPre, tran);
                ((HsQiJiGuang0103ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _fixedStonePos = OnSetPos(_stoneAnim.transform.position, _sceneCamera);
            _fixedStonePos.z = 100;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsQiJiGuang0103ItemWidget item = (HsQiJiGuang0103ItemWidget)itemBase;
            // Zero scale hides the item's spear; ShowItem later restores it.
            item.Effect.localScale = Vector3.zero;
            var wPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            wPos.z = _sceneCamera.transform.position.z + _dep;
            // The spear's UI-camera position becomes screen coordinates, and the scene camera
            // turns them back into world space. For example, with the camera at z = -10, the depth
            // is 10.
            wPos = _sceneCamera.ScreenToWorldPoint(wPos);
            _tool.position = wPos;
            _tool.localScale = Vector3.one * 0.3f;

            // Resets rotation, since the previous answer left the tool at an end point's angle.
            _tool.localRotation = _oriQuaPoint.localRotation;
            _tool.gameObject.SetActive(true);
            if (item.isLeft)
            {
                _endQua = _endPoint_L.eulerAngles;
                _endScale = _endPoint_L.localScale;
                _endPos = _endPoint_L.position;
                _outPosX = -7;
            }
            else
            {
                _endQua = _endPoint_R.eulerAngles;
                _endScale = _endPoint_R.localScale;
                _endPos = _endPoint_R.position;
                _outPosX = 7;
            }
            
            // Hidden during the flight so the effect plays fresh on arrival.
            App.Main.EffectManager.HideHolders(_attackEffect.name, _attackEffect);
            _tool.DOScale(_endScale, 1).SetLink(_tool.gameObject);
            _tool.DORotate(_endQua, 1).SetLink(_tool.gameObject);
            _tool.DOMove(_endPos, 1).SetLink(_tool.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_attackEffect.name, _attackEffect);
                _toolAnima.SetTrigger("Attack");
                Audio.Sound.PlayAsync("hscharacterqijiguang.seg/audio/sound/qjg0103002.ogg", Token, false);
                // Fires 0.8 s after arrival.
                AddTimeOut(() =>
                {
                    _stoneAnim.SetTrigger("Attacked");
                }, _stoneAnimDelay);
                // Leaves 2.2 s after arrival and takes 0.5 s, so base handling runs about 2.7 s
                // after arrival.
                _tool.DOMoveX(_outPosX, 0.5f).SetDelay(2.2f).SetLink(_tool.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            });
        }

        #region 控件绑定变量声明，忽略编译器警告

#pragma warning disable CS0169, CS0414, CS0649

        #endregion

        public const string NAME = "HsQiJiGuang0103Block";
    private Camera _sceneCamera;
    private Animator _stoneAnim;
    private Animator _toolAnima;
    private Transform _tool;
    private Transform _oriQuaPoint;
    private Transform _endPoint_L;
    private Transform _endPoint_R;
    private GameObject _attackEffect;

    protected override void FindGameObject()
    {
        base.FindGameObject();
        _sceneCamera = this.FindObjectInGame<Camera>("Camera");
        _stoneAnim = this.FindObjectInGame<Animator>("大石头/汉字@大石头_互动_击碎_1");
        // The animator and the attack effect both sit under _tool, so they travel with it.
        _toolAnima = this.FindObjectInGame<Animator>("大石头/道具/汉字@红缨枪_互动_击碎石头 (1)");
        _tool = this.FindObjectInGame<Transform>("大石头/道具");
        _oriQuaPoint = this.FindObjectInGame<Transform>("大石头/初始角度");
        _endPoint_L = this.FindObjectInGame<Transform>("大石头/终点左");
        _endPoint_R = this.FindObjectInGame<Transform>("大石头/终点右");
        _attackEffect = this.FindObjectInGame("大石头/道具/汉字@红缨枪_互动_击碎石头 (1)/戚继光_撞击特效");
    }

    #region 控件绑定变量声明，忽略编译器警告

#pragma warning restore CS0169, CS0414, CS0649

    #endregion
}
}
