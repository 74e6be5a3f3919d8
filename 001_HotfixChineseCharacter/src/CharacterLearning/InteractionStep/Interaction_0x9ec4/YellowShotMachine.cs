/*
 * Runs a shooting machine. It grows in from zero scale, loads a ball from a pool onto its track,
 * turns toward a target, plays a squash-and-stretch, then fires the loaded ball with a flight time
 * based on distance. The calls go in this order: InitShow stores the game control and the duck
 * items and loads the first ball. DOLookShotTarget aims and fires. ResetCurBall then loads the
 * next ball, and once that ball is ready it clears the control's shooting flag and schedules a
 * tip. Splash effects come from a second pool and go back to it after a delay. TurnToOri rotates
 * back to the starting angle.
 */
using UnityEngine;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9ec4
{
    public class YellowShotMachine : BaseWidgetWithSObject
    {
        public Transform ShotPos { get; private set; }
        public Transform RecycleParentTF { get; private set; }
        public ItemPoolWidget ballPool;
        public ItemPoolWidget waterFlowerEFPool;

        /// <summary>
        /// Flight time is the shot distance divided by this value.
        /// </summary>
        [Header( "发射速度，越大越快" )]
        public float shotSpeed = 20;
        /// <summary>
        /// Turn time is the folded aim angle divided by this value.
        /// </summary>
        [Header( "旋转速度，越大越快" )]
        public float rotateSpeed = 200;

        private Transform _machineModle;     //用来整体旋转的对象
        private ItemInPoolBaseWidget _curBallItem;    //当前装载的球。
        private HuangBallItem _curHuangBallItem;
        private YellowGameControl _yellowGameControl;
        private YellowDuckItem[] _duckItems;
        private Vector3 _oriEurAngle;

        protected override void Initialize()
        {
            base.Initialize();

            // Both pools are found by name under the parent transform, so those siblings must
            // exist when Initialize runs.
            waterFlowerEFPool = AddWidget<ItemPoolWidget>( transform.parent.Find( "水花特效Pool" ) );
            ballPool = AddWidget<ItemPoolWidget>( transform.parent.Find( "BallPool" ) );
            _machineModle = transform.GetChild( 0 );
            // Saved so TurnToOri can rotate back to this local rotation.
            _oriEurAngle = _machineModle.localEulerAngles;
            // Starts hidden at zero scale; InitShow scales it up and Hide scales it back down.
            transform.localScale = Vector3.zero;
        }
        public void InitShow( YellowGameControl yellowGameControl, YellowDuckItem[] duckItems, TweenCallback callback = null )
        {
            _yellowGameControl = yellowGameControl;
            _duckItems = duckItems;
            // The first ball is loaded only after the 0.3 s grow-in finishes, and the caller's
            // callback is passed on to that ball.
            transform.DOScale( Vector3.one, 0.3f ).SetLink( gameObject ).OnComplete( () => GenerateBall( callback ) );
        }

        public void Hide()
        {
            transform.DOScale( Vector3.zero, 0.3f ).SetLink( gameObject );
        }

        /// <summary>
        /// 生成炮弹到滑道上。
        /// </summary>
        public void GenerateBall( TweenCallback callback = null )
        {
            var cTmpItem = ballPool.GetItem();
            _curBallItem = cTmpItem;
            // Each loaded ball gets a new HuangBallItem wrapper, and the pool item is kept in
            // _curBallItem, which ResetCurBall checks.
            _curHuangBallItem = AddWidget<HuangBallItem>( cTmpItem.transform );
            _curHuangBallItem.InitBall( this, cTmpItem, _duckItems, callback );
        }


        /// <summary>
        /// 看向射击目标点.
        /// </summary>
        /// <param name="target"></param>
        public void DOLookShotTarget( Vector3 target )
        {
            // The angle is folded into 0 to 90 degrees before the turn time is set; for example
            // 150 becomes 30, which at rotateSpeed 200 gives a 0.15 s turn.
            var dir = -(target - _machineModle.position);
            var angle = Vector3.Angle( _machineModle.forward, dir );
            if ( angle >= 90 )
            {
                angle = 180 - angle;
            }
            // Killing earlier tweens first stops an unfinished aim or TurnToOri rotation from
            // running against the new turn.
            _machineModle.DOKill();
            _machineModle.DOLookAt( target, angle / rotateSpeed ).SetLink( _machineModle.gameObject ).OnComplete( () =>
               {
                   ShotAnim( () =>
                    {
                        Audio.Sound.Play( "z_0x9ec4.seg/audio/sound/sfxcgxzhuang16507.ogg" );
                        ShotBall( target );
                    } );
               });
        }

        void ShotAnim( TweenCallback callback = null )
        {
            // Squashes and then stretches for 0.1 s each, runs the callback (sound and shot) at
            // that moment, then eases back to unit scale.
            DOTween.Sequence().SetLink( gameObject ).
               Append( _machineModle.DOScale( new Vector3( 1.2f, 0.9f, 0.85f ), 0.1f ).SetLink( gameObject ).SetEase( Ease.Linear ) ).
               Append( _machineModle.DOScale( new Vector3( 0.9f, 1.1f, 1.1f ), 0.1f ).SetLink( gameObject ).SetEase( Ease.Linear ) ).
               AppendCallback( callback ).
               Append( _machineModle.DOScale( new Vector3( 1f, 1f, 1f ), 0.1f ).SetLink( gameObject ).SetEase( Ease.OutBack ) );
        }
        /// <summary>
        /// 发射炮弹
        /// </summary>
        void ShotBall( Vector3 hitPos )
        {
            // Distance from this transform's position; for example 10 units at shotSpeed 20 gives
            // a 0.5 s flight.
            var dis = Vector3.Distance( transform.position, hitPos );
            Log.Info( "水平距离dis：" + dis );
            var duration = dis / shotSpeed;
            _curHuangBallItem.BallFly( RecycleParentTF, hitPos, duration );
        }

        //回收本次载入的Ball,并且重新生成炮弹在轨道上减速出现
        public void ResetCurBall()
        {
            // Acts only while a ball is recorded; GenerateBall sets _curBallItem again right away
            // for the next ball.
            if ( _curBallItem != null )
            {
                _curBallItem = null;
                _curHuangBallItem = null;
                // The new ball's ready callback ends the control's shooting state and calls
                // InvokeTip with 5.
                GenerateBall( () => { _yellowGameControl.isShotting = false; _yellowGameControl.InvokeTip( 5f ); } );
            }
        }

        /// <summary>
        /// 水花特效.
        /// </summary>
        /// <param name="ballPos"></param>
        public void ShowWaterFlower( Vector3 ballPos )
        {
            var waterFlowerItem = waterFlowerEFPool.GetItem();
            // Placed at the ball's x and z but at a fixed height of 0.1.
            waterFlowerItem.transform.position = new Vector3( ballPos.x, 0.1f, ballPos.z );
            waterFlowerItem.gameObject.SetActive( true );
            // Hides the splash and returns it to the pool after a delay argument of 3, tied to
            // RefSObject.
            ChineseCharacterUtility.Invoke( RefSObject, () =>
            {
                waterFlowerItem.gameObject.SetActive( false );
                waterFlowerItem.Recycle();
            }, 3 );
        }

        //回到初始位置
        public void TurnToOri()
        {
            _machineModle.DOKill();
            // Rotates back to the local angles saved in Initialize over 0.3 s.
            _machineModle.DOLocalRotate( _oriEurAngle, 0.3f ).SetLink( _machineModle.gameObject );
        }

        protected YellowShotMachine( Transform transform ) : base( transform )
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            ShotPos = BaseView.FindObject( "大炮model/ShotPos", transform ).transform;
            RecycleParentTF = BaseView.FindObject( "RecycleBall", transform ).transform;
        }

        public void FindOutside( Transform outParent )
        {
        }
    }
}
