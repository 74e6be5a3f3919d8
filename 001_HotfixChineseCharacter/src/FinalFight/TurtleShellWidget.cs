/*
 * Controls a falling shell hazard. DownTurtleShell resets the shell, spins it and drops it. The
 * trigger handler registered in Init turns contact with a soldier collider into one point of
 * damage via notification. Either a hit or the end of the fall breaks the shell, hiding its
 * visual, disabling its collider and stopping both tweens.
 */
namespace Hotfix.ChineseCharacter.FinalFight
{
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;

    /// <summary>
    /// 龟壳类
    /// </summary>
    public class TurtleShellWidget : BaseWidget
    {

        public const string AB = @"finalfight.seg/prefab/turtleshell.prefab";
        /// <summary>
        /// Endless spin tween on the first child; killed on a hit, at the end of the fall and in
        /// StopDownTurtleShell.
        /// </summary>
        private Tween _rotateT;

        public void Init()
        {
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        private void OnTriggerEnter(object obj)
        {
            // Matches any collider whose name contains Soldier. Hit type 1 is set on the shared
            // proxy before the notification so the soldier's hit effect uses it.
            if (((Collider)obj).name.Contains("Soldier"))
            {
                AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy").soldierBeHitType = 1; 
                AppCore.Facade.SendNotification("soldierpartcmds_hit_soldier", 1); 
                ShowShellBrokenEffect();
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01009.ogg", false);
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01048.ogg", false);
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                // Disabling the collider means each drop can hit at most once.
                transform.GetComponent<BoxCollider>().enabled = false;
                transform.DOKill();
                _rotateT?.Kill();
            }
        }

        private void ShowShellBrokenEffect()
        {
            App.Main.EffectManager.HideHolders("TurtleShellDropTailEffect", gameObject);
            App.Main.EffectManager.HideHolders("TurtleShellFallDisappearEffect", gameObject);
            App.Main.EffectManager.ShowHolders("TurtleShellFallDisappearEffect", gameObject);
        }

        /// <summary>
        /// num staggers the shells: the fall starts after num × 0.2 s (3 waits 0.6 s), then moves
        /// to world Y 0.5 over 3 s.
        /// </summary>
        public void DownTurtleShell(int num)
        {
            transform.localPosition = Vector3.zero;
            transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            transform.GetComponent<BoxCollider>().enabled = true;
            var child = transform.GetChild(0);
            child.localEulerAngles = new Vector3(0, 180, 0);
            // Adds 360 degrees on local Z every second, looping forever.
            _rotateT = child.DORotate(new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
            App.Main.EffectManager.ShowHolders("TurtleShellDropTailEffect", gameObject); 
            App.Main.EffectManager.HideHolders("TurtleShellFallDisappearEffect", gameObject);
            
            transform.DOMoveY(0.5f, 3f).SetEase(Ease.Linear).SetDelay(num * 0.2f).OnComplete(() =>
            {
                transform.GetComponent<BoxCollider>().enabled = false;
                transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                ShowShellBrokenEffect();
                Audio.Sound.Play("finalfight.seg/audio/sound/sfxcgboss01046.ogg", false);
                _rotateT?.Kill();
            }).SetLink(gameObject);
        }

        public void StopDownTurtleShell()
        {
            transform.DOKill();
            _rotateT?.Kill();
        }
        
        protected TurtleShellWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
