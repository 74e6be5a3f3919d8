/*
 * Moves a child's save data from older local files under persistentDataPath/savedatas into the
 * current storage proxies, then sends a notification to say it is done. OnExecute builds one path
 * per data kind, either for a guest or for a given baby id, and hands each path to a Convert
 * method. Each Convert method first readies its proxy with CheckData, then reads the file through
 * LoadFile, which decrypts it outside the editor. It then pushes the data into the proxy and
 * deletes the file. A file is deleted only after its data has been passed on, so a missing, empty
 * or unreadable file leaves the proxy as CheckData left it. InitOtherStorage then readies the
 * stores that have no old file before the notification goes out.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 老版数据转换
    /// </summary>
    public class ConvertOldVersionDataCmd : BaseCommand
    {
        string _oldCommonDataPath;
        string _oldGameDataPath;
        string _oldCourseDataPath;
        string _oldGuideDataPath;
        string _oldLearningDataPath;
        string _oldStatisticsDataPath;
        string _oldHomelandDataPath;

        /// <summary>
        /// Baby id taken from the first command argument; it is the prefix of every per-user file
        /// name.
        /// </summary>
        string _babyId;

        /// <summary>
        /// Key passed to XXTEA.Decrypt by LoadFile for files read outside the editor.
        /// </summary>
        private readonly string _oldKey = "OLD_DATA_KEY_PLACEHOLDER";

        public override void OnExecute(string name, object[] args)
        {
            // A non-null, empty args array marks a guest. Files then use the "guest_" prefix, and
            // the fixed notification "appcmd_transition_data" is sent instead of one the caller
            // can choose.
            if (null != args && args.Length == 0)//游客
            {
                _oldCommonDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_commonData");
                ConvertCommonData(_oldCommonDataPath);

                _oldGameDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_gamedata");
                ConvertGameData(_oldGameDataPath);

                _oldCourseDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_coursedata");
                ConverCouseData(_oldCourseDataPath);

                _oldGuideDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_guidedata");
                ConvertGuideData(_oldGuideDataPath);

                _oldLearningDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_learningdata");
                ConvertLearningData(_oldLearningDataPath);

                _oldStatisticsDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_statisticsdata");

                _oldHomelandDataPath = Path.Combine(Application.persistentDataPath, "savedatas", "guest_homelanddata");
                ConvertHomelandData(_oldHomelandDataPath);

                InitOtherStorage();
                XPI.Log.Info("dev，游客转换拆字表版本数据", Color.red);

                SendNotification("appcmd_transition_data");
                return;
            }
            // With a baby id of "42", the files read are savedatas/42_commonData,
            // savedatas/42_gamedata and so on.
            _babyId = args[0].ToString();
            // Default completion notification; a second argument, when given, replaces it.
            string eventName = "nativeloginmanagercmds_complete_convert_old_data";
            if (args.Length > 1)
            {
                eventName = args[1].ToString();
            }
            _oldCommonDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_commonData");
            ConvertCommonData(_oldCommonDataPath);

            _oldGameDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_gamedata");
            ConvertGameData(_oldGameDataPath);

            _oldCourseDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_coursedata");
            ConverCouseData(_oldCourseDataPath);

            _oldGuideDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_guidedata");
            ConvertGuideData(_oldGuideDataPath);

            _oldLearningDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_learningdata");
            ConvertLearningData(_oldLearningDataPath);

            _oldStatisticsDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_statisticsdata");

            _oldHomelandDataPath = Path.Combine(Application.persistentDataPath, "savedatas", _babyId + "_homelanddata");
            ConvertHomelandData(_oldHomelandDataPath);

            // Runs after all conversions, so stores that never had an old file are also readied
            // before listeners of the notification use them.
            InitOtherStorage();

            SendNotification(eventName);
        }

        void InitOtherStorage()
        {
            AppCore.Facade.GetProxy<StorageNewHomelandDataProxy>("StorageNewHomelandDataProxy").CheckData();
            AppCore.Facade.GetProxy<StorageTrainDataProxy>("StorageTrainDataProxy").CheckData();
            AppCore.Facade.GetProxy<StorageExtensionDataProxy>("StorageExtensionDataProxy").CheckData();
            AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy").CheckData();
            AppCore.Facade.GetProxy<PlayDataProxy>("PlayDataProxy").InitStorageRegion();
        }

        void ConvertCommonData(string path)
        {
            // CheckData runs before the file test, so the proxy is readied even when there is
            // nothing to convert.
            StorageCommonDataProxy commonData = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            commonData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            // A failed read returns empty bytes; such a file, like an empty one, is left in
            // place.
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            // Only this store's file is parsed as JSON and mapped onto StorageCommonData; the
            // other stores get the raw text unparsed.
            var jsonData = Babybus.Uno.BBJson.Deserialize(str);
            if (null != jsonData)
            {
                var commonDataVale = jsonData.To(typeof(StorageCommonData)) as StorageCommonData;
                if (null != commonDataVale)
                {
                    // The object's hash code, as text, is the second argument to UpdateData. The
                    // file is deleted only after deserialisation and mapping have both succeeded,
                    // so a file that fails to map stays where it is.
                    commonData.UpdateData(commonDataVale, commonDataVale.GetHashCode().ToString());
                    File.Delete(path);
                }
            }
        }

        void ConvertGameData(string path)
        {
            StorageGameDataProxy gameData = AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy");
            gameData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            // The raw text is passed on as server data of this storage type; the hash is left empty
            // and the update time 0, as old files carry neither.
            var oldData = new BabyGameDataResult.ServerGameDataStr(str, gameData.Type, "", 0);
            gameData.UpdateData(oldData);
            // Once the text is in the proxy the old file is removed, so a later run finds nothing
            // and only calls CheckData.
            File.Delete(path);
        }
        /// <summary>
        /// Same steps as ConvertGameData, for the guide store.
        /// </summary>
        void ConvertGuideData(string path)
        {
            StorageGuideDataProxy guideData = AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy");
            guideData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            var oldData = new BabyGameDataResult.ServerGameDataStr(str, guideData.Type, "", 0);
            guideData.UpdateData(oldData);
            File.Delete(path);
        }
        /// <summary>
        /// Same steps as ConvertGameData, for the course task store.
        /// </summary>
        void ConverCouseData(string path)
        {
            StorageCourseTaskDataProxy courseData = AppCore.Facade.GetProxy<StorageCourseTaskDataProxy>("StorageCourseTaskDataProxy");
            courseData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            var oldData = new BabyGameDataResult.ServerGameDataStr(str, courseData.Type, "", 0);
            courseData.UpdateData(oldData);
            File.Delete(path);
        }
        /// <summary>
        /// Same steps as ConvertGameData, for the learning store.
        /// </summary>
        void ConvertLearningData(string path)
        {
            StorageLearningDataProxy learningData = AppCore.Facade.GetProxy<StorageLearningDataProxy>("StorageLearningDataProxy");
            learningData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            var oldData = new BabyGameDataResult.ServerGameDataStr(str, learningData.Type, "", 0);
            learningData.UpdateData(oldData);
            File.Delete(path);
        }

        /// <summary>
        /// Same steps as ConvertGameData, for the homeland store.
        /// </summary>
        void ConvertHomelandData(string path)
        {
            StorageHomelandDataProxy homelandData = AppCore.Facade.GetProxy<StorageHomelandDataProxy>("StorageHomelandDataProxy");
            homelandData.CheckData();
            if (!File.Exists(path))
            {
                return;
            }
            var bytes = LoadFile(path);
            string str = Encoding.UTF8.GetString(bytes);
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            var oldData = new BabyGameDataResult.ServerGameDataStr(str, homelandData.Type, "", 0);
            homelandData.UpdateData(oldData);
            File.Delete(path);
        }

        /// <summary>
        /// 读取存储到本地的文件 
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private byte[] LoadFile(string filePath)
        {
            // Returns null only when the file is missing. Every caller tests File.Exists first, so
            // it gets an array back.
            if (File.Exists(filePath))
            {
                try
                {
                    byte[] val = File.ReadAllBytes(filePath);
                    // In the editor the bytes are used as read, without decryption.
                    if (!XPI.Sys.Info.IsEditor)
                    {
                        val = XXTEA.Decrypt(val, _oldKey);
                    }
                    // A null result from Decrypt becomes an empty array, which callers treat like
                    // an empty file, leaving the file in place.
                    return val ?? new byte[0];
                }
                catch (Exception e)
                {
                    // On any read or decrypt error the error is logged and empty bytes are returned.
                    XPI.Log.Error(e.Message);
                    return new byte[0];
                }
            }
            return null;
        }
    }
}
