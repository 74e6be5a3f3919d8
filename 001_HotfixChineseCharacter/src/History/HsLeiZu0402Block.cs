/*
 * Runs a multi-round answer sequence. Each correct answer flies an effect to a display point,
 * spins a cocoon and a silk spool while a silk piece swings, uses up the current cocoon and brings
 * the next one in. Round one also animates a shader length value on the spool. Middle rounds grow
 * the spool through a precomputed scale table, and the last round shrinks away the silk holder and
 * moves the spool group to a final spot. OnStopRotate and OnStartRotate share a list of saved spin
 * speeds, so each start must follow a stop. The base OnAnswerRight runs only at the end of each
 * tween chain.
 */
using System.Collections.Generic;
using DG.Tweening;
using App.Main;
using UnityEngine;
using App.Common;
using ILRuntime.Redstone;
using UnityEngine.InputSystem;
using XPI;
using Application = UnityEngine.Application;
using int64 = System.Int64;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using BabybusEffectToolkit;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary> 蚕丝下落以及第二轮以后丝织成缏 </summary>
    public class HsLeiZu0402Block : HsGameBaseBlock
    {
        #region 变量

        public const string NAME = nameof(HsLeiZu0402Block);

        private Camera _sceneCamera;
        private Transform _canJianParent;
        private Transform _targetChengZhou;
        private Transform _siZhou;
        private Transform _targetSil;

        /// <summary>
        /// Cocoon children of the cocoon parent in hierarchy order; the entry at
        /// _currentCanJianCount is the one currently at the display point.
        /// </summary>
        private Transform[] _targetCanJians;
        /// <summary>
        /// Spin components that are toggled together: slot 0 is the current cocoon and slot 1 is
        /// the silk spool.
        /// </summary>
        private EffectAutoRotating[] _effectRotate;
        /// <summary>
        /// World position of the first cocoon, captured once; both the flying effect and each
        /// incoming cocoon head here.
        /// </summary>
        private Vector3 _showPos;
        private Transform _currentCanJian;
        private int _currentCanJianIndex;
        /// <summary>
        /// Index into _targetCanJians of the cocoon on show. It advances in the first round and in
        /// each middle round, so the last round reads index RoundCount - 1 and the cocoon parent
        /// needs at least RoundCount children.
        /// </summary>
        private int _currentCanJianCount;
        private MaterialPropertyBlock _materialBlock;
        private MeshRenderer _chengZhouMeshRender;
        /// <summary>
        /// Spool scales filled in InitGameData; x and z grow from about 0.755 at index 0 to 1.3 at
        /// index 10, while y stays 1.
        /// </summary>
        private Vector3[] _canSiScale = new Vector3[11];
        private float _midScale = 1.0f;
        /// <summary>
        /// Spin speeds saved by OnStopRotate in _effectRotate order, then restored and cleared by
        /// OnStartRotate.
        /// </summary>
        private List<Vector3> _oriRotateValue = new List<Vector3>();
        /// <summary>
        /// Scale table index for the spool. It starts at 1 and gains 2 per middle round, so the
        /// last round reads 1 + 2 × middle rounds, which stays inside the 11 entries only for at
        /// most four middle rounds.
        /// </summary>
        private int _currentIndex = 1;

        #endregion

        #region 重写

        /// <summary> 初始化数据 </summary>
        protected override void InitData()
        {
            base.InitData();
            // The answer effect comes from the common path, and one instance is enough because
            // index 0 is reused every round.
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        /// <Somamry> 初始化游戏数据 </summary>
        protected override void InitGameData()
        {
            // The step is 0.6/11 on x and z only, so entry i becomes 0.7 + 0.6·(i+1)/11; for
            // example, i = 1 gives about 0.809 and i = 10 gives 1.3.
            var value = Vector3.one * 0.6f / 11.0f;
            value.y = 0;
            for (var i = 0; i < _canSiScale.Length; i++)
            {
                _canSiScale[i] = new Vector3(0.7f, 1, 0.7f) + value * (i + 1);
            }

            var childCount = _canJianParent.childCount;
            _targetCanJians = new Transform[childCount];
            for (var i = 0; i < childCount; i++)
                _targetCanJians[i] = _canJianParent.GetChild(i);
            _materialBlock = new MaterialPropertyBlock();
            _effectRotate = new EffectAutoRotating[2];
            // Slot 0 starts on the first cocoon because _currentCanJianCount is still 0 here.
            _effectRotate[0] = _targetCanJians[_currentCanJianCount].GetComponent<EffectAutoRotating>();
            _effectRotate[1] = _siZhou.GetComponent<EffectAutoRotating>();
            // This renderer receives the _length property that round one animates.
            _chengZhouMeshRender = _siZhou.GetChild(0).GetComponent<MeshRenderer>();
            _showPos = _targetCanJians[_currentCanJianCount].position;
            // Saves the authored spin speeds and freezes both objects until the first correct
            // answer; without this, OnStartRotate would index into an empty list.
            OnStopRotate();
        }

        /// <summary> 播放答对音效 </summary>
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            // Adds the item effect's own sound on top of the base right sound.
            PlayItemEffectRightSound();
        }

        /// <summary> 回答正确 </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // Counted before the branches, so round one sees 1 and the last round sees RoundCount;
            // if RoundCount is 1, the first-round branch wins.
            _currentRoundCount++;
            PlayItemEffectFlySound();
            var itemTrans = _itemEffectTrans[0];
            // Toggling the effect off and then on restarts it (its OnDisable and OnEnable run)
            // before it is placed at the answered item.
            itemTrans.gameObject.SetActive(false);
            itemTrans.gameObject.SetActive(true);
            itemTrans.transform.position = item.transform.position;
            // Branch work starts only after the 1 s flight ends, and SetLink kills the tween if
            // the effect object is destroyed.
            itemTrans.DOMove(OnSetPos(_showPos, _sceneCamera), 1f)
                .OnComplete(() =>
                {
                    // 第一轮
                    if (_currentRoundCount == 1)
                    {
                        // 蚕丝缠绕影响
                        OnStartRotate();
                        var end = -0.51f;
                        // Tweens a local value from -0.51 to 0.71 over 0.5 s; each update writes
                        // it into the shared property block and reapplies the block to the spool
                        // renderer.
                        DOTween.To(() => { return end; }, x => end = x, 0.71f, 0.5f)
                            .OnUpdate(() =>
                            {
                                _materialBlock.SetFloat("_length", end);
                                _chengZhouMeshRender.SetPropertyBlock(_materialBlock);
                            }).SetLink(_chengZhouMeshRender.gameObject);
                        // The spent cocoon shrinks over 2 s, matching the four 0.5 s swings below;
                        // it is scaled away but stays active.
                        _targetCanJians[_currentCanJianCount].DOScale(0, 2).SetLink(_targetCanJians[_currentCanJianCount]
                            .gameObject);
                        _currentCanJianIndex++;
                        // Four 0.5 s swings between -12 and 12 degrees on z, chained through
                        // OnComplete.
                        _targetSil.DOLocalRotate(new Vector3(0, 0, -12), 0.5f)
                            .OnComplete(() =>
                            {
                                _targetSil.DOLocalRotate(new Vector3(0, 0, 12), 0.5f)
                                    .OnComplete(() =>
                                    {
                                        _targetSil.DOLocalRotate(new Vector3(0, 0, -12), 0.5f)
                                            .OnComplete(() =>
                                            {
                                                _targetSil.DOLocalRotate(new Vector3(0, 0, 12), 0.5f).OnComplete(() =>
                                                {
                                                    // Stopping before slot 0 is switched means the saved
                                                    // list holds the old cocoon's speed, which the next
                                                    // OnStartRotate applies to the new cocoon.
                                                    OnStopRotate();
                                                    // Moves on to the next cocoon, which slides to the
                                                    // display point; the base answer handling waits for
                                                    // that 1 s move.
                                                    _currentCanJianCount++;
                                                    _effectRotate[0] = _targetCanJians[_currentCanJianCount]
                                                        .GetComponent<EffectAutoRotating>();
                                                    _targetCanJians[_currentCanJianCount].DOMove(_showPos, 1f).OnComplete(
                                                        () => { base.OnAnswerRight(item); }).SetLink(
                                                        _targetCanJians[_currentCanJianCount].gameObject);
                                                });
                                            }).SetLink(_targetSil.gameObject);
                                    }).SetLink(_targetSil.gameObject);
                            }).SetLink(_targetSil.gameObject);
                    }
                    // 最后一轮
                    else if (_currentRoundCount == RoundCount)
                    {
                        // 蚕丝缠绕影响
                        OnStartRotate();
                        // In the last round, the cocoon shrinks in 1 s while the spool takes its
                        // final scale from _canSiScale[_currentIndex].
                        _targetCanJians[_currentCanJianCount].DOScale(0, 1).SetLink(_targetCanJians[_currentCanJianCount]
                            .gameObject);
                        _targetChengZhou.DOScale(_canSiScale[_currentIndex], 1f)
                            .SetLink(_targetChengZhou.gameObject);
                        _targetSil.DOLocalRotate(new Vector3(0, 0, -12), 0.5f)
                            .OnComplete(() =>
                            {
                                // Only two swings here, ending back at 0 degrees, so the chain
                                // before the hide lasts 1 s, like the scale tweens.
                                _targetSil.DOLocalRotate(new Vector3(0, 0, 0), 0.5f)
                                    .OnComplete(() =>
                                    {
                                        _targetCanJians[_currentCanJianCount].gameObject.SetActive(false);
                                        // Shrinks the silk's parent to nothing; the rotation stops
                                        // only after it has gone.
                                        _targetSil.parent.DOScale(0, 0.5f)
                                            .OnComplete(() =>
                                            {
                                                OnStopRotate();
                                                // Puts the spool and its parent back on layer 0
                                                // before moving the group to its final local
                                                // position; base handling follows the 1 s move.
                                                _targetChengZhou.gameObject.SetLayer(0);
                                                _targetChengZhou.parent.gameObject.SetLayer(0);
                                                _targetChengZhou.parent.DOLocalMove(new Vector3(0.019f, -0.225f, 0.556f), 1f)
                                                    .OnComplete(() => { base.OnAnswerRight(item); })
                                                    .SetLink(_targetChengZhou.parent.gameObject);
                                            }).SetLink(_targetChengZhou.parent.gameObject);
                                    }).SetLink(_targetSil.gameObject);
                            }).SetLink(_targetSil.gameObject);
                    }
                    // 中间轮次
                    else
                    {
                        // 蚕丝缠绕影响
                        OnStartRotate();
                        // Captured before _currentCanJianCount advances, so the completion below
                        // hides the spent cocoon and not the incoming one.
                        var trans = _targetCanJians[_currentCanJianCount];
                        trans.DOScale(0, 2f).OnComplete(() =>
                        {
                            trans.gameObject.SetActive(false);
                        }).SetLink(trans.gameObject);
                        _currentCanJianCount++;
                        // Grows the spool toward this round's scale table entry; unlike the other
                        // tweens, it has no SetLink.
                        _targetChengZhou.DOScale(_canSiScale[_currentIndex], 2f);
                        _targetSil.DOLocalRotate(new Vector3(0, 0, -12), 0.5f)
                            .OnComplete(() =>
                            {
                                _targetSil.DOLocalRotate(new Vector3(0, 0, 12), 0.5f)
                                    .OnComplete(() =>
                                    {
                                        _targetSil.DOLocalRotate(new Vector3(0, 0, -12), 0.5f)
                                            .OnComplete(() =>
                                            {
                                                _targetSil.DOLocalRotate(new Vector3(0, 0, 12), 0.5f).OnComplete(() =>
                                                    {
                                                        // Moves the scale index two steps for the next
                                                        // round; for example, round two uses index 1 and
                                                        // round three uses index 3.
                                                        _currentIndex += 2;
                                                        OnStopRotate();
                                                        _effectRotate[0] = _targetCanJians[_currentCanJianCount]
                                                            .GetComponent<EffectAutoRotating>();
                                                        // The next cocoon now fills slot 0 and slides in,
                                                        // and base handling runs when it arrives.
                                                        _targetCanJians[_currentCanJianCount]
                                                            .DOMove(_showPos, 1f).SetLink(_targetCanJians[
                                                                _currentCanJianCount].gameObject)
                                                            .OnComplete(() => { base.OnAnswerRight(item); });
                                                    })
                                                    .SetLink(_targetSil.gameObject);
                                            })
                                            .SetLink(_targetSil.gameObject);
                                    })
                                    .SetLink(_targetSil.gameObject);
                            })
                            .SetLink(_targetSil.gameObject);
                    }
                }).SetLink(itemTrans.gameObject);
        }

        /// <summary> 开始自转 </summary>
        private void OnStartRotate()
        {
            // Plays the winding sound with the true flag, then restores each saved speed by index,
            // so the list must hold at least two entries from an earlier OnStopRotate.
            Audio.Sound.Play("hscharacterleizu.seg/audio/sound/lzhd0402001.ogg",true);
            for (var i = 0; i < _effectRotate.Length; i++)
            {
                _effectRotate[i].XYZspeed = _oriRotateValue[i];
            }

            // Clearing the list makes the next OnStopRotate's entries land at indices 0 and 1.
            _oriRotateValue.Clear();
        }

        /// <summary> 结束自转 </summary>
        private void OnStopRotate()
        {
            // Stops the winding sound if an instance is found, then appends both current speeds
            // and zeroes them. A second stop without a start in between would append after the
            // first pair, and the next start would still use the first pair.
            var audio = Audio.Sound.GetInfo("hscharacterleizu.seg/audio/sound/lzhd0402001.ogg");
            audio?.Stop(false,true);
            for (var i = 0; i < _effectRotate.Length; i++)
            {
                _oriRotateValue.Add(_effectRotate[i].XYZspeed);
                _effectRotate[i].XYZspeed = Vector3.zero;
            }
        }

        #endregion

        #region UI事件
        #endregion

        #region 私有方法

        protected override void FindGameObject()
        {
            base.FindGameObject();
            // InitGameData reads _canJianParent and _siZhou, so these lookups must be done before
            // it runs.
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _targetChengZhou = this.FindObjectInGame<Transform>("新汉字-丝轴/新汉字-蚕丝-0.52~0.71");
            _targetSil = this.FindObjectInGame<Transform>("丝父对象/丝 Z12~ -12");
            _canJianParent = this.FindObjectInGame<Transform>("蚕茧们");
            _siZhou = this.FindObjectInGame<Transform>("新汉字-丝轴");
        }

        #endregion
    }
}
