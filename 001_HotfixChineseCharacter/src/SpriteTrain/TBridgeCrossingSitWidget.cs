/*
 * A bridge slot holding one word and at most one stone transform; IsStoneEmpty reports whether a
 * stone is held. AddStone reparents the given stone onto the slot with zero local position and
 * rotation and the scale of the "SA" marker. DeleteStone only clears the reference and leaves the
 * object alone.
 */
using ILRuntime.Redstone.UGUIProxies;
using static XPI.Res;
using PureMVC.Interfaces;
using System;
using UnityEngine.EventSystems;
using Hotfix;
using UnityEngine;
using Random = System.Random;
using Transform = UnityEngine.Transform;


namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TBridgeCrossingSitWidget : BaseWidget
    {
        private string _wordString;
        
        public Transform sit;
        //石头
        public Transform stone;

        public string GetWordValue => _wordString;
        
        public void SetWord(string str)
        {
            _wordString = str;
        }

        public void AddStone(Transform t)
        {
            stone = t;
            stone.SetParent(transform);
            
            stone.localPosition = Vector3.zero;
            
            stone.localEulerAngles = Vector3.zero;
            
            // Copies the marker's local scale so an adopted stone matches the slot's size.
            stone.localScale = sit.localScale;
        }
        
        public void DeleteStone()
        {
            stone = null;
        }
        

        public bool IsStoneEmpty()
        {
            return stone == null;
        }
        protected TBridgeCrossingSitWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            sit = BaseView.FindObject("SA",transform).transform;
            // Takes a direct child "Stone" if present, else a child of the "SA" marker.
            stone = transform.Find("Stone");
            if (stone == null)
            {
                stone = sit.Find("石桥");
            }
        }
    }
}
