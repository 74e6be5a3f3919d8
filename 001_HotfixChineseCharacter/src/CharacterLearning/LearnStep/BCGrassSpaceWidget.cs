/*
 * Builds grass obstacles from every child of Obstacles when the lesson ID is above 3. For space
 * index 0, it rotates them about z by alternating -90 and +90 degrees, so children 0, 1 and 2 get
 * -90, 90 and -90.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class BCGrassSpaceWidget : BCSpaceWidget
    {
        protected BCGrassSpaceWidget(Transform transform) : base(transform)
        {

        }

        public override void Init(int index)
        {
            if (AppCore.Facade.GetProxy<LearnStepBumperCarProxy>(LearnStepBumperCarProxy.NAME).lessonID <= 3)
            {
                return;
            }

            Transform obstaclesTf = transform.Find("Obstacles");
            int count = obstaclesTf.childCount;
            _items = new BCObstacleItemWidget[count];
            Vector3 euler = Vector3.forward * -90;
            for (int i = 0; i < count; i++)
            {
                BCGrassObstacleItemWidget item = AddWidget<BCGrassObstacleItemWidget>(obstaclesTf.GetChild(i));
                // Init runs before SetRot, so the start delay that Init picks reads the rotation
                // from the scene, not the alternated one.
                item.Init();
                if(index == 0)
                {
                    item.SetRot(euler);
                    euler = -euler;
                }
                _items[i] = item;
            }
        }
    }
}
