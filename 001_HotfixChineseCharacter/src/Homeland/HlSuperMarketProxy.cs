/*
 * Acts as the shared hub for a supermarket scene, holding references to its camera, cashier,
 * furniture, carts and sprites for other widgets to read. Touch input controls are registered by
 * name and bound to finger ids. From the active controls it works out the camera limit area and
 * sends it as a notification. Voice sequences run as coroutines on the current scene: the spoken
 * cashier total, tool names, mission lines and a looping guide prompt. Floating name pops come
 * from a reused pool, and SaveData snapshots sprites and outside bags into HomelandProxy. The
 * camera widget, mainCamera and spriteList must be assigned before the input, raycast and sprite
 * queries are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DecalPainting;
using DG.Tweening;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using TMPro;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using Debug = UnityEngine.Debug;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketProxy : BaseProxy
    {
        public const string NAME = "HlSuperMarketProxy";
        public const int CHECK_IGNORE_CLICK_DELTA = 30;
        /// <summary>
        /// Assigned only through SetCurrentCameraWidget; AddInputControl, RemoveInputControl and
        /// the edge-callback methods dereference it without a null check, so it must be set before
        /// any input or edge callback is registered.
        /// </summary>
        HlSuperMarketCameraWidget _cameraWidget;

        public HlSuperMarketCameraWidget SuperMarketCameraWidget
        {
            get { return _cameraWidget; }
        }

        public void SetCurrentCameraWidget(HlSuperMarketCameraWidget cameraWidget)
        {
            _cameraWidget = cameraWidget;
        }
        public HlSuperMarketFurnitureCashier _cashierWidget;
        public bool isFirstInGuide = true;

        public bool hasOpenClickMask;

        public int state;

        public bool isPrePareFinish;
        public HlSuperMarketFurnitureFruit fruitFurniture;
        public string todayDiscountToolName;

        public int totalMoney;

        public bool isPhoneType;

        public bool isCanScan;

        public HlSuperMarketOutSideArea outSideArea;

        public HlSuperMarketFurnitureCandy candyRoom;

        /// <summary>
        /// 超市越界后 对应的碰撞
        /// </summary>
        public List<string> lockToolNameList;

        public const string SPRITE_CHECK_NAME = "WheelBarrowAndSprite";
        public const string SPRITE_AREA = "超市-精灵放置区";
        /// <summary>
        /// Replaces any earlier list with the direct children of the given parent, in hierarchy
        /// order; grandchildren are not collected. The resulting index is the slot number returned
        /// by GetSpriteBornPoint and GetSpriteBornPointNum.
        /// </summary>
        public void SetSpriteBornPoints(Transform spriteBornParent)
        {
            spriteBornPoints = new List<Transform>();
            for (int i = 0, j = spriteBornParent.childCount; i < j; i++)
            {
                spriteBornPoints.Add(spriteBornParent.GetChild(i));
            }
        }

        public Transform waterMelonTrans;

        /// <summary>
        /// A born point counts as free when it has no children, so the first empty slot in list
        /// order wins; for example, if slots 0 and 1 already hold a sprite and slot 2 is empty,
        /// this returns (slot 2, 2). When every slot is occupied it returns (null, -1).
        /// </summary>
        public (Transform targetTrans, int num) GetSpriteBornPoint()
        {
            for (int i = 0; i < spriteBornPoints.Count; i++)
            {
                if (spriteBornPoints[i].childCount == 0)
                {
                    return (spriteBornPoints[i], i);
                }
            }
            return (null, -1);
        }

        /// <summary>
        /// Reverse lookup of a born point's index by reference equality; logs an error and returns
        /// -1 when the transform is not one of the registered points.
        /// </summary>
        public int GetSpriteBornPointNum(Transform trans)
        {
            for (int i = 0; i < spriteBornPoints.Count; i++)
            {
                if (spriteBornPoints[i] == trans)
                {
                    return i;
                }
            }
            Log.Error("找不到对应的福层级对象 检查检查");
            return -1;

        }

        /// <summary>
        /// Same pattern as SetSpriteBornPoints: rebuilds the list from the parent's direct children
        /// only.
        /// </summary>
        public void SetWheelBarrowBornPoints(Transform wheelBarrowBornParent)
        {
            wheelBarrowBornPoints = new List<Transform>();
            for (int i = 0, j = wheelBarrowBornParent.childCount; i < j; i++)
            {
                wheelBarrowBornPoints.Add(wheelBarrowBornParent.GetChild(i));
            }
        }

        public Dictionary<int, IRes<GameObject>> _wheelBarrowTypeDic;
        /// <summary>
        /// The dictionary is created lazily, and TryAdd keeps the first resource registered for a
        /// type number, so a second call with the same number is silently ignored.
        /// </summary>
        public void SetWheelBarrowTypeDic(int typeNum, IRes<GameObject> res)
        {
            if (_wheelBarrowTypeDic == null)
            {
                _wheelBarrowTypeDic = new Dictionary<int, IRes<GameObject>>();
            }
            _wheelBarrowTypeDic.TryAdd(typeNum, res);
        }
        /// <summary>
        /// Returns null both when nothing was ever registered and when the type number is unknown.
        /// </summary>
        public IRes<GameObject> GetWheelBarrowType(int typeNum)
        {
            if (_wheelBarrowTypeDic == null)
            {
                return null;
            }
            if (_wheelBarrowTypeDic.ContainsKey(typeNum))
            {
                return _wheelBarrowTypeDic[typeNum];
            }
            return null;
        }

        GameObject _showNewEffect;
        /// <summary>
        /// A single effect instance is loaded and instantiated on first use and then reused; each
        /// call moves and rescales it, replays it, and finally activates the object passed in.
        /// </summary>
        public void ShowNewEffect(GameObject gameObject, Vector3 pos, float localScale)
        {
            if (null == _showNewEffect)
            {
                var showEffectRes = AppCore.Res.Load<GameObject>("homeland.seg/prefab/通用变身效果01_场景层_holder.prefab");
                _showNewEffect = UnityEngine.GameObject.Instantiate(showEffectRes.Result);
            }
            // Turning the effect off before placing it and on again afterwards restarts it even
            // when it is already visible from a previous call.
            _showNewEffect.SetActive(false); //显示变身动画
            _showNewEffect.transform.position = pos;
            _showNewEffect.transform.localScale = new Vector3(localScale, localScale, localScale);
            _showNewEffect.SetActive(true);
            App.Main.EffectManager.ShowHolders(_showNewEffect.name, null);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 是否在拖动摄像机
        /// </summary>
        public bool IsDragCamera { get; private set; }
        /// <summary>
        /// Starting a camera drag while a sprite is being followed calls RemoveCurrentFollowSprite,
        /// so the followed sprite is not dragged along with the camera.
        /// </summary>
        public void UpdateDragCameraState(bool dragCamera)
        {
            IsDragCamera = dragCamera;
            if (IsDragCamera && CurrentFollowSprite != null)  // 当前对象跟摄像机一起拖
            {
                RemoveCurrentFollowSprite();
            }
        }
        // 场景中不同对象在拖拽中触碰到边缘的回调方法，对象名及回调
        Dictionary<string, Action<Vector3>> _sceneObjDragEdgeCallbackDic = new Dictionary<string, Action<Vector3>>();
        // 最大输入数量
        int _maxInput = 3;
        // 已输入UI管理器
        List<HlSuperMarketInputControl> _inputControlLists = new List<HlSuperMarketInputControl>();

        // 当前拖拽小车的集合
        List<WheelBarrowAndSpriteWidget> _currentMissionSprites = new List<WheelBarrowAndSpriteWidget>();

        public Vector3 cashierSpritePos = new Vector3(10.67f, 0f, 0.846f);
        public Vector3 insideLimitSpritePos = new Vector3(14f, 0, -1);

        public Camera mainCamera;

        public List<Transform> spriteBornPoints;

        public List<Transform> wheelBarrowBornPoints;

        public HlSuperMarketProxy() : base(NAME)
        {

        }
        protected override void OnRegistered()
        {

        }

        protected override void OnRemoved()
        {

        }

        /// <summary>
        /// 添加超界时对应碰撞体禁止点击
        /// </summary>
        /// <param name="toolName"></param>
        public void AddLockToolName(string toolName)
        {
            if (lockToolNameList == null)
            {
                lockToolNameList = new List<string>();
            }
            lockToolNameList.Add(toolName);
        }

        /// <summary>
        /// 移除超界碰撞体
        /// </summary>
        /// <param name="toolName"></param>
        public void RemoveLockToolName(string toolName)
        {
            if (lockToolNameList != null && lockToolNameList.Contains(toolName))
            {
                lockToolNameList.Remove(toolName);
            }
        }

        Ray _ray;
        RaycastHit[] _hits;
        /// <summary>
        /// Casts a ray from the current mouse position through mainCamera and returns the first hit
        /// whose name contains the given text. RaycastAll results are not sorted by distance, so
        /// the match is not necessarily the nearest; the ray and hit array are kept in shared
        /// fields and overwritten by every call.
        /// </summary>
        public (bool, Transform) IsHitSomething(string name)
        {
            var isHit = false;
            Transform hitCollider = null;
            _ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                if (null != _hits[i].transform)
                {
                    if (_hits[i].transform.name.Contains(name))
                    {
                        isHit = true;
                        hitCollider = _hits[i].transform;
                        break;
                    }
                }
            }
            return (isHit, hitCollider);
        }

        /// <summary>
        /// Same substring search as IsHitSomething, but from any screen point such as a touch
        /// position instead of the mouse.
        /// </summary>
        public (bool, Transform) RayIsHitSomething(string name, Vector3 vec)
        {
            var isHit = false;
            Transform hitCollider = null;
            _ray = mainCamera.ScreenPointToRay(vec);
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                if (null != _hits[i].transform)
                {
                    if (_hits[i].transform.name.Contains(name))
                    {
                        isHit = true;
                        hitCollider = _hits[i].transform;
                        break;
                    }
                }
            }
            return (isHit, hitCollider);
        }

        int _thousandNum = 0;
        int _hundredNum = 0;
        int _tenNum = 0;
        int _coinNum = 0;

        CoroutineID _readCashierFinishVoiceCor;
        CoroutineID _readPartVoiceCor;

        public bool _isReadingCashierFinishVoice;
        bool _isReadingPartVoice;

        /// <summary>
        /// Splits totalMoney into decimal places by subtraction; for example 3406 gives thousands
        /// 3, hundreds 4, tens 0 and units 6. Values of 10000 or more leave a thousands count above
        /// 9.
        /// </summary>
        private void CalculateTotalNum()
        {
            int tempNum = totalMoney;
            _thousandNum = tempNum / 1000;
            _hundredNum = (tempNum - _thousandNum * 1000) / 100;
            _tenNum = (tempNum - _thousandNum * 1000 - _hundredNum * 100) / 10;
            _coinNum = tempNum - _thousandNum * 1000 - _hundredNum * 100 - _tenNum * 10;
        }

        /// <summary>
        /// Reads the total aloud place by place. An opening clip comes first, then each nonzero
        /// place plays its digit clip followed by that place's unit clip, except the units place,
        /// which plays only its digit. An extra clip is inserted where a zero place sits between
        /// spoken places. A closing clip ends the sequence, and the flag is cleared when it
        /// finishes.
        /// </summary>
        public IEnumerator ReadCashierFinishVoiceCor()
        {
            CalculateTotalNum();
            float voiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07125.ogg").Length;
            yield return Coro.Wait(voiceLen);
            if (_thousandNum != 0)
            {
                // The flag is set before starting the digit coroutine, and ReadPartVoiceCor clears
                // it once its clip has played; the loop below polls it each frame so the unit clip
                // never overlaps the digit.
                _isReadingPartVoice = true;
                ReadPartVoice(_thousandNum);
                while (_isReadingPartVoice)
                {
                    yield return null;
                }
                float tempVoiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07114.ogg").Length;
                yield return Coro.Wait(tempVoiceLen);
            }
            if (_hundredNum != 0)
            {
                _isReadingPartVoice = true;
                ReadPartVoice(_hundredNum);
                while (_isReadingPartVoice)
                {
                    yield return null;
                }
                float tempVoiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07115.ogg").Length;
                yield return Coro.Wait(tempVoiceLen);
            }
            else
            {
                // Zero hundreds after a nonzero thousands: the extra clip plays only if something
                // still follows. For 1005 it plays once here; for 1000 it does not play, because
                // tens and units are both zero.
                if (_thousandNum != 0)
                {
                    if (_tenNum != 0 || _coinNum != 0)
                    {
                        float tempVoiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07103.ogg").Length;
                        yield return Coro.Wait(tempVoiceLen);
                    }
                }
            }

            if (_tenNum != 0)
            {
                _isReadingPartVoice = true;
                ReadPartVoice(_tenNum);
                while (_isReadingPartVoice)
                {
                    yield return null;
                }
                float tempVoiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07113.ogg").Length;
                yield return Coro.Wait(tempVoiceLen);
            }
            else
            {
                // Zero tens between nonzero hundreds and units inserts the extra clip. For 1205
                // the order is: opening, 1, thousands unit, 2, hundreds unit, extra clip, 5,
                // closing.
                if (_hundredNum != 0 && _coinNum != 0)
                {
                    float tempVoiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07103.ogg").Length;
                    yield return Coro.Wait(tempVoiceLen);
                }

            }
            if (_coinNum != 0)
            {
                _isReadingPartVoice = true;
                ReadPartVoice(_coinNum);
                while (_isReadingPartVoice)
                {
                    yield return null;
                }
            }
            voiceLen = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07126.ogg").Length;
            yield return Coro.Wait(voiceLen);
            _isReadingCashierFinishVoice = false;
        }

        public void ReadCashierFinishVoice()
        {
            // The coroutine id is kept so StopReadCashierFinishVoice can cancel the sequence
            // midway.
            _readCashierFinishVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ReadCashierFinishVoiceCor());
        }

        public void StopReadCashierFinishVoice()
        {
            // The digit coroutine is cancelled only when a main sequence is tracked; both flags
            // are cleared so no later poll waits on a stopped digit.
            if (_readCashierFinishVoiceCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_readCashierFinishVoiceCor);
                _readCashierFinishVoiceCor = null;
                _isReadingCashierFinishVoice = false;
                if (_readPartVoiceCor != null)
                {
                    SGlobal.CurrentScene.Coroutine.Remove(_readPartVoiceCor);
                    _readPartVoiceCor = null;
                    _isReadingPartVoice = false;
                }
            }
        }

        void ReadPartVoice(int num)
        {
            _readPartVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ReadPartVoiceCor(num));
        }

        /// <summary>
        /// Plays the single clip for a digit 1 to 9 and waits its length before clearing the flag.
        /// Any other number matches no case, so nothing plays, the wait is zero and the flag clears
        /// right away.
        /// </summary>
        IEnumerator ReadPartVoiceCor(int num)
        {
            float readtime = 0;
            switch (num)
            {
                case 9:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07112.ogg").Length;
                    break;
                case 8:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07111.ogg").Length;
                    break;
                case 7:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07110.ogg").Length;
                    break;
                case 6:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07109.ogg").Length;
                    break;
                case 5:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07108.ogg").Length;
                    break;
                case 4:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07107.ogg").Length;
                    break;
                case 3:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07106.ogg").Length;
                    break;
                case 2:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07105.ogg").Length;
                    break;
                case 1:
                    readtime = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/vjld07104.ogg").Length;
                    break;
            }
            yield return Coro.Wait(readtime);
            _isReadingPartVoice = false;
        }

        /// <summary>
        /// Uses the first sprite in spriteList whose transform name contains the given text and
        /// asks it whether its goods are full; returns false when no sprite matches.
        /// </summary>
        public bool CheckWheelBarrowIsFullGoods(string barrow)
        {
            var isFull = false;
            for (int i = 0; i < spriteList.Count; i++)
            {
                if (spriteList[i] != null && spriteList[i].transform.name.Contains(barrow))
                {
                    isFull = spriteList[i].CheckIsFullGoods();
                    break;
                }
            }
            return isFull;
        }

        /// <summary>
        /// Same name lookup as above, returning that sprite's isOutSide flag, or false if none
        /// matches.
        /// </summary>
        public bool CheckWheelBarrowIsOutSide(string barrow)
        {
            var isOutSide = false;
            for (int i = 0; i < spriteList.Count; i++)
            {
                if (spriteList[i] != null && spriteList[i].transform.name.Contains(barrow))
                {
                    isOutSide = spriteList[i].isOutSide;
                    break;
                }
            }
            return isOutSide;
        }

        List<GameObject> _toolNamePop;

        /// <summary>
        /// 显示道具浮想框 返回读名字语音时长
        /// </summary>
        public float ShowToolPop(string toolName, Vector3 pos, bool isExcelName = true, bool isAutoHidePop = true, bool isRotate = false, float scale = 1f)
        {
            // The first call loads and instantiates a single pop, moves it to layer 4 and leaves
            // it hidden, so the reuse loop below picks it up at once.
            if (_toolNamePop == null)
            {
                _toolNamePop = new List<GameObject>();
                var popRes = AppCore.Res.Load<GameObject>("homeland.seg/prefab/道具浮想框.prefab");
                _toolNamePop.Add(GameObject.Instantiate(popRes.Result));
                ChineseCharacterUtility.ChangeLayer(_toolNamePop[0].transform, 4);
                _toolNamePop[0].SetActive(false);
            }
            else
            {
                // A pop already visible under this tool name means the name is on screen, so
                // nothing replays and 0 seconds is returned. Otherwise every pop is hidden so only
                // one name shows at a time.
                if (_toolNamePop.Exists(x => x.name == toolName && x.activeSelf))
                {
                    return 0f;
                }
                HideAllToolPop();
            }

            float readTime = 0f;
            var isNeedNewPop = true;
            // Reuses the first hidden pop. Its name becomes the tool name, which is how the
            // visibility check above recognises it on the next call.
            for (var i = 0; i < _toolNamePop.Count; i++)
            {
                if (!_toolNamePop[i].activeSelf)
                {
                    isNeedNewPop = false;
                    _toolNamePop[i].name = toolName;
                    // Starting from zero scale lets SetShowState grow the pop in with a tween.
                    _toolNamePop[i].transform.localScale = Vector3.zero;
                    _toolNamePop[i].SetActive(true);
                    _toolNamePop[i].transform.position = pos;
                    var text = _toolNamePop[i].transform.Find("Text (TMP)").GetComponent<TMP_Text>();
                    if (isExcelName)
                    {
                        // With isExcelName the display text comes from the table lookup keyed by
                        // the tool name; otherwise the raw string is shown.
                        text.text = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").SuperMarketToolGeShowToolName(toolName);
                    }
                    else
                    {
                        text.text = toolName;
                    }
                    // The voice length becomes the auto-hide delay, so the pop stays up while its
                    // name is being read.
                    readTime = ReadToolName(toolName);
                    SetShowState(_toolNamePop[i].transform, isAutoHidePop, isRotate, scale, readTime);
                    break;
                }
            }

            // Runs only when no hidden pop was found; it clones the template at index 0 and adds
            // the copy to the pool.
            if (isNeedNewPop)
            {
                var newPop = GameObject.Instantiate(_toolNamePop[0]);
                _toolNamePop.Add(newPop);
                newPop.name = toolName;
                var popTrans = newPop.transform;
                // A clone made from a pop whose y scale was flipped for rotation has its y scale
                // made positive again, and its text scale likewise, before the show animation.
                if (popTrans.localScale.y < 0f)
                {
                    var tempScale = popTrans.localScale;
                    tempScale.y *= -1f;
                    popTrans.localScale = tempScale;
                    tempScale = popTrans.Find("浮想框/Text (TMP)").localScale;
                    if (tempScale.y < 0f)
                    {
                        tempScale.y *= -1f;
                    }
                    popTrans.Find("浮想框/Text (TMP)").localScale = tempScale * scale;
                }
                popTrans.localScale = Vector3.zero;
                newPop.SetActive(true);
                ChineseCharacterUtility.ChangeLayer(popTrans, 4);
                popTrans.position = pos;
                var text = popTrans.Find("浮想框/Text (TMP)").GetComponent<TMP_Text>();
                if (isExcelName)
                {
                    text.text = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").SuperMarketToolGeShowToolName(toolName);
                }
                else
                {
                    text.text = toolName;
                }
                readTime = ReadToolName(toolName);
                SetShowState(popTrans, isAutoHidePop, isRotate, scale, readTime);
            }
            return readTime;
        }

        /// <summary>
        /// Grows the pop to half of the requested scale over 0.125 seconds. When isAutoHidePop is
        /// set, a delayed sequence hides it after disTime seconds, which ShowToolPop passes as the
        /// voice length.
        /// </summary>
        void SetShowState(Transform trans, bool isAutoHidePop, bool isRotate, float scale = 1f, float disTime = 1.5f)
        {
            var targetScale = Vector3.one * 0.5f * scale;
            // For rotated pops the text's y scale is forced negative and the pop's own target y
            // scale is negated. The two flips cancel, so the text stays readable while the frame
            // is turned over.
            if (isRotate)
            {
                targetScale = trans.Find("Text (TMP)").localScale;
                if (targetScale.y > 0f)
                {
                    targetScale.y *= -1f;
                }
                trans.Find("Text (TMP)").localScale = targetScale;
                targetScale = Vector3.one * 0.5f * scale;
                targetScale.y *= -1f;
            }
            // Killing tweens on the transform also removes a pending hide sequence, because that
            // sequence is registered with SetTarget on the same transform; without this, an
            // earlier hide could close a freshly shown pop.
            trans.DOKill();
            trans.DOScale(targetScale, 0.125f).SetLink(trans.gameObject).OnComplete(() =>
            {
                if (isAutoHidePop)
                {
                    // SetLink ties the delayed hide to the pop's GameObject, so the tween is
                    // cleaned up with the object.
                    DOTween.Sequence().AppendInterval(disTime).AppendCallback(() =>
                    {
                        SetHideState(trans);
                    }).SetTarget(trans).SetLink(trans.gameObject);
                }
            });
            trans.localEulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Hides the pop and renames it to a fixed placeholder so ShowToolPop's active-name check
        /// no longer matches it. Any negative y scales left by a rotated show are made positive
        /// again.
        /// </summary>
        void SetHideState(Transform trans)
        {
            trans.DOKill();
            trans.gameObject.SetActive(false);
            trans.name = "后备浮想框";
            if (trans.localScale.y < 0f)
            {
                var tempScale = trans.localScale;
                tempScale.y *= -1f;
                trans.localScale = tempScale;
                tempScale = trans.Find("Text (TMP)").localScale;
                if (tempScale.y < 0f)
                {
                    tempScale.y *= -1f;
                }
                trans.Find("Text (TMP)").localScale = tempScale;
            }
        }

        /// <summary>
        /// Only deactivates each pop; names, scales and any pending hide tweens are left as they
        /// are.
        /// </summary>
        public void HideAllToolPop()
        {
            if (_toolNamePop != null && _toolNamePop.Count > 0)
            {
                for (var i = 0; i < _toolNamePop.Count; i++)
                {
                    _toolNamePop[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Stops a mission line first, so the tool name is not spoken over it. The voice path is
        /// built from the table row's voice key in lower case; an unknown tool name fails in the
        /// table lookup.
        /// </summary>
        public float ReadToolName(string toolName)
        {
            StopReadSpriteMissionWord();
            var voiceKey = Hotfix.Table.Finder.Get<HlSuperMarketTool>(toolName).ToolNameVoiceKey.ToLower();
            var voicePath = "homelandsupermarket.seg/audio/voice/" + voiceKey + ".ogg";
            var voiceInfo = Audio.Voice.GetInfo(voicePath);
            // If the same clip is already playing, it is not restarted and only the remaining time
            // is returned; for example, with a 2.0 second clip at 0.5 seconds in, the result is
            // 1.5.
            if (voiceInfo != null && voiceInfo.IsPlaying)
            {
                return voiceInfo.Length - voiceInfo.Source.time;
            }
            return Audio.Voice.Play(voicePath).Length;
        }

        CoroutineID _loopGuideVoiceCor;
        /// <summary>
        /// Any running loop is stopped first, so the null check that follows always passes and only
        /// one loop exists at a time.
        /// </summary>
        public void StartLoopGuideVoice(string loopVoiceKey, string firstVoiceKey = null)
        {
            StopLoopGuideVoice();
            if (_loopGuideVoiceCor == null)
            {
                _loopGuideVoiceCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, LoopGuideVoiceCor(loopVoiceKey, firstVoiceKey));
            }
        }

        public void StopLoopGuideVoice()
        {
            if (_loopGuideVoiceCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_loopGuideVoiceCor);
                _loopGuideVoiceCor = null;
            }
        }

        /// <summary>
        /// The optional first clip plays once, followed by a 0.2 second gap. The loop clip then
        /// repeats with a 5 second pause after each play, indefinitely, until StopLoopGuideVoice
        /// removes the coroutine.
        /// </summary>
        public IEnumerator LoopGuideVoiceCor(string loopVoiceKey, string firstVoiceKey = null)
        {
            if (firstVoiceKey != null)
            {
                yield return Coro.Wait(Audio.Voice.Play(firstVoiceKey).Length + 0.2f);
            }
            var isLoop = true;
            while (isLoop)
            {
                yield return Coro.Wait(Audio.Voice.Play(loopVoiceKey).Length);
                yield return Coro.Wait(5f);
            }
        }

        /// <summary>
        /// 引导时按住购物车永久拖拽用
        /// </summary> 
        public bool isCanClick;

        /// <summary>
        /// 道具永久拖拽
        /// </summary>
        public bool isCanEnterCashier;

        public bool isInGuide;
        public bool isInGuideDrag;

        public bool isChangeWallLayer;
        /// <summary>
        /// 限制区间枚举
        /// </summary>
        public enum SuperMarketLimitAreaType
        {
            /// <summary>
            /// Numeric order matters: SetCurrentLimitAreaType keeps the largest value among active
            /// inputs, so a later member takes precedence over an earlier one.
            /// </summary>
            默认 = 0,
            果蔬限制区 = 1,
            玩具限制区 = 2,
            生鲜限制区 = 3,
            零食限制区 = 4,
            收银限制区 = 5,
            户外限制区 = 6,
            室内限制区 = 7,
        }

        /// <summary>
        /// 超市区域枚举（*对应表格 展示用 不要修改类型）
        /// </summary>
        public enum SuperMarketAreaType
        {
            /// <summary>
            /// Members after the first take implicit values 1 to 5 in declaration order.
            /// </summary>
            果蔬 = 0,
            玩具,
            冷鲜,
            零食,
            收银,
            户外,
        }

        /// <summary>
        /// 节日（时令有效果的类型）
        /// </summary>
        public HolidayType type;


        /// <summary>
        /// 当前限制区间
        /// </summary>
        SuperMarketLimitAreaType _currentLimitAreaType = SuperMarketLimitAreaType.默认;
        /// <summary>
        /// Kept separate from IsDragCamera; it only affects the input limit in CheckIsMaxInput and
        /// is reset by ResetInput.
        /// </summary>
        bool _isDragCamera;
        public void SetIsDragCameraInInputControl(bool isDragCamera)
        {
            _isDragCamera = isDragCamera;
        }

        /// <summary>
        /// 检测是否已经超出输入可控制上限
        /// </summary>
        /// <returns></returns>
        public bool CheckIsMaxInput()
        {
            // A camera drag occupies one touch, so one fewer object input is allowed; with
            // _maxInput at 3, the limit is reached at 2 registered controls while dragging and at
            // 3 otherwise.
            if (_isDragCamera) // 检测到当前正在拖动摄像机
            {
                return _inputControlLists.Count >= _maxInput - 1;
            }
            return _inputControlLists.Count >= _maxInput;
        }

        public void ResetInput()
        {
            _isDragCamera = false;
            ForceEndAllInput();
        }

        /// <summary>
        /// Input controls are identified by InputName alone, so two controls with the same name
        /// count as one.
        /// </summary>
        public bool CheckIsContainTargetInput(string inputName)
        {
            if (_inputControlLists.Exists(x => x.InputName == inputName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A control whose name is already registered is ignored entirely, with no touch binding
        /// and no limit-area update.
        /// </summary>
        public void AddInputControl(HlSuperMarketInputControl inputControl, Transform parent = null, bool isForceAttach = false)
        {
            if (CheckIsContainTargetInput(inputControl.InputName))
            {
                return;
            }
            _inputControlLists.Add(inputControl);
            Log.Info("++++++ 登记输入管理 ++++++" + inputControl.InputName, Color.green);
            // Forced attachment binds finger id 0 without raycasting, both on the control and in
            // the camera widget's touch map.
            if (isForceAttach)
            {
                Log.Info($"++++++ 登记输入 强制绑定touchId   ++++++{0}  {inputControl.InputName} ", Color.green);
                inputControl.SetTouchId(0);
                _cameraWidget.SetTouchIdLinkInputControl(0, inputControl);
            }
            else
            {
                AttachTouchId(inputControl, parent);
            }

            // Each new control can raise the camera limit area, so it is recalculated after every
            // registration.
            SetCurrentLimitAreaType();
        }

        /// <summary>
        /// Finds which current touch is over the control's object and links that finger id on both
        /// the control and the camera widget. Two passes are made over all touches, and a failure
        /// of both passes is only logged.
        /// </summary>
        void AttachTouchId(HlSuperMarketInputControl inputControl, Transform parent)
        {
            // In the editor input comes from the mouse, so no finger id is bound.
            if (Application.isEditor)  // 在编辑器状态下用鼠标模拟点击
            {
                return;
            }
            var isSuccess = false;
            for (var i = 0; i < Input.touches.Length; i++)
            {
                var touch = Input.touches[i];
                // First pass: a touch counts when a hit collider within 1000 units has exactly the
                // control's name.
                var hits = Physics.RaycastAll(mainCamera.ScreenPointToRay(touch.position), 1000);
                for (var j = 0; j < hits.Length; j++)
                {
                    if (hits[j].transform.name == inputControl.InputName)
                    {
                        Log.Info($"++++++ 登记输入 绑定touchId   ++++++{touch.fingerId}  {inputControl.InputName} ", Color.green);
                        isSuccess = true;
                        inputControl.SetTouchId(touch.fingerId);
                        _cameraWidget.SetTouchIdLinkInputControl(touch.fingerId, inputControl);
                        break;
                    }
                }
                if (isSuccess)
                {
                    return;
                }
            }

            // 当前所有碰撞盒没有对应已登记touchId
            // 基本是贴图当前碰撞体上 时用的
            Log.Info("当前所有碰撞体 绑定touchId失败 从父对象开始检测", Color.red);
            // Second pass, for colliders nested under the control: a hit qualifies when its name
            // exists somewhere beneath parent and one of its ancestors is named after the control.
            // With a null parent GetTransform returns null, so this pass binds nothing.
            for (var i = 0; i < Input.touches.Length; i++)
            {
                var touch = Input.touches[i];
                var hits = Physics.RaycastAll(mainCamera.ScreenPointToRay(touch.position), 1000);
                for (var j = 0; j < hits.Length; j++)
                {
                    // Relies on Unity's implicit conversion of an Object reference to bool, which
                    // is true for a found, non-destroyed transform.
                    if (GetTransform(parent, hits[j].transform.name))
                    {
                        Log.Info($"当前碰撞体：{hits[j].transform.name} 在{parent.name} 找到目标对象，检查父层级", Color.red);
                        if (HasTargetParent(hits[j].transform, inputControl.InputName))
                        {
                            Log.Info($"当前碰撞体：{hits[j].transform.name} 检查父层级存在{inputControl.InputName} ", Color.red);
                            Log.Info($"++++++ 登记输入 绑定touchId   ++++++{touch.fingerId}  {inputControl.InputName} ", Color.red);
                            isSuccess = true;
                            inputControl.SetTouchId(touch.fingerId);
                            _cameraWidget.SetTouchIdLinkInputControl(touch.fingerId, inputControl);
                            break;
                        }
                    }
                }
                if (isSuccess)
                {
                    return;
                }
            }

            Log.Info(inputControl.InputName + " 未找到touch对象 检查一下", Color.red);
        }

        /// <summary>
        /// Depth-first search by name: the direct Find is tried first at each level, then each
        /// child subtree in order; returns null for a null target or when no match exists.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            if (target == null)
            {
                return null;
            }
            Transform childTransform = target.Find(childName);
            if (childTransform != null)
            {
                return childTransform;
            }

            Transform resultTransform = null;
            for (int i = 0; i < target.childCount; i++)
            {
                childTransform = target.GetChild(i);

                resultTransform = GetTransform(childTransform, childName);

                if (resultTransform != null)
                    return resultTransform;
            }

            return null;
        }

        /// <summary>
        /// Walks up from the target's parent, not the target itself, comparing names exactly; it
        /// returns false at the root.
        /// </summary>
        protected bool HasTargetParent(Transform target, string parentName)
        {
            if (target == null)
            {
                return false;
            }

            var tempTList = target.parent;
            while (tempTList != null)
            {
                if (tempTList.name == parentName)
                {
                    return true;
                }
                tempTList = tempTList.parent;
            }

            return false;
        }

        /// <summary>
        /// Removes the first registered control with the same name, clears its finger link in the
        /// camera widget, resets its touch id to -1 and recalculates the limit area. An unknown
        /// control is only logged.
        /// </summary>
        public void RemoveInputControl(HlSuperMarketInputControl inputControl)
        {
            // 遍历查找
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].InputName == inputControl.InputName)
                {
                    Log.Info($"------ 移除输入管理 -------    {inputControl.TouchId}  {inputControl.InputName}", Color.green);
                    _cameraWidget.RemoveTouchIdLinkInputControl(inputControl.TouchId);
                    inputControl.SetTouchId(-1);
                    _inputControlLists.RemoveAt(i);
                    SetCurrentLimitAreaType();
                    return;
                }
            }
            Log.Info("检查检查 未找到目标inputControl：" + inputControl.InputName, Color.red);
        }

        /// <summary>
        /// Takes the highest limit type among all registered controls, or the default when none
        /// remain; for example, a fruit-area control (1) plus a cashier-area control (5) gives 5.
        /// The camera notification is sent only when the value changes.
        /// </summary>
        void SetCurrentLimitAreaType()
        {
            var limitAreaType = SuperMarketLimitAreaType.默认;

            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].LimitAreaType > limitAreaType)
                {
                    limitAreaType = _inputControlLists[i].LimitAreaType;
                }
            }
            if (limitAreaType != _currentLimitAreaType)
            {
                _currentLimitAreaType = limitAreaType;
                AppCore.Facade.SendNotification("hlsupermarketcameracmds_update_camera_limit", _currentLimitAreaType);
                Log.Info(" 当前限制区间更改为 ：" + _currentLimitAreaType.ToString(), Color.magenta);
            }
        }
        /// <summary>
        /// 强制重置输入控制
        /// </summary>
        public void ForceEndAllInput()
        {
            // The original count bounds the loop, and index 0 is used each time, so if ending an
            // input removes it from the list the next control moves up. The Count guard skips
            // passes once the list is empty.
            var tempCount = _inputControlLists.Count;
            for (int i = 0; i < tempCount; i++)
            {
                if (_inputControlLists.Count > 0)
                {
                    _inputControlLists[0].ForceEndInput();
                }
            }
            // Whatever ForceEndInput left behind is cleared, and the limit area is then
            // recalculated, which returns it to the default.
            if (tempCount != 0)
            {
                _inputControlLists.Clear();

            }
            SetCurrentLimitAreaType();
        }

        /// <summary>
        /// Registers a per-input callback for when a dragged object reaches the screen edge, and
        /// switches on edge checking in the camera widget.
        /// </summary>
        public void SetSceneObjDragEdgeCallback(string inputName, Action<Vector3> inEdgeCallback, bool isSetWallToWaterLayer = false)
        {
            // A duplicate name keeps the first callback and only logs, but edge checking and the
            // wall-layer request below still run.
            if (_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback重复注册：" + inputName, Color.red);
            }
            else
            {
                _sceneObjDragEdgeCallbackDic.Add(inputName, inEdgeCallback);
            }
            _cameraWidget.isNeedJudgeScreenEdge = true;
            // The flag records the layer change so RemoveSceneObjDragEdgeCallback restores it even
            // when its own argument is false.
            if (isSetWallToWaterLayer)
            {
                isChangeWallLayer = true;
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_drag_item_change_wall_layer", 4);
            }
        }
        public void RemoveSceneObjDragEdgeCallback(string inputName, bool isSetWallToDefaultLayer = true)
        {
            // Edge checking is switched off on every removal, regardless of how many other
            // callbacks are still registered.
            _cameraWidget.isNeedJudgeScreenEdge = false;

            if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
            {
                Log.Info("SetSceneObjDragEdgeCallback 没有找到注册对象：" + inputName, Color.red);
            }
            else
            {
                _sceneObjDragEdgeCallbackDic.Remove(inputName);
            }
            // The wall layer is reset when either the caller asks for it or an earlier
            // registration changed it, and the flag is cleared.
            if (isSetWallToDefaultLayer || isChangeWallLayer)
            {

                isChangeWallLayer = false;
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_drag_item_change_wall_layer", 0);
            }
        }

        /// <summary>
        /// The edge position is forwarded to registered callbacks. Missing names are ignored, so
        /// callers may pass an input with no callback.
        /// </summary>
        public void UpdateCameraEdgePos(Vector3 pos, string inputName = "")
        {
            // In the editor there are no per-finger inputs, so every registered callback receives
            // the position; on device only the callback for the named input is called.
            if (Application.isEditor)
            {
                foreach (var item in _sceneObjDragEdgeCallbackDic)
                {
                    item.Value(pos);
                }
            }
            else
            {
                if (!_sceneObjDragEdgeCallbackDic.ContainsKey(inputName))
                {
                    return;
                }
                _sceneObjDragEdgeCallbackDic[inputName](pos);
            }

        }

        /// <summary>
        /// 检查手上是否有拖拽小车
        /// </summary>
        /// <returns></returns>
        public bool CheckHasSpriteOnDrag()
        {
            // Any registered input whose name contains the sprite marker counts as a cart being
            // dragged.
            for (int i = 0; i < _inputControlLists.Count; i++)
            {
                if (_inputControlLists[i].InputName.Contains(SPRITE_CHECK_NAME))
                {
                    Log.Info("当前手上有拖拽精灵：" + _inputControlLists[i].InputName + " 跳出关闭ui检测");
                    return true;
                }
            }
            return false;
        }

        public int GetMissionSpriteCount()
        {
            if (_currentMissionSprites == null)
            {
                return 0;
            }
            return _currentMissionSprites.Count;
        }

        /// <summary>
        /// 永久拖拽放位置
        /// </summary>
        public void StopTargetMissionSprite(string toolName)
        {
            // Every mission sprite whose mission includes the tool stops moving, and all of them
            // resume together 5 seconds later.
            var tempList = GetTargetMissionSprite(toolName);
            if (tempList != null && tempList.Count > 0)
            {
                for (var i = 0; i < tempList.Count; i++)
                {
                    tempList[i].StopAllMove();
                }
                StopMissionSpriteMove(tempList, 5f).Forget();
            }
        }
        // 取点击位置目标精灵
        public WheelBarrowAndSpriteWidget GetTargetSprite(string spriteName)
        {
            // Substring match on the transform name, returning the first in spriteList order;
            // unlike the checks above, entries are not null-checked here.
            for (var i = 0; i < spriteList.Count; i++)
            {
                if (spriteList[i].transform.name.Contains(spriteName))
                {
                    return spriteList[i];
                }
            }
            return null;
        }

        // 取目标工具对应小车
        List<WheelBarrowAndSpriteWidget> GetTargetMissionSprite(string toolName)
        {
            // Collects every mission sprite whose CheckMission accepts the tool; the result is an
            // empty list when none match and null only if the list itself is null.
            if (_currentMissionSprites == null)
            {
                return null;
            }
            var tempList = new List<WheelBarrowAndSpriteWidget>();
            for (var i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].CheckMission(toolName))
                {
                    tempList.Add(_currentMissionSprites[i]);
                }
            }
            return tempList;
        }
        /// <summary>
        /// 停止当前精灵挪动用力过猛导致超界
        /// </summary>
        /// <param name="targetSprites"></param>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        async UniTaskVoid StopMissionSpriteMove(List<WheelBarrowAndSpriteWidget> targetSprites, float waitTime)
        {
            // Cancellation of _token does not throw; the Destroyed check that follows keeps the
            // sprites from resuming after the proxy has gone.
            await UniTask.DelaySeconds(waitTime, false, PlayerLoopTiming.Update, _token).SuppressCancellationThrow();
            if (Destroyed)
            {
                return;
            }
            for (int i = 0; i < targetSprites.Count; i++)
            {
                targetSprites[i].ContinueMove();
            }
        }

        /// <summary>
        /// No loop break, so when several sprites have an active buy mission the last one in the
        /// list is returned.
        /// </summary>
        public WheelBarrowAndSpriteWidget GetOneBuyMissionSprite()
        {
            WheelBarrowAndSpriteWidget oneTarget = null;
            for (var i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i].SuperMarketBuyMission != null && _currentMissionSprites[i].SuperMarketBuyMission.activeSelf)
                {
                    oneTarget = _currentMissionSprites[i];
                }
            }
            return oneTarget;
        }
        /// <summary>
        /// Duplicates are not checked, so adding the same widget twice lists it twice.
        /// </summary>
        public void SetCurrentMissionSprite(WheelBarrowAndSpriteWidget spriteWidget)
        {
            if (_currentMissionSprites == null)
            {
                _currentMissionSprites = new List<WheelBarrowAndSpriteWidget>();
            }
            _currentMissionSprites.Add(spriteWidget);
        }

        public void RemoveCurrentMissionSprite(WheelBarrowAndSpriteWidget spriteWidget)
        {
            if (_currentMissionSprites == null)
            {
                return;
            }
            for (var i = 0; i < _currentMissionSprites.Count; i++)
            {
                if (_currentMissionSprites[i] == spriteWidget)
                {
                    _currentMissionSprites.RemoveAt(i);
                }
            }
        }

        List<string> _currentMissionVoiceKey;
        List<HlSuperMarketFurnitureBaseWidget> _missionFurniture;

        /// <summary>
        /// 当前任务语音
        /// </summary>
        IEnumerator ReadSpriteMissionWordCor(string toolName, int sex)
        {
            // The table returns a list of voice keys for the tool and sex; the first two entries
            // are played back to back, each awaited for its full length.
            var voiceKey = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").SuperMarketToolGeMissionVoiceKey(toolName, sex);
            if (voiceKey == null)
            {
                yield break;
            }
            float voiceLen1 = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/" + voiceKey[0] + ".ogg").Length;
            yield return Coro.Wait(voiceLen1);
            float voiceLen2 = Audio.Voice.Play("homelandsupermarket.seg/audio/voice/" + voiceKey[1] + ".ogg").Length;
            yield return Coro.Wait(voiceLen2);

            // Clearing these lets ReadSpriteMissionWord start the same tool's line again.
            _isReading = false;
            _tempVoiceStr = null;
        }

        List<string> _currentMissionVoiveKey;
        ITimeHandler _currentMissionVoiveTimeHandle;

        public List<HlSuperMarketSceneWheelBarrowWidget> sceneWheelBarrowWidgets;

        bool _isReading = false;
        string _tempVoiceStr;
        CoroutineID _readMissionCor;
        /// <summary>
        /// Repeated requests for the tool that is currently being read are ignored, so tapping the
        /// same item does not restart its line; a different tool stops the current line first.
        /// </summary>
        public void ReadSpriteMissionWord(string toolName, int sex)
        {
            if (_isReading && _tempVoiceStr == toolName)
            {
                return;
            }
            StopReadSpriteMissionWord();
            _isReading = true;
            _tempVoiceStr = toolName;
            _readMissionCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ReadSpriteMissionWordCor(toolName, sex));
        }

        /// <summary>
        /// Clears the reading state before removing the coroutine. ReadToolName calls this, so
        /// speaking a tool name cuts off a mission line.
        /// </summary>
        public void StopReadSpriteMissionWord()
        {
            _isReading = false;
            _tempVoiceStr = null;
            if (_readMissionCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_readMissionCor);
            }
        }

        /// <summary>
        /// Each furniture widget is stored once; later duplicates are ignored.
        /// </summary>
        public void AddMissionFurniture(HlSuperMarketFurnitureBaseWidget furnitureBaseWidget)
        {
            if (_missionFurniture == null)
            {
                _missionFurniture = new List<HlSuperMarketFurnitureBaseWidget>();
            }
            if (!_missionFurniture.Contains(furnitureBaseWidget))
            {
                _missionFurniture.Add(furnitureBaseWidget);
            }
        }

        /// <summary>
        /// Returns the first registered furniture that holds the tool, or null when none does.
        /// </summary>
        public HlSuperMarketFurnitureBaseWidget GetMissionFurniture(string toolName)
        {
            for (var i = 0; i < _missionFurniture.Count; i++)
            {
                if (_missionFurniture[i].CheckIsToolIn(toolName))
                {
                    return _missionFurniture[i];
                }
            }
            return null;
        }


        /// <summary>
        ///  举个例子 当前任务是大西瓜 大软糖  他们的路有重合 方法会随机拿一个出来使用 导致会都放在一个购物车上
        /// </summary>
        public WheelBarrowAndSpriteWidget GetMissionSprite()
        {
            if (_currentMissionSprites == null)
            {
                return null;
            }
            for (var i = 0; i < _currentMissionSprites.Count; i++)
            {
                WheelBarrowAndSpriteWidget tempWidget = _currentMissionSprites[i];
                if (tempWidget.isInCashier || tempWidget.isOutSide)
                {
                    continue;
                }
                return tempWidget;
            }
            return null;
        }

        /// <summary>
        /// Reports whether the mission target is on screen. For cart tool names the matching scene
        /// cart is checked; for other tools, the tool on its furniture. Both tests need the
        /// target's box bounds to touch the camera frustum and its x position to lie within 3 units
        /// of the camera's.
        /// </summary>
        public bool CheckCurrentSpriteMissionArea(string toolName)
        {
            if (toolName.Contains("购物车"))
            {
                Plane[] planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);
                var toolNameStr = "WheelBarrowTypeTwo(Clone)";
                // Cart names map to clone names; the _02 name and any other cart name fall back to
                // the type-two cart.
                switch (toolName)
                {
                    case "超市_答题_购物车_02":
                        break;
                    case "超市_答题_购物车_03":
                        toolNameStr = "WheelBarrowTypeThree(Clone)";
                        break;
                    case "超市_答题_购物车_04":
                        toolNameStr = "WheelBarrowTypeFour(Clone)";
                        break;
                }
                for (int i = 0; i < sceneWheelBarrowWidgets.Count; i++)
                {
                    if (toolNameStr == sceneWheelBarrowWidgets[i].transform.name)
                    {
                        return GeometryUtility.TestPlanesAABB(planes, sceneWheelBarrowWidgets[i].transform.GetComponent<BoxCollider>().bounds) && Mathf.Abs(mainCamera.transform.position.x - sceneWheelBarrowWidgets[i].transform.position.x) < 3;
                    }
                }
                // No scene cart with the mapped name gives false.
                return false;
            }
            else
            {
                if (_missionFurniture == null)
                {
                    return false;
                }
                Plane[] planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);
                // The furniture holding the tool is found first, and the tool's collider bounds
                // are then taken from it.
                var tempTool = GetMissionFurniture(toolName).GetTool(toolName);
                return GeometryUtility.TestPlanesAABB(planes, tempTool._tempTool.BoxCollider.bounds) && Mathf.Abs(mainCamera.transform.position.x - tempTool.transform.position.x) < 3;
            }
        }

        List<GameObject> _oriGoList;
        /// <summary>
        /// Builds a draggable object named after the tool. The registered original with the same
        /// name takes precedence over the argument, and the last matching entry wins. When no
        /// original exists, a candy is generated instead.
        /// </summary>
        public GameObject CreateObject(string toolName, GameObject oriGo = null, Transform parent = null)
        {
            for (var i = 0; i < _oriGoList.Count; i++)
            {
                if (toolName == _oriGoList[i].transform.name)
                {
                    oriGo = _oriGoList[i];
                }
            }
            if (null == oriGo)
            {
                return CreateOneSugar(toolName);
            }
            // The wrapper is the object that gets dragged: it holds a hidden copy of the original
            // and a box collider copied from a reference collider.
            var dragGo = new GameObject();
            dragGo.name = toolName;
            dragGo.transform.SetParent(parent);
            dragGo.transform.localPosition = Vector3.zero;

            var tempGo = GameObject.Instantiate(oriGo, dragGo.transform);
            tempGo.transform.localPosition = Vector3.zero;
            tempGo.SetActive(false);
            var collider = dragGo.AddComponent<BoxCollider>();

            // With a parent, the collider copies the parent's box; otherwise it copies the box on
            // the original's grandparent, which therefore must carry a BoxCollider.
            if (null != parent)
            {
                collider.center = parent.GetComponent<BoxCollider>().center;
                collider.size = parent.GetComponent<BoxCollider>().size;
            }
            else
            {
                parent = oriGo.transform.parent.parent;
                collider.center = parent.GetComponent<BoxCollider>().center;
                collider.size = parent.GetComponent<BoxCollider>().size;
            }
            return dragGo;
        }

        /// <summary>
        /// The text after the last underscore is read as the candy number, so a name ending in "_2"
        /// generates candy 2. The result is renamed to the plain lollipop name and given a 0.5 unit
        /// box collider.
        /// </summary>
        GameObject CreateOneSugar(string toolName)
        {
            var temps = toolName.Split("_");
            var body = candyRoom.GenerateCandy(temps[^1].ToInt(), false);
            body.name = "超市_零食_糖果屋_棒棒糖";
            var baseBoxCollider = body.gameObject.AddComponent<BoxCollider>();
            baseBoxCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
            return body;
        }

        /// <summary>
        /// The original is renamed to the tool name, because CreateObject finds originals by
        /// comparing names.
        /// </summary>
        public void UpdateOriGoList(GameObject oriGo, string toolName)
        {
            if (_oriGoList == null)
            {
                _oriGoList = new List<GameObject>();
            }
            oriGo.name = toolName;
            _oriGoList.Add(oriGo);
        }

        public List<HlSuperMarketOutSideBag> outSideBags;

        /// <summary>
        /// Rebuilds both snapshots on each call and hands them to HomelandProxy. Each non-null
        /// sprite records its id, flags, active missions, goods, cart type and position; each
        /// outside bag with items is recorded by its index.
        /// </summary>
        public void SaveData()
        {
            spriteDataList = new List<HomelandProxy.spriteData>();
            outbagDataDic = new Dictionary<int, List<string>>();
            HomelandProxy.spriteData spriteData = new HomelandProxy.spriteData();
            for (int i = 0; i < spriteList.Count; i++)
            {
                if (spriteList[i] != null)
                {
                    var tempSprite = spriteList[i];
                    spriteData.spriteId = spriteList[i].spriteId;
                    spriteData.isOutSide = tempSprite.isOutSide;
                    spriteData.isGoodInBag = tempSprite.shoppingBag.transform.childCount > 0;
                    spriteData.isCashierMission = tempSprite.SuperMarketCashierGo != null && tempSprite.SuperMarketCashierGo.activeSelf;
                    spriteData.isFinishShopCashierMission = tempSprite.isFinishShopCashier;
                    spriteData.isCarMission = tempSprite.SuperMarketCarMission != null && tempSprite.SuperMarketCarMission.activeSelf;
                    spriteData.isShopMission = tempSprite.SuperMarketBuyMission != null && tempSprite.SuperMarketBuyMission.activeSelf;
                    // Mission details are copied only when that mission object is active.
                    if (spriteData.isShopMission)
                    {
                        spriteData.missionFinish = tempSprite._superMarketMission._finish;
                        spriteData.missionToolList = tempSprite._superMarketMission._toolNameList;
                    }
                    if (spriteData.isCarMission)
                    {
                        spriteData.carMissionToolName = tempSprite.currentFloatingCarType;
                    }
                    spriteData.goodsList = new List<string>();
                    // Goods come from the shopping bag's children when it has any; otherwise from
                    // the sprite's tool string list, which is stored by reference rather than
                    // copied.
                    if (spriteData.isGoodInBag)
                    {
                        for (int j = 0; j < tempSprite.shoppingBag.transform.childCount; j++)
                        {
                            var goodsName = tempSprite.shoppingBag.transform.GetChild(j).transform.name;
                            // A lollipop's child count is turned into a trailing "_n" suffix, the
                            // same form CreateOneSugar parses: 4 children give "_1", 3 give "_2",
                            // and any other count gives "_3".
                            if (tempSprite.shoppingBag.transform.GetChild(j).transform.name.Contains("棒棒糖"))
                            {
                                var tempNum = tempSprite.shoppingBag.transform.GetChild(j).transform.childCount;
                                string tempInfo = null;
                                switch (tempNum)
                                {
                                    case 3:
                                        tempInfo = "_2";
                                        break;
                                    case 4:
                                        tempInfo = "_1";
                                        break;
                                    default:
                                        tempInfo = "_3";
                                        break;
                                }
                                goodsName += tempInfo;
                            }
                            spriteData.goodsList.Add(goodsName);
                        }
                    }
                    else
                    {
                        spriteData.goodsList = tempSprite.toolStrList;
                    }

                    spriteData.wheelBarrowType = tempSprite.CurrentWheelBarrowTypeNum;
                    spriteData.pos = tempSprite.transform.position;

                    spriteDataList.Add(spriteData);
                }
            }
            if (outSideBags != null && outSideBags.Count > 0)
            {
                for (int i = 0; i < outSideBags.Count; i++)
                {
                    if (outSideBags[i]._shoppingStrList != null && outSideBags[i]._shoppingStrList.Count > 0)
                    {
                        // Keys are list positions, so the data pairs with bags in the same order
                        // when it is restored.
                        outbagDataDic.Add(i, outSideBags[i]._shoppingStrList);
                    }
                }
            }

            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetEnterCandySpriteData(spriteDataList);
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetEnterCandyOutBagData(outbagDataDic);
        }
        public List<HomelandProxy.spriteData> spriteDataList;
        public Dictionary<int, List<string>> outbagDataDic;

        List<HlSuperMarketTagWidget> _tagWidgets;
        public void AddTagWidget(HlSuperMarketTagWidget tag)
        {
            if (_tagWidgets == null)
            {
                _tagWidgets = new List<HlSuperMarketTagWidget>();
            }
            _tagWidgets.Add(tag);
        }

        /// <summary>
        /// Switches clicking on every registered tag by toggling its box collider.
        /// </summary>
        public void SetTagInteractive(bool isInteractive)
        {
            if (_tagWidgets != null && _tagWidgets.Count > 0)
            {
                for (var i = 0; i < _tagWidgets.Count; i++)
                {
                    _tagWidgets[i].boxCollider.enabled = isInteractive;
                }
            }
        }

        public WheelBarrowAndSpriteWidget CurrentFollowSprite { get; private set; }
        public WheelBarrowAndSpriteWidget CurrentCashierSprite { get; private set; }

        public HlSuperMarketToolPhone PhoneWidget { get; private set; }
        public void SetPhoneWidget(HlSuperMarketToolPhone phoneWidget)
        {
            PhoneWidget = phoneWidget;
        }
        public HlSuperMarketCashPart CashWidget { get; private set; }
        public void SetCashWidget(HlSuperMarketCashPart cashPart)
        {
            CashWidget = cashPart;
        }
        public WheelBarrowAndSpriteWidget currentWaitToCashierSprite;
        public List<WheelBarrowAndSpriteWidget> spriteList;

        /// <summary>
        /// 当前收银桌对象
        /// </summary>
        /// <param name="wheelBarrowAndSpriteWidget"></param>
        public void SetCurrentCashierSprite(WheelBarrowAndSpriteWidget wheelBarrowAndSpriteWidget)
        {
            // The sprite leaves the waiting state and is marked as in the cashier, which also
            // makes GetMissionSprite skip it.
            CurrentCashierSprite = wheelBarrowAndSpriteWidget;
            CurrentCashierSprite.isWaitingCashier = false;
            CurrentCashierSprite.isInCashier = true;
        }
        public void ResetCurrentCashierSprite()
        {
            CurrentCashierSprite = null;
        }
        /// <summary>
        /// 永久拖拽对象
        /// </summary>
        /// <param name="wheelBarrowAndSpriteWidget"></param>
        public void SetCurrentFollowSprite(WheelBarrowAndSpriteWidget wheelBarrowAndSpriteWidget)
        {
            // The previous follow sprite is released with RemoveFollowState before the new one is
            // stored, so at most one sprite is followed.
            ResetCurrentFollowSprite();
            CurrentFollowSprite = wheelBarrowAndSpriteWidget;
        }
        public void ResetCurrentFollowSprite()
        {
            if (CurrentFollowSprite != null)
            {
                CurrentFollowSprite.RemoveFollowState();
                CurrentFollowSprite = null;
            }
        }
        public void RemoveCurrentFollowSprite(bool isCheckSprite = false, WheelBarrowAndSpriteWidget referSprite = null)
        {
        }
    }
}
