/*
 * Adds nothing to StoryMapBossBaseWidget; the constructor passes the transform on and BossFromSky
 * is inherited unchanged.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBossBenWidget : StoryMapBossBaseWidget
    {
        protected StoryMapBossBenWidget(Transform trans) : base(trans)
        {
        }
    }
}
