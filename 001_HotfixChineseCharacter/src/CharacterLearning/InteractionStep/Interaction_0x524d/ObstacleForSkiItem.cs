/*
 * A pooled obstacle that shows one of its child variants according to its type, plays hit effects,
 * and exposes colliders for hit lookups. InitFinder records the children as variants and takes
 * each collider from the child itself, or from the first child of the last child. OnInit looks up
 * the two effect objects once. InitObstacle activates a variant, and SetObstacle parents the
 * obstacle to a spawn point. ResetItem hides every variant, re-enables the colliders and returns
 * the obstacle to its original parent.
 */
using System;
using App.Main;
using Hotfix.ChineseCharacter;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x524d
{
    public class ObstacleForSkiItem : ItemInPoolBaseWidget
    {
        public Transform Obstacle { get; private set; }
        public Transform OriParnet { get; private set; }
        public GameObject RockEffect { get; private set; }
        public GameObject SnowEffect { get; private set; }

        public GameObject[] ObstacleObjs { get; private set; }

        public Collider[] Colls { get; private set; }

        public ObstacleForSkiType type;
        public bool isCheckOut;
        public float outLimit;
        /// <summary>
        /// Set by the map only for moon obstacles; ResetItem does not clear it.
        /// </summary>
        public int moonLaneId;
        private bool _isInit;

        protected ObstacleForSkiItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriParnet = transform.parent;
            Obstacle = transform;
            var nums = transform.childCount;
            ObstacleObjs = new GameObject[nums];
            Colls = new Collider[nums];
            for (int i = 0; i < nums; i++)
            {
                ObstacleObjs[i] = transform.GetChild(i).gameObject;
                // The last child keeps its collider one level deeper, which is why the map's
                // lookup also tries the grandparent.
                if (i != nums- 1)
                {
                    Colls[i] = ObstacleObjs[i].GetComponent<Collider>();
                }
                else
                {
                    Colls[i] = ObstacleObjs[i].transform.GetChild(0).GetComponent<Collider>();
                }
            }
        }

        public void OnInit(Transform trans)
        {
            // Pooled obstacles are reused, so the effect lookup runs only on the first call.
            if (_isInit)
            {
                return;
            }

            _isInit = true;
            FindOutside(trans);
        }

        public void FindOutside(Transform outParent)
        {
            RockEffect = BaseView.FindObject("石头碎开效果", outParent);
            SnowEffect = BaseView.FindObject("雪堆倒塌", outParent);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Obstacle.SetParent(OriParnet);
            Obstacle.localPosition = Vector3.zero;
            for (int i = 0; i < ObstacleObjs.Length; i++)
            {
                ObstacleObjs[i].SetActive(false);
            }
            // Child 0 of the snow variant is shown and child 1 hidden, which is the reverse of
            // what PlaySnowFall sets.
            ObstacleObjs[5].transform.GetChild(0).gameObject.SetActive(true);
            ObstacleObjs[5].transform.GetChild(1).gameObject.SetActive(false);
            isCheckOut = false;
            // Turns back on any colliders that StopColl disabled, ready for the next use.
            for (int i = 0; i < Colls.Length; i++)
            {
                Colls[i].enabled = true;
            }
        }

        public void InitObstacle(ObstacleForSkiType type,float outLimit)
        {
            this.type = type;
            // Variant indices are 0 or 1 for a little stone and 2 or 3 for a rock; the integer
            // Random.Range excludes its upper bound. Index 4 is bush, 5 is snow, and 6 is used for
            // any other type, including Moon. The object therefore needs at least seven children.
            switch (type)
            {
                case ObstacleForSkiType.LittleStone:
                    ObstacleObjs[Random.Range(0, 2)].SetActive(true);
                    break;
                case ObstacleForSkiType.Rock:
                    ObstacleObjs[Random.Range(2, 4)].SetActive(true);
                    break;
                case ObstacleForSkiType.Bush:
                    ObstacleObjs[4].SetActive(true);
                    break;
                case ObstacleForSkiType.Snow:
                    ObstacleObjs[5].SetActive(true);
                    break;
                default:
                    ObstacleObjs[6].SetActive(true);
                    break;
            }
            this.outLimit = outLimit;
        }

        public void SetObstacle(Transform parent)
        {
            Obstacle.SetParent(parent);
            Obstacle.localPosition = Vector3.zero;
            isCheckOut = true;
        }

        public void StopColl()
        {
            for (int i = 0; i < Colls.Length; i++)
            {
                Colls[i].enabled = false;
            }
        }

        public void PlayRockKnockedOut()
        {
            if (ObstacleObjs.Length == 0) return;
            {
                // Hides both rock variants, since either one may be the one InitObstacle
                // activated.
                for (int i = 2; i < 4; i++)
                {
                    ObstacleObjs[i].SetActive(false);
                }

                // The named effect object is hidden, moved to this obstacle's position and then
                // shown again.
                EffectManager.HideHolders(RockEffect.name, RockEffect);
                RockEffect.transform.position = Obstacle.position;
                EffectManager.ShowHolders(RockEffect.name, RockEffect);
            }
        }

        public void PlaySnowFall()
        {
            ObstacleObjs[5].transform.GetChild(0).gameObject.SetActive(false);
            ObstacleObjs[5].transform.GetChild(1).gameObject.SetActive(true);

            EffectManager.HideHolders(SnowEffect.name, SnowEffect);
            SnowEffect.transform.position = Obstacle.position;
            EffectManager.ShowHolders(SnowEffect.name, SnowEffect);
        }

        public void PlayBushFall()
        {
            
        }

        public void PleyGetMoon()
        {
            // Hides only the moon variant; the colliders stay enabled.
            ObstacleObjs[6].SetActive(false);
        }

        public void HideIfOut()
        {
            // Hides the object by setting its scale to zero, which leaves the variant objects and
            // colliders untouched.
            transform.localScale = Vector3.zero;
        }
    }
}
