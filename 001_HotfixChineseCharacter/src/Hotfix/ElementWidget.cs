/*
 * Drives one map element slot that holds obstacle, prop and gold anchor nodes, and decides from
 * its posData which spawn notifications to send. InitFinder looks up the four anchor parents by
 * name. Initialize caches their transforms and hides the pre-placed children. GenerateElement and
 * JudgeGenerateElement then hand this widget and posData to the command layer through
 * AppCore.Facade. SetGetCoinNum counts collected coins until every gold point is taken.
 * DistroyElement removes the spawned children and clears posData, after which GenerateElement
 * sends nothing until posData is set again.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
using static Hotfix.AppCore;
using Object = UnityEngine.Object;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 障碍物元素
    /// </summary>
    public class ElementWidget : BaseWidget
    {
        /// <summary>预制体资源路径</summary>
        public const string AB = "vehicleworld/prefab/maparea/element.prefab";

        /// <summary>
        /// Layout data for this slot. PosDataInfo, GenerateElement and JudgeGenerateElement read
        /// it, DistroyElement sets it to null, and the spawn notifications receive it along with
        /// this widget.
        /// </summary>
        public MapItemProxy.PosData posData;

        #region Life Cycles
        public GameObject ObstacleParent { get; private set; }
        public GameObject PropParent { get; private set; }
        public GameObject GoldParent { get; private set; }
        public GameObject GoldJumpParent { get; private set; }
        /// <summary>
        /// Coins taken from this element so far. Only SetGetCoinNum changes it, and it resets it to
        /// zero when the gold point count is reached.
        /// </summary>
        public int GetCoinNum { get; private set; }
        /// <summary>
        /// Initialize overwrites this with ObstacleParent.transform, so a value set before
        /// Initialize does not last.
        /// </summary>
        public Transform ObstacleParentTrans { get; set; }
        public Transform PropParentTrans { get; set; }

        /// <summary>
        /// One transform per direct child of GoldParent, filled in Initialize. JudgeGenerateElement
        /// passes it to the gold notifications as spawn points, and SetGetCoinNum uses its count as
        /// the target.
        /// </summary>
        public List<Transform> goldPointTrans = new List<Transform>();
        /// <summary>
        /// Direct children of the node found under the name GoldJumpTrans.
        /// </summary>
        public List<Transform> timeGoldPointTrans = new List<Transform>();

        /// <summary>
        /// Depends on InitFinder having already found the four parent objects, since every step
        /// here dereferences them.
        /// </summary>
        protected override void Initialize()
        {
            ObstacleParentTrans = ObstacleParent.transform;
            PropParentTrans = PropParent.transform;
            goldPointTrans = Utility.GetChildrenTransforms(GoldParent.transform);
            timeGoldPointTrans = Utility.GetChildrenTransforms(GoldJumpParent.transform);

            // Only the first child of each gold point is hidden; later children keep their active
            // state.
            if (goldPointTrans != null && goldPointTrans.Count > 0)
            {
                for (int i = 0; i < goldPointTrans.Count; i++)
                {
                    if (goldPointTrans[i].childCount > 0)
                    {
                        goldPointTrans[i].GetChild(0).gameObject.SetActive(false);
                    }
                }
            }

            if (timeGoldPointTrans != null && timeGoldPointTrans.Count > 0)
            {
                for (int i = 0; i < timeGoldPointTrans.Count; i++)
                {
                    if (timeGoldPointTrans[i].childCount > 0)
                    {
                        timeGoldPointTrans[i].GetChild(0).gameObject.SetActive(false);
                    }
                }
            }
            
            // Every pre-placed prop child and, below, every obstacle child is deactivated, so they
            // show only through the spawn notifications.
            for (int i = 0; i < PropParent.transform.childCount; i++)
            {
                if (PropParent.transform.childCount > 0)
                {
                    PropParent.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < ObstacleParentTrans.transform.childCount; i++)
            {
                if (ObstacleParentTrans.transform.childCount > 0)
                {
                    ObstacleParentTrans.transform.GetChild(i).gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Builds a text summary of posData in a local string. The posName segment after the first
        /// underscore picks which blocks are added. For example, posName "A_ZF" gives segment "ZF":
        /// a prop list is described with the obstacle header, and the obstacle block uses the
        /// fixed-gold wording.
        /// </summary>
        public void PosDataInfo()
        {
            if (posData == null)
            {
                // Logs and stops when posData is missing, so the Split calls below never see a
                // null posData.
                Log.Warning($"！！！{transform.name}点:posData为空！！！");
                return;
            }

            var posInfo = "";

            //道具信息
            if (posData.propNameList != null)
            {
                //固定点道具
                if (posData.posName.Split('_')[1].Contains("Z"))
                {
                    posInfo += $"----（随机or固定）奖励道具障碍名：{posData.obstacleName},障碍个数：{posData.obstacleNum}";
                    // propTypeList and propAssetsNameList are read with the same index i, so each
                    // must be at least as long as propNameList.
                    for (int i = 0; i < posData.propNameList.Count; i++)
                    {
                        posInfo +=
                            $"{i}-道具名：{posData.propNameList[i]}，道具类型：{posData.propTypeList[i]}，道具资源名：{posData.propAssetsNameList[i]}";
                    }
                }
                else
                {
                    for (int i = 0; i < posData.propNameList.Count; i++)
                    {
                        posInfo +=
                            $"----道具名：{posData.propNameList[i]}，道具类型：{posData.propTypeList[i]}，道具资源名：{posData.propAssetsNameList[i]}";
                    }
                }
            }

            //障碍信息
            if (!string.IsNullOrEmpty(posData.obstacleName))
            {
                // ZF and ZR are matched exactly and checked before CZ. A segment such as "CZ1"
                // reaches only the last branch, and any other segment adds nothing.
                if (posData.posName.Split('_')[1].Equals("ZF"))
                {
                    posInfo +=
                        $"----固定奖励金币障碍名：{posData.obstacleName},障碍个数：{posData.obstacleNum}" +
                        $"金币消失类型：{posData.goldDisType},金币出现类型：{posData.goldShowType}";
                }
                else if (posData.posName.Split('_')[1].Equals("ZR"))
                {
                    posInfo +=
                        $"----随机奖励金币障碍名：{posData.obstacleName},障碍个数：{posData.obstacleNum}" +
                        $"金币消失类型：{posData.goldDisType},金币出现类型：{posData.goldShowType}";
                }
                else if (posData.posName.Split('_')[1].Contains("CZ"))
                {
                    posInfo += $"----障碍名：{posData.obstacleName},障碍个数：{posData.obstacleNum},障碍绑定的区块：{posData.bindingModle}。";
                }
            }

            //金币
            if (transform.name.Contains("Q"))
            {
                posInfo +=
                    $"----金币消失类型：{posData.goldDisType},金币出现类型：{posData.goldShowType}";
            }
        }

        /// <summary>
        /// Does nothing when posData is null. A contraption name takes precedence: only the
        /// contraption notification is sent, and no props, gold or obstacles are spawned for this
        /// slot.
        /// </summary>
        public void GenerateElement()
        {
            if (posData != null)
            {
                //生成机关
                if (!string.IsNullOrEmpty(posData.contraptionName))
                {
                    AppCore.Facade.SendNotification("mapcontraptioncmds_show_binding_ctp", this);
                    return;
                }

                JudgeGenerateElement();
            }
        }

        /// <summary>
        /// Expects posData to be non-null; GenerateElement checks that before calling. At most one
        /// path sends notifications: the prop path returns early, and the gold and obstacle blocks
        /// exclude each other through the obstacleName test.
        /// </summary>
        public void JudgeGenerateElement()
        {
            //生成道具
            if (posData.propNameList != null && posData.propNameList.Count != 0)
            {
                //只有道具
                if (string.IsNullOrEmpty(posData.obstacleName))
                {
                    // The trailing true is passed to the prop command. When an obstacle is also
                    // named, the obstacle command is sent instead and receives posData with its
                    // prop lists.
                    AppCore.Facade.SendNotification("mappropinstancecmds_spawn_map_prop", this, posData, true);
                    return;
                }
                //既生成障碍物又生成奖励道具
                AppCore.Facade.SendNotification("mapobstacleinstancecmds_spawn_map_obstacle",
                    this, posData);
                return;
            }

            //生成金币
            // Only the gold is made here; an obstacle with gold is spawned by the obstacle notice
            // below.
            if (posData.posName.Contains("Q") && string.IsNullOrEmpty(posData.obstacleName))
            {
                //吃完才出现换一个金币的块
                if (posData.goldShowType == MapItemProxy.GoldShowType.一堆)
                {
                    // The pile show type sends only the mountain notification. Every other show
                    // type sends an instance notification with the disappear type, then a show
                    // notification with the show type, both keyed by the game object name.
                    AppCore.Facade.SendNotification("goldsmountaincmds_instance_gold_mountain",
                        gameObject.name,
                        goldPointTrans);
                }
                else
                {
                    AppCore.Facade.SendNotification("mapgoldinstancecmds_instance", gameObject.name,
                        goldPointTrans,
                        posData.goldDisType);
                    AppCore.Facade.SendNotification("mapgoldinstancecmds_show", gameObject.name,
                        posData.goldShowType);
                }
            }

            //生成障碍之后奖励道具
            if (!string.IsNullOrEmpty(posData.obstacleName))
            {
                // Reached only when propNameList is null or empty, since the prop path above
                // returns.
                AppCore.Facade.SendNotification("mapobstacleinstancecmds_spawn_map_obstacle",
                    this, posData);
            }
        }

        /// <summary>
        /// 累加收集的金币数，全部收集后归零并返回true
        /// </summary>
        public bool SetGetCoinNum()
        {
            // Example: with three gold points the calls return false, false, true. The third call
            // resets the count to zero, so a fourth call starts over.
            GetCoinNum += 1;
            // goldPointTrans takes precedence; the timeGoldPointTrans count is used only when
            // goldPointTrans is null.
            if (goldPointTrans != null)
            {
                if (GetCoinNum == goldPointTrans.Count)
                {
                    GetCoinNum = 0;
                    return true;
                }
            }
            else
            {
                if (GetCoinNum == timeGoldPointTrans.Count)
                {
                    GetCoinNum = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 销毁金币块
        /// </summary>
        public void DistroyElement()
        {
            // Only the first child under the prop and obstacle parents is destroyed.
            // Object.Destroy takes effect at the end of the frame, so childCount still includes
            // these children until then.
            if (PropParentTrans.childCount > 0)
            {
                Object.Destroy(PropParentTrans.GetChild(0).gameObject);
            }

            if (ObstacleParent.transform.childCount > 0)
            {
                Object.Destroy(ObstacleParent.transform.GetChild(0).gameObject);
            }

            // Each gold point's first child is destroyed, the same child Initialize hid; the gold
            // point transforms themselves stay.
            if (goldPointTrans != null && goldPointTrans.Count > 0)
            {
                for (int i = 0; i < goldPointTrans.Count; i++)
                {
                    Object.Destroy(goldPointTrans[i].GetChild(0).gameObject);
                }
            }

            if (timeGoldPointTrans != null && timeGoldPointTrans.Count > 0)
            {
                for (int i = 0; i < timeGoldPointTrans.Count; i++)
                {
                    Object.Destroy(timeGoldPointTrans[i].GetChild(0).gameObject);
                }
            }

            // Clearing posData turns GenerateElement into a no-op until new data is assigned.
            posData = null;
        }

        #endregion

        #region BindUIComponents

        /// <summary>绑定结构体</summary>
        /// <param name="transform">eg:transform = BaseData.trans</param>
        protected ElementWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        /// <summary>
        /// Looks up the four anchors by name under this transform. The jump-gold parent is found
        /// under the name GoldJumpTrans.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            ObstacleParent = BaseView.FindObject("ObstacleParent", transform);
            PropParent = BaseView.FindObject("PropParent", transform);
            GoldParent = BaseView.FindObject("GoldParent", transform);
            GoldJumpParent = BaseView.FindObject("GoldJumpTrans", transform);
        }
    }
}
