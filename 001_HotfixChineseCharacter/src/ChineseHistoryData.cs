/*
 * Plain containers for a three-level history catalog: a top entry with a title, cover and
 * checkpoint holds bar groups, and each group holds item entries. The constructors only copy
 * arguments and create empty lists; nothing here fills sDatas or items or compares childCount with
 * them.
 */
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.AgeReading;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;

public class ChineseHistoryData
{
    public string bigTitle;
    public string coverPath;
    public int coverSetType;
    public int childCount;
    public List<ChineseHistorySmallData> sDatas;
    public int showCheckpoint;

    public ChineseHistoryData(string bTitle, int sCheckpoint, string coPath, int setType, int cCount)
    {
        bigTitle = bTitle;
        showCheckpoint = sCheckpoint;
        coverPath = coPath;
        coverSetType = setType;
        childCount = cCount;
        sDatas = new List<ChineseHistorySmallData>();
    }
}

public class ChineseHistorySmallData
{
    public string barTitle;
    public List<ChineseHistoryItemData> items;

    public ChineseHistorySmallData(string bTitle)
    {
        barTitle = bTitle;
        items = new List<ChineseHistoryItemData>();
    }
}

public class ChineseHistoryItemData
{
    public string bigTitle;
    public int checkpoint;
    public string coverPath;
    public bool isVip;
    public string name;

    public ChineseHistoryItemData(int id, string itemName, string cPath, string isVipStr, string bTitle)
    {
        checkpoint = id;
        name = itemName;
        coverPath = cPath;
        // An item is VIP only when the string equals "付费" exactly; any other value, null included,
        // gives false.
        isVip = isVipStr == "付费";
        bigTitle = bTitle;
    }
}
