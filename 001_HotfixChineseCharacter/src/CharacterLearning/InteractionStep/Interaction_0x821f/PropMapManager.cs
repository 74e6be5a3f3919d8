/*
 * Turns each child of its transform into a prop by name: names containing "粽子" become
 * BubblePropItem, names containing "激励元素" become GoodThingPropItem with two digits parsed from the
 * name, and the rest become plain rock props. Each child is shrunk to zero, recorded by game
 * object and given its own PassThroughItemControl_Widget, and Update is registered per frame.
 * While isCheck is on, Update reveals each prop once its world x reaches checkLimit and drops it
 * from itemList; when the list empties, the InitManager callback runs.
 */
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
public class PropMapManager : BaseWidgetWithSObject
{
    public bool isCheck;
    public List<PropItemBase> itemList = new List<PropItemBase>();
    /// <summary>
    /// World x at which Update reveals an item.
    /// </summary>
    public float checkLimit = -4.85f;
    public Dictionary<GameObject, PropItemBase> propItemDic = new Dictionary<GameObject, PropItemBase>();

    private Action _onItemAllPass;

    protected PropMapManager(Transform transform) : base(transform) { }
    protected override void InitFinder()
    {
        base.InitFinder();
    }
    public void FindOutside(Transform outParent)
    {

    }

    protected override void Initialize()
    {
        base.Initialize();

        itemList.Clear();
        Vector2 startEndX = new Vector2(-3.95f, 3.91f);
        Vector2 startShowAndHideX = new Vector2(-3.3f, 3.13f);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name.Contains("粽子"))
            {
                BubblePropItem prop = AddWidget<BubblePropItem>(transform.GetChild(i));
                itemList.Add(prop);
                prop.type = PropType.ZongZi;
            }
            else if (transform.GetChild(i).gameObject.name.Contains("激励元素"))
            {
                GoodThingPropItem prop = AddWidget<GoodThingPropItem>(transform.GetChild(i));
                prop.FindOutside(transform.parent.parent); //RowingDragonBoats
                itemList.Add(prop);
                prop.type = PropType.GoodThing;
                // Drops the first four characters of the name and reads the next two as single
                // digits; for example the suffix "37" gives goodType 3 and starIndex 7. A
                // non-digit throws FormatException, and fewer than two remaining characters throw
                // IndexOutOfRangeException.
                string name = transform.GetChild(i).name.Remove(0, 4);

                prop.goodType = int.Parse(name[0].ToString());
                prop.starIndex = int.Parse(name[1].ToString());
            }
            else
            {
                itemList.Add(AddWidget<PropItemBase>(transform.GetChild(i)));
                // itemList[i] matches child i because the list was cleared above and exactly one
                // item is added per child.
                itemList[i].type = PropType.Rock;
            }
            //隐藏
            transform.GetChild(i).localScale = Vector3.zero;
            propItemDic.Add(transform.GetChild(i).gameObject, itemList[i]);

            itemList[i].pass = AddWidget<PassThroughItemControl_Widget>(transform.GetChild(i));
            itemList[i].pass.startEndX = startEndX;
            itemList[i].pass.startShowAndHideX = startShowAndHideX;
        }
        ChineseCharacterUtility.AddUpdate(RefSObject, Update);
    }

    public void InitManager(Action onAllPass)
    {
        _onItemAllPass = onAllPass;
    }

    private void Update(float t)
    {
        if (isCheck)
        {
            // Walks backwards so RemoveAt does not skip the next item.
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                if (itemList[i].Trans.position.x >= checkLimit)
                {
                    // Each item is revealed once and then dropped from the list; _onItemAllPass
                    // must be set through InitManager before checking starts, or the final removal
                    // throws NullReferenceException.
                    itemList[i].InitProp(null);
                    itemList[i].Show();
                    itemList.RemoveAt(i);
                    if (itemList.Count == 0)
                    {
                        _onItemAllPass.Invoke();
                    }
                }
            }
        }
    }
}
}
