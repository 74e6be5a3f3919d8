/*
 * Builds the ice obstacles for one scene area when the lesson ID is above 3. Index 0 or 1 selects
 * a spawn-point group that sets both how many obstacles are used and where they go. Any other
 * index keeps the obstacles where they already are.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCIceSpaceWidget : BCSpaceWidget
    {
        protected BCIceSpaceWidget(Transform transform) : base(transform)
        {

        }

        public override void Init(int index)
        {
            if (AppCore.Facade.GetProxy<LearnStepBumperCarProxy>(LearnStepBumperCarProxy.NAME).lessonID <= 3)
            {
                return;
            }

            Transform spawnTf = null;
            Transform obstaclesTf = transform.Find("Obstacles");
            if (index >= 0 && index <= 1)
            {
                spawnTf = obstaclesTf.Find("SpawnPoints").GetChild(index).transform;
            }
            // Without a spawn group, the count is one less than the number of children of
            // Obstacles; for example, 4 children give items built from children 0 to 2.
            int count = obstaclesTf.childCount - 1;
            if (spawnTf != null)
            {
                count = spawnTf.childCount;
            }

            _items = new BCObstacleItemWidget[count];
            for (int i = 0; i < count; i++)
            {
                BCIceObstacleItemWidget item = AddWidget<BCIceObstacleItemWidget>(obstaclesTf.GetChild(i));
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
