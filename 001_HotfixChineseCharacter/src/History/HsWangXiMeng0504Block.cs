using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter.History;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
}
