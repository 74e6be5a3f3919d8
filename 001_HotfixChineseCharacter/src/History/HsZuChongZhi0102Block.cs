/*
 * Runs a fish-catching round game: each answer item sits over a randomly chosen child of "水坑", and
 * a correct answer makes a fish leap from that item's pool and fly along a curved path into the
 * basket. FindGameObject collects the pools and basket fish, InitGameData records the fish model's
 * starting pose, and InitItems assigns pools before the base setup runs. _currentRoundCount
 * selects which basket fish is revealed and is advanced only when the flight ends. After the final
 * round the basket slides to its show point before the base answer handling runs.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0102Block : HsGameBaseBlock
    {
        public new const string NAME = "HsZuChongZhi0102Block";

        #region 参数声明

        /// <summary>
        /// Pools used by the current items, index-aligned with Items, so Items[i] sits over
        /// _currentShowItemPoolLists[i].
        /// </summary>
        private List<Transform> _currentShowItemPoolLists = new List<Transform>();
        private Camera _sceneCamera;
        private Transform _waterAll;
        private Transform _fish;
        private Animator _fishAnima;
        private Vector3 _oriFishModelPos;
        private Quaternion _oriFishModelQua;
        private Transform _fishModel;
        /// <summary>
        /// Control points for the leap: [0] start, [1] raised middle point, [2] target basket fish.
        /// </summary>
        private Vector3[] _fishPath = new Vector3[3];
        private Transform _basket;
        private Transform _basketShowPoint;
        private Transform _fishAll;
        private List<Transform> _fishLists = new List<Transform>();
        private GameObject _waterEffect;
        private GameObject _magicEffect;
        private Animator _taiyiAnima;
        /// <summary>
        /// Every child of "水坑"; shuffled on each InitItems call, so there must be at least
        /// Items.Length entries.
        /// </summary>
        private List<Transform> _poolAllLists = new List<Transform>();

        #endregion

        #region 重写方法

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZuChongZhi0102ItemWidget>(tran);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _waterAll = FindObjectInGame<Transform>("水坑");
            _fish = FindObjectInGame<Transform>("鱼");
            _fishAnima = FindObjectInGame<Animator>("鱼/汉字@鱼_互动_跳出水面");
            _fishModel = FindObjectInGame<Transform>("鱼/新汉字-燧人关卡2-活鱼");
            _basket = FindObjectInGame<Transform>("篮子");
            _basketShowPoint = FindObjectInGame<Transform>("篮子展示点");
            _fishAll = FindObjectInGame<Transform>("篮子/鱼");
            _taiyiAnima = FindObjectInGame<Animator>("太一");
            _magicEffect = FindObjectInGame("太一/魔法特效抓鱼");
            _waterEffect = FindObjectInGame("出水特效");

            // Enumerating a Transform yields its direct children in hierarchy order.
            foreach (Transform pool in _waterAll)
            {
                _poolAllLists.Add(pool);
            }

            // Basket fish stay in hierarchy order; round n reveals the n-th child, so there must
            // be at least RoundCount of them.
            foreach (Transform fish in _fishAll)
            {
                _fishLists.Add(fish);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();

            // Captured once so each correct answer can restore the model after the previous
            // round's path, scale and rotation tweens moved it.
            _oriFishModelPos = _fishModel.localPosition;
            _oriFishModelQua = _fishModel.localRotation;
        }

        protected override void InitItems(List<string> words)
        {
            _currentShowItemPoolLists.Clear();
            // Shuffles in place, then the first Items.Length pools are taken, giving a new
            // pool-to-item pairing each time.
            ListExtension.OutOfOrder(_poolAllLists);

            for (int i = 0; i < Items.Length; i++)
            {
                _currentShowItemPoolLists.Add(_poolAllLists[i]);
            }

            // Pools are attached and items placed before base.InitItems runs below; each item goes
            // to the position OnSetPos returns for its pool's world position and the scene camera.
            for (int i = 0; i < Items.Length; i++)
            {
                ((HsZuChongZhi0102ItemWidget)Items[i]).SetPool(_currentShowItemPoolLists[i]);

                var pos = OnSetPos(_currentShowItemPoolLists[i].position, _sceneCamera);
                Items[i].transform.position = pos;
            }

            base.InitItems(words);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZuChongZhi0102ItemWidget)itemBase;
            item.SpecialHide();

            _taiyiAnima.SetTrigger("Attack");

            // Reparenting under the answered pool makes the splash play at that pool.
            _waterEffect.transform.parent = item.Pool;
            _waterEffect.transform.localPosition = Vector3.zero;
            // The hidden model is reset to its recorded pose and unit scale, undoing last round's
            // 1.2 scale and rotation.
            _fishModel.gameObject.SetActive(false);
            _fishModel.localPosition = _oriFishModelPos;
            _fishModel.localRotation = _oriFishModelQua;
            _fishModel.localScale = Vector3.one;
            _fish.position = item.Pool.position;
            // The jumping animation object is shown 0.1 s later, after the fish root has moved to
            // the pool.
            AddTimeOut(() =>
            {
                _fishAnima.gameObject.SetActive(true);
            }, 0.1f);

            // Hiding, then replaying restarts the magic effect at its parent's origin; it then
            // travels toward the fish model over 1 s.
            App.Main.EffectManager.HideHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.localPosition = Vector3.zero;
            App.Main.EffectManager.PlayHolders(_magicEffect.name, _magicEffect);
            _magicEffect.transform.DOMove(_fishModel.position, 1).SetLink(_magicEffect.gameObject);

            Audio.Sound.PlayAsync("hscharacterzuchongzhi.seg/audio/sound/zcz0102001.ogg", Token);
            // At 0.3 s the splash effect and the second sound start.
            AddTimeOut(() =>
            {
                App.Main.EffectManager.PlayHolders(_waterEffect.name, _waterEffect);
                Audio.Sound.PlayAsync("hscharacterzuchongzhi.seg/audio/sound/zcz0102002.ogg", Token);
            }, 0.3f);

            // At 1 s the animated fish is swapped for the static model, which then flies to the
            // basket.
            AddTimeOut(() =>
            {
                _fishAnima.gameObject.SetActive(false);
                _fishModel.gameObject.SetActive(true);
                _fishPath[0] = _fishModel.position;
                _fishPath[2] = _fishLists[_currentRoundCount].position;
                // Example: start (0,0,0), end (10,0,4) gives (7,0,2.8), then y is forced to 2.7,
                // so the arc peaks 70% of the way along at a fixed height.
                var currentPos = 0.7f * (_fishPath[2] - _fishPath[0]) + _fishPath[0];
                currentPos.y = 2.7f;
                _fishPath[1] = currentPos;

                // Relative to this callback: scale runs 1–2 s, path 1.3–2.3 s, rotation 1.5–2.0 s,
                // so the fish grows and turns to match the basket fish while flying.
                _fishModel.DOScale(Vector3.one * 1.2f, 1f).SetDelay(1f).SetLink(_fishModel.gameObject);
                _fishModel.DORotate(_fishLists[_currentRoundCount].eulerAngles, 0.5f).SetDelay(1.5f).SetLink(_fishModel.gameObject);
                _fishModel.DOPath(_fishPath, 1f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(1.3f).SetLink(_fishModel.gameObject).OnComplete(() =>
                {
                    // Reveals the basket fish at the current index before the count advances, so
                    // the index still matches this round.
                    _fishLists[_currentRoundCount].gameObject.SetActive(true);
                    App.Main.EffectManager.HideHolders(_waterEffect.name, _waterEffect);

                    _currentRoundCount++;
                    // On the last round the basket moves after 0.5 s, the flying model hides as
                    // that move starts, and the base handler waits for the basket to arrive.
                    if (_currentRoundCount >= RoundCount)
                    {
                        _taiyiAnima.SetTrigger("Happy");
                        _basket.DOMove(_basketShowPoint.position, 1f).SetDelay(0.5f).SetLink(_basket.gameObject).OnStart(()=>
                        {
                            _fishModel.gameObject.SetActive(false);
                        }).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }, 1f);
        }

        #endregion
    }
}
