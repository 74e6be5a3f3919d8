/*
 * Drives a row of up to four rock tiles: RockCtrlWidget wraps the first four children of its
 * transform as RockItemWidget instances, places them on one of three point sets chosen by how many
 * rocks are in play, and raises or sinks them with DOTween moves. Initialize depends on InitFinder
 * having already found the level objects and CenterObj. SetWord must be called before SetWordCard,
 * which matches the key word against the stored words to pick the rock that UpOneRock raises.
 * Sinking moves each rock's sink effect onto the rock's parent until the tween completes, then
 * puts it back.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.OpenGift
{
    public class RockCtrlWidget : BaseWidget
    {
        /// <summary>
        /// Filled in Initialize from the children of LevelOne to LevelThree; SetRockPosition
        /// indexes them by rock index, so each set needs at least as many children as the rocks it
        /// places.
        /// </summary>
        private Transform[] _levelOnePoints;
        private Transform[] _levelTwoPoints;
        private Transform[] _levelThreePoints;

        public Transform CenterTrans { get; private set; }
        public Vector3 CenterLocalPos { get; private set; }
        public GameObject LevelOne { get; private set; }
        public GameObject LevelTwo { get; private set; }
        public GameObject LevelThree { get; private set; }
        public GameObject LevelFour { get; private set; }
        public GameObject CenterObj { get; private set; }
        RockItemWidget[] _rockItems;
        public RockItemWidget KeyWorRockItem  { get; private set; }
        string[] _words;

        protected RockCtrlWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LevelOne = BaseView.FindObject("移动点位/阶段1", transform);
            LevelTwo = BaseView.FindObject("移动点位/阶段2", transform);
            LevelThree = BaseView.FindObject("移动点位/阶段3", transform);
            LevelFour = BaseView.FindObject("移动点位/阶段4", transform);
            CenterObj = BaseView.FindObject("CenterObj", transform);
        }

        protected override void Initialize()
        {
            // The rocks are taken from the first four children of transform by index, so they must
            // stay ahead of any other children in the hierarchy.
            int n = 4;
            _rockItems = new RockItemWidget[n];
            for (int i = 0; i < n; i++)
            {
                var obj = AddWidget<RockItemWidget>(transform.GetChild(i));
                obj.Index = i;
                _rockItems[i] = obj;
            }

            CenterTrans = CenterObj.transform;
            // CenterObj is detached so it no longer follows this widget; its local position is
            // read afterwards, in the parent's space, which is the spot ReSetCenterTf restores.
            CenterTrans.SetParent(transform.parent);
            CenterLocalPos = CenterTrans.localPosition;
            
            Transform parent = LevelOne.transform;
            n = parent.childCount;
            _levelOnePoints = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                _levelOnePoints[i] = parent.GetChild(i);
            }
            
            parent = LevelTwo.transform;
            n = parent.childCount;
            _levelTwoPoints = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                _levelTwoPoints[i] = parent.GetChild(i);
            }

            parent = LevelThree.transform;
            n = parent.childCount;
            _levelThreePoints = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                _levelThreePoints[i] = parent.GetChild(i);
            }
        }

        /// <summary>
        /// Returns the duration so callers can wait out the tween; a length above 4 indexes past
        /// _rockItems.
        /// </summary>
        public float UpRock(int length, float duration = .3f)
        {
            Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01025.ogg", false);
            for (int i = 0; i < length; i++)
            {
                _rockItems[i].ShowUpRockEffect(duration);
            }

            return duration;
        }

        /// <summary>
        /// KeyWorRockItem stays null until SetWordCard finds a match.
        /// </summary>
        public float UpOneRock(float duration = .3f)
        {
            Audio.Sound.Play("opengiftremembercard.seg/audio/sound/sfxcggg01025.ogg", false);
            KeyWorRockItem.ShowUpRockEffect(duration);
            return duration;
        }

        public void ReSetCenterTf()
        {
            CenterTrans.localEulerAngles = Vector3.zero;
            CenterTrans.localPosition = CenterLocalPos;
        }

        /// <summary>
        /// The count picks the layout: 2 uses the level one points, 3 the level two points, any
        /// other count the level three points, so length 4 puts rock i at _levelThreePoints[i].
        /// </summary>
        public void SetRockPosition(int length)
        {
            for (int i = 0; i < length; i++)
            {
                if (length == 2)
                {
                    _rockItems[i].transform.position = _levelOnePoints[i].position;
                }
                else if (length == 3)
                {
                    _rockItems[i].transform.position = _levelTwoPoints[i].position;
                }
                else
                {
                    _rockItems[i].transform.position = _levelThreePoints[i].position;
                }
            }
        }

        public void DownRock(int length, float duration = .5f)
        {
            for (int i = 0; i < length; i++)
            {
                DoDownRock(i, duration);
            }
        }

        public void DoDownRock(int i, float duration)
        { 
            _rockItems[i].ShowDownRockEffect(duration, transform);
        }

        /// <summary>
        /// Scans only the first length words; if the key word appears twice the later rock wins,
        /// and with no match the previous KeyWorRockItem is kept.
        /// </summary>
        public void SetWordCard(int length, string keyWord)
        {
            for (int i = 0; i < length; i++)
            {
                if (keyWord == _words[i])
                {
                    KeyWorRockItem = _rockItems[i];
                }
            }
        }
        public void SetWord(string[] words)
        {
            _words = words;
        }
    }

    public class RockItemWidget : BaseWidget
    {
        TMPro.TextMeshPro _tmpText;
        Transform _jumpPoint;
        GameObject _rockSinkEffect;
        public int Index { get; set; }

        protected RockItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            _tmpText = BaseView.FindObject("Text (TMP)", transform).GetComponent<TMPro.TextMeshPro>();
            _jumpPoint = BaseView.FindObject("JumpPoint", transform).transform;
            _rockSinkEffect = BaseView.FindObject("地块下沉特效", transform);
        }

        public Vector3 GetJumpPoint()
        {
            return _jumpPoint.position;
        }

        public void ShowUpRockEffect(float duration)
        {
            ChineseCharacterUtility.ChangeLayer(_tmpText.transform, 13);
            // Moves to an absolute local Y of 0.256, so repeated calls do not stack; SetLink ties
            // the tween to this object's lifetime.
            transform.DOLocalMoveY(.256f, duration).SetEase(Ease.OutBack).SetLink(gameObject);
        }

        public void ShowDownRockEffect(float duration, Transform parent)
        {
            ChineseCharacterUtility.ChangeLayer(_tmpText.transform, 0);
            // Reparenting keeps the effect where the rock was while the rock itself sinks.
            _rockSinkEffect.transform.SetParent(transform.parent);
            // Hiding then showing by name restarts the effect even if it is still playing.
            EffectManager.HideHolders(_rockSinkEffect.name, _rockSinkEffect);
            EffectManager.ShowHolders(_rockSinkEffect.name, _rockSinkEffect);
            // Sinks to an absolute local Y of -0.2; the effect is only returned to the rock once
            // the tween completes.
            transform.DOLocalMoveY(-0.2f, duration).SetEase(Ease.OutBack).OnComplete(ResetDownRockEffect).SetLink(gameObject);
        }

        public void ResetDownRockEffect()
        {
            var tf = _rockSinkEffect.transform;
            // Putting the effect back under the rock at its origin lets the next sink start from
            // the rock's current place.
            tf.SetParent(transform);
            tf.localPosition = Vector3.zero;
        }
    }
}
