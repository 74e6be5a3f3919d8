/*
 * Widget for the holiday entrance download that only passes its transform on to BaseWidget.
 */
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayEntranceDownload : BaseWidget
    {
        protected HlHolidayEntranceDownload(Transform transform) : base(transform)
        {
        }
    }
}
