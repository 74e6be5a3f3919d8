/*
 * Builds the candy obstacles for one scene area, but only when the lesson ID is above 3. Index 0
 * or 1 picks a spawn-point group whose children set both how many obstacles are used and where
 * they are placed. Any other index keeps the obstacle children where they already are.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCCandySpaceWidget : BCSpaceWidget
    {
        protected BCCandySpaceWidget(Transform transform) : base(transform)
        {

        }

        public override void Init(int index)
        {
            if(AppCore.Facade.GetProxy<LearnStepBumperCarProxy>(LearnStepBumperCarProxy.NAME).lessonID <= 3)
            {
                return;
            }

            Transform spawnTf = null;
            Transform obstaclesTf = transform.Find("Obstacles");
            if (index >= 0 && index <= 1)
            {
                spawnTf = obstaclesTf.Find("SpawnPoints").GetChild(index).transform;
            }
            // Without a spawn group, one child of Obstacles is left out of the count; for example,
            // 5 children give 4 items, built from children 0 to 3.
            int count = obstaclesTf.childCount - 1;
            if ( spawnTf != null)
            {
                count = spawnTf.childCount;
            }

            _items = new BCObstacleItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                BCCandyObstacleItemWidget item = AddWidget<BCCandyObstacleItemWidget>(obstaclesTf.GetChild(i));
                item.Init();
                if (spawnTf != null)
                {
                    item.SetPosition(spawnTf.GetChild(i).position);
                }
                _items[i] = item;
            }
        }
    }
}
