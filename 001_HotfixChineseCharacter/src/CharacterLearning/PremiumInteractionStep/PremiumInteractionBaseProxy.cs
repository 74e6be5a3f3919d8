/*
 * Builds, on registration, the interaction data for a premium lesson and hands it to the shared
 * PremiumInteractionStepProxy. OnRegistered allocates the collections and calls the three abstract
 * setters in a fixed order, so a subclass can fill prefab paths, step states, write panels and
 * transition actions. It then copies the results into the step proxy. After that, learn-character
 * and background-audio lookups are answered from this proxy's own dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using static Hotfix.ChineseCharacter.CharacterLearning.CharacterLearningProxy;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep
{
    public class WriteCharacterInfo
    {
        public string writeCharacters;//要写什么字
        public int writeIndex;//在paommotdb的第几个预制体物件
        public string audioPath;

        public WriteCharacterInfo(string characters, int index, string audioLoadPath)
        {
            writeCharacters = characters;
            writeIndex = index;
            audioPath = audioLoadPath;
        }
    }

    //预加载字典里存放了软件包里对应的预制体地址，具体的加载卸载要写到电子书的互动扩展方法里
    public abstract class PremiumInteractionBaseProxy<T1, T2> : BaseProxy //T1=本页面所有书页的枚举 T2=预制体枚举
    {
        public Dictionary<string, List<T1>> prefabUseBookPageDic;//<预制体name，本预制体使用的要插入的书页> 软件包里插图资源地址,也存放了子节点里含有的书页动画组件
        protected Dictionary<T2, List<string>> _prefabLearnCharactersDic;
        protected Dictionary<string, string> _prefabLoadPathDic;
        protected Dictionary<string, ChangeNextActionType> _changeNextActionDic;
        protected List<StepState> _prefabStepStates;
        protected List<WriteCharacterInfo> _writePanelList;
        protected Dictionary<string, List<string>> _bgAudioDic;
        protected PremiumInteractionStepProxy _stepProxy;
        protected abstract void SetLoadPrefabDic();
        protected abstract void SetWritePanelList();
        protected abstract void SetStepProxyParameter();

        protected PremiumInteractionBaseProxy(string name) : base(name)
        {
        }

        /// <summary>
        /// _prefabLoadPathDic and _writePanelList are not allocated here, so SetLoadPrefabDic and
        /// SetWritePanelList are expected to assign them. The setters run after the other
        /// collections are allocated, so they can add to those directly.
        /// </summary>
        protected override void OnRegistered()
        {
            prefabUseBookPageDic = new Dictionary<string, List<T1>>();
            _prefabLearnCharactersDic = new Dictionary<T2, List<string>>();
            _changeNextActionDic = new Dictionary<string, ChangeNextActionType>();
            _prefabStepStates = new List<StepState>();
            _bgAudioDic = new Dictionary<string, List<string>>();
            _stepProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>(PremiumInteractionStepProxy.NAME);
            SetLoadPrefabDic();
            SetWritePanelList();
            SetStepProxyParameter();
            // Runs last, so the step proxy receives the collections only after every setter has
            // filled them.
            SetToStepProxy();
        }

        private void SetToStepProxy()
        {
            // PrefabStepStates must be assigned before SetShowLearningStepStates, because that
            // call copies it to build the working step list and the progress segments.
            _stepProxy.PrefabStepStates = _prefabStepStates;
            _stepProxy.PrefabLoadPathDic = _prefabLoadPathDic;
            _stepProxy.SetShowLearningStepStates();
            _stepProxy.ChangeNextActionDic = _changeNextActionDic;
            _stepProxy.WritePanelList = _writePanelList;
            XPI.Log.Info(string.Format("衔接方式总次数：{0}===",_stepProxy.ChangeNextActionDic.Count));
            XPI.Log.Info(string.Format("翻页方式总次数：{0}===",prefabUseBookPageDic.Count));
            XPI.Log.Info(string.Format("写字互动出现总次数：{0}===",_stepProxy.WritePanelList.Count));
        }
        /// <summary>
        /// Returns the stored list itself, or null when the prefab enum value has no entry.
        /// </summary>
        public List<string> GetInteractionLearnCharacters(T2 type)
        {
            if (_prefabLearnCharactersDic.TryGetValue(type, out List<string> learnCharactersList))
            {
                return learnCharactersList;
            }
            return null;
        }

        /// <summary>
        /// Returns only the first audio path in the prefab's list, or null when the prefab name has
        /// no entry.
        /// </summary>
        public string GetPremiumBgmList(string prefabName)
        {
            if (_bgAudioDic.TryGetValue(prefabName, out List<string> playerList))
            {
                return playerList[0];
            }
            return null;
        }

        protected override void OnRemoved()
        {
        }
    }

}
