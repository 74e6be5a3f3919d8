/*
 * Handles a request to skip the current learning step. It returns early if the book is flipping,
 * the lesson is in settlement, all steps are over, the write panel is loading, or the mask is
 * closing. Otherwise it stops all voices and looping sounds. Outside 认, it starts the default
 * background music when the lesson music is not playing. It then asks the proxy and the current
 * step to skip.
 */
using static Hotfix.AppCore;
using PureMVC.Interfaces;
using static Hotfix.Audio;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.LearnStep;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning{
public class SkipPremiumLearningCmd:BaseCommand
{
    public override void OnExecute(string name, object[] args)
    {
        var bookProxy = AppCore.Facade.GetProxy<BookProxy>("BookProxy");
        Log.Info($"1==在翻页中 跳过：{bookProxy.isBookPlaying}============",Color.magenta);
        if (bookProxy.isBookPlaying) return;
        
        var proxy = AppCore.Facade.GetProxy<CharacterLearningPremiumProxy>("CharacterLearningPremiumProxy");
         Log.Info($"2==在结算中 跳过：{proxy.IsInSettlement}======在所有步骤都完成时 跳过：{proxy.IsAllStepOver}======",Color.magenta);
        if (proxy.IsInSettlement)return;
        if (proxy.IsAllStepOver)return;

        var psiProxy = AppCore.Facade.GetProxy<PremiumInteractionStepProxy>("PremiumInteractionProxy");
        Log.Info($"4==在写字面板加载中 跳过：{psiProxy.IsLoadingWriteCharacter}===========",Color.magenta);
        if (psiProxy.IsLoadingWriteCharacter)return;
        
        Log.Info($"5==在遮罩关闭中 跳过：{psiProxy.IsMaskClosing}===========",Color.magenta);
        if (psiProxy.IsMaskClosing)return;
        
        
        Voice.StopAll(false,true);
        // Only sounds that are looping and playing are stopped. One-shot sounds keep playing.
        foreach (var bgm in Sound.AudioList)
        {
            if (bgm is { } _info)
            {
                if (_info.Loop && _info.IsPlaying)
                {
                    _info.Stop(false,true);
                }
            }
        }
        
        //开场不走跳过
        if (proxy.CurrentState != LearningState.认)
        {
            // The "is not" pattern is true both when no info is found and when the lesson music is
            // stopped, so the default music starts in either case.
            if (Audio.Bgm.GetInfo(proxy.GetLessonBgmKey()) is not { IsPlaying: true })
            {
                SendNotification("characterlearningcmds_play_default_bgm");
            }
        }

        // A skip is forced when the first argument contains "force". With no arguments it is a
        // normal skip.
        bool isForceSkip = args.Length > 0 && ((string)args[0]).Contains("force");

        
        
        switch (proxy.CurrentState)
        {
            case LearningState.认:
            {
                proxy.SkipStep(isForceSkip);
                SendNotification("premiuminteractionbasecmds_skip_premium_interaction");
                
                break;
            }
            case LearningState.学:
            {
                Log.Info("到学步骤===");
                // In 学, a non-forced skip first skips only the video and calls CloseSkipVideo. A
                // later skip skips the whole step once CheckIsSkipVideoEd returns true. A forced
                // skip goes straight to the step skip.
                if (!proxy.CheckIsSkipVideoEd() && !isForceSkip)
                {
                    SendNotification("learnstepcmds_skip_learn_video");
                    proxy.CloseSkipVideo();
                }
                else
                {
                    proxy.SkipStep(isForceSkip);
                    SendNotification("learnstepcmds_skip_learn_step");
                }
                break;
            }
            case LearningState.读:
            {
                proxy.SkipStep(isForceSkip);
                SendNotification("readstepcmds_skip_read_step");
                break;

            }
            // 写 and 结束 get only the audio handling above.
            case LearningState.写:
            {
                break;
            }
            case LearningState.结束:
            {
                break;
            }
            
        }
    }
}


}
