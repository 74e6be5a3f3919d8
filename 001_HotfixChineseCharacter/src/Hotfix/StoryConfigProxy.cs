/*
 * Keeps the active StoryConfig rows, gathered when the proxy is registered, and finds them by
 * position or by ID, in the same way as GameConfigProxy.
 */
using Hotfix.Table;
using System.Collections.Generic;

namespace Hotfix
{
    public class StoryConfigProxy : BaseProxy
    {
        #region Member

        public const string NAME = "StoryConfigProxy";

        private List<StoryConfig> _storyConfigs = new List<StoryConfig>();

        public List<StoryConfig> StoryConfigs
        {
            get
            {
                return _storyConfigs;
            }
        }

        #endregion

        public StoryConfigProxy() : base(NAME)
        {
        }

        public int GetCount()
        {
            return _storyConfigs.Count;
        }

        /// <summary>
        /// An index below Count returns that row, anything else null; with 4 stories, index 4 gives
        /// null.
        /// </summary>
        public StoryConfig GetStoryConfig(int index)
        {
            if (null != _storyConfigs && _storyConfigs.Count >= index + 1)
                return _storyConfigs[index];

            return null;
        }

        /// <summary>
        /// Falls back to the story ID when ViewName is empty; the ID must match a stored row, as
        /// the lookup result is used directly.
        /// </summary>
        public string GetViewName(string panelItemID)
        {
            var storyConfig = GetStoryConfig(panelItemID);
            
            var viewName = storyConfig.ViewName;
            if (string.IsNullOrEmpty(viewName))
                viewName = storyConfig.ID;
            
            return viewName;
        }

        /// <summary>
        /// Linear search returning the first row with this ID, or null.
        /// </summary>
        public StoryConfig GetStoryConfig(string panelItemID)
        {
            for (var i = 0; i < _storyConfigs.Count; i++)
            {
                if (_storyConfigs[i].ID == panelItemID)
                    return _storyConfigs[i];
            }
            
            return null;
        }

        #region Override

        protected override void OnRegistered()
        {
            // Cleared first so a repeat registration does not duplicate rows; inactive stories are
            // skipped.
            _storyConfigs.Clear();
            var stories = Finder.All<StoryConfig>();
            for (var i = 0; i < stories.Count; i++)
            {
                if (stories[i].Active)
                {
                    _storyConfigs.Add(stories[i]);
                }
            }
        }

        protected override void OnRemoved()
        {

        }

        #endregion
    }
}
