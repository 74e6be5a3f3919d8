/*
 * Drive items numbered 0 to 4, where Null = 0 is what an unset field holds.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
public enum DriveItemType
{
    Null = 0,
    SuperCar = 1, //超级赛车
    Wing = 2, //翅膀
    Rocket = 3, //火箭
    SpringShoes = 4, //弹簧鞋
}
}
