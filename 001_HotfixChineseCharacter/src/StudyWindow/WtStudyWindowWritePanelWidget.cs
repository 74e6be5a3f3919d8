/*
 * Adds the same one-shot progress report to the write panel for StudyType.写写汉字. Starting a stroke
 * drag moves sharjaFinishIndex from 0 to 1. Finishing the word sets it to 2 and sends the report.
 * RefreshPanel clears both fields before the base refresh.
 */
using Babybus;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StudyWindow
{
    public class WtStudyWindowWritePanelWidget : StudyWindowWritePanelWidget
    {
        public int sharjaFinishIndex = 0;
        public bool hasSendSharja = false;
        
        protected WtStudyWindowWritePanelWidget(Transform transform) : base(transform)
        {
        }
        
        protected override async UniTask AddWritePanel()
        {
            // A cancelled base task does not throw here. The drag callback is still hooked when
            // _writeW exists and is skipped when it is null.
            await base.AddWritePanel().SuppressCancellationThrow();
            _writeW?.SetDragStartCallback(WriteWordStart);
        }

        public override void RefreshPanel(string word)
        {
            ResetSharja();
            base.RefreshPanel(word);
        }

        protected override void WriteWordFinish()
        {
            base.WriteWordFinish();
            sharjaFinishIndex = 2;
            SendSharjaOver();
        }
        
        private void WriteWordStart()
        {
            if (sharjaFinishIndex == 0)
            {
                sharjaFinishIndex = 1;
            }
        }
        
        public void SendSharjaOver()
        {
            if (hasSendSharja)
            {
                return;
            }
            
            AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy").SendChinesetableChineseOver(StudyType.写写汉字, sharjaFinishIndex);
            hasSendSharja = true;
        }

        public void ResetSharja()
        {
            sharjaFinishIndex = 0;
            hasSendSharja = false;
        }
    }
}
