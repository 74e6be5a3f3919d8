/*
 * Option widget for level 0403 that binds itself to one barrier object and makes that barrier the
 * target of its shake.
 */
namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
	/// 障碍物选项Widget
	/// </summary>
public class HsCaoChong0403ItemWidget : HsGameItemBaseWidget
{
public UnityEngine.Transform MousePosTran { get ; private set ; }
public UnityEngine.GameObject Obj { get ; private set ; }
public UnityEngine.Transform Item3dPos { get ; private set ; }
protected HsCaoChong0403ItemWidget ( UnityEngine.Transform transform ) : base ( transform ) { } 
public void SetItem ( UnityEngine . GameObject obj ) 
{
 Obj = obj ; 
// The barrier needs at least two children: child 0 places the widget and child 1 places the mouse.
Item3dPos = obj . transform . GetChild ( 0 ) ; 
MousePosTran = obj . transform . GetChild ( 1 ) ; 
_shakeVec3 = new UnityEngine . Vector3 ( 0.3f , 0.3f , 0.3f ) ; 
_shakeVibrato = 15 ; 
_shakeTran = obj . transform ; 
} 
}
}
