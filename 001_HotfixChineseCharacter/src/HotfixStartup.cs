/*
 * Starts and stops a hot-fix sub-app. Run registers the sub-app's launchable scenes and may start
 * the sub-app data service. It then builds init options with an encrypted save region keyed by a
 * persisted salt, initializes the core, and hooks audio subtitles and startup settings. The static
 * Status moves to Running in Run, to PrepareDispose in PrepareCleanup, and to Disposing and then
 * Disposed in Cleanup. Run registers PrepareCleanup as the handler for the PrepareUnload message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Babybus.Uno;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

public static class HotfixStartup
{
    private static UniTask _startupTask;
    private static Task _redirectTask;
    private static RedirectSceneOptions _redirectOptions;

    public static HotfixStatus Status { get; private set; }

    /// <summary>
    /// Sends the pair through the base/setSharedPreferences protocol; the request's result is
    /// ignored.
    /// </summary>
    private static void SetSharedPreferences(string key, string value)
    {
        var args = new Dictionary<string, string>
        {
            { "key", key },
            { "value", value }
        };
        XPI.Request.OpenProtocol("base/setSharedPreferences", args);
    }

    /// <summary>
    /// Returns null when the request fails or its result cannot be read as a string (the exception
    /// is logged), so callers must treat null as missing.
    /// </summary>
    private static string GetSharedPreferences(string key)
    {
        var args = new Dictionary<string, string>
        {
            { "key", key }
        };
        var (ok, result) = XPI.Request.OpenProtocol("base/getSharedPreferences", args);
        if (ok)
        {
            try
            {
                return result.AsString();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        return null;
    }

    public static void Run(string subAppID, object launchOptions)
    {
        Debug.Log("====== HotfixStartup StartGame ======");
        PlayerLoopHelper.Init();
        Debug.Log("HotfixStartup0");
        TryEvaluatePerf(subAppID);
        Debug.Log("HotfixStartup1");

        // A null or differently typed launchOptions becomes an empty dictionary, so every option
        // lookup below simply finds nothing.
        var options = launchOptions as IDictionary<string, BBJsonObject> ?? new Dictionary<string, BBJsonObject>();

        var domain = ILRSTunnel.Domain;
        // Manual entries are copied after All, so a key present in both launches the Manual type.
        var scenes = new Dictionary<string, Type>();
        foreach (var pair in Hotfix.AppScenes.All)
        {
            scenes[pair.Key] = pair.Value;
        }
        foreach (var pair in Hotfix.AppScenes.Manual)
        {
            scenes[pair.Key] = pair.Value;
        }
        foreach (var pair in scenes)
        {
            ILRSSceneLauncher.AddLaunchInfo(domain, pair.Key, pair.Value);
        }
        Debug.Log("HotfixStartup2");

        if (App.Main.AppGlobal.IsRootSubApp && !XPI.Sys.Info.IsPreviewMode)
        {
            if (options.ContainsKey("subAppDataServiceId"))
            {
                App.Main.SubAppDataHelper.SetCustomAppId(options["subAppDataServiceId"].AsString());
            }

            bool useSubAppData;
            // A true noSubAppData option disables the service; when the option is absent, the
            // project code decides.
            if (options.ContainsKey("noSubAppData"))
            {
                useSubAppData = !(bool)options["noSubAppData"].To(typeof(bool));
            }
            else
            {
                useSubAppData = UnoCfg.App.ProjectCode() != "x";
            }

            // The TempData flag keeps the service from being started again while that key is
            // present.
            if (useSubAppData && !XPI.TempData.Has("SubAppDataService.Requested"))
            {
                App.Main.SubAppDataService.StartService();
                XPI.TempData.SetBool("SubAppDataService.Requested", true, false);
            }
        }
        Debug.Log("HotfixStartup3");

        Hotfix.BugFreeTracker.ClearInfo();
        // PrepareCleanup will run whenever the PrepareUnload message is sent through the caster.
        ILRSTunnel.Caster.Add("SubAppSystem.PrepareUnload", new Action(PrepareCleanup));
        var initOptions = new Hotfix.AppCore.InitOptions();
        Debug.Log("HotfixStartup4");
        // Must run before InitCore: it installs the resource manager factory and fills
        // initOptions.customDataSave with the encrypted save region.
        CreateInitOptions(subAppID, launchOptions, initOptions);
        Debug.Log("HotfixStartup5");
        Hotfix.Table.Finder.SheetLoader = new Hotfix.Table.DefaultSheetLoader();
        // Status is set before InitCore, so code reached during initialization already sees
        // Running.
        Status = HotfixStatus.Running;
        Hotfix.AppCore.InitCore(subAppID, initOptions);

        // Right alignment is on only for language "ar" and only unless disableTMProFA2R is present
        // and true; e.g. "ar" with no such option gives true.
        bool forceArabicAlign = !(options.ContainsKey("disableTMProFA2R") && options["disableTMProFA2R"].AsBool());
        TMPro.TMP_Settings.instance.ForceArabicAlignToRight = forceArabicAlign && XPI.Sys.Info.Language == "ar";

        XPI.Aud.GlobalEvents.AudioPlays += OnAudioPlays;
        Debug.Log("HotfixStartup6");
        App.Main.Effects.EffectPlayer.Default = Hotfix.AppCore.Res;
        OnStartup(subAppID, launchOptions);
        Debug.Log("====== HotfixStartup StartGame Over ======");
    }

    private static void OnStartup(string domainName, object launchOptions)
    {
        Hotfix.Audio.Init(domainName, Hotfix.AppCore.Res);
        Input.multiTouchEnabled = false;
        App.Main.EscapeHandler.SetDefaultHandler(new Action(Hotfix.ChineseEscapeHandle.EscapeHandle));
        // Debug builds limit sub-app downloads to one at a time.
        if (XPI.Sys.Info.IsDebugBuild)
        {
            Babybus.Evo.SubAppSys.SuperDownload.SubAppSuperDownloadMan.Current.ConcurrentDownloadNumber = 1;
        }
    }

    private static void TryEvaluatePerf(string subAppID)
    {
        App.Main.AppGlobal.TryEvaluatePerf(subAppID);
    }

    private static void CreateInitOptions(string domainName, object launchOptions, Hotfix.AppCore.InitOptions initOptions)
    {
        XPI.Res.SetManagerFactory(new Hotfix.ResLoadManagerFactory());

        // The salt is read from shared preferences first, then from PlayerPrefs, and only then
        // generated as a new GUID. Whenever shared preferences lacked it, the found or new value
        // is written back so later runs reuse it.
        string saltKey = "mango";
        string saltId = GetSharedPreferences(saltKey);
        if (string.IsNullOrEmpty(saltId))
        {
            saltId = PlayerPrefs.GetString("HomelandSaltId", "");
            if (string.IsNullOrEmpty(saltId))
            {
                saltId = Guid.NewGuid().ToString();
                // PlayerPrefs is written only in the editor; elsewhere the shared preference alone
                // keeps the salt.
                if (XPI.Sys.Info.IsEditor)
                {
                    PlayerPrefs.SetString("HomelandSaltId", saltId);
                }
            }
            SetSharedPreferences(saltKey, saltId);
        }

        // The key text joins domain and salt, e.g. domain "abc" gives "abc-" followed by the salt,
        // so each domain gets its own key.
        var encryption = new XPI.Impl.Save.AESEncryptionProvider(null, domainName + "-" + saltId);
        XPI.Save.IRegion region = XPI.Save.Provider.GetEncrpytedRegion(domainName, encryption);
        region.Encrypt = true;
        initOptions.customDataSave = region;
    }

    /// <summary>
    /// Waits for any pending redirect task, then returns null when no redirect is set. Otherwise it
    /// returns the resource key and the bundle load source, plus the tag when one exists.
    /// </summary>
    public static async Task<object[]> CheckRedirectEntry(string originTargetScene)
    {
        if (_redirectTask != null)
        {
            await _redirectTask;
        }

        if (_redirectOptions == null)
        {
            return null;
        }

        if (_redirectOptions.Tag != null)
        {
            return new object[] { _redirectOptions.ResKey, XPI.Scene.LoadFrom.Bundle, _redirectOptions.Tag };
        }

        return new object[] { _redirectOptions.ResKey, XPI.Scene.LoadFrom.Bundle };
    }

    /// <summary>
    /// First teardown stage: it marks PrepareDispose, lets the core prepare, then stops the player
    /// loop and disposes the task controller.
    /// </summary>
    public static void PrepareCleanup()
    {
        Debug.Log("======== HotfixStartup PrepareCleanUp ========");
        Status = HotfixStatus.PrepareDispose;
        Hotfix.AppCore.PrepareClearUp();
        PlayerLoopHelper.Kill();
        Hotfix.TaskController.Dispose();
    }

    public static void Cleanup()
    {
        Status = HotfixStatus.Disposing;
        // A failure in OnCleanup is logged, not thrown, so the audio unhook and core teardown
        // below still run and Status still reaches Disposed.
        try
        {
            OnCleanup();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        XPI.Aud.GlobalEvents.AudioPlays -= OnAudioPlays;
        SGlobal.__Destroy__();
        App.Main.Effects.EffectPlayer.Default = null;
        Hotfix.AppCore.ClearUp();
        Hotfix.BugFreeTracker.ClearInfo();
        Status = HotfixStatus.Disposed;
        Debug.Log("======== HotfixStartup Cleanup Over ========");
    }

    private static void OnCleanup()
    {
        Hotfix.Audio.Cleanup();
    }

    private static void OnAudioPlays(XPI.Aud.IAudioPlaybackInfo data)
    {
        string key = data.Key;
        // Only clips whose key contains "$" get a subtitle.
        if (!key.Contains("$"))
        {
            return;
        }

        // The text lookup uses the bare file name, e.g. "voice/a$b.ogg" becomes "a$b".
        key = Path.GetFileNameWithoutExtension(key);
        string text = Hotfix.AppCore.GetVoiceText(key, null);
        if (!string.IsNullOrEmpty(text))
        {
            // The subtitle lasts 3 longer than the clip length, e.g. length 2.5 gives a timeout of
            // 5.5.
            XPI.Log.PrintScreen(new XPI.Log.PrintScreenOptions
            {
                content = text,
                timeout = data.Length + 3f,
                type = XPI.Log.PrintScreenType.Subtitle
            });
        }
    }
}
