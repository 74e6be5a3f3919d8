/*
 * Scene-switch animation that, on entry, kills all DOTween tweens, loads the loading prefab and
 * builds a LoadingView. The middle phases are empty. On completion it waits 100 ms, then stops and
 * destroys the view and releases the prefab.
 */
using System.Threading.Tasks;
using App.Main;
using Hotfix;
using UnityEngine;
using static XPI.Res;
using static XPI.Scene;

public class LoadingAnimation : ISwitchSceneAnimation
{
    private LoadingView _loadingView;
    private IRes<GameObject> _loadingRes;

    public async Task CurrentToLoadingPhase()
    {
        DG.Tweening.DOTween.KillAll();
        _loadingRes = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/carloading.prefab", releasePolicy: ReleasePolicy.AfterSceneUnload);
        _loadingView =new LoadingView(_loadingRes.Result);
    }

    public Task LoadingPhaseComplete()
    {
        return Task.CompletedTask;
    }

    public Task LoadingToTargetPhase()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Needs CurrentToLoadingPhase to have run first, since both fields are set only there.
    /// </summary>
    public async Task TargetPhaseComplete()
    {
        await Task.Delay(100);
        _loadingView._isReady = true;
        _loadingView.Dispose();
        _loadingView = null;
        this._loadingRes.Dispose();
    }
}
