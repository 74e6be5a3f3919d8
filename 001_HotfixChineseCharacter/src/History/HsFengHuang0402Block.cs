/*
 * Runs a round-based game. Each correct answer takes one 羽毛 child from a randomly chosen bird
 * widget and flies it into a bag on the camera. Each bird widget sorts its children into a bird
 * transform and a queue of 羽毛 transforms. Depending on its settings, it also bobs the bird up and
 * down in a scene coroutine until disposed. The block keeps only birds that still have 羽毛 to give,
 * so the random pick can always take one. After the last round the bag is enlarged and moved
 * before the base answer handling runs.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0402BirdWidget : BaseWidget
    {
        /// <summary>
        /// Handle of the bobbing coroutine; it stays null when movement is off, which is why
        /// OnDispose checks it before removing.
        /// </summary>
        private ILRSCoroutine.CoroutineID _coroutine;
        private float _birdSpeed = 0.1f;
        private float _maxUp = 0.1f;
        private float _minDown = -0.1f;
        private bool _isMove = true;
        public Transform birdTrans;
        public List<Transform> yuMaoList = new();

        protected HsFengHuang0402BirdWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // Children whose name contains 羽毛 are queued in scene order; any other child becomes
            // birdTrans, so with several such children the last one wins.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.Contains("羽毛"))
                {
                    yuMaoList.Add(transform.GetChild(i));
                }
                else
                {
                    birdTrans = transform.GetChild(i);
                    continue;
                }
            }
        }

        protected override void Initialize()
        {
            // The flag is read only here, so a SetValue call changes whether the bird bobs only if
            // it happens before Initialize.
            if (_isMove)
            {
                _coroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OnControlMove());
            }
        }

        protected override void OnDispose()
        {
            if (_coroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_coroutine);
            }
        }

        public void SetValue(float birdSpeed, float maxUp, float minDown, bool isMove)
        {
            _birdSpeed = birdSpeed;
            _maxUp = maxUp;
            _minDown = minDown;
            _isMove = isMove;
        }

        /// <summary>
        /// Alternates between tweening to _maxUp and to _minDown, each lasting distance divided by
        /// _birdSpeed. For example, speed 0.1, y 0 and maxUp 0.2 give dis 2: the upward tween lasts
        /// 2.5 s, but the loop waits only 2 s before starting the downward tween.
        /// </summary>
        private IEnumerator OnControlMove()
        {
            var isUp = false;
            float dis;
            while (true)
            {
                if (isUp)
                {
                    dis = Mathf.Abs(birdTrans.localPosition.y - _minDown) / _birdSpeed;
                    birdTrans.DOLocalMoveY(_minDown, dis).SetLink(birdTrans.gameObject);
                    isUp = false;
                }
                else
                {
                    dis = Mathf.Abs(birdTrans.localPosition.y - _maxUp) / _birdSpeed;
                    birdTrans.DOLocalMoveY(_maxUp, dis + 0.5f).SetLink(birdTrans.gameObject);
                    isUp = true;
                }

                yield return Coro.Wait(dis);
            }
        }

        /// <summary>
        /// True while at least one 羽毛 remains queued; the block uses this after each take to drop
        /// empty birds.
        /// </summary>
        public bool IsCanTake()
        {
            if (yuMaoList.Count == 0)
            {
                return false;
            }

            return true;
        }

        public void OnTakeAttack()
        {
            // A 0.3 s wobble around the z axis only, linked to the bird so it is killed with it.
            birdTrans.DOShakeRotation(0.3f, new Vector3(0, 0, 50), 30, 90).SetLink(birdTrans.gameObject);
        }

        /// <summary>
        /// Takes 羽毛 in the order InitFinder queued them; the caller must ensure the queue is not
        /// empty.
        /// </summary>
        public Transform OnTakeYuMao()
        {
            var trans = yuMaoList[0];
            yuMaoList.RemoveAt(0);
            return trans;
        }
    }


    public class HsFengHuang0402Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;
        private Animator _bagAnima;
        /// <summary>
        /// Fraction of the way from start to end used for the middle point of the flight path, with
        /// _offestY and _offestZ lifting it along the EndPoint's up and forward axes.
        /// </summary>
        private readonly float _scale = 0.75f;
        private readonly float _offestY = 2f;
        private readonly float _offestZ = 0.5f;
        private Transform _endPoint;
        private Transform _itemEffectTran;
        private Vector3[] _paths = new Vector3[3];
        private HsFengHuang0402BirdWidget _currentBirdControl;
        /// <summary>
        /// Birds that still have 羽毛 left; OnAnswerRight removes a bird once its last one is taken.
        /// </summary>
        public List<HsFengHuang0402BirdWidget> _birdControl = new();

        public const string NAME = "HsFengHuang0402Block";

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharacterfenghuang.seg/effect/羽毛出现特效/羽毛出现特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _bagAnima = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            var tran = FindObjectInGame<Transform>("鸟");
            // Every child of the 鸟 object gets a bird widget, including names that match none of
            // the presets in AddBirdWidget.
            for (int i = 0; i < tran.childCount; i++)
            {
                AddBirdWidget(tran.GetChild(i));
            }
        }

        private void AddBirdWidget(Transform tran)
        {
            var control = AddWidget<HsFengHuang0402BirdWidget>(tran);
            // Per-name bob settings (speed, top, bottom, moving). Names not listed keep the widget
            // defaults of 0.1, 0.1, -0.1 and moving.
            if (tran.name == "无名鸟")
            {
                control.SetValue(0.1f, 0, -0.4f, true);
            }
            else if (tran.name == "麻雀")
            {
                control.SetValue(0.1f, 0.2f, -0.2f, true);
            }
            else if (tran.name == "燕子")
            {
                control.SetValue(0.1f, 0, -0.4f, true);
            }
            else if (tran.name == "孔雀")
            {
                control.SetValue(0.1f, 0.1f, -0.1f, false);
            }
            else if (tran.name == "喜鹊")
            {
                control.SetValue(0.1f, 0.3f, 0f, true);
            }
            else if (tran.name == "乌鸦")
            {
                control.SetValue(0.1f, 0.1f, -0.1f, false);
            }

            _birdControl.Add(control);
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The single effect instance requested in InitData, reused for every answer.
            _itemEffectTran = _itemEffectTrans[0];
            LoadBag();
        }

        private async void LoadBag()
        {
            IRes<RuntimeAnimatorController> runtimeAnimatorController =
                await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller",
                    Token);
            // The await can finish after the block is torn down, so the animator is not touched
            // then.
            if (this.Destroyed)
            {
                return;
            }

            if (runtimeAnimatorController != null)
            {
                AnimatorOverrideController aoc = new AnimatorOverrideController(runtimeAnimatorController.Result);
                _bagAnima.runtimeAnimatorController = aoc;
            }
        }

        protected override void InitItems(List<string> words)
        {
            // Places the parents of the first four items at fixed x positions before the base
            // fills in the words, so at least four items are needed.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0, 0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0, 0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            // A random bird from those with 羽毛 left. Its first queued 羽毛 is taken now, so the list
            // must be non-empty whenever an answer is right.
            _currentBirdControl = _birdControl[Random.Range(0, _birdControl.Count)];
            var trans = _currentBirdControl.OnTakeYuMao();
            if (!_currentBirdControl.IsCanTake())
            {
                _birdControl.Remove(_currentBirdControl);
            }

            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_3.ogg", Token);
            _itemEffectTran.position = item.transform.position;
            // Toggling off then on restarts the effect even when it is already active.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            // The effect travels from the answer item to the bird's position (passed through
            // OnSetPos with the scene camera) in 1 s, and only then does the 羽毛 start its flight.
            _itemEffectTran.DOMove(OnSetPos(_currentBirdControl.birdTrans.position, _sceneCamera), 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                AddCoroutine(OnFlyToBag(item, trans));
            });
        }

        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            var paths = new Vector3[3];
            // Example: start (0,0,0) and end (4,0,0) give a centre of (3,0,0), then raised 2 along
            // EndPoint.up and pushed 0.5 along EndPoint.forward. CatmullRom passes through all
            // three points.
            var centerPos = (endPos - starPos) * _scale + starPos;
            paths[0] = starPos;
            paths[1] = centerPos + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
            paths[2] = endPos;
            return paths;
        }

        /// <summary>
        /// Timeline from the start: the bird shakes and the 羽毛 appears at 0 s, and the bag opens at
        /// 0.3 s. The path runs from 1.3 s to 2.5 s, and shrinking runs from 1.8 s to 2.5 s. Put
        /// fires at 2.1 s, and the round check comes at 2.5 s, when both tweens end.
        /// </summary>
        private IEnumerator OnFlyToBag(HsGameItemBaseWidget item, Transform trans)
        {
            Audio.Sound.PlayAsync("hscharacterfenghuang.seg/audio/sound/fhhd0303001.ogg", Token);
            _currentBirdControl.OnTakeAttack();
            trans.gameObject.SetActive(true);
            yield return Coro.Wait(0.3f);
            PlayOpenBagSound();
            _bagAnima.SetTrigger("Open");
            _paths = GetPath(trans.position, _endPoint.position);
            trans.DOScale(0, 0.7f).SetDelay(1.5f).SetLink(trans.gameObject);
            trans.DOPath(_paths, 1.2f, pathType: PathType.CatmullRom).SetLink(trans.gameObject)
                .SetDelay(1);
            yield return Coro.Wait(1.8f);
            PlayPutBagSound();
            _bagAnima.SetTrigger("Put");
            yield return Coro.Wait(0.4f);
            // On the last round the base answer handling is deferred until the 1.5 s bag move
            // finishes and Shake is triggered.
            if (_currentRoundCount >= RoundCount)
            {
                _bagAnima.transform.DOScale(5, 1.5f);
                _bagAnima.transform.DOLocalRotate(new Vector3(0, 225, 0), 1.5f).SetLink(_bagAnima.gameObject);
                _bagAnima.transform.DOLocalMove(new Vector3(0.04f, -0.99f, 17.43f), 1.5f).SetLink(_bagAnima.gameObject).OnComplete((() =>
                {
                    _bagAnima.SetTrigger("Shake");
                    base.OnAnswerRight(item);
                }));
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }
    }
}
