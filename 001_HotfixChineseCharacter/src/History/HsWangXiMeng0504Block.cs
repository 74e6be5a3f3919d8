using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter.History;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;
using Sound = Hotfix.Sound.Audio;
using Audio = Hotfix.Sound.Audio;

namespace Hotfix.ChineseCharacter.History
{
}
