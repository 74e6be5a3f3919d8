/*
 * Drives a window's common coin bar and back button. It listens for named notices, updates the
 * shared GameProxy coin total and SaveDataProxy.Coins, and plays sound, particle, Animator and
 * DOTween feedback on the view's objects. OnInitWidget must run before any coin-gain notice,
 * because ChangeCoinNum toggles the effect that OnInitWidget loads. Two flags carry state between
 * notices: _isCoinBarShow stops show and hide from repeating, and _isShowChoseCar, set by the
 * car-choice notices, decides what the back button does. Gain and spend share one tween slot, so
 * their jumps never overlap.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    public class UI_Frm_CommonMediator : ViewMediator
    {
        public const string NAME = "UI_Frm_CommonMediator";

        private readonly UI_Frm_CommonView _view;

        /// <summary>
        /// Holds the current jump sequence on the coin text. It is killed before each new jump so
        /// that two sequences never move the same transform at once.
        /// </summary>
        private Tween _coinJumpT;

        /// <summary>
        /// 获得金币特效
        /// </summary>
        private GameObject _getCoinEffect;

        /// <summary>
        /// 金币条状态
        /// </summary>
        private bool _isCoinBarShow;
        /// <summary>
        /// 是否显示汽车选择界面
        /// </summary>
        private bool _isShowChoseCar;

        /// <summary>
        /// The `as` cast leaves _view null if the component is not a UI_Frm_CommonView, and every
        /// later member dereferences it.
        /// </summary>
        public UI_Frm_CommonMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_CommonView;
        }

        #region 框架方法

        protected override void OnRegistered()
        {
            #region 按钮添加点击事件

            AddWidget<UIBtnWidget>(_view.Back.transform).AddClickListener(ClickBack);

            #endregion
            // Marks the bar as visible, so the first hide notice acts on it and a show notice
            // before any hide does nothing.
            _isCoinBarShow = true;
        }

        protected override void OnRemoved()
        {
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "appcmd_init_coin",
                "appcmd_get_coin",
                "appcmd_minus_coin",
                "appcmd_hide_gold_bar",
                "appcmd_hide_gold_bar_immediately",
                "appcmd_show_gold_bar",
                "appcmd_show_coin_spend_effect",
                "mapcmds_click_change_car_button",
                "mapcmds_chose_car_wnd_closed"
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "appcmd_init_coin":
                    InitCoinNum();
                    break;
                case "appcmd_get_coin":
                    // These are unboxing casts: the sender must pass an int amount and then a bool
                    // tunnel flag, or InvalidCastException is thrown.
                    var num = (int) args[0];
                    var isTunnel = (bool) args[1];
                    ChangeCoinNum(num, isTunnel);
                    break;
                case "appcmd_minus_coin":
                    var spend = (int) args[0];
                    MinusCoinNum(spend);
                    break;
                case "appcmd_hide_gold_bar":
                    HideGoldBar();
                    break;
                case "appcmd_hide_gold_bar_immediately":
                    HideGoldBar(true);
                    break;
                case "appcmd_show_gold_bar":
                    ShowGoldBar();
                    break;
                case "appcmd_show_coin_spend_effect":
                    var screenPos = (Vector3) args[0];
                    ShowCoinSpendEffect(screenPos);
                    break;
                case "mapcmds_click_change_car_button":
                    _isShowChoseCar = true;
                    break;
                case "mapcmds_chose_car_wnd_closed":
                    _isShowChoseCar = false;
                    break;
            }
        }

        /// <summary>
        /// 金币消耗
        /// </summary>
        /// <param name="num"></param>
        private void MinusCoinNum(int num)
        {
            var gProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            // For example, a total of 30 with a spend of 5 becomes 25, which is then written to
            // the label and to SaveDataProxy.Coins.
            gProxy.coinNum -= num;
           
            _coinJumpT?.Kill();

            // The label jumps 5 local units up in 0.1s and then back to the base Y in 0.1s.
            // Returning to CoinCountOriYValue rather than the current Y means a jump killed
            // mid-flight does not shift the resting position.
            var sequence = DOTween.Sequence();
            // 消耗金币动画
            sequence.Append(
                _view.CoinCount.transform.DOLocalMoveY( _view.CoinCountOriYValue + 5, 0.1f)
            ).Append(
                _view.CoinCount.transform.DOLocalMoveY(_view.CoinCountOriYValue, 0.1f)
            ).SetEase(Ease.Linear).SetLink(_view.CoinCount.gameObject);

            _coinJumpT = sequence;

            _view.CoinCount.GetComponent<TextMeshProUGUI>().text = gProxy.coinNum.ToString();
            SaveDataProxy.Coins = gProxy.coinNum;
        }
        
        /// <summary>
        /// 初始化金币
        /// </summary>
        private void InitCoinNum()
        {
            var gProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _view.CoinCount.GetComponent<TextMeshProUGUI>().text = gProxy.coinNum.ToString();
            SaveDataProxy.Coins = gProxy.coinNum;
        }


        /// <summary>
        /// 修改金币显示
        /// </summary>
        /// <param name="num"></param>
        private void ChangeCoinNum(int num, bool isTunnel)
        {
            // The sound depends on the amount: 4 plays one clip, 1 plays the plain or tunnel
            // variant chosen by isTunnel, and any other amount plays none. For example, num 1 with
            // isTunnel true picks the _1 clip.
            if (num == 4) //中距离
            {
                Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900004.ogg", new PlayOptions());
            }
            else if (num == 1)
            {
                if (!isTunnel)
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900001.ogg", new PlayOptions());
                }
                else
                {
                    Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900001_1.ogg", new PlayOptions());
                }
            }
            // Deactivating and then activating restarts the effect even if it is still playing
            // from the last gain.
            _getCoinEffect.SetActive(false);
            _getCoinEffect.SetActive(true);

            _view.GetGoldAnim.enabled = true;
            // Replays the feedback state from normalized time 0 on layer 0, so repeated gains
            // restart it from the beginning.
            _view.GetGoldAnim.Play("金币UI栏反馈特效 1", 0, 0);
            
            var gProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            gProxy.coinNum += num;
            
            _coinJumpT?.Kill();

            var sequence = DOTween.Sequence();

            // 获得金币动画
            sequence.Append(
                _view.CoinCount.transform.DOLocalMoveY( _view.CoinCountOriYValue + 5, 0.1f)
            ).SetLink(_view.CoinCount.gameObject).Append(
                _view.CoinCount.transform.DOLocalMoveY(_view.CoinCountOriYValue, 0.1f)
            ).SetEase(Ease.Linear);
            
            _coinJumpT = sequence;
            
            _view.CoinCount.GetComponent<TextMeshProUGUI>().text = gProxy.coinNum.ToString();
            SaveDataProxy.Coins = gProxy.coinNum;
        }

        #endregion

        private void HideGoldBar(bool isImmediately = false)
        {
            // The flag makes repeated hides do nothing. DOKill(true) completes any running show
            // tween first, so the bar starts from that tween's end position.
            if (_isCoinBarShow)
            {
                _isCoinBarShow = false;
                _view.CoinBarTrans.DOKill(true);
                if (isImmediately)
                {
                    var trans = _view.CoinBarTrans.anchoredPosition;
                    // 565 is the hidden anchored Y used by both branches, while -85 in ShowGoldBar
                    // is the shown one.
                    trans.y = 565;
                    _view.CoinBarTrans.anchoredPosition = trans;
                }
                else
                {
                    _view.CoinBarTrans.DOAnchorPosY(565, 0.2f).SetEase(Ease.Linear);
                }
            }
        }


        private void ShowGoldBar()
        {
            // Mirrors HideGoldBar: it acts only when the bar is hidden and always animates over
            // 0.2s, with no immediate variant.
            if (!_isCoinBarShow)
            {
                _isCoinBarShow = true;
                _view.CoinBarTrans.DOKill(true);
                _view.CoinBarTrans.DOAnchorPosY(-85, 0.2f).SetEase(Ease.Linear);
            }
        }
        

		#region UI事件

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            //------------------------------------------------------------获取UI对象的初始化
            _getCoinEffect = EffectManager.Load(
                "vehicleworld/effect/金币ui栏反馈特效.prefab",
                _view.CoinUI
            ).gameObject;
            // The effect stays hidden until the first coin gain restarts it.
            _getCoinEffect.SetActive(false);
            AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).InitCoinNum();
        }

        //------------------------------------------------------------UI的点击事件
        private void ClickBack()
        {
            // While the car-choice window is open, back closes that window and unloads its asset
            // instead of sending appcmd_back.
            if (_isShowChoseCar)
            {
                AppCore.UI.Close(UIs.WndChoseCar);
                AppCore.Res.Unload(UIs.WndChoseCar.assetName);
            }
            else
            {
                // Sends the notice only while the back button still exists and the mediator is not
                // destroyed.
                if (null != _view.Back && !Destroyed)
                {
                    SendNotification("appcmd_back");
                }
            }
        }

        private void ShowCoinSpendEffect(Vector3 screenPos)
        {
            // The screen point becomes a UI-camera world point at the coin bar's depth, so the
            // effect sits on the same plane as the bar.
            Vector3 worldPos = AppCore.UI.uiCamera.ScreenToWorldPoint(screenPos);
            worldPos.z = _view.CoinBar.transform.position.z;
            var holder = _view.CoinSpendEffect.transform;
            _view.CoinSpendEffect.SetActive(false);
            holder.position = worldPos;

            // Reuses the holder's first child when there is one; otherwise it loads the effect
            // from the holder's EffectHolder address. The effect is reparented to the view root
            // below and so leaves the holder, which means a later call with an empty holder loads
            // a new one.
            var effect = holder.childCount <= 0 ? EffectManager.Load(holder.GetComponent<EffectHolder>().Address, holder) : holder.GetChild(0);
            
            _view.CoinSpendEffect.SetActive(true);
            Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903027.ogg", false);

            effect.gameObject.SetActive(false);
            effect.SetParent(_view.transform);
            effect.gameObject.SetActive(true);
            var target = effect.GetChild(1);
            // From() makes the effect's second child travel from the coin UI position to its
            // current place at the spend point over 0.5s.
            target.DOMove(_view.CoinUI.position, 0.5f).From().SetEase(Ease.Linear);
        }

        #endregion
    }
}
