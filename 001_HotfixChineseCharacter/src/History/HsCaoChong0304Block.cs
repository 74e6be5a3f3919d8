/*
 * Three level blocks for HsGameBaseBlock override its setup hooks to find scene objects, set
 * item-effect data and load extra assets. Each block replaces OnAnswerRight with an animated
 * sequence and calls the base handler only when that sequence ends. _currentRoundCount picks the
 * target for the current round and is then increased. When it reaches RoundCount, a final sequence
 * plays and the camera moves to an end point. 0304 flies an effect into a magic-circle point, 0402
 * walks a character to a path waypoint, and 0403 slides a shuffled barrier aside to reveal a
 * mouse.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	/// <summary>
		/// 曹冲0304
		/// </summary>
		public class HsCaoChong0304Block : HsGameBaseBlock
		{
			/// <summary>
			/// NAME
			/// </summary>
			public  const string NAME = "HsCaoChong0304Block" ; 

/// <summary>
/// Created in Load. It stays null if the prefab did not load or the block was destroyed during the
/// load.
/// </summary>
private MagicCircleWidget _magicCircle ; //魔法阵
/// <summary>
/// Ease curve for the steelyard's final tilt. It comes from ComplexData when that is available.
/// </summary>
private UnityEngine . AnimationCurve _shakeCurve;  
private MagicCircleType _magicType = MagicCircleType.土魔法阵 ; //魔法阵类型
private UnityEngine . Camera _sceneCamera ; //场景相机
private UnityEngine . Transform _cameraEndPoint ; //镜头最终位置点
private UnityEngine . Transform _steelyardTran ; //秤
protected override void FindGameObject ( ) 
{
 base . FindGameObject ( ) ; 
_sceneCamera = FindObjectInGame < UnityEngine . Camera > ( "Camera" ) ; 
_cameraEndPoint = FindObjectInGame < UnityEngine . Transform > ( "CameraEndPoint" ) ; 
_steelyardTran = FindObjectInGame < UnityEngine . Transform > ( "新汉字-曹冲关卡-称" ) ; 
} 
protected override void InitData ( ) 
{
 base . InitData ( ) ; 
// The effect path depends on _magicType, so changing the type changes both this effect and the
// circle prefab loaded in Load. With a count of 1, only _itemEffectTrans[0] is used.
_itemEffectPath = GetMagicCircleItemEffectPath ( _magicType ) ; 
_itemEffectNum = 1 ; 
} 
protected override void InitGameData ( ) 
{
 base . InitGameData ( ) ; 
if ( AppCore . ComplexData != null ) 
{
 _shakeCurve = AppCore . ComplexData . GetCurve ( "出现摇晃" ) ; 
} 
else 
{
 // The fallback curve is 0 for the whole span from 0 to 1. Used as an ease, it keeps the relative
 // rotation at its start, so the tween runs but the steelyard does not visibly tilt.
 _shakeCurve = UnityEngine . AnimationCurve . Constant ( 0 , 1 , 0 ) ; 
} 
} 
protected override async UniTask Load ( ) 
{
 IRes < UnityEngine . GameObject > res ; 
// If the base load is cancelled, the exception is swallowed and loading goes on to the circle
// prefab. The Destroyed check below handles that case.
await base . Load ( ) . SuppressCancellationThrow ( ) ; 
res = await AppCore . Res . LoadAsync < UnityEngine . GameObject > ( GetMagicCirclePath ( _magicType ) ,Token) ; 
// The block can be destroyed while the awaits are pending, so nothing is instantiated into a view
// that is being torn down.
if ( ! Destroyed ) 
{
 if ( res != null && res . Result != null ) 
{
 UnityEngine . GameObject obj = UnityEngine . Object . Instantiate ( res . Result , _view . GamePrefab . transform ) ; 
obj . transform . localScale = UnityEngine . Vector3 . one ; 
// The circle is placed at a fixed local offset under the game prefab, with unit scale and no
// rotation.
obj . transform . localPosition = new UnityEngine . Vector3 ( - 7.85f , 0 , 4.7f ) ; 
obj . transform . localEulerAngles = UnityEngine . Vector3 . zero ; 
_magicCircle = AddWidget < MagicCircleWidget > ( obj . transform ) ; 
} 
} 
} 
protected override void PlayRightSound ( ) 
{
 base . PlayRightSound ( ) ; 
// Hides the flying effect, which was left active at its target after the move in OnAnswerRight.
_itemEffectTrans [ 0 ] . gameObject . SetActive ( false ) ; 
PlayItemEffectRightSound ( ) ; 
} 
protected override void OnAnswerRight ( HsGameItemBaseWidget item ) 
{
 PlayMagicCircleItemEffectSound ( _magicType ) ; 
_itemEffectTrans [ 0 ] . position = item . transform . position ; 
_itemEffectTrans [ 0 ] . gameObject . SetActive ( true ) ; 
// The target point is indexed by the count before it is increased, so Points needs at least
// RoundCount entries. SetLink kills the tween if the effect object is destroyed.
_itemEffectTrans [ 0 ] . DOMove ( OnSetPos ( _magicCircle . Points [ _currentRoundCount ] . position , _sceneCamera ) , 1 ) . SetLink ( _itemEffectTrans [ 0 ] . gameObject ) . OnComplete ( ( ) => 
{
 _magicCircle . PlayPoint ( _currentRoundCount ) ; 
// The count is increased after PlayPoint, so round 0 lights point 0 and round 1 lights point 1.
_currentRoundCount += 1 ; 
if ( _currentRoundCount == RoundCount ) 
{
 _magicCircle . PlayFinishEffect ( ) ; 
_sceneCamera . transform . DOMove ( _cameraEndPoint . position , 1.2f ) . SetLink ( _sceneCamera . gameObject ) ; 
// The steelyard grows to full scale during the same 1.2 s that the camera moves to its end point.
_steelyardTran . DOScale ( 1 , 1.2f ) . SetLink ( _steelyardTran . gameObject ) . OnComplete ( ( ) => 
{
 // Tilts the steelyard 10 degrees on z, relative to its current rotation, using the shake curve as
 // the ease. The base handler runs at the start of the tilt, not after it.
 _steelyardTran . DOLocalRotate ( new UnityEngine . Vector3 ( 0 , 0 , 10 ) , 0.8f ) . SetRelative ( ) . SetLink ( _steelyardTran . gameObject ) . SetEase ( _shakeCurve ) ; 
base . OnAnswerRight ( item ) ; 
} ) ; 
} 
else 
{
 // In a round that is not the last, the base handler runs after a delay of 1 so the lit point can
 // be seen first.
 AddTimeOut ( ( ) => 
{
 base . OnAnswerRight ( item ) ; 
} , 1 ) ; 
} 
} ) ; 
} 
}
/// <summary>
		/// 曹冲0402
		/// </summary>
		public class HsCaoChong0402Block : HsGameBaseBlock
		{
			/// <summary>
			/// NAME
			/// </summary>
			public  const string NAME = "HsCaoChong0402Block" ; 

private UnityEngine . Camera _sceneCamera ; //场景相机
private UnityEngine . Transform _cameraEndPoint ; //镜头最终位置点
private UnityEngine . Animator _characterAnim ; // 多宝动画
/// <summary>
/// The wps array holds the path's waypoint positions, one per round. The whole "路径" object is moved
/// to each waypoint, which carries along anything under it.
/// </summary>
private DOTweenPath _wayPointsPath ; //路径
private UnityEngine . Transform _itemEffectTran ; 
private UnityEngine . Vector3 _pos ; //3D位置坐标
private UnityEngine . GameObject _targetEffect ; 
private UnityEngine . GameObject _targetDisapearEffect ; 
protected override void FindGameObject ( ) 
{
 base . FindGameObject ( ) ; 
_sceneCamera = FindObjectInGame < UnityEngine . Camera > ( "路径/Camera" ) ; 
_cameraEndPoint = FindObjectInGame < UnityEngine . Transform > ( "路径/CameraEndPoint" ) ; 
_wayPointsPath = FindObjectInGame < DOTweenPath > ( "路径" ) ; 
_targetEffect = FindObjectInGame ( "目标点标识" ) ; 
_targetDisapearEffect = FindObjectInGame ( "目标点标识消失" ) ; 
} 
protected override void InitData ( ) 
{
 base . InitData ( ) ; 
_itemEffectPath = GetCommonItemEffectPath ( ) ; 
_itemEffectNum = 1 ; 
// Load passes this animator to LoadDuobaoCommonAnimator, so it must be assigned before Load runs.
_characterAnim = FindObjectInGame < UnityEngine . Animator > ( "路径/多宝" ) ; 
} 
protected override async UniTask Load ( ) 
{
 await base . Load ( ) . SuppressCancellationThrow ( ) ; 
await LoadDuobaoCommonAnimator ( _characterAnim ) . SuppressCancellationThrow ( ) ; 
} 
protected override void InitGameData ( ) {
 base . InitGameData ( ) ; 
// Caches index 0, the only effect, because _itemEffectNum is 1.
_itemEffectTran = _itemEffectTrans [ 0 ] ; 
} 
protected override void PlayRightSound ( ) 
{
 base . PlayRightSound ( ) ; 
_itemEffectTran . gameObject . SetActive ( false ) ; 
PlayItemEffectRightSound ( ) ; 
} 
protected override void OnAnswerRight ( HsGameItemBaseWidget item ) 
{
 item . SpecialHide ( ) ; 
// The whole round runs as a coroutine, and the base OnAnswerRight is reached only at its end.
AddCoroutine ( ItemEffectFly ( item ) ) ; 
} 
private IEnumerator ItemEffectFly ( HsGameItemBaseWidget item ) 
{
 PlayItemEffectFlySound ( ) ; 
// Indexed by the count before it is increased, so wps needs at least RoundCount entries.
_pos = OnSetPos ( _wayPointsPath . wps [ _currentRoundCount ] , _sceneCamera ) ; 
_itemEffectTran . transform . position = item . transform . position ; 
_itemEffectTran . gameObject . SetActive ( true ) ; 
_itemEffectTran . DOMove ( _pos , 1 ) . SetLink ( _itemEffectTran . gameObject ) ; 
yield return Coro . Wait ( 1 ) ; 
_targetEffect . transform . position = _wayPointsPath . wps [ _currentRoundCount ] ; 
_targetEffect . SetActive ( true ) ; 
_targetDisapearEffect . transform . position = _wayPointsPath . wps [ _currentRoundCount ] ; 
// The disappear marker is positioned now but stays hidden until the walk is nearly over.
_targetDisapearEffect . SetActive ( false ) ; 
PlayDuoBaoWalkEffectSound ( true ) ; 
yield return Coro . Wait ( 0.5f ) ; 
_characterAnim . SetTrigger ( "Walk" ) ; 
PlayDuoBaoWalkSound ( true ) ; 
_characterAnim . transform . DOLookAt ( _wayPointsPath . wps [ _currentRoundCount ] , 0.2f ) . SetLink ( _characterAnim . gameObject ) ; 
// The path moves for 1.5 s. The waits that follow, 1.1 s and then 0.4 s, add up to the same 1.5 s,
// so the markers swap just before arrival and the round is counted on arrival.
_wayPointsPath . transform . DOMove ( _wayPointsPath . wps [ _currentRoundCount ] , 1.5f ) . SetLink ( _wayPointsPath . gameObject ) ; 
yield return Coro . Wait ( 1.1f ) ; 
_targetEffect . SetActive ( false ) ; 
_targetDisapearEffect . SetActive ( true ) ; 
PlayDuoBaoWalkEffectSound ( false ) ; 
yield return Coro . Wait ( 0.4f ) ; 
// The count is increased only after the walk, so every wps lookup in this coroutine uses the same
// waypoint.
_currentRoundCount += 1 ; 
PlayDuoBaoWalkSound ( false ) ; 
if ( _currentRoundCount == RoundCount ) 
{
 _characterAnim . SetTrigger ( "Happy" ) ; 
PlayDuoBaoHappySound ( ) ; 
// Turns the character toward a point 10 units along -z from where it stands.
_characterAnim . transform . DOLookAt ( _characterAnim . transform . position + new UnityEngine . Vector3 ( 0 , 0 , - 10 ) , 0.3f ) . SetLink ( _characterAnim . gameObject ) ; 
_sceneCamera . transform . DORotate ( _cameraEndPoint . eulerAngles , 1 ) . SetDelay ( 0.5f ) . SetLink ( _sceneCamera . gameObject ) ; 
// The camera move and rotation both start after 0.5 s and last 1 s, so the base handler runs about
// 1.5 s after arrival.
_sceneCamera . transform . DOMove ( _cameraEndPoint . position , 1 ) . SetDelay ( 0.5f ) . SetLink ( _sceneCamera . gameObject ) . OnComplete ( ( ) => 
{
 base . OnAnswerRight ( item ) ; 
} ) ; 
} 
else 
{
 // In a round that is not the last, the character returns to idle and the base handler runs at
 // once.
 _characterAnim . SetTrigger ( "Idle" ) ; 
base . OnAnswerRight ( item ) ; 
} 
} 
}
/// <summary>
		/// 曹冲0403
		/// </summary>
		public class HsCaoChong0403Block : HsGameBaseBlock
		{
			/// <summary>
			/// NAME
			/// </summary>
			public  const string NAME = "HsCaoChong0403Block" ; 

private UnityEngine . Vector3 _offsetPos ; //偏移
/// <summary>
/// Holds the four barriers chosen for the current round. _itemList holds every child of "障碍物".
/// </summary>
private List < UnityEngine . Transform > _currentItems = new List < UnityEngine . Transform > ( ) ; 
private List < UnityEngine . Transform > _itemList = new List < UnityEngine . Transform > ( ) ; 
/// <summary>
/// Distance along x that a chosen barrier slides aside. It is undone in rounds that are not the
/// last.
/// </summary>
private float _barrierMoveDistance = 0.5f ; //障碍物位移距离
private UnityEngine . AnimationCurve _showCurve ; 
private UnityEngine . Camera _targetCamera ; //目标相机
private UnityEngine . Transform _mouseTran ; //老鼠
private UnityEngine . Transform _mouseSecond ; //老鼠惊吓
private UnityEngine . GameObject _hideEffect ; //变身特效
private UnityEngine . Transform _cameraEndPoint ; //镜头最终位置点
private UnityEngine . Animator _mouseAnima ; 
private UnityEngine . Animator _mouseSecondAnima ; 
protected override void FindGameObject ( ) 
{
 base . FindGameObject ( ) ; 
_targetCamera = FindObjectInGame < UnityEngine . Camera > ( "Camera" ) ; 
_mouseTran = FindObjectInGame < UnityEngine . Transform > ( "汉子@老鼠_互动_躲避" ) ; 
_mouseSecond = FindObjectInGame < UnityEngine . Transform > ( "汉子@老鼠_互动_惊吓" ) ; 
_hideEffect = FindObjectInGame ( "通用变身效果01_场景层" ) ; 
_cameraEndPoint = FindObjectInGame < UnityEngine . Transform > ( "CameraEndPoint" ) ; 
_mouseAnima = _mouseTran . GetComponent < UnityEngine . Animator > ( ) ; 
_mouseSecondAnima = _mouseSecond . GetComponent < UnityEngine . Animator > ( ) ; 
UnityEngine . Transform barrierRoot = FindObjectInGame < UnityEngine . Transform > ( "障碍物" ) ; 
for ( int i = 0 ; i < barrierRoot . childCount ; i ++ ) 
{
 _itemList . Add ( barrierRoot . GetChild ( i ) ) ; 
} 
} 
protected override void InitData ( ) 
{
 base . InitData ( ) ; 
_proxy . isLoadStayItemEffect = false ; 
} 
protected override void AddItemWidget ( int index , UnityEngine . Transform tran ) 
{
 // Every item is created as HsCaoChong0403ItemWidget, which keeps the casts in InitItems and
 // OnAnswerRight valid.
 Items [ index ] = AddWidget < HsCaoChong0403ItemWidget > ( tran ) ; 
} 
protected override void InitGameData ( ) 
{
 base . InitGameData ( ) ; 
if ( AppCore . ComplexData != null ) 
{
 _showCurve = AppCore . ComplexData . GetCurve ( "曹冲_关卡4-3" ) ; 
} 
else 
{
 _showCurve = UnityEngine . AnimationCurve . Constant ( 0 , 1 , 0 ) ; 
} 
// Offset from the hiding mouse to the camera end point. The final camera target is the scared
// mouse's position plus this offset. For example, with the end point at (0,2,-5) and the mouse at
// (1,0,0), the offset is (-1,2,-5), so a scared mouse at (3,0,0) sends the camera to (2,2,-5).
_offsetPos = _cameraEndPoint . position - _mouseTran . position ; 
} 
protected override void InitItems ( List < string > words ) 
{
 _currentItems . Clear ( ) ; 
// Shuffles all barriers and takes the first four. This needs at least four barrier children and no
// more than four Items.
_itemList . OutOfOrder ( ) ; 
for ( int i = 0 ; i < 4 ; i ++ ) 
{
 _currentItems . Add ( _itemList [ i ] ) ; 
} 
for ( int i = 0 ; i < Items . Length ; i ++ ) 
{
 HsCaoChong0403ItemWidget item = ( HsCaoChong0403ItemWidget ) Items [ i ] ; 
item . SetItem ( _currentItems [ i ] . gameObject ) ; 
// Places each widget on screen at the point returned by OnSetPos for the barrier's child 0, using
// the target camera.
item . transform . position = OnSetPos ( item . Item3dPos . position , _targetCamera ) ; 
} 
// The base InitItems runs after each widget is bound to its barrier.
base . InitItems ( words ) ; 
} 
protected override void OnAnswerRight ( HsGameItemBaseWidget itemBase ) 
{
 HsCaoChong0403ItemWidget item = ( HsCaoChong0403ItemWidget ) itemBase ; 
item . SpecialHide ( ) ; 
// Unlike the other blocks, the count is increased before the branch, so the check below already
// includes this answer.
_currentRoundCount += 1 ; 
item . Obj . transform . DOMoveX ( _barrierMoveDistance , 0.5f ) . SetRelative ( ) . SetLink ( item . Obj ) ; 
Audio . Sound . PlayAsync ( "hscharactercaochong.seg/audio/sound/cc0403001.ogg" , Token , false ) ; 
if ( _currentRoundCount == RoundCount ) 
{
 // In the final round, the scared mouse appears at the chosen barrier's child 1.
 _mouseSecond . position = item . MousePosTran . position ; 
_mouseSecond . gameObject . SetActive ( true ) ; 
_mouseSecond . DOScale ( 1 , 0.5f ) . SetEase ( _showCurve ) . SetLink ( _mouseSecond . gameObject ) . OnComplete ( ( ) => 
{
 _mouseSecondAnima . SetTrigger ( "惊吓" ) ; 
_targetCamera . transform . DORotate ( _cameraEndPoint . eulerAngles , 1.2f ) . SetLink ( _targetCamera . gameObject ) ; 
_targetCamera . transform . DOMove ( _mouseSecond . position + _offsetPos , 1.2f ) . SetLink ( _targetCamera . gameObject ) . OnComplete ( ( ) => 
{
 base . OnAnswerRight ( item ) ; 
} ) ; 
} ) ; 
} 
else 
{
 // In other rounds, the hiding mouse pops up at the barrier. After a delay of 1 it vanishes in the
 // transform effect, and the barrier slides back.
 _mouseTran . position = item . MousePosTran . position ; 
_mouseTran . gameObject . SetActive ( true ) ; 
_mouseTran . DOScale ( 1 , 0.5f ) . SetEase ( _showCurve ) . SetLink ( _mouseTran . gameObject ) . OnComplete ( ( ) => 
{
 AddTimeOut ( ( ) => 
{
 App . Main . EffectManager . PlayHolders ( _hideEffect . name , _hideEffect ) ; 
_hideEffect . transform . position = _mouseTran . position ; 
// The scale is reset to zero so the next round's DOScale(1) grows the mouse from nothing again.
_mouseTran . localScale = UnityEngine . Vector3 . zero ; 
_mouseTran . gameObject . SetActive ( false ) ; 
Audio . Sound . PlayAsync ( "hscharactercaochong.seg/audio/sound/cc0403002.ogg" , Token , false ) ; 
// The return slide waits 1 s and then plays the slide sound when it starts. The base handler runs
// only after the barrier is back in place.
item . Obj . transform . DOMoveX ( - _barrierMoveDistance , 0.5f ) . SetDelay ( 1 ) . SetRelative ( ) . SetLink ( item . Obj ) . OnStart ( ( ) => 
{
 Audio . Sound . PlayAsync ( "hscharactercaochong.seg/audio/sound/cc0403001.ogg" , Token , false ) ; 
} ) . OnComplete ( ( ) => 
{
 base . OnAnswerRight ( item ) ; 
} ) ; 
} , 1 ) ; 
} ) ; 
} 
} 
}
}
