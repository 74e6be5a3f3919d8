/*
 * Runs the book-stacking round: a bee patrols above a box, and each DownScreen drops its book,
 * which is then steered into the next free slot. Init records the slot positions, wires the box's
 * two colliders to MoveToTarget and the ground trigger to DestoryBook, and sets up the bee.
 * StartGame and each CreatBee arm input after a short timeout, and DownScreen disarms it and drops
 * a book. The bee's result callback OverAction counts surviving books and respawns the bee until
 * seven are placed; OverWait then freezes the scene and calls the finish callback after the
 * closing voice.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using TMPro;
using UnityEngine;
using static ILRuntime.Redstone.ILRSTunnel;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e66
{
    public class Shu_GameController : BaseWidgetWithSObject
    {
        #region ViewMember

        public Transform BookParent{get; private set;}
        public Transform GuidePos{get; private set;}
        public GameObject BackGround{get; private set;}
        public Transform StartBee {get; private set;}
        public Transform CameraPosition { get; private set; }
        public GameObject Box { get; private set; }
        private Shu_BeePrefab _beeCtrl;
        /// <summary>
        /// Input gate: set true a timeout of 1 after the bee is ready and cleared by DownScreen and
        /// CreatBee, so one drop is accepted per bee.
        /// </summary>
        private bool _isClick;
        private TextMeshPro _characterTmp;

        #endregion

        #region Callback
        private Action _finishFunction;

        #endregion

        #region Member

        /// <summary>
        /// Books counted as placed; only drops whose book survives raise it, and reaching 7 ends
        /// the round.
        /// </summary>
        public int _bookCount;
        /// <summary>
        /// World positions of BookParent's children captured in Init; entry k-1 is where the k-th
        /// placed book goes.
        /// </summary>
        private Vector3[] _bookPoints;
        private List<GameObject> _books = new List<GameObject>();
        private Tween _hintTween;
        /// <summary>
        /// Last spawn number passed to the bee; CreatBee always picks a different one.
        /// </summary>
        private int _spawnIndex;

        #endregion
        #region LifeCircle

        protected Shu_GameController(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            BookParent = BaseView.FindObject("书本合集",transform).transform;
            BackGround = BaseView.FindObject("地面",transform);
            StartBee = BaseView.FindObject("蜜蜂",transform).transform;   
            // Box, GuidePos and CameraPosition are looked up beside this object here, and Init
            // depends on Box.
            FindOutside(transform.parent);
        }
        

        #endregion
        
        public void Init(string character, Action finishFunction)
        {
            _finishFunction = finishFunction;
            var Count = BookParent.childCount;
            // Taken before any book is dropped: dropped clones are also parented under BookParent,
            // so reading its children later would pick up books as well as slots.
            _bookPoints = new Vector3[Count];
            for (int i = 0; i < Count; i++)
            {
                _bookPoints[i] = BookParent.GetChild(i).position;
            }

            Transform box = Box.transform;
            // The box's first two children report hits through Shu_Collision, and its third child
            // displays the character.
            AddWidget<Shu_Collision>(box.GetChild(0)).Init(MoveToTarget);
            AddWidget<Shu_Collision>(box.GetChild(1)).Init(MoveToTarget);
            AddWidget<Shu_Trigger>(BackGround.transform).Init(DestoryBook);
            _characterTmp = box.GetChild(2).GetComponent<TextMeshPro>();
            _characterTmp.text = character;
            _beeCtrl = AddWidget<Shu_BeePrefab>(StartBee);
            // The bee's hint callback is StartHint, so when the bee pauses in the centre the guide
            // and voice restart.
            _beeCtrl.Init(AddBook, OverAction, MoveToTarget,StartHint); 
            if (ChineseCharacterUtility.IsTV())
            {
                UI.Show(UIs.FrmScreenDownCheck); 
                Facade.SendNotification("screendowncmds_register_down_screen_event");
                Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            }
        }
        
        /// <summary>
        /// 摄像机视角移动后开始游戏
        /// </summary>
        public void StartGame()
        {
            // Move the camera and lower the waiting bee to y 3.37; clicks are accepted only once
            // the hint has started and a timeout of 1 has passed.
            Facade.SendNotification("scenecameracmds_move_to_point",CameraPosition);
            StartBee.DOLocalMoveY(3.37f, 1).SetLink(StartBee.gameObject).OnComplete(() =>
            {
                StartHint();
                CurrentScene.Time.AddTimeout(RefSObject, () =>
                {
                    _isClick = true;
                }, 1);
            });
        }
        
        /// <summary>
        /// 点击屏幕加进书柜后一系列逻辑
        /// </summary>
        public void DownScreen()
        {
            // Ignore presses before the bee is armed or while a drop is in progress.
            if (!_isClick)
                return;
            StopHint();
            _isClick = false;
            _beeCtrl.AddGravity(BookParent);
            // The character flashes 0.8 after the drop, whether or not the book survives.
            CurrentScene.Time.AddTimeout(RefSObject,PlayWord,0.8f);
        }
        /// <summary>
        /// 开始提示
        /// </summary>
        
        private void StartHint()
        {
            StopHint();
            Facade.SendNotification("guidecmds_show_click_guide", GuidePos.position);
            // The repeat period is the voice clip length plus 5, so each interval covers the clip
            // plus a 5-second pause; the loop runs until StopHint kills it.
            var time = Voice.Play("z_0x4e66.seg/audio/voice/vxzshu001.ogg").Length + 5;
            _hintTween= DOTween.Sequence().SetLoops(-1).AppendInterval(time)
                .AppendCallback((() => { Voice.Play("z_0x4e66.seg/audio/voice/vxzshu001.ogg"); })).SetLink(gameObject);
        }
        /// <summary>
        /// 结束提示
        /// </summary> 
        private void StopHint()
        {
            Facade.SendNotification("guidecmds_hide_guide");
            if (_hintTween != null) { _hintTween.Kill(); }
        }
        
        /// <summary>
        /// 蜜蜂复活
        /// </summary>
        public void CreatBee()
        {
            _isClick = false;
            // The condition reduces to exactly one placed book with at least one tracked book, and
            // it removes the rigidbody of that first tracked book.
            if (_bookCount > 0 && _bookCount == 1 && _books.Count>0)
            {
                var rigid = _books[_bookCount - 1].GetComponent<Rigidbody>();
                if(rigid != null)
                    UnityEngine.Object.Destroy(rigid);
            }
            // Spawn numbers come in pairs by progress: 0–3 books use 0 or 1, 4–5 use 2 or 3, and
            // more use 4 or 5, with repeats of the last number rejected. Because Index starts at
            // 0, the first range simply alternates: from 0 the loop redraws until it gets 1, and
            // from 1 the loop is skipped and 0 is kept.
            if (0 <= _bookCount && _bookCount <= 3)
            {
                var Index = 0;
                while (_spawnIndex == Index)
                {
                    Index = UnityEngine.Random.Range(0, 2);
                }
                _spawnIndex = Index;
            }
            else if (3 < _bookCount && _bookCount <= 5)
            {
                // Random.Range with ints excludes the maximum, so this yields 2 or 3; on entering
                // this range the previous number is 0 or 1, so the first draw is always accepted.
                var Index = UnityEngine.Random.Range(2, 4);
                while (_spawnIndex == Index)
                {
                    Index = UnityEngine.Random.Range(2, 4);
                }
                _spawnIndex = Index;
            }
            else
            {
                var Index = UnityEngine.Random.Range(4, 6);
                while (_spawnIndex == Index)
                {
                    Index = UnityEngine.Random.Range(4, 6);
                }
                _spawnIndex = Index;
            }
            // The bee's speed follows the book count, while its book and rotation follow the spawn
            // number.
            _beeCtrl.SetSpeed(_bookCount);
            _beeCtrl.StartMove(_spawnIndex);
            CurrentScene.Time.AddTimeout(RefSObject, () =>
            {
                _isClick = true;
            }, 1);
        }
        
        /// <summary>
        /// 书本下落进书柜的回调
        /// </summary>
        private void AddBook(GameObject obj)
        {
            _books.Add(obj);
        }
        
        /// <summary>
        /// Stops the physics of the finished stack: tracked books move to layer 0 and lose their
        /// BoxCollider, every rigidbody under BookParent is destroyed, and the ground collider is
        /// disabled. Each tracked book needs a BoxCollider, or the loop throws on null. The finish
        /// callback waits for the closing voice clip's length.
        /// </summary>
        private void OverWait()
        {
            for (int i = 0; i < _books.Count; i++)
            {
                _books[i].transform.ChangeLayer(0);
                _books[i].GetComponent<BoxCollider>().enabled = false;
            }

            foreach (var item in BookParent.GetComponentsInChildren<Rigidbody>())
            {
                UnityEngine.Object.Destroy(item);
            }

            BackGround.GetComponent<MeshCollider>().enabled = false;
            Facade.SendNotification("characterlearningcmds_show_finish_effect");
            Box.transform.ChangeLayer(0);
            CurrentScene.Time.AddTimeout(RefSObject,()=>
            {
                _finishFunction?.Invoke();
            },Voice.Play("z_0x4e66.seg/audio/voice/vxzshu002.ogg").Length);


        }
        
        /// <summary>
        /// 销毁书本，移除列表
        /// </summary>
        private void DestoryBook(GameObject obj)
        {
            _books.Remove(obj);
            UnityEngine.Object.Destroy(obj);
        }
        
        /// <summary>
        /// Example: with 6 placed books, a surviving drop raises the count to 7 and goes to
        /// OverWait, while a destroyed drop keeps 6 and spawns a new bee.
        /// </summary>
        private void OverAction(bool isNeedAdd)
        {
            if (isNeedAdd)
            {
                _bookCount++;
            }
            if(_bookCount<7)
                CreatBee();
            else
            {
                OverWait();
            }
        }

        private void PlayWord()
        {
            // Highlight the character for a timeout of 1, then restore white.
            _characterTmp.color = Color.red;
            CurrentScene.Time.AddTimeout(RefSObject,()=> { _characterTmp.color = Color.white; },1);
            Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// Called by the box colliders and by the bee when a landed book sits above local y 2, so
        /// it can run twice for one book; HitMove's DOKill then restarts the motion. The tilt
        /// shrinks as the stack grows, and its sign follows the side of world x 0. Example:
        /// _bookCount 3 and x -0.4 give k 4, so the angle is -55, the time 0.12 and the slot
        /// _bookPoints[3].
        /// </summary>
        private void MoveToTarget(Transform tf)
        {
            // Remove physics so the tween, not gravity, positions the book.
            var rigid = tf.GetComponent<Rigidbody>();
            if(rigid != null)
                UnityEngine.Object.Destroy(rigid);
            var k = _bookCount + 1;
            if (k <= 2)
            {
               if(tf.position.x > 0)
                   HitMove(tf, 70, 0.15f, k);
               else
                   HitMove(tf, -70, 0.15f, k);
            }
            else if(k == 3 || k == 4)
            {
                if(tf.position.x > 0)
                    HitMove(tf, 55, 0.12f, k);
                else
                    HitMove(tf, -55, 0.12f, k);
            }
            else if(k>=5 && k<=7)
            {
                if(tf.position.x > 0)
                    HitMove(tf, 35, 0.1f, k);
                else
                    HitMove(tf, -35, 0.1f, k);
            }
            else
            {
                if(tf.position.x > 0)
                    HitMove(tf, 15, 0.1f, k);
                else
                    HitMove(tf, -15, 0.1f, k);
            }
        }

        /// <summary>
        /// Tilts to the given angle on Z over time, then moves to the slot in 0.5 seconds while,
        /// joined to that move, rotating back upright over 0.3 after a 0.2 delay. The index count-1
        /// requires at least count children under BookParent at Init.
        /// </summary>
        private void HitMove(Transform tf, float angle, float time, int count)
        {
            tf.DOKill();
            DOTween.Sequence().SetLink(tf.gameObject).Append(tf.DOLocalRotate(new Vector3(0, 0, angle), time).SetLink(tf.gameObject).SetEase(Ease.Linear))
                .Append(tf.DOMove(_bookPoints[count - 1], 0.5f)).SetLink(tf.gameObject).SetEase(Ease.Linear).OnComplete(() =>
                {
                    PlayVoiceAndEffect(tf);
                })
                .Join(tf.DOLocalRotate(Vector3.zero, 0.3f).SetDelay(0.2f).SetLink(tf.gameObject));
        }

        private void PlayVoiceAndEffect(Transform tf)
        {
        }

        public void FindOutside(Transform outParent)
        {
            GuidePos = BaseView.FindObject("GuidePostion",outParent).transform;
            CameraPosition = BaseView.FindObject("CameraPoint 2",outParent).transform;
            Box = BaseView.FindObject("PageItems/新汉字-新字教学-第15课道具-透明箱子",outParent);
        }
    }
}
