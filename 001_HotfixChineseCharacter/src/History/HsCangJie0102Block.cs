/*
 * Each right answer runs two parallel chains, one per character. Each chain flies one copy of the
 * item effect to that character's drop point, ramps the current rope's blend shape, advances that
 * side's rope index, and slides the matching rope part along local Z before hiding it. Only the
 * chain in OnTakeDuoBao calls base.OnAnswerRight, so round handling waits for that chain to
 * finish. FindGameObject builds the rope renderer lists from children filtered by a name
 * substring. It builds the move lists from every child under a bone path, pairing them by child
 * order.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using U = UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsCangJie0102Block";

        private U::Camera _sceneCamera;
        private U::Animator _duoBaoAnim;
        private U::Animator _taiyiAnim;
        private U::Transform _duoBaoEnd;
        private U::Transform _taiYiEnd;
        private List<U::SkinnedMeshRenderer> _duoBaoRopeLists;
        private List<U::Transform> _duoBaoRopeMoveLists;
        private List<U::SkinnedMeshRenderer> _taiYiRopeLists;
        private List<U::Transform> _taiYiRopeMoveLists;
        /// <summary>
        /// _effect_1 flies toward the _taiPos target, and _effect_2 toward _duoPos.
        /// </summary>
        private U::Transform _effect_1;
        private U::Transform _effect_2;
        /// <summary>
        /// Each counter rises once per right answer, in its own chain, and indexes that side's rope
        /// list.
        /// </summary>
        private int _duoRopeIndex;
        private int _taiRopeIndex;

        /// <summary>
        /// Screen targets are computed once in InitGameData from the drop points and the scene
        /// camera.
        /// </summary>
        private U::Vector3 _duoPos;
        private U::Vector3 _taiPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Two instances are needed because both chains show an effect at the same time.
            _itemEffectNum = 2;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _effect_1 = _itemEffectTrans[0];
            _effect_2 = _itemEffectTrans[1];
            _duoPos = OnSetPos(_duoBaoEnd.position, _sceneCamera);
            _taiPos = OnSetPos(_taiYiEnd.position, _sceneCamera);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();

            // Both chains start in the same frame and run side by side.
            OnTakeDuoBao(item);
            OnTakeTiYi(item);
        }

        private void OnTakeTiYi(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _effect_1.gameObject.SetActive(false);
            // Toggling the effect off and then on restarts it before it is moved to the item.
            _effect_1.gameObject.SetActive(true);
            _effect_1.position = item.transform.position;
            _effect_1.DOMove(_taiPos, 1f).SetLink(_effect_1.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0102001.ogg", Token);
                // The getter always returns 0, so blend shape 0 of the current rope ramps from 0
                // to 100 over one second on every answer.
                DOTween.To(() => 0f, x => _taiYiRopeLists[_taiRopeIndex].SetBlendShapeWeight(0, x), 100f, 1f)
                    .SetLink(_taiyiAnim.gameObject).OnComplete(() =>
                    {
                        _taiRopeIndex++;
                        // Once the index reaches RoundCount, every rope on this side has been
                        // used, and both the Idle and Happy triggers fire.
                        if (_taiRopeIndex == RoundCount) {
                            _taiyiAnim.SetTrigger("Idle");
                            _taiyiAnim.SetTrigger("Happy");
                        }

                        _taiYiRopeLists[_duoRopeIndex - 1].gameObject.SetLayer(0);
                        _taiYiRopeMoveLists[_duoRopeIndex - 1].DOLocalMoveZ(-3f, 0.5f).SetLink(_taiYiRopeMoveLists[_duoRopeIndex - 1].gameObject)
                            .OnComplete(() =>
                            {
                                _taiYiRopeLists[_duoRopeIndex - 1].gameObject.SetActive(false);
                            });
                    });
            });
        }

        private void OnTakeDuoBao(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _effect_2.gameObject.SetActive(false);
            _effect_2.gameObject.SetActive(true);
            _effect_2.position = item.transform.position;
            _effect_2.DOMove(_duoPos, 1f).SetLink(_effect_2.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0102001.ogg", Token);
                // This is the same 0-to-100 ramp as on the other side, applied to the rope at
                // _duoRopeIndex.
                DOTween.To(() => 0f, x => _duoBaoRopeLists[_duoRopeIndex].SetBlendShapeWeight(0, x), 100f, 1f)
                    .SetLink(_duoBaoAnim.gameObject).OnComplete(() =>
                    {
                        // After the increment, index−1 refers to the rope just tweened; for
                        // example, after the first answer the index is 1 and element 0 is moved
                        // and hidden.
                        _duoRopeIndex++;
                        if (_duoRopeIndex == RoundCount)
                        {
                            _duoBaoAnim.SetTrigger("Happy");
                        }
                        
                        _duoBaoRopeLists[_duoRopeIndex - 1].gameObject.SetLayer(0);
                        _duoBaoRopeMoveLists[_duoRopeIndex - 1].DOLocalMoveZ(3.5f, 0.5f).SetLink(_duoBaoRopeMoveLists[_duoRopeIndex - 1].gameObject)
                            .OnComplete(() =>
                            {
                                _duoBaoRopeLists[_duoRopeIndex - 1].gameObject.SetActive(false);
                                // Base handling comes last in this chain, about 2.5 seconds after
                                // the answer: a 1-second fly, a 1-second ramp and a 0.5-second
                                // slide.
                                base.OnAnswerRight(item);
                            });
                    });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<U::Camera>("Camera");
            _duoBaoAnim = FindObjectInGame<U::Animator>("多宝");
            _taiyiAnim = FindObjectInGame<U::Animator>("太一");
            _duoBaoEnd = FindObjectInGame<U::Transform>("多宝/多宝落点");
            _taiYiEnd = FindObjectInGame<U::Transform>("太一/太一落点");
            // Only children whose name contains the substring are collected, in child order, and
            // they must have a SkinnedMeshRenderer for the blend-shape tween to work.
            var objT = FindObjectInGame<U::Transform>("多宝/绳子");
            _duoBaoRopeLists = new List<U::SkinnedMeshRenderer>();
            for (int i = 0; i < objT.childCount; i++)
            {
                var tran = objT.GetChild(i);
                if (tran.name.Contains("红绳"))
                {
                    _duoBaoRopeLists.Add(tran.GetComponent<U::SkinnedMeshRenderer>());
                }
            }

            objT = FindObjectInGame<U::Transform>("多宝/绳子/绳子_001/绳子_002");
            _duoBaoRopeMoveLists = new List<U::Transform>();
            // Every child is collected unfiltered, so move part i pairs with rope i only if the
            // two hierarchies list them in the same order.
            for (int i = 0; i < objT.childCount; i++)
            {
                _duoBaoRopeMoveLists.Add(objT.GetChild(i));
            }

            objT = FindObjectInGame<U::Transform>("太一/绳子");
            _taiYiRopeLists = new List<U::SkinnedMeshRenderer>();
            for (int i = 0; i < objT.childCount; i++)
            {
                var tran = objT.GetChild(i);
                if (tran.name.Contains("蓝绳"))
                {
                    _taiYiRopeLists.Add(tran.GetComponent<U::SkinnedMeshRenderer>());
                }
            }

            objT = FindObjectInGame<U::Transform>("太一/绳子/pelvis/Spine1/Spine2");
            _taiYiRopeMoveLists = new List<U::Transform>();
            for (int i = 0; i < objT.childCount; i++)
            {
                _taiYiRopeMoveLists.Add(objT.GetChild(i));
            }
        }
    }
}
