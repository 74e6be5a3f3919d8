// Stand-in for DOTween's global control (DG.Tweening.DOTween).
namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Kills every running tween; returns how many were killed.</summary>
        public static int KillAll(bool complete = false) => 0;
    }
}
