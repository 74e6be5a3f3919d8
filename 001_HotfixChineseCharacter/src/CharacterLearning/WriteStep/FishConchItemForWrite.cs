/*
 * Defines a conch catch for the fishing write step, tuned through base class fields and given its
 * own landing sequence. When a catch arrives, PlayFishFeedback parents the clone to the current
 * bowl's next food point and flies it along a curve above the bowl. It then registers the clone
 * with the bowls manager and plays a dance on the sprite. While the background music is paused,
 * one of three random conch tunes plays. Afterwards the conch settles into its slot, the basket
 * effect bursts and finish is called. Stop undoes whatever may still be running: tweens, the music
 * effect, the three tunes and the paused music.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class FishConchItemForWrite : FishItemForWriteBase
    {
        #region properties

        public Animator Anim { get; private set; }

        private GameObject _musicEffect;

        #endregion

        #region ILocal

        protected FishConchItemForWrite( Transform transform ) : base( transform ) { }

        #endregion

        #region Init

        protected override void InitFinder()
        {
            base.InitFinder();
            // Anim first points at the template's animator; PlayFishFeedback repoints it to the
            // clone's animator.
            Anim      = BaseView.FindObject( "海螺/汉字新字教学@海螺_NOani_0", transform ).GetComponent< Animator >();
            ItemTrans = BaseView.FindObject( "海螺", transform ).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Values read by the base class flight; inBasketScale is also the final size the conch
            // settles to in the bowl.
            fishFlyDuration = 0.45f;
            moveSpeed       = 6.5f;
            inBasketScale = 0.9f;
            inBasketAngles = Vector3.zero;
            inBasketOffset = Vector3.zero;
            isLookAtPath = true;
        }

        #endregion

        #region 飞到碗里的一些事情

        protected override IEnumerator PlayFishFeedback( Vector3 endP, System.Action cb, System.Action finish )
        {
            // The animator on the clone's first child stays disabled during the flight and is
            // enabled only while the tune plays.
            Anim = _itemCloneTrans.GetChild( 0 ).GetComponent< Animator >();
            _itemClone.SetActive( false );
            // Layer 13 is applied to the clone and its children before the clone is shown.
            ChineseCharacterUtility.ChangeLayer( _itemClone.transform, 13 );

            Anim.enabled = false;

            _itemCloneTrans.position = endP;
            // Bowl and food point are taken before AddFood below, so the point matches the slot
            // this item will fill.
            var bowl = bowlsManagerForWrite.GetBowl();
            var t    = bowl.GetFoodPoint();
            _itemCloneTrans.SetParent( t );
            // The curve ends 0.9 up and 0.4 forward of the bowl rather than at the slot; the later
            // local move to zero reaches the slot.
            endP = bowl.Bowl.position + new Vector3( 0, 0.9f, 0.4f );

            DoPathBesier( _itemCloneTrans, _itemCloneTrans.position, endP, fishFlyDuration, Vector3.up, 0.7f, 0.5f, false,
                          Ease.Linear );
            _itemCloneTrans.DOScale( 1.6f, fishFlyDuration ).SetLink( _itemCloneTrans.gameObject );
            _itemCloneTrans.eulerAngles = new Vector3( 15.262f, -101.907f, 4.248f );
            _itemCloneTrans.gameObject.SetActive( true );
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg",false);
            bowlsManagerForWrite.AddFood( _itemClone );
            var tempItemTrans = _itemCloneTrans;
            // The fields are released here; everything after the wait works through tempItemTrans.
            _itemClone          = null;
            _itemCloneTrans     = null;
            yield return Coro.Wait( fishFlyDuration );
            
            cb?.Invoke();
            
            Anim.enabled = true;

            // The prefab name picks the dance trigger and its matching sound.
            if (SpritePrefab.name.Contains("太一"))
            {
                SpriteAnimator.SetTrigger("Dance2");
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty162.ogg",false);
            }
            else
            {
                SpriteAnimator.SetTrigger("Dance3");                
                Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty163.ogg",false);
            }
            _musicEffect = GetTransform(tempItemTrans, "海螺音乐特效").gameObject;
            _musicEffect.SetActive(true);
            Audio.Bgm.Pause();
            // Integer Random.Range excludes the upper bound, so the result is 6, 7 or 8, and 8
            // falls to default and plays the third tune.
            switch (Random.Range(6, 9))
            {
                case 6:
                    // Waits exactly the clip length, so the music stays paused for the whole tune.
                    yield return Coro.Wait(Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty048.ogg"
                                                        , false).Length);
                    break;
                case 7:
                    yield return Coro.Wait(Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty049.ogg"
                                                        , false).Length);
                    break;
                default:
                    yield return Coro.Wait(Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty050.ogg"
                                                        , false).Length);
                    break;
            }
            
            
            Audio.Bgm.UnPause();
            // Since the conch is parented to its food point, moving to local zero settles it onto
            // that point.
            tempItemTrans.DOScale( inBasketScale, 0.3f ).SetLink( tempItemTrans.gameObject );
            tempItemTrans.DOLocalMove( Vector3.zero, 0.3f ).SetLink( tempItemTrans.gameObject );
            Anim.enabled = false;

            bowl.ShowBasketEffect();

            finish.Invoke();

            // Returns the sprite to idle unless the game is already marked finished.
            if ( !isFinish )
            {
                SpriteAnimator.SetTrigger( "Idle" );
            }
        }


        public override void Stop()
        {
            base.Stop();

            ItemTrans.DOKill( false );
            ItemTrans.localScale    = Vector3.one;
            // Parks the template far below the view.
            ItemTrans.localPosition = Vector3.up * -100f;

            if(_musicEffect)
            {
                _musicEffect.SetActive(false);
            }

            // All three tunes are stopped because the random pick is not stored.
            StopSound("writestep_fishing.seg/audio/sound/sfxcgxzty048.ogg");
            StopSound("writestep_fishing.seg/audio/sound/sfxcgxzty049.ogg");
            StopSound("writestep_fishing.seg/audio/sound/sfxcgxzty050.ogg");

            // Resumes the music in case Stop cuts the coroutine off during the tune.
            Audio.Bgm.UnPause();
        }

        public void StopSound(string audioName)
        {
            var info = Audio.Sound.GetInfo(audioName);
            info?.Stop(false, true);
        }
        #endregion

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
