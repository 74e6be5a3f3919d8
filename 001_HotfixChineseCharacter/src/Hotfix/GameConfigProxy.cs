/*
 * Keeps the active GameConfig rows, gathered when the proxy is registered, and finds them by
 * position or by PANELITEMID.
 */
using Hotfix.Table;
using System.Collections.Generic;

namespace Hotfix
{
    public class GameConfigProxy : BaseProxy
    {
        #region Member

        public const string NAME = "GameConfigProxy";

        private List<GameConfig> _gameConfigs = new List<GameConfig>();

        public List<GameConfig> GameConfigs
        {
            get
            {
                return _gameConfigs;
            }
        }

        #endregion

        public GameConfigProxy() : base(NAME)
        {
        }

        public int GetCount()
        {
            return _gameConfigs.Count;
        }

        /// <summary>
        /// An index past the end gives null. With 3 configs, index 2 returns the last row and index
        /// 3 returns null.
        /// </summary>
        public GameConfig GetGameConfig(int index)
        {
            if (null != _gameConfigs && _gameConfigs.Count >= index + 1)
                return _gameConfigs[index];

            return null;
        }

        /// <summary>
        /// Uses ViewName, or PANELITEMID when ViewName is empty. The ID must match a stored row,
        /// since the lookup result is used directly.
        /// </summary>
        public string GetViewName(string panelItemID)
        {
            var gameConfig = GetGameConfig(panelItemID);

            var viewName = gameConfig.ViewName;
            if (string.IsNullOrEmpty(viewName))
                viewName = gameConfig.PANELITEMID;

            return viewName;
        }

        /// <summary>
        /// Linear search returning the first match, or null.
        /// </summary>
        public GameConfig GetGameConfig(string panelItemID)
        {
            for (var i = 0; i < _gameConfigs.Count; i++)
            {
                if (_gameConfigs[i].PANELITEMID == panelItemID)
                    return _gameConfigs[i];
            }

            return null;
        }

        #region Override

        protected override void OnRegistered()
        {
            // Cleared first so a repeat registration does not duplicate rows; rows with Active
            // false are left out.
            _gameConfigs.Clear();
            var games = Finder.All<GameConfig>();
            for (int i = 0; i < games.Count; i++)
            {
                if (games[i].Active)
                {
                    _gameConfigs.Add(games[i]);
                }
            }
        }

        protected override void OnRemoved()
        {

        }

        #endregion
    }
}
