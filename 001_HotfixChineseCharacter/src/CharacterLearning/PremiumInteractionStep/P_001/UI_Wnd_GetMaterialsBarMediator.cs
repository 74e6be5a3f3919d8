/*
 * Drives the materials progress bar window. OnInitWidget collects three note segments, each with
 * two grid cells, records their colours and hides the bar at scale zero. OnRegistered then loads a
 * grey material asynchronously, resets the notes, scales the bar in, and broadcasts the grid
 * cells' world positions. The mediator listens for two notices: one lights a grid cell for a
 * material level, the other pops a pooled character sprite at a screen point and asks for its
 * pronunciation.
 */
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep;
using PureMVC.Patterns.Mediator;
using static Hotfix.Audio;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    public class UI_Wnd_GetMaterialsBarMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_GetMaterialsBarMediator";
        readonly UI_Wnd_GetMaterialsBarView _view;

        //每个进度条形状一样的 那一块对象
        private Transform[] _noteTransforms;

        /// <summary>
        /// Each note has two grid cells. Index i*2+j in OnInitWidget matches i*_gridNum+j only
        /// while this stays 2.
        /// </summary>
        private readonly int _gridNum= 2;

        private Transform[] _gridPoint;

        private Material _loseColorMaterial;

        /// <summary>
        /// The unlit colour, read from the prefab in OnInitWidget before any reset.
        /// </summary>
        private Color _oriColor;

        private Color _yellowColor;

        //面粉、牛奶、鸡蛋进度条的数量
        private int[] _curCollectNum;

        public UI_Wnd_GetMaterialsBarMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_GetMaterialsBarView;
           
        }
        public override List<string> ListenNotices()
        {
            List<string> result = new List<string>();
            result.Add("getcakematerialsgamecmds_update_progress_bar");
            result.Add("getcakematerialsgamecmds_show_character");
            return result;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "getcakematerialsgamecmds_update_progress_bar":
                    // args[0] must be a boxed int; a value of 3 or more is ignored by UpdateBar.
                    UpdateBar((int)args[0]);
                    
                    break;
                case "getcakematerialsgamecmds_show_character":
                    // args[0] is a screen position and args[1] the character string.
                    ShowCharacter((Vector3)args[0],(string)args[1]);
                    break;
            }
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            _curCollectNum = new int[3];

            _noteTransforms = new Transform[3];
            _gridPoint = new Transform[_gridNum*3];
            // Child 0 of the bar is skipped, and the remaining children become the notes. At most
            // three can fit, since both arrays are sized for three notes.
            for (int i = 0; i < _view.Bar.transform.childCount - 1; i++)
            {
                _noteTransforms[i] = _view.Bar.transform.GetChild(i+ 1);
                for (int j = 0; j < _gridNum; j++)
                {
                    _gridPoint[i * 2 + j] = _noteTransforms[i].transform.GetChild(j).transform;
                }
            }

            // Note 2's first cell holds the unlit colour and note 0's the lit one. These values
            // are taken from the prefab before LoadMatAndSet resets every note.
            _oriColor = _noteTransforms[2].GetChild(0).GetComponent<Image>().color;
            _oriColor = new Color(_oriColor.r, _oriColor.g, _oriColor.b, _oriColor.a);    

            _yellowColor = _noteTransforms[0].GetChild(0).GetComponent<Image>().color;
            _yellowColor = new Color(_yellowColor.r, _yellowColor.g, _yellowColor.b, _yellowColor.a);


            // The bar stays hidden until LoadMatAndSet tweens it in; if the material load fails,
            // it stays hidden.
            _view.Bar.transform. localScale = Vector3.zero;

            // One pool per character. The "all" list tracks every instance, clones included, so
            // OnRemoved can kill their tweens.
            _characterOneList=new List<GameObject>(){_view.Character_One};
            _characterTwoList=new List<GameObject>(){_view.Character_Two};
            _allCharacterList=new List<GameObject>(){_view.Character_One, _view.Character_Two};
        }

        protected override void OnRegistered()
        {
            LoadMatAndSet();
        }
        /// <summary>
        /// Returns early if the mediator was destroyed during the load or nothing loaded. In that
        /// case no notes are reset and no positions are sent.
        /// </summary>
        private async void LoadMatAndSet()
        {
            IRes<Material> mat = await  AppCore.Res.LoadAsync<Material>("p_001.seg/material/losecolormat.mat",Token);
            if (Destroyed || mat == null || mat.Result == null) return;
            _loseColorMaterial = mat.Result;
            for (int i = 0; i < _noteTransforms.Length; i++)
            {
                ResetNoteState(_noteTransforms[i]);
            }
            
            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05073.ogg");
            _view.Bar.transform.DOScale(1, 0.5f).SetLink(_view.Bar).OnComplete(() =>
            {
                // Positions are read only after the scale-in ends, so they reflect the bar's final
                // world-space size.
                Vector3[] pos=new Vector3[_gridPoint.Length] ;
                for (int i = 0; i<_gridPoint.Length; i++)
                {
                    pos[i]=_gridPoint[i].position;
                }

                AppCore.Facade.SendNotification("getcakematerialsgamecmds_note_position", new object[] { pos });
                
            });
            
        }

        /// <summary>
        /// 重新设置进入时 进度条的 状态
        /// </summary>
        /// <param name="noteTransform"></param>
        private void ResetNoteState(Transform noteTransform)
        {
            // The note background and both grid cells take the unlit colour, and child 2 gets the
            // grey material.
            noteTransform.GetComponent<Image>().color = _oriColor;
            noteTransform.GetChild(0).GetComponent<Image>().color = _oriColor;
            noteTransform.GetChild(1).GetComponent<Image>().color = _oriColor;
            noteTransform.GetChild(2).GetComponent<Image>().material = _loseColorMaterial;

        }
        /// <summary>
        /// 设置进度条
        /// </summary>
        private void SetColorNoteState(Transform noteTransform,int i)
        {
            // Lights grid cell i. Filling the last cell (i = 1) also lights the background and
            // removes the grey material from child 2.
            noteTransform.GetChild(i).GetComponent<Image>().color = _yellowColor;
            if (i==_gridNum-1)
            {
                noteTransform.GetComponent<Image>().color = _yellowColor;//背景亮色
                noteTransform.GetChild(2).GetComponent<Image>().material = null;
            }
        }
        
        /// <summary>
        /// For example, the first call for level 1 raises its count to 1 and lights cell 0. The
        /// second lights cell 1 and completes the note. A third raises the count to 3, which
        /// exceeds _gridNum, so nothing changes.
        /// </summary>
        private void UpdateBar(int level)
        {
            if (level >= _noteTransforms.Length) return;
            int childNum = 1;
            _curCollectNum[level]++;
            if (_curCollectNum[level] <= _gridNum)
            {
                childNum = _curCollectNum[level] - 1;
                SetColorNoteState(_noteTransforms[level],childNum);
            }
        }

        private List<GameObject> _allCharacterList;
        private List<GameObject> _characterOneList;
        private List<GameObject> _characterTwoList;

        /// <summary>
        /// The screen point is converted to UI camera world space with z flattened to 0. "小" draws
        /// from the Character_Two pool and any other string from Character_One, cloning under
        /// SafeArea when the pool is empty.
        /// </summary>
        private void ShowCharacter(Vector3 screenPos,string character)
        {
            GameObject showObj;
            var sPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
            sPos.z = 0;
            if (character.Equals("小"))
            {
                if (_characterTwoList.Count>0)
                {
                    showObj = _characterTwoList[0];
                    _characterTwoList.Remove(showObj);
                }
                else
                {
                    showObj = GameObject.Instantiate(_view.Character_Two, _view.SafeArea.transform);
                    _allCharacterList.Add(showObj);
                }
            }
            else
            {
                
                if (_characterOneList.Count>0)
                {
                    showObj = _characterOneList[0];
                    _characterOneList.Remove(showObj);
                }
                else
                {
                    showObj = GameObject.Instantiate(_view.Character_One, _view.SafeArea.transform);
                    _allCharacterList.Add(showObj);
                }
            }

            // The word comes from the object's name, and clones keep the source name, so the
            // pronunciation and the pool it returns to both follow which prefab it came from.
            string word = showObj.name.Contains("大") ? "大" : "小";
            showObj.SetActive(true);
            showObj.transform.localScale = Vector3.zero;
            showObj.transform.position =sPos;
            // The sprite pops to 2× in 0.15 s and then sends the pronunciation notice. After a 0.5
            // s delay it shrinks, deactivates and goes back to its pool.
            showObj.transform.DOScale(Vector3.one*2f, 0.15f).SetLink(showObj).OnComplete(() =>
            {
                AppCore.Facade.SendNotification("premiuminteractionstepcmds_play_charater_pronounciation", new object[] { word });
            });

            showObj.transform.DOScale(Vector3.zero, 0.15f).SetDelay(0.5f).SetLink(showObj).OnComplete(()
                =>
            {
                showObj.SetActive(false);
                if(word.Equals("大"))_characterOneList.Add(showObj);else _characterTwoList.Add(showObj);
            });
        }
        
        /// <summary>
        /// Tweens are killed on the bar and on every character instance before the tracking list is
        /// emptied.
        /// </summary>
        protected override void OnRemoved()
        {
            if (_view.gameObject)
            {
                _view.Bar.transform.DOKill();
            }

            for (var i = 0; i < _allCharacterList.Count; i++)
            {
                _allCharacterList[i].transform.DOKill();
            }

            _allCharacterList.Clear();
        }
    }
}
