/*
 * Decides, for a given ingredient name, whether to show a request panel listing the ingredients of
 * a dish, and then tracks that panel. On its first use ShowPanel builds the recipe data from the
 * tables, picks the first dish that contains the ingredient and whose ingredients can all be
 * obtained, opens the 2-, 3- or 4-slot panel, and hands over to UpdatePanel. Each later ingredient
 * goes through UpdatePanel, which restarts a timeout of 10; a wrong ingredient, a completed panel
 * or the timeout closes the panel through HidePanel. InitPushData must be called before ShowPanel.
 */
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// One dish that can be pushed: its table ID, its ingredient list split from the table, and how
    /// each ingredient is obtained, keyed by ingredient.
    /// </summary>
    public class CookPushFoodData
    {
        public string finishFoodName;
        public string[] foodIngredients;

        public Dictionary<string, ToolGetType> foodIngredientsGetTypeDic;

        public CookPushFoodData()
        {
            foodIngredientsGetTypeDic = new Dictionary<string, ToolGetType>();
        }
    }

    /// <summary>
    /// 厨房推送食谱控制器
    /// </summary>
    public class HlHouseCookPushWidget : BaseWidget
    {
        private GameProxy _gameProxy;
        private HlHouseProxy _houseProxy;
        private ITimeHandler _timeHandler;
        private List<CookPushFoodData> _allCookPushFoodDatas;
        /// <summary>
        /// This and _unlockFoodIngredients are filled once, on the first build of
        /// _allCookPushFoodDatas, and reused afterwards.
        /// </summary>
        private Dictionary<string, int> _foodIngredientsPriceDic;
        private List<string> _unlockFoodIngredients;
        private HlHousePushPanelWidget _currentPanel;
        /// <summary>
        /// Dish currently shown; null means no panel is open, which UpdatePanel and HidePanel test
        /// first.
        /// </summary>
        private CookPushFoodData _currentCookFoodData;

        private System.Action _hideAction;

        public void InitPushData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            _houseProxy = AppCore.Facade.GetProxy<HlHouseProxy>();
        }

        public void SetHideCallback(System.Action action)
        {
            _hideAction = action;
        }

        /// <summary>
        /// The integer Random.Range excludes 10, so values 3 to 9 (seven of ten) skip and 0 to 2 go
        /// on, about 30% of calls. Returns true only when a panel is left open waiting for more
        /// ingredients.
        /// </summary>
        public bool ShowPanel(string foodIngredient)
        {
            //百分之70不显示
            if (Random.Range(0,10)>2)
            {
                Log.Info("抽到不显示推送 跳出去",Color.green);
                return false;
            }
            Log.Info("抽到推送了",Color.green);
            
            // The tables are read only on this first pass; later calls pass the cached list to
            // OutOfOrder instead, so the dish matched first can change between calls.
            if (_allCookPushFoodDatas == null)
            {
                _unlockFoodIngredients = _gameProxy.HlGetUnlockTools(HlToolType.精灵之家道具);
                _foodIngredientsPriceDic = new Dictionary<string, int>();

                var allFoodIngredient = Hotfix.Table.Finder.All<HlSpriteHouseTool>();
                Dictionary<string, ToolGetType> dic = new Dictionary<string, ToolGetType>();

                // Collects fridge-area tools, except the fridge itself, with their unlock type;
                // only the flower-unlocked ones record a price.
                for (int i = 0; i < allFoodIngredient.Count; i++)
                {
                    //不包含冰箱
                    if (allFoodIngredient[i].ID != FurnitureType.厨房_家具_冰箱.ToString())
                    {
                        if (allFoodIngredient[i].FurnitureArea == HouseFurnitureAreaType.冰箱区.ToString())
                        {
                            if (allFoodIngredient[i].ToolGetType == (int)ToolGetType.默认解锁)
                            {
                                dic.Add(allFoodIngredient[i].ID, ToolGetType.默认解锁);
                            }
                            else if (allFoodIngredient[i].ToolGetType == (int)ToolGetType.小红花解锁)
                            {
                                dic.Add(allFoodIngredient[i].ID, ToolGetType.小红花解锁);
                                _foodIngredientsPriceDic.Add(allFoodIngredient[i].ID, allFoodIngredient[i].Price);
                            }
                            else if (allFoodIngredient[i].ToolGetType == (int)ToolGetType.礼物盒解锁)
                            {
                                dic.Add(allFoodIngredient[i].ID, ToolGetType.礼物盒解锁);
                            }
                        }
                    }
                }
                // Added by hand as default-unlocked; Add throws if the loop already added this
                // key.
                dic.Add(FridgeFoodType.厨房_树_蘑菇.ToString(),ToolGetType.默认解锁);

                //检查所有食谱
                var allbooks = Hotfix.Table.Finder.All<HlSpriteHouseFinishFood>();
                _allCookPushFoodDatas = new List<CookPushFoodData>();
                for (int i = 0; i < allbooks.Count; i++)
                {
                    // Entries marked "空" and single-ingredient dishes (no "|") are never pushed.
                    if (allbooks[i].FoodIngredients == "空")
                    {
                        continue;
                    }

                    if (allbooks[i].FoodIngredients.Contains("|") == false)
                    {
                        continue;
                    }

                    
                    CookPushFoodData newData = new CookPushFoodData();
                    newData.finishFoodName = allbooks[i].ID;
                    newData.foodIngredients = allbooks[i].FoodIngredients.Split("|");
                    for (int j = 0; j < newData.foodIngredients.Length; j++)
                    {
                        // Every ingredient must be a key of dic or the indexer throws, and a
                        // repeated ingredient within one dish makes Add throw.
                        newData.foodIngredientsGetTypeDic.Add(newData.foodIngredients[j], dic[newData.foodIngredients[j]]);
                    }

                    _allCookPushFoodDatas.Add(newData);
                }

                
                
            }
            else
            {
                ChineseCharacterUtility.OutOfOrder(_allCookPushFoodDatas);
            }
            
            // CheckIsThisFood writes _currentCookFoodData only on a match, so this test relies on
            // the null left by the last HidePanel.
            CheckIsThisFood(foodIngredient);
            if (_currentCookFoodData == null)
            {
                Log.Info("食材："+ foodIngredient +" 没有找到目标菜 检测未通过",Color.red);
                return false;
            }

            // A dish with more than four ingredients also uses the four-slot panel; each panel is
            // created on first need and reused.
            switch (_currentCookFoodData.foodIngredients.Length)
            {
                case 2:
                    if (_twoPanel == null)
                    {
                        _twoPanel = AddWidget<HlHousePushPanelWidget>(FindObject("两格").transform);
                    }

                    _currentPanel = _twoPanel;
                    break;
                case 3:
                    if (_threePanel == null)
                    {
                        _threePanel = AddWidget<HlHousePushPanelWidget>(FindObject("三格").transform);
                    }

                    _currentPanel = _threePanel;
                    break;
                case 4:
                default:
                    if (_fourPanel == null)
                    {
                        _fourPanel = AddWidget<HlHousePushPanelWidget>(FindObject("四格").transform);
                    }

                    _currentPanel = _fourPanel;
                    break;
            }

            _currentPanel.ShowPanel(_currentCookFoodData.foodIngredients);
            // The ingredient that triggered the panel is marked on it at once.
            return UpdatePanel(foodIngredient);
        }

        /// <summary>
        /// 检查这个食材能匹配上哪个菜 
        /// </summary>
        private void CheckIsThisFood(string foodIngredient)
        {
            // Scans in list order and stops at the first dish that contains the ingredient and
            // passes every check. Default ingredients always pass, flower ones need enough flowers
            // for their price, and gift ones must be in the unlocked list. A dish that fails a
            // check is skipped and the scan goes on.
            string tempFoodIngredient = "";
            bool suc = false;
            for (int j = 0; j < _allCookPushFoodDatas.Count; j++)
            {
                if (_allCookPushFoodDatas[j].foodIngredientsGetTypeDic.ContainsKey(foodIngredient))
                {
                    //找到了
                    suc = true;
                    Log.Info("目标食材："+ foodIngredient +" 找到目标成品菜："+ _allCookPushFoodDatas[j].finishFoodName,Color.green);
                    for (int i = 0; i < _allCookPushFoodDatas[j].foodIngredients.Length; i++)
                    {
                        tempFoodIngredient = _allCookPushFoodDatas[j].foodIngredients[i];
                        switch (_allCookPushFoodDatas[j].foodIngredientsGetTypeDic[tempFoodIngredient])
                        {
                            case ToolGetType.默认解锁:
                                break;
                            case ToolGetType.小红花解锁:
                                if(!_gameProxy.HlCheckFlowerIsEnough(_foodIngredientsPriceDic[tempFoodIngredient]))
                                {
                                    suc = false;
                                }
                                break;
                            case ToolGetType.礼物盒解锁:
                                if (!_unlockFoodIngredients.Contains(tempFoodIngredient))
                                {
                                    suc = false;
                                }
                                break;
                        }

                        if (suc == false)
                        {
                            Log.Info($"食材：{tempFoodIngredient} 类型：{_allCookPushFoodDatas[j].foodIngredientsGetTypeDic[tempFoodIngredient]} 检测未通过",Color.red);
                            
                            break;
                        }
                    }
                }


                // suc is true here only after a full pass over a dish holding the ingredient; a
                // failure leaves it false for the next dish.
                if (suc)
                {
                    _currentCookFoodData = _allCookPushFoodDatas[j];
                    Log.Info($"目标菜：{_currentCookFoodData.finishFoodName} 通过，食材数量：{_currentCookFoodData.foodIngredients.Length} ",Color.green);
                
                    break;
                }
            }
        }

        /// <summary>
        /// Returns true while the panel stays open, meaning the ingredient belongs to the dish but
        /// the panel isn't complete, and the timeout restarts. A completed panel or an ingredient
        /// not in the dish closes the panel and returns false.
        /// </summary>
        public bool UpdatePanel(string foodIngredients)
        {
            if (_currentCookFoodData == null)
            {
                Log.Info("当前不是需求框状态 跳出去咯");

                return false;
            }

            for (int i = 0; i < _currentCookFoodData.foodIngredients.Length; i++)
            {
                if (_currentCookFoodData.foodIngredients[i] == foodIngredients)
                {
                    _currentPanel.UpdateFoodIngredients(foodIngredients);
                    if (_currentPanel.CheckIsSuccess())
                    {
                        //全对
                        HidePanel();
                        return false;
                    }
                    else
                    {
                        ResetTimeOut();
                        return true;
                    }
                }
            }

            HidePanel();

            return false;
        }


        /// <summary>
        /// Replaces any running timer with a new one of 10, which closes the panel with the hide
        /// callback if no ingredient arrives first.
        /// </summary>
        private void ResetTimeOut()
        {
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
            }

            _timeHandler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { HidePanel(true); },
                10);
        }

        /// <summary>
        /// Within this class only the timeout passes true, so _hideAction runs on expiry and not on
        /// completion or a wrong ingredient.
        /// </summary>
        public void HidePanel(bool isCallback = false)
        {
            if (_currentCookFoodData == null)
            {
                return;
            }
            if (_timeHandler != null)
            {
                SGlobal.CurrentScene.Time.Remove(_timeHandler);
                _timeHandler = null;
            }

            // Clearing the dish turns later UpdatePanel and HidePanel calls into no-ops until
            // ShowPanel finds another dish.
            _currentPanel.HidePanel();
            _currentPanel = null;
            _currentCookFoodData = null;
            if (isCallback)
            {
                _hideAction?.Invoke();
            }
        }

        public CookPushFoodData GetCookPushFoodData()
        {
            return _currentCookFoodData;
        }

        protected HlHouseCookPushWidget(Transform transform) : base(transform)
        {
        }

        #region 

        private HlHousePushPanelWidget _fourPanel;
        private HlHousePushPanelWidget _threePanel;
        private HlHousePushPanelWidget _twoPanel;

        #endregion
    }
}
