/*
 * Holds fixed route tables for three panels; each route is an ordered list of position numbers.
 * The tables are built once in the constructor and never reassigned. GetPanelPaths picks a table
 * by panel number and returns a new outer list, so callers can add or remove routes freely. The
 * inner route lists are shared with the stored tables, though, so editing a route's contents
 * changes it for every later call.
 */
using PureMVC.Patterns.Proxy;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using DG.Tweening;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class OpenGiftMapProxy : BaseProxy
    {
        public new const string NAME = "OpenGiftMapProxy";

        /// <summary>
        /// Position numbers used: panel one uses 0 to 7, panel two 0 to 9 and panel three 0 to 5.
        /// </summary>
        readonly List<List<int>> _panelOnePath;
        readonly List<List<int>> _panelTwoPath;
        readonly List<List<int>> _panelThreePath;
        public OpenGiftMapProxy() : base(NAME)
        {
            // 11 routes of two to four steps each.
            _panelOnePath =  new List<List<int>>
        {
            //第0条路线
            new List<int>{5,7,2},
            //第1条路线
            new List<int>{3,4,6,2},
            //第2条路线
            new List<int>{3,5,1},
            //第3条路线
            new List<int>{3,5,0},
            //第4条路线
            new List<int>{2,7,0},
            //第5条路线
            new List<int>{2,7,1},
            //第6条路线
            new List<int>{6,7,1},
            //第7条路线
            new List<int>{6,7,0},
            //第8条路线
            new List<int>{4,5,0},
            //第9条路线
            new List<int>{4,5,1},
            //第10条路线
            new List<int>{1,0},
        };
            // 14 routes of two to four steps each.
            _panelTwoPath = new List<List<int>>
        {
            //第0条路线
            new List<int>{3,0},
            //第1条路线
            new List<int>{3,4,8,2},
            //第2条路线
            new List<int>{3,4,9,1},
            //第3条路线
            new List<int>{6,5,4,0},
            //第4条路线
            new List<int>{6,5,9,1},
            //第5条路线
            new List<int>{5,8,2},
            //第6条路线
            new List<int>{6,7,2},
            //第7条路线
            new List<int>{7,8,9,1},
            //第8条路线
            new List<int>{7,8,4,0},
            //第9条路线
            new List<int>{9,8,2},
            //第10条路线
            new List<int>{9,4,0},
            //第11条路线
            new List<int>{0,4,9,1},
            //第12条路线
            new List<int>{0,4,8,2},
            //第13条路线
            new List<int>{2,8,9,1},
        };
            // 8 routes of two to four steps each.
            _panelThreePath = new List<List<int>>
        {
            //第0条路线
            new List<int>{3,4,0},
            //第1条路线
            new List<int>{3,5,1},
            //第2条路线
            new List<int>{3,5,2},
            //第3条路线
            new List<int>{4,5,1},
            //第4条路线
            new List<int>{4,5,2},
            //第5条路线
            new List<int>{2,5,4,0},
            //第6条路线
            new List<int>{1,5,4,0},
            //第7条路线
            new List<int>{2,1},

        };
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public List<List<int>> GetPanelPaths(int index)
        {
            // Only 2 and 3 select their own tables. Any other value, such as 0, 1 or 5, returns
            // panel one's routes.
            switch (index)
            {
                case 2:
                    return new List<List<int>>(_panelTwoPath);
                case 3:
                    return new List<List<int>>(_panelThreePath);
                default:
                    return new List<List<int>>(_panelOnePath);

            }
        }
    }
}
