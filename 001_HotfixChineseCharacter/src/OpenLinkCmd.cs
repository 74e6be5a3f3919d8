using System;
using Babybus.CodingTools;
using Babybus.Evo.ScriptEngine;
using Babybus.Uno;
using Hotfix.ChineseCharacter.Download;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class OpenLinkCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var source = (LoginSource) args[0];
            var link = (string) args[1];
            // A null or empty link ends the command silently, with no completion or failure
            // notification.
            if (String.IsNullOrEmpty(link))
                return;

            if (args.Length > 2)
            {
                // When present, args[2] must be a boxed bool.
                if ((bool) args[2])
                {
                    OpenWebView(link, source);
                    return;
                }
            }

            if (link.StartsWith("babybus://"))
            {
                var protocol = AppCore.Facade.GetProxy<NativeProtocolProxy>();
                var isAudit = protocol.GetAuditState();
                if (isAudit)
                {
                    // OpenVerificationCmd treats the first element as the command to send and the
                    // rest as its arguments, so passing verification reruns this command with
                    // args[2] true and goes straight to the web view.
                    var param = new object[]
                    {
                        AppCmd.OPEN_LINK,
                        source,
                        link,
                        true
                    };
                    AppCore.Facade.SendNotification(AppCmd.OPEN_VERIFICATION, param);
                }
                else
                {
                    OpenWebView(link, source);
                }

                return;
            }
            
            OpenScene(link, source);
        }

        private void OpenWebView(string link, LoginSource source)
        {
            // The web-view path reports completion with true and a null third argument; the scene
            // paths report false.
            SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, true, null);
            AppCore.Facade.GetProxy<NativeProtocolProxy>().OpenProtocol(link);
        }

        private void OpenScene(string link, LoginSource source)
        {
            // Stripping the fixed query suffix leaves the JSON body; e.g.
            // {"InternalAppScene":"mapscene"} followed by that suffix parses to an object whose
            // scene routes to the map case.
            var obj = BBJson.Deserialize(link.Replace("?Client=OpenChineseAppScene&Type=internal", ""));
            // Unparseable, non-object or key-less input returns without any notification; only a
            // null scene value sends OPEN_LINK_FAIL.
            if (obj == null || !obj.IsDictionary)
                return;
            var item = obj.AsDictionary();
            if (item == null || !item.ContainsKey("InternalAppScene"))
                return;
            var scene = item["InternalAppScene"].AsString();
            if (scene == null)
            {
                SendNotification(AppCmd.OPEN_LINK_FAIL, source, link);
                return;
            }

            var segmentDownloadProxy = AppCore.Facade.GetProxy<SegmentDownloadProxy>();
            var gameProxy = AppCore.Facade.GetProxy<GameProxy>();
            switch (scene)
            {
                case "parentcenter":
                    SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                    AppCore.Facade.GetProxy<NativeProtocolProxy>().LoadParentCenterInfix();
                    SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER, 1, true);
                    break;
                // Only a null or empty word-library segment list completes and enters the word
                // table scene; a non-empty list ends the case with no notification.
                case "wordlibrary":
                {
                    var seg = AppCore.Facade.GetProxy<SegmentProxy>().GetStoryMapUIEntryWordLibrarySegment();
                    if (seg == null || seg.Length == 0)
                    {
                        SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                        AppCore.Facade.GetProxy<WordTableCommonProxy>().EnterWordTableScene();
                        break;
                    }
                    break;
                }
                case "skipwordtable":
                {
                    SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                    // An account with a logged-in baby opens the parent center with 2 and false;
                    // an account without one refetches baby info; no account opens login with the
                    // source name.
                    if (gameProxy.IsLoginAccount())
                    {
                        if(gameProxy.IsLoginBaby())
                            SendNotification(GlobalEventHandleCmds.OPEN_PARENT_CENTER, 2, false);
                        else
                            gameProxy.ReGetBabyInfo();
                    }
                    else
                        AppCore.Facade.SendNotification(AppCmd.OPEN_LOGIN, source.ToString());
                    break;
                }
                case "mapscene":
                {
                    SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                    SendNotification(AppCmd.OPEN_MAP);
                    break;
                }
                case "training":
                {
                    // As with the word library, a non-empty training segment list ends the case
                    // without entering the room or sending completion.
                    var seg = AppCore.Facade.GetProxy<SegmentProxy>().GetStoryMapUIEntryTrainingSegment();
                    if (seg == null || seg.Length == 0)
                    {
                        SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                        AppCore.Facade.GetProxy<TrainingProxy>().EnterRoomScene(null, null);
                        break;
                    }
                    break;
                }
                case "preschool":
                {
                    var seg = AppCore.Facade.GetProxy<SegmentProxy>().GetStoryMapUIEntryCourseSegment();
                    if (seg == null || seg.Length == 0)
                    {
                        SendNotification(AppCmd.OPEN_LINK_COMPLETE, source, false);
                        AppCore.Facade.GetProxy<GameProxy>().LoadConnectingCourseScene();
                        break;
                    }
                    
                    // Unlike the other segment checks, a non-empty list here triggers the
                    // connect-course download, without sending OPEN_LINK_COMPLETE.
                    AppCore.Facade.SendNotification(StoryMap.StoryMapUICmd.DOWNLOAD_CONNECT_COURSE);
                    break;
                }
                default:
                    // Unknown scene names are only logged; no completion or failure notification
                    // is sent.
                    Log.Info($"暂未适配的打开场景: {scene}", Color.red);
                    break;
            }
        }
    }
}
