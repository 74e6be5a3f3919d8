/*
 * Maps the enums declared in this class to fixed asset path strings: prefab paths for shells,
 * tools, wheels, decorations, obstacles and map areas, material paths, and UI image paths. Most
 * getters switch on one enum value and return string.Empty for any value they do not list, so an
 * unmapped value gives an empty string rather than an exception. Obstacle paths work differently:
 * GetObstacleAssetsName picks a base prefab, and GetAssetsPath then rewrites it using a piece of
 * the position name and a number, and that step can throw on malformed input. defaultVehicleConfig
 * stays null until OnRegistered has run, so it must not be read before then.
 */
using System.Collections.Generic;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 加载路径管理
    /// </summary>
    public class LoadAssetsDataProxy : BaseProxy
    {
        /// <summary>
        /// Key passed to the BaseProxy constructor; it is a string literal, so renaming the class
        /// does not change it.
        /// </summary>
        public const string NAME = "LoadAssetsDataProxy";

        /// <summary>
        /// 工具默认车辆和车轮
        /// </summary>
        public Dictionary<ToolType, VechicleAssbleDefaultTypes> defaultVehicleConfig;

        /// <summary>
        /// Only hands NAME to the base constructor; no field is set here, so defaultVehicleConfig
        /// is still null after construction.
        /// </summary>
        public LoadAssetsDataProxy() : base(NAME) { }

        /// <summary>
        /// Each run assigns a fresh dictionary to defaultVehicleConfig, discarding anything added
        /// to an earlier one.
        /// </summary>
        protected override void OnRegistered()
        {
            // Only 挖掘臂 and 水枪 have entries; for any other ToolType the indexer throws
            // KeyNotFoundException and TryGetValue returns false. 挖掘臂 defaults to a 小汽车 body and
            // 水枪 to a 卡车 body, both with shell index 0 and 车轮01.
            defaultVehicleConfig = new Dictionary<ToolType, VechicleAssbleDefaultTypes>
            {
                { ToolType.挖掘臂, new VechicleAssbleDefaultTypes(VehicleType.小汽车, 0, WheelType.车轮01, ToolType.挖掘臂) },
                { ToolType.水枪, new VechicleAssbleDefaultTypes(VehicleType.卡车, 0, WheelType.车轮01, ToolType.水枪) }
            };
        }

        protected override void OnRemoved()
        {

        }

        #region 车辆拼装相关路径获取方法
        /// <summary>
        /// 车壳模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetCarShellAssetsName(CarShellType type)
        {
            // Stays string.Empty when no case matches; every named CarShellType member is listed,
            // so only a value cast from an int outside 0 to 9 comes back empty.
            string resPath = string.Empty;
            // Enum value n maps to file number n+1, padded to two digits: 车壳01 (value 0) gives
            // diycarshell01.prefab and 车壳10 (value 9) gives diycarshell10.prefab.
            switch (type)
            {
                case CarShellType.车壳01:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell01.prefab";
                    break;
                case CarShellType.车壳02:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell02.prefab";
                    break;
                case CarShellType.车壳03:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell03.prefab";
                    break;
                case CarShellType.车壳04:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell04.prefab";
                    break;
                case CarShellType.车壳05:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell05.prefab";
                    break;
                case CarShellType.车壳06:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell06.prefab";
                    break;
                case CarShellType.车壳07:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell07.prefab";
                    break;
                case CarShellType.车壳08:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell08.prefab";
                    break;
                case CarShellType.车壳09:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell09.prefab";
                    break;
                case CarShellType.车壳10:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell10.prefab";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 卡车模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetTruckShellAssetsName(TruckShellType type)
        {
            // Same layout as GetCarShellAssetsName but reading the diytruckshell files; every
            // named TruckShellType member is listed, so only an out-of-range cast value returns
            // string.Empty.
            string resPath = string.Empty;
            // TruckShellType.车壳03 (value 2) gives .../shell/diytruckshell03.prefab; car and truck
            // prefabs sit in the same shell folder and differ only in the file name prefix.
            switch (type)
            {
                case TruckShellType.车壳01:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell01.prefab";
                    break;
                case TruckShellType.车壳02:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell02.prefab";
                    break;
                case TruckShellType.车壳03:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell03.prefab";
                    break;
                case TruckShellType.车壳04:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell04.prefab";
                    break;
                case TruckShellType.车壳05:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell05.prefab";
                    break;
                case TruckShellType.车壳06:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell06.prefab";
                    break;
                case TruckShellType.车壳07:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell07.prefab";
                    break;
                case TruckShellType.车壳08:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell08.prefab";
                    break;
                case TruckShellType.车壳09:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell09.prefab";
                    break;
                case TruckShellType.车壳10:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell10.prefab";
                    break;
            }
            return resPath;
        }


        /// <summary>
        /// 工具模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetToolAssetsName(ToolType type)
        {
            // ToolType.None (-1) has no case, so it returns string.Empty.
            string resPath = string.Empty;
            // Tools are numbered in enum order: 警笛 (value 0) is diytool01.prefab and 大炮 (value 4)
            // is diytool05.prefab.
            switch (type)
            {
                case ToolType.警笛:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool01.prefab";
                    break;
                case ToolType.挖掘臂:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab";
                    break;
                case ToolType.水枪:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool03.prefab";
                    break;
                case ToolType.吸尘器:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool04.prefab";
                    break;
                case ToolType.大炮:
                    resPath = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab";
                    break;
            }
            return resPath;
        }


        /// <summary>
        /// 车轮模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetWheelAssetsName(WheelType type)
        {
            // WheelType.None falls through to string.Empty; 车轮01 to 车轮06 map to wheel01 to wheel06
            // under prop/wheel, not under the diyworkshop folder used for shells and tools.
            string resPath = string.Empty;
            switch (type)
            {
                case WheelType.车轮01:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel01.prefab";
                    break;
                case WheelType.车轮02:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel02.prefab";
                    break;
                case WheelType.车轮03:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel03.prefab";
                    break;
                case WheelType.车轮04:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel04.prefab";
                    break;
                case WheelType.车轮05:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel05.prefab";
                    break;
                case WheelType.车轮06:
                    resPath = "vehicleworld/prefab/prop/wheel/wheel06.prefab";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 印章模型相对路径
        /// </summary>
        /// <returns></returns>
        public string GetStampAssetsName()
        {
            // The stamp, decal, brush and spray prefab getters take no type argument and each
            // return one fixed path, so every variant of a decoration shares the same prefab.
            return "vehicleworld/prefab/diyworkshop/decoration/diydecorationstamp.prefab";
        }

        /// <summary>
        /// 贴花模型相对路径
        /// </summary>
        /// <returns></returns>
        public string GetDecalAssetsName()
        {
            return "vehicleworld/prefab/diyworkshop/decoration/diydecorationdecal.prefab";
        }

        /// <summary>
        /// 刷子模型相对路径
        /// </summary>
        /// <returns></returns>
        public string GetBrushAssetsName()
        {
            return "vehicleworld/prefab/diyworkshop/decoration/diydecorationbrush.prefab";
        }

        /// <summary>
        /// 喷雾器模型相对路径
        /// </summary>
        /// <returns></returns>
        public string GetSprayAssetsName()
        {
            return "vehicleworld/prefab/diyworkshop/decoration/diydecorationspray.prefab";
        }

        /// <summary>
        /// 其他零件模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetOtherPartAssetsName(OtherPartType type)
        {
            return "";
        }

        /// <summary>
        /// 障碍物模型相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetObstacleAssetsName(string posName, MapItemProxy.ObstacleType type, int num)
        {
            // Stays empty if the obstacle type has no case; the call to GetAssetsPath then throws
            // instead of returning an empty string.
            string path = string.Empty;
            // Each base path has the shape folder path plus name.prefab, with one dot and five
            // '/'-separated parts, which is the shape GetAssetsPath splits on; a new case has to
            // keep that shape.
            switch (type)
            {
                case MapItemProxy.ObstacleType.土堆:
                    path = "vehicleworld/prefab/obstacle/mimamound/mimamound.prefab";
                    break;
                case MapItemProxy.ObstacleType.石块:
                    path = "vehicleworld/prefab/obstacle/stone/stone.prefab";
                    break;
                case MapItemProxy.ObstacleType.木箱:
                    path = "vehicleworld/prefab/obstacle/woodenbox/woodenbox.prefab";
                    break;
                case MapItemProxy.ObstacleType.火苗:
                    path = "vehicleworld/prefab/obstacle/campfire/campfire.prefab";
                    break;
                case MapItemProxy.ObstacleType.喷泉:
                    path = "vehicleworld/prefab/obstacle/fountain/fountain.prefab";
                    break;
                case MapItemProxy.ObstacleType.小鸡:
                    path = "vehicleworld/prefab/obstacle/chicken/chicken.prefab";
                    break;
                case MapItemProxy.ObstacleType.小狗:
                    path = "vehicleworld/prefab/obstacle/dog/dog.prefab";
                    break;
                case MapItemProxy.ObstacleType.牛:
                    path = "vehicleworld/prefab/obstacle/cattle/cattle.prefab";
                    break;
                case MapItemProxy.ObstacleType.垃圾堆:
                    path = "vehicleworld/prefab/obstacle/garbage/garbage.prefab";
                    break;
                case MapItemProxy.ObstacleType.蜘蛛网:
                    path = "vehicleworld/prefab/obstacle/spiderweb/spiderweb.prefab";
                    break;
                case MapItemProxy.ObstacleType.破纸:
                    path = "vehicleworld/prefab/obstacle/paper/paper.prefab";
                    break;
                case MapItemProxy.ObstacleType.宝箱:
                    path = "vehicleworld/prefab/obstacle/treasurechest/treasurechest.prefab";
                    break;
            }

            // posName and num pass straight through: posName "pos_C2", type 石块 and num 3 yield
            // "vehicleworld/prefab/obstacle/stone/czf_stone_3.prefab".
            return GetAssetsPath(posName, path, num);
        }

        /// <summary>
        /// Turns a base obstacle prefab path into a variant path: the second '_'-separated piece of
        /// posName chooses a czf_ or zf_ prefix for the file name, and num is appended before the
        /// extension.
        /// </summary>
        private string GetAssetsPath(string posName, string path, int num)
        {
            var underscoreIndex = path.IndexOf('_');

            // posName needs at least one '_', otherwise Split returns a single element and index 1
            // throws IndexOutOfRangeException; a null posName throws NullReferenceException. Only
            // the piece between the first and second '_' is read, so for "a_b_C" city is "b".
            string city = posName.Split('_')[1];
            string dir = null;
            // string.Contains is ordinal and case-sensitive, so only an upper-case 'C' anywhere in
            // that piece selects CZF: "C2" gives CZF, while "c2" and "B2" give ZF.
            if (city.Contains("C"))
            {
                dir = "CZF";
            }
            else
            {
                dir = "ZF";
            }

            // Assumes exactly one '.' in the path, which holds for every path listed above;
            // dotParts[1] is the extension.
            string[] dotParts = path.Split('.');
            // Requires five '/'-separated parts (root, prefab, obstacle, folder, file). An empty
            // path has only one part, so slashParts[1] throws.
            string[] slashParts = dotParts[0].Split('/');

            // The folder part slashParts[3] is kept unchanged; only the file name gets the
            // lower-cased "czf_" or "zf_" prefix.
            dotParts[0] = slashParts[0] + "/" + slashParts[1] + "/" + slashParts[2] + "/" + slashParts[3] + "/" + dir.ToLower() + "_" + slashParts[4];
            // num is joined with an underscore, so with num 3 the file part czf_stone becomes
            // czf_stone_3; Split removed the dot, so it is put back before the extension.
            path = dotParts[0] + "_" + num.ToString() + '.' + dotParts[1];
            return path;
        }



        /// <summary>
        /// 区域模型相对路径
        /// </summary>
        /// <param name="areaName"></param>
        public string GetAreaPath(string areaName)
        {
            string resPath = string.Empty;
            string temp = "vehicleworld/prefab/maparea/area.prefab";
            // Only the template's folder is used: LastIndexOf finds the final '/', and Remove(_id
            // + 1) cuts everything after it, leaving "vehicleworld/prefab/maparea/".
            int _id = temp.LastIndexOf('/');
            // areaName is lower-cased and given the .prefab extension, so "AreaA" becomes
            // "vehicleworld/prefab/maparea/areaa.prefab"; a null areaName throws
            // NullReferenceException.
            return temp.Remove(_id + 1) + areaName.ToLower() + ".prefab";
        }
        #endregion

        #region 车辆评估界面相关

        /// <summary>
        /// 未选择状态下车壳
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUnselectVehicleShell(VehicleType type)
        {
            string path = string.Empty;

            // Only 小汽车 and 卡车 have an unselected shell prefab; the other five vehicle types hit
            // empty cases and return string.Empty.
            switch (type)
            {
                case VehicleType.小汽车:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshellunselected.prefab";
                    break;
                case VehicleType.卡车:
                    path = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshellunselected.prefab";
                    break;
                case VehicleType.面包车:
                    break;
                case VehicleType.赛车:
                    break;
                case VehicleType.武装车:
                    break;
                case VehicleType.火车头:
                    break;
                case VehicleType.工程车:
                    break;
            }
            return path;
        }

        /// <summary>
        /// 未选择下车轮
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUnselectVehicleWheel(VehicleType type)
        {
            string path = string.Empty;

            // 小汽车 and 卡车 both map to the same wheelunselect prefab; the remaining five types
            // return string.Empty.
            switch (type)
            {
                case VehicleType.小汽车:
                    path = "vehicleworld/prefab/prop/wheel/wheelunselect.prefab";
                    break;
                case VehicleType.卡车:
                    path = "vehicleworld/prefab/prop/wheel/wheelunselect.prefab";
                    break;
                case VehicleType.面包车:
                    break;
                case VehicleType.赛车:
                    break;
                case VehicleType.武装车:
                    break;
                case VehicleType.火车头:
                    break;
                case VehicleType.工程车:
                    break;
            }
            return path;
        }

        /// <summary>
        /// Each call builds a new VehicleMaterialPaths holding the five default material paths, so
        /// a caller may change the fields of its instance without affecting later calls.
        /// </summary>
        public VehicleMaterialPaths GetShellMaterialAssetsName()
        {
            return new VehicleMaterialPaths();
        }

        /// <summary>
        /// Returns the same five paths as GetShellMaterialAssetsName, so car and truck shells get
        /// identical material paths from these two getters.
        /// </summary>
        public VehicleMaterialPaths GetTruckShellMaterialAssetsName()
        {
            return new VehicleMaterialPaths();
        }

        #endregion

        #region 底部UI图片

        /// <summary>
        /// 工具
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUIToolAssetsName(ToolType type)
        {
            string resPath = string.Empty;
            // Tool icon paths end in .png with no bracketed suffix, unlike the shell, wheel,
            // brush, decal and stamp UI paths below; ToolType.None returns string.Empty.
            switch (type)
            {
                case ToolType.警笛:
                    resPath = "vehicleworld/ui/diyworkspace/tool/tool01.png";
                    break;
                case ToolType.挖掘臂:
                    resPath = "vehicleworld/ui/diyworkspace/tool/tool02.png";
                    break;
                case ToolType.水枪:
                    resPath = "vehicleworld/ui/diyworkspace/tool/tool03.png";
                    break;
                case ToolType.吸尘器:
                    resPath = "vehicleworld/ui/diyworkspace/tool/tool04.png";
                    break;
                case ToolType.大炮:
                    resPath = "vehicleworld/ui/diyworkspace/tool/tool05.png";
                    break;
            }

            return resPath;
        }

        /// <summary>
        /// 车壳图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUICarShellAssetsName(CarShellType type)
        {
            string resPath = string.Empty;
            // Each UI path is the .png file followed by a bracketed name equal to its base name,
            // for example 车壳01 gives .../vehicleshell/小汽车01.png[小汽车01]; the bracket is part of the
            // returned string.
            switch (type)
            {
                case CarShellType.车壳01:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车01.png[小汽车01]";
                    break;
                case CarShellType.车壳02:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车02.png[小汽车02]";
                    break;
                case CarShellType.车壳03:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车03.png[小汽车03]";
                    break;
                case CarShellType.车壳04:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车04.png[小汽车04]";
                    break;
                case CarShellType.车壳05:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车05.png[小汽车05]";
                    break;
                case CarShellType.车壳06:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车06.png[小汽车06]";
                    break;
                case CarShellType.车壳07:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车07.png[小汽车07]";
                    break;
                case CarShellType.车壳08:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车08.png[小汽车08]";
                    break;
                case CarShellType.车壳09:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车09.png[小汽车09]";
                    break;
                case CarShellType.车壳10:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/小汽车10.png[小汽车10]";
                    break;
            }
            return resPath;
        }


        /// <summary>
        /// 卡车车壳图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUITruckShellAssetsName(TruckShellType type)
        {
            string resPath = string.Empty;
            // Uses the same numbering and vehicleshell folder as GetUICarShellAssetsName but with
            // 卡车 file names, so 车壳10 gives 卡车10.png[卡车10].
            switch (type)
            {
                case TruckShellType.车壳01:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车01.png[卡车01]";
                    break;
                case TruckShellType.车壳02:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车02.png[卡车02]";
                    break;
                case TruckShellType.车壳03:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车03.png[卡车03]";
                    break;
                case TruckShellType.车壳04:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车04.png[卡车04]";
                    break;
                case TruckShellType.车壳05:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车05.png[卡车05]";
                    break;
                case TruckShellType.车壳06:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车06.png[卡车06]";
                    break;
                case TruckShellType.车壳07:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车07.png[卡车07]";
                    break;
                case TruckShellType.车壳08:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车08.png[卡车08]";
                    break;
                case TruckShellType.车壳09:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车09.png[卡车09]";
                    break;
                case TruckShellType.车壳10:
                    resPath = "vehicleworld/ui/diyworkspace/vehicleshell/卡车10.png[卡车10]";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 车轮图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUIWheelAssetsName(WheelType type)
        {
            string resPath = string.Empty;
            // The file name is lower-case but the bracketed name is capitalised, as in
            // wheel01.png[Wheel01]; WheelType.None returns string.Empty.
            switch (type)
            {
                case WheelType.车轮01:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel01.png[Wheel01]";
                    break;
                case WheelType.车轮02:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel02.png[Wheel02]";
                    break;
                case WheelType.车轮03:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel03.png[Wheel03]";
                    break;
                case WheelType.车轮04:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel04.png[Wheel04]";
                    break;
                case WheelType.车轮05:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel05.png[Wheel05]";
                    break;
                case WheelType.车轮06:
                    resPath = "vehicleworld/ui/diyworkspace/wheel/wheel06.png[Wheel06]";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 刷子图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUIBrushAssetName(BrushType type)
        {
            string resPath = string.Empty;
            // All seven BrushType members are listed, so only a cast value outside 0 to 6 yields
            // string.Empty; 刷子03 (value 2) gives brush03.png[Brush03].
            switch (type)
            {
                case BrushType.刷子01:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush01.png[Brush01]";
                    break;
                case BrushType.刷子02:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush02.png[Brush02]";
                    break;
                case BrushType.刷子03:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush03.png[Brush03]";
                    break;
                case BrushType.刷子04:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush04.png[Brush04]";
                    break;
                case BrushType.刷子05:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush05.png[Brush05]";
                    break;
                case BrushType.刷子06:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush06.png[Brush06]";
                    break;
                case BrushType.刷子07:
                    resPath = "vehicleworld/ui/diyworkspace/brush/brush07.png[Brush07]";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 贴纸图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUIDecalAssetName(DecalType type)
        {
            string resPath = string.Empty;
            // All ten DecalType members are listed; 贴纸05 (value 4) gives decal05.png[Decal05], and
            // only a cast value outside 0 to 9 returns string.Empty.
            switch (type)
            {
                case DecalType.贴纸01:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal01.png[Decal01]";
                    break;
                case DecalType.贴纸02:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal02.png[Decal02]";
                    break;
                case DecalType.贴纸03:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal03.png[Decal03]";
                    break;
                case DecalType.贴纸04:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal04.png[Decal04]";
                    break;
                case DecalType.贴纸05:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal05.png[Decal05]";
                    break;
                case DecalType.贴纸06:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal06.png[Decal06]";
                    break;
                case DecalType.贴纸07:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal07.png[Decal07]";
                    break;
                case DecalType.贴纸08:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal08.png[Decal08]";
                    break;
                case DecalType.贴纸09:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal09.png[Decal09]";
                    break;
                case DecalType.贴纸10:
                    resPath = "vehicleworld/ui/diyworkspace/decal/decal10.png[Decal10]";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 印章图片资源相对路径
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetUIStampAssetName(StampType type)
        {
            string resPath = string.Empty;
            // Only 印章01, 印章06 and 印章07 have icons; 印章02 to 印章05 return string.Empty, so a caller
            // listing every StampType gets empty paths for four of them.
            switch (type)
            {
                case StampType.印章01:
                    resPath = "vehicleworld/ui/diyworkspace/stamp/stamp01.png[Stamp01]";
                    break;
                case StampType.印章06:
                    resPath = "vehicleworld/ui/diyworkspace/stamp/stamp06.png[Stamp06]";
                    break;
                case StampType.印章07:
                    resPath = "vehicleworld/ui/diyworkspace/stamp/stamp07.png[Stamp07]";
                    break;
            }
            return resPath;
        }

        /// <summary>
        /// 喷漆图片资源相对路径
        /// </summary>
        /// <returns></returns>
        public string GetUISprayAssetName(SprayType type)
        {
            return string.Empty;
        }
        #endregion

        #region 相关枚举
        /// <summary>
        /// 工具类型
        /// </summary>
        public enum ToolType
        {
            /// <summary>
            /// None is -1, which puts the named tools at 0 to 4 in the order that matches diytool01
            /// to diytool05 and tool01 to tool05; no path getter maps None.
            /// </summary>
            None = -1,
            警笛,
            挖掘臂,
            水枪,
            吸尘器,
            大炮
        }

        /// <summary>
        /// 其他零件类型
        /// </summary>
        public enum OtherPartType
        {
            None = -1
        }

        /// <summary>
        /// 车辆类型
        /// </summary>
        public enum VehicleType
        {
            /// <summary>
            /// Only 小汽车 and 卡车 have unselected shell and wheel paths; the other five members map to
            /// string.Empty in both of those getters.
            /// </summary>
            小汽车,
            卡车,
            面包车,
            赛车,
            武装车,
            火车头,
            工程车
        }

        public enum WheelSizeType
        {
            小,
            中,
            大
        }

        /// <summary>
        /// 车轮类型
        /// </summary>
        public enum WheelType
        {
            /// <summary>
            /// None takes -1, so 车轮01 still starts at 0; both wheel getters return string.Empty for
            /// None.
            /// </summary>
            None = -1,
            车轮01,
            车轮02,
            车轮03,
            车轮04,
            车轮05,
            车轮06
        }

        /// <summary>
        /// 车壳类型
        /// </summary>
        public enum CarShellType
        {
            /// <summary>
            /// Values 0 to 9; this enum and TruckShellType share member names but are distinct
            /// types with separate path tables.
            /// </summary>
            车壳01,
            车壳02,
            车壳03,
            车壳04,
            车壳05,
            车壳06,
            车壳07,
            车壳08,
            车壳09,
            车壳10
        }

        /// <summary>
        /// 卡车车壳类型
        /// </summary>
        public enum TruckShellType
        {
            车壳01,
            车壳02,
            车壳03,
            车壳04,
            车壳05,
            车壳06,
            车壳07,
            车壳08,
            车壳09,
            车壳10
        }

        /// <summary>
        /// 印章类型
        /// </summary>
        public enum StampType
        {
            /// <summary>
            /// Values 0 to 6; only 印章01, 印章06 and 印章07 have icons in GetUIStampAssetName.
            /// </summary>
            印章01,
            印章02,
            印章03,
            印章04,
            印章05,
            印章06,
            印章07
        }

        /// <summary>
        /// 贴纸类型
        /// </summary>
        public enum DecalType
        {
            贴纸01,
            贴纸02,
            贴纸03,
            贴纸04,
            贴纸05,
            贴纸06,
            贴纸07,
            贴纸08,
            贴纸09,
            贴纸10
        }

        /// <summary>
        /// 刷子类型
        /// </summary>
        public enum BrushType
        {
            /// <summary>
            /// The explicit 0 matches the default start, so the members run from 0 to 6 and 刷子07 is
            /// 6.
            /// </summary>
            刷子01 = 0,
            刷子02,
            刷子03,
            刷子04,
            刷子05,
            刷子06,
            刷子07
        }

        /// <summary>
        /// 喷漆类型
        /// </summary>
        public enum SprayType
        {
            喷漆01,
            喷漆02,
            喷漆03,
            喷漆04,
            喷漆05,
            喷漆06,
            喷漆07
        }
        #endregion

        /// <summary>
        /// Holds five material paths, all under vehicleworld/material/diy/shell; the fields are
        /// public and mutable, and in the code shown they are filled only by the constructor.
        /// </summary>
        public class VehicleMaterialPaths
        {
            public string shellMatPath;
            public string glassMatPath;
            public string lampMatPath;
            public string metalMatPath;
            public string propDecalMatPath;

            public VehicleMaterialPaths()
            {
                this.shellMatPath = "vehicleworld/material/diy/shell/shell.mat";
                this.glassMatPath = "vehicleworld/material/diy/shell/glass.mat";
                this.lampMatPath = "vehicleworld/material/diy/shell/lamp.mat";
                this.metalMatPath = "vehicleworld/material/diy/shell/metal.mat";
                this.propDecalMatPath = "vehicleworld/material/diy/shell/propdecal.mat";
            }
        }
        /// <summary>
        /// 工具默认组装的类型
        /// </summary>
        public class VechicleAssbleDefaultTypes
        {
            public VehicleType vehicleType;
            /// <summary>
            /// A plain int rather than a shell enum, so nothing here checks its range; both entries
            /// in OnRegistered and the single-argument constructor set it to 0.
            /// </summary>
            public int shellTypeIndex;
            public WheelType wheelType;
            public ToolType toolType;

            /// <summary>
            /// Stores all four values as given, with no validation; OnRegistered builds both of its
            /// dictionary entries through this constructor.
            /// </summary>
            public VechicleAssbleDefaultTypes(VehicleType vt, int si, WheelType wt, ToolType tp)
            {
                this.vehicleType = vt;
                this.shellTypeIndex = si;
                this.wheelType = wt;
                this.toolType = tp;
            }

            /// <summary>
            /// Fills in 小汽车, shell index 0 and 车轮01 for any tool, and replaces ToolType.None with
            /// 挖掘臂. With None the result equals the 挖掘臂 entry of defaultVehicleConfig, but with 水枪
            /// it gives a 小汽车 body, unlike that entry's 卡车.
            /// </summary>
            public VechicleAssbleDefaultTypes(ToolType tp)
            {
                this.vehicleType = VehicleType.小汽车;
                this.shellTypeIndex = 0;
                this.wheelType = WheelType.车轮01;
                if (tp == ToolType.None)
                    this.toolType = ToolType.挖掘臂;
                else
                    this.toolType = tp;
            }
        }
    }
}
