/*
 * Reads the first argument into a local; args must not be empty.
 */
using Animancer;
using DG.Tweening;
using PureMVC.Interfaces;

namespace Hotfix
{
    public class LaunchCmd : BaseCommand
    {
        public override void OnExecute(string name, object[] args)
        {
            var compoundableLvProxy = args[0];
        }
    }
}
