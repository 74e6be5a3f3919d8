/*
 * Runs the supermarket cashier step where the player drags paper money and coins into the cash
 * drawer. The total from the shared proxy is split greedily into 100, 50, 20 and 5 notes plus
 * single coins, and note and coin copies are spawned into two draggable tool widgets. Callbacks
 * from those widgets count presses and finished moves against a target of one or two piles. When
 * the count is reached the drawer closes, a finish voice plays and the customer and camera leave.
 * A hand-drag guide coroutine is started and stopped around these inputs, depending on the proxy's
 * guide flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketCashPart : BaseWidget
    {
        private HlSuperMarketProxy _superMarketProxy;
        
        /// <summary>
        /// Per-denomination counts, filled by CalculateTotalNum from the proxy's total before each
        /// round.
        /// </summary>
        private int _hundredNum;
        private int _fiftyNum;
        private int _twentyNum;
        private int _fiveNum;
        private int _coinNum;
        
        /// <summary>
        /// Template objects under MoneyPool that InstanceToolDrag clones into the two piles.
        /// </summary>
        private GameObject _hundredGo;
        private GameObject _fiftyGo;
        private GameObject _twentyGo;
        private GameObject _fiveGo;
        private GameObject _coinGo;
        
        /// <summary>
        /// Index 0 wraps the paper pile and index 1 the coin pile; UpCallBack and ResetArgs depend
        /// on this order.
        /// </summary>
        private List<HlSuperMarketToolCash> _cashWidget;
        
        public GameObject paperMoney;
        public GameObject coinMoney;
        private GameObject _plane;
        public bool _paperFinish;
        public bool _coinFinish;
        
        public bool hasInit;
        
        /// <summary>
        /// Release and finished-move counters, both compared against _clickUpMax, which is the
        /// number of non-empty piles this round.
        /// </summary>
        private int _clickUpIndex;
        private int _moveOverIndex;
        private int _clickUpMax;
        
        private ILRSCoroutine.CoroutineID _guideCor;
        private ILRSCoroutine.CoroutineID _dragCallBackCor;
        
        protected HlSuperMarketCashPart(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Child lookups and widget setup run only on the first call, while ResetArgs runs on every
        /// call so a reused part rebuilds its piles for the current total.
        /// </summary>
        public void Init()
        {
            if (!hasInit)
            {
                _superMarketProxy = AppCore.Facade.GetProxy<HlSuperMarketProxy>(nameof(HlSuperMarketProxy));
                _plane = BaseView.FindObject("Plane", transform);
                paperMoney = BaseView.FindObject("Plane/PaperMoney", transform);
                coinMoney = BaseView.FindObject("Plane/CoinMoney", transform);
                _hundredGo = BaseView.FindObject("MoneyPool/100", transform);
                _fiftyGo = BaseView.FindObject("MoneyPool/50", transform);
                _twentyGo = BaseView.FindObject("MoneyPool/20", transform);
                _fiveGo = BaseView.FindObject("MoneyPool/5", transform);
                _coinGo = BaseView.FindObject("MoneyPool/1", transform);

                _cashWidget = new List<HlSuperMarketToolCash>();
                _cashWidget.Add(AddWidget<HlSuperMarketToolCash>(paperMoney.transform));
                _cashWidget.Add(AddWidget<HlSuperMarketToolCash>(coinMoney.transform));
                // Each widget receives its list index as an id along with the three callbacks;
                // UpCallBack uses that id to tell the paper pile from the coin pile.
                for (int index = 0; index < _cashWidget.Count; index++)
                {
                    _cashWidget[index]._isCoin = true;
                    _cashWidget[index].InitTool();
                    _cashWidget[index].SetInCashier(true);
                    _cashWidget[index].SetIsCanDrag(true);
                    _cashWidget[index].SetDragOnceCallback(index,DragOnceCallBack,UpCallBack,DownCallBack);
                }
            }

            ResetArgs();
            hasInit = true;

            // The timed guide is started here only when the proxy is not in its first-time guide
            // mode.
            if (!_superMarketProxy.isFirstInGuide)
            {
                _guideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartGuide());
            }
        }
        
        /// <summary>
        /// Resets counters and finish flags for a new total, then enables and fills only the piles
        /// that have money.
        /// </summary>
        private void ResetArgs()
        {
            CalculateTotalNum();
            _clickUpIndex = 0;
            _moveOverIndex = 0;

            // Starts at 2 for both piles and drops to 1 when either pile is empty, so completion
            // needs one move fewer.
            _clickUpMax = 2;
            if (_hundredNum + _fiftyNum + _twentyNum + _fiveNum == 0)
            {
                _paperFinish = true;
                _clickUpMax = 1;
            }
            else
            {
                _paperFinish = false;
            }

            if (_coinNum == 0)
            {
                _coinFinish = true;
                _clickUpMax = 1;
            }
            else
            {
                _coinFinish = false;
            }

            if (!_coinFinish)
            {
                _cashWidget[1].SetIsCanDrag(true);
                _cashWidget[1].BoxCollider.enabled = true;
                InstanceToolDrag(true);
            }
            else
            {
                _cashWidget[1].SetIsCanDrag(false);
            }

            if (!_paperFinish)
            {
                _cashWidget[0].SetIsCanDrag(true);
                _cashWidget[0].BoxCollider.enabled = true;
                InstanceToolDrag(false);
            }
            else
            {
                _cashWidget[0].SetIsCanDrag(false);
            }
        }

        /// <summary>
        /// Cancels a pending or shown drag hint and hides it, but stops the looping guide voice
        /// even when no coroutine was stored.
        /// </summary>
        public void StopGuideCor()
        {
            if (_guideCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_guideCor);
                _guideCor = null;
                AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            }

            _superMarketProxy.StopLoopGuideVoice();
        }
        
        /// <summary>
        /// Fires when a pile is pressed, so any hint is dismissed as soon as the player starts
        /// dragging.
        /// </summary>
        private void DownCallBack()
        {
            StopGuideCor();
            if (_superMarketProxy.isFirstInGuide)
            {
                _superMarketProxy.isInGuideDrag = true;
            }
        }

        /// <summary>
        /// Counts a release and marks the matching pile as finished (id 0 is paper, anything else
        /// coins). The guide restarts after every release except the one that reaches _clickUpMax.
        /// </summary>
        private void UpCallBack(int cashierNum)
        {
            _clickUpIndex++;
            if (_clickUpIndex != _clickUpMax && !_superMarketProxy.isFirstInGuide)
            {
                _guideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartGuide());
            }

            if (cashierNum == 0)
            {
                _paperFinish = true;
            }
            else
            {
                _coinFinish = true;
            }
            
            if (_superMarketProxy.isFirstInGuide)
            {
                _superMarketProxy.isInGuideDrag = false;
            }
            
            // First-time guide mode ends only after both piles are marked finished.
            if (_paperFinish && _coinFinish && _superMarketProxy.isFirstInGuide)
            {
                _superMarketProxy.isInGuide = false;
            }
        }

        /// <summary>
        /// Shows the guide window and waits 5 seconds, then starts the hint voice and draws a hand
        /// from a pile to the cash drawer. If both piles remain, the coin position is assigned last
        /// and is used. Each world point is projected through the main camera to the screen and
        /// back through the UI camera, and z is set to 0 so the hint lies on the UI plane.
        /// </summary>
        IEnumerator StartGuide()
        {
            AppCore.UI.Show(UIs.WndGuide);
            yield return Coro.Wait(5f);
            _superMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07131.ogg", null);
            Vector3 start = Vector3.zero;
            if (!_paperFinish)
            {
                start = paperMoney.transform.position;
            }
            if (!_coinFinish)
            {
                start = coinMoney.transform.position;
            }
            start = _superMarketProxy.mainCamera.WorldToScreenPoint(start);
            start = AppCore.UI.UICamera.ScreenToWorldPoint(start);
            start.z = 0;

            Vector3 end = _superMarketProxy._cashierWidget._cashDrawer.position;
            end = _superMarketProxy.mainCamera.WorldToScreenPoint(end);
            end = AppCore.UI.UICamera.ScreenToWorldPoint(end);
            end.z = 0;
            
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", start, end, 1f, false);
        }

        /// <summary>
        /// Removes the finish coroutine and stops its voice only if one is stored, but always stops
        /// both widgets' move coroutines.
        /// </summary>
        public void StopDragCallBackCor()
        {
            if (_dragCallBackCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_dragCallBackCor);
                _dragCallBackCor = null;
                _superMarketProxy.StopReadCashierFinishVoice();
            }

            for (int index = 0; index < _cashWidget.Count; index++)
            {
                _cashWidget[index].StopMoveCor();
            }
        }

        private void DragOnceCallBack()
        {
            _dragCallBackCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, DragOnceCallBackCor());
        }
        
        /// <summary>
        /// Counts finished moves. Once the count equals _clickUpMax, it closes the money bag, waits
        /// half a second and plays the finish voice. It polls the flag each frame until something
        /// else clears it, then sends the customer out and exits the cashier camera.
        /// </summary>
        IEnumerator DragOnceCallBackCor()
        {
            _moveOverIndex++;
            if (_moveOverIndex == _clickUpMax)
            {
                _superMarketProxy._cashierWidget.OutMoneyBag(false);

                yield return Coro.Wait(0.5f);
                _superMarketProxy._isReadingCashierFinishVoice = true;
                _superMarketProxy.ReadCashierFinishVoice();
                while (_superMarketProxy._isReadingCashierFinishVoice)
                {
                    yield return null;
                }
                _superMarketProxy.CurrentCashierSprite.AutoMoveOutSide();
                AppCore.Facade.SendNotification("hlsupermarketcameracmds_exit_cashier_camera");
            }
        }

        /// <summary>
        /// Greedy breakdown from the largest note down. For example, 187 gives 1×100, 1×50 (87/50),
        /// 1×20 (37/20), 3×5 (17/5) and 2 coins.
        /// </summary>
        private void CalculateTotalNum()
        {
            int totalMoney = _superMarketProxy.totalMoney;
            _hundredNum = totalMoney / 100;
            _fiftyNum = (totalMoney - _hundredNum * 100) / 50;
            _twentyNum = (totalMoney - _hundredNum * 100 - _fiftyNum * 50) / 20;
            _fiveNum = (totalMoney - _hundredNum * 100 - _fiftyNum * 50 - _twentyNum * 20) / 5;
            _coinNum = totalMoney - _hundredNum * 100 - _fiftyNum * 50 - _twentyNum * 20 - _fiveNum * 5;
        }

        /// <summary>
        /// Spawns one clone per unit under the chosen pile, with paper added from the 5 note up to
        /// the 100 note. An empty pile is marked finished and nothing is laid out.
        /// </summary>
        private void InstanceToolDrag(bool isCoin)
        {
            List<GameObject> gameObjects = new List<GameObject>();

            if (isCoin)
            {
                for (int index = 0; index < _coinNum; index++)
                {
                    gameObjects.Add(GameObject.Instantiate(_coinGo,coinMoney.transform));
                }
            }
            else
            {
                if (_fiveNum != 0)
                {
                    for (int index = 0; index < _fiveNum; index++)
                    {
                        gameObjects.Add(GameObject.Instantiate(_fiveGo,paperMoney.transform));
                    }
                }
                if (_twentyNum != 0)
                {
                    for (int index = 0; index < _twentyNum; index++)
                    {
                        gameObjects.Add(GameObject.Instantiate(_twentyGo,paperMoney.transform));
                    }
                }
                if (_fiftyNum != 0)
                {
                    for (int index = 0; index < _fiftyNum; index++)
                    {
                        gameObjects.Add(GameObject.Instantiate(_fiftyGo,paperMoney.transform));
                    }
                }
                if (_hundredNum != 0)
                {
                    for (int index = 0; index < _hundredNum; index++)
                    {
                        gameObjects.Add(GameObject.Instantiate(_hundredGo,paperMoney.transform));
                    }
                }
            }
            if (isCoin)
            {
                
                if (gameObjects.Count == 0)
                {
                    _coinFinish = true;
                    return;
                }
                // Coins lie flat and stack upward by 0.015 per coin.
                for (int index = 0; index < gameObjects.Count; index++)
                {
                    gameObjects[index].gameObject.SetActive(true);
                    gameObjects[index].transform.localEulerAngles = new Vector3(90,0,0);
                    gameObjects[index].transform.localPosition += new Vector3(0, 0.015f * index, 0);
                }
            }
            else
            {
                if (gameObjects.Count == 0)
                {
                    _paperFinish = true;
                    return;
                }
                // Notes fan out around the middle. With 4 notes, centerIndex is 2 and the step is
                // 60/4=15, so the yaws are -30, -15, 0 and 15, each plus a random 0 to 4 degrees.
                // Each note is also offset by 0.01 per index in y and z.
                int centerIndex = gameObjects.Count / 2;
                int centerMod = gameObjects.Count % 2;
                int average = 60 / gameObjects.Count;
                for (int index = 0; index < gameObjects.Count; index++)
                {
                    gameObjects[index].gameObject.SetActive(true);
                    gameObjects[index].transform.localPosition += new Vector3(0, 0.01f * index, 0.01f * index);
                    // With an odd count, the note at (count+1)/2 gets yaw 0 and no jitter. For 5
                    // notes this is index 3.
                    if (centerMod != 0 && index == (gameObjects.Count + 1) / 2)
                    {
                        gameObjects[index].transform.localEulerAngles = new Vector3(90, 0, 0);
                    }
                    else
                    {
                        gameObjects[index].transform.localEulerAngles = new Vector3(90, (index - centerIndex) * average + UnityEngine.Random.Range(0,5), 0);
                    }
                }
            }

        }

        /// <summary>
        /// Makes both the plane and the part's own object visible.
        /// </summary>
        public void Show()
        {
            _plane.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
