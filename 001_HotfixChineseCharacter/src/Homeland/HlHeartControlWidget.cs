/*
 * Keeps a pool of heart widgets and gives each one shown or moved the next word from a list.
 * InitHeartControlData must run first: it finds the heart target point and the template heart
 * among the children, loads the word list from HomelandProxy, and reorders a working copy with
 * ChineseCharacterUtility.OutOfOrder. ShowHeart and MoveHeart both reuse the first heart that
 * reports itself unused, or clone the template when none is free. GetTargetWord takes words from
 * the front of the working copy and rebuilds it from the stored list when it runs out.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Video;
using Log = XPI.Log;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.Homeland
{

public class HlHeartControlWidget : BaseWidget
{
    /// <summary>
    /// Template heart cloned by InitHeart; it is the transform's second child.
    /// </summary>
    private GameObject _heartPrafab;
    //缓存需要使用的列表---提供本次需要使用的，要展示的---一开始进来就初始化对应待展示列表
    private List<string> _staticWordLists = new List<string>();
    //缓存需要使用的列表---提供本次需要使用的，要展示的---一开始进来就初始化对应待展示列表
    private List<string> _currentWordLists = new List<string>();
    //当前的爱心列表
    private List<HlHeartHeartWidget> _currentHeartList = new List<HlHeartHeartWidget>();
    /// <summary>
    /// The heart most recently given a word; ShowHeart hides it before choosing another.
    /// </summary>
    private HlHeartHeartWidget _currentShowHeart;
    /// <summary>
    /// 爱心生成点
    /// </summary>
    private Vector3 _heartBornPos;
    /// <summary>
    /// 爱心目标中心位置
    /// </summary>
    private Vector3 _heartTargetPos;

    public void InitHeartControlData()
    {
        // The target point is the first grandchild of the first child, so the prefab hierarchy
        // must keep that order.
        _heartTargetPos = transform.GetChild(0).GetChild(0).position;
        _heartPrafab = transform.GetChild(1).gameObject;
        _staticWordLists = Facade.GetProxy<HomelandProxy>("HomelandProxy").GetDefaultDownloadWordLists();
        // Works on a copy so removing used words never changes the list held as _staticWordLists.
        _currentWordLists = new List<string>(_staticWordLists);
        ChineseCharacterUtility.OutOfOrder(_currentWordLists);
    }

    public void SetHeartBornPos(Vector3 bornPos, Vector3 offset)
    {
        _heartBornPos = bornPos;
        // Takes z from the template heart, then adds the whole offset: bornPos (1,2,5), template z
        // 0 and offset (0,0.5,0) give (1,2.5,0).
        _heartBornPos.z = _heartPrafab.transform.position.z;
        _heartBornPos += offset;
    }

    public void ResetHeart()
    {
        for (int i = 0; i < _currentHeartList.Count; i++)
        {
            _currentHeartList[i].ResetHeart();
        }
    }

    public bool ShowHeart(float heartScale = 1f,  float heartOffsetY = 0.75f )
    {
        if (_currentShowHeart != null)
        {
            // Hides the previous heart at once (time 0), so only one heart is shown through this
            // method at a time.
            _currentShowHeart.HideHeart(0f);
            _currentShowHeart = null;
        }
        bool isFind = false;
        //目标生成点，生成词/字
        for (int i = 0; i < _currentHeartList.Count; i++)
        {
            if (_currentHeartList[i].GetIsUsed()==false)
            {
                //找到未使用的爱心
                Log.Info("找到可利用的"+ _currentHeartList[i].gameObject.name);
                _currentHeartList[i].ShowHeart(_heartTargetPos,GetTargetWord(), _heartBornPos, heartScale);
                _currentShowHeart = _currentHeartList[i];
                isFind = true;
                break;
            }
        }
        if (isFind == false)
        {
            Log.Info("不存在可利用爱心，重新实例化一个");
            HlHeartHeartWidget heartWidget  =  InitHeart();
            _currentHeartList.Add(heartWidget);
            heartWidget.ShowHeart(_heartTargetPos,GetTargetWord(), _heartBornPos, heartScale);
            _currentShowHeart = heartWidget;
        }
        // Returns true on every path.
        return true;
    }

    private HlHeartHeartWidget InitHeart()
    {
        GameObject heartObject = UnityEngine.Object.Instantiate(_heartPrafab, _heartPrafab.transform.parent);
        // Count is read before the caller adds the clone, so with two hearts pooled the new one
        // gets suffix 3.
        heartObject.name = "爱心-" + (_currentHeartList.Count + 1);
        heartObject.SetActive(true);
        // The clone is parented beside the template and activated before AddWidget wraps it.
        return AddWidget<HlHeartHeartWidget>(heartObject.transform);
    }

    private string GetTargetWord()
    {
        // When every word has been handed out, the stored list is copied and reordered again, so
        // words repeat only after the whole set is used.
        if (_currentWordLists.Count == 0)
        {
            _currentWordLists = new List<string>(_staticWordLists);
            ChineseCharacterUtility.OutOfOrder(_currentWordLists);
        }
        string targetWord = _currentWordLists[0];
        _currentWordLists.RemoveAt(0);
        return targetWord;
    }

    /// <summary>
    /// Unlike ShowHeart, this does not hide the heart shown before; it just makes the chosen heart
    /// the current one and passes moveEndCallback to it.
    /// </summary>
    public void MoveHeart(float heartScale, float heartOffsetY, Vector3 targetPos,Action moveEndCallback)
    {
        //目标生成点，生成词/字
        bool isFind = false;
        for (int i = 0; i < _currentHeartList.Count; i++)
        {
            if (_currentHeartList[i].GetIsUsed()==false)
            {
                //找到未使用的爱心
                Log.Info("找到可利用的"+ _currentHeartList[i].gameObject.name);
                _currentShowHeart = _currentHeartList[i];
                isFind = true;
                break;
            }
        }
        if (isFind == false)
        {
            Log.Info("不存在可利用爱心，重新实例化一个");
            HlHeartHeartWidget heartWidget  =  InitHeart();
            _currentHeartList.Add(heartWidget);
            _currentShowHeart = heartWidget;
        }
        _currentShowHeart.MoveHeart(targetPos,GetTargetWord(),_heartBornPos,heartScale,moveEndCallback);
    }

    protected HlHeartControlWidget(Transform transform)
        : base(transform)
    {
    }
}
}
