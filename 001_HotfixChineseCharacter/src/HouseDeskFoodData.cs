/*
 * Data records for the house scenes. They cover sprite-island map constants, serializable
 * desk-food and juice-cup records stamped with a put time, a recipe-book entry that loads its
 * sprites on demand, and a seed count record. The food and cup records set putTime from
 * ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now) when built with arguments and again on
 * ResetData, so putTime then marks the latest placement. The parameterless constructors leave
 * putTime at 0. FinishFoodBookData holds only names until GenerateSprite loads the images that
 * match them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter
{
    public class HlLandConstName
    {
        /// <summary>
        /// 精灵岛地图中最大图片数量
        /// </summary>
        public const int MAX_MAP_SPRITE_COUNT = 8;
        
        /// <summary>
        /// 精灵岛地图建筑区名字
        /// </summary>
        public const string SPRITEBUILDINGAREA = "点击检测";

        /// <summary>
        /// 精灵岛地图行走区
        /// </summary>
        public const string SPRITEWALKAREA = "精灵岛行走区";
    }
    [Serializable]
    public class HouseDeskFoodData
    {
        public string foodName;
        public int putTime;
        public string belongTo;
        public DeskArea deskArea;
        public HlToolDes[] foodIngredients;

        public HouseDeskFoodData() {}

        /// <summary>
        /// Each FridgeFoodType becomes the HlToolDes with the same name, through its string form,
        /// keeping array order. A null ingredients array leaves foodIngredients null.
        /// </summary>
        public HouseDeskFoodData(string name, string belong, DeskArea area, FridgeFoodType[] ingredients)
        {
            foodName = name;
            belongTo = belong;
            deskArea = area;
            if (ingredients != null)
            {
                foodIngredients = new HlToolDes[ingredients.Length];
                for (int i = 0; i < foodIngredients.Length; i++)
                {
                    foodIngredients[i] = ingredients[i].ToString().GetEnumByString<HlToolDes>();
                }
            }
            UpdateTime();
        }
        
        /// <summary>
        /// Moves the food to a new owner and desk area and restamps putTime. The name and
        /// ingredients are kept.
        /// </summary>
        public void ResetData(string belong, DeskArea area)
        {
            belongTo = belong;
            deskArea = area;
            UpdateTime();
        }

        public void UpdateTime()
        {
            putTime = ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now);
        }
    }
    
    [Serializable]
    public class HouseJuiceCupData
    {
        public string cupName;
        public int putTime;
        public JuiceType juiceType;
        public HouseJuiceCupData() {}
        public HouseJuiceCupData(string name, JuiceType type)
        {
            cupName = name;
            juiceType = type;
            UpdateTime();
        }
       
        /// <summary>
        /// Only restamps putTime; the cup name and juice type are unchanged.
        /// </summary>
        public void ResetData()
        {
            UpdateTime();
        }

        public void UpdateTime()
        {
            putTime = ChineseCharacterUtility.ConvertDateTimeInt(DateTime.Now);
        }
    }
    
    [Serializable]
    public class FinishFoodBookData
    {
        /// <summary>
        /// 食谱名字
        /// </summary>
        public string finishFoodName;
        /// <summary>
        /// 食物图片
        /// </summary>
        public Sprite finishFoodSprite;
        /// <summary>
        /// 名字标题
        /// </summary>
        public Sprite finishFoodNameTitleSprite;
        /// <summary>
        /// 食材
        /// </summary>
        public string[] foodIngredients;
        /// <summary>
        /// 食材图片
        /// </summary>
        public List<Sprite> foodIngredientSprites;
        /// <summary>
        /// 食材名字图片
        /// </summary>
        public List<Sprite> foodIngredientNameSprites;

        public FinishFoodBookData() {}

        /// <summary>
        /// Keeps the ingredient array as passed. All sprite fields stay null until GenerateSprite
        /// runs.
        /// </summary>
        public FinishFoodBookData(string name, string[] ingredients)
        {
            finishFoodName = name;
            foodIngredients = ingredients;
        }
        
        
       
        /// <summary>
        /// Loads sprites once, since a set finishFoodSprite makes the whole call a no-op. Each path
        /// is a fixed folder plus the dish or ingredient name plus ".png", and each load's Result
        /// is stored directly. Both ingredient lists are filled in foodIngredients order, so index
        /// i in either list belongs to ingredient i. foodIngredients is expected to be set before
        /// this call.
        /// </summary>
        public void GenerateSprite()
        {
            if(finishFoodSprite == null)
            {
                finishFoodSprite = AppCore.Res.Load<Sprite>("homelandspritehouse.seg/ui/食谱弹窗/菜品/" + finishFoodName + ".png", XPI.Res.ReleasePolicy.AutoRelease).Result;
                finishFoodNameTitleSprite = AppCore.Res.Load<Sprite>("homelandspritehouse.seg/ui/食谱弹窗/菜名/" + finishFoodName + ".png", XPI.Res.ReleasePolicy.AutoRelease).Result;
                foodIngredientSprites = new List<Sprite>();
                foodIngredientNameSprites = new List<Sprite>();
                for (int i = 0; i < foodIngredients.Length; i++)
                {
                    foodIngredientSprites.Add(AppCore.Res.Load<Sprite>("homelandspritehouse.seg/ui/食谱弹窗/食材/" + foodIngredients[i] + ".png", XPI.Res.ReleasePolicy.AutoRelease).Result);
                    foodIngredientNameSprites.Add(AppCore.Res.Load<Sprite>("homelandspritehouse.seg/ui/食谱弹窗/食材名/" + foodIngredients[i] + ".png", XPI.Res.ReleasePolicy.AutoRelease).Result);
                }
            }
        }
    }
    
    /// <summary>
    /// Per-tool seed record holding a total count and a newGetCount.
    /// </summary>
    public class HouseSeedData
    {
        public HlToolDes toolDes;
        public int count;
        public int newGetCount;
    }
}
