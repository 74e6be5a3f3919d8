/*
 * Scene view that exposes the main camera, book object, book widget and interaction-step transform
 * as read-only properties for the mediator and its blocks.
 */
using ILRuntime.Redstone;
using XPI;
using UnityEngine;
using Babybus.Evo.AssetToolkit;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class CharacterBaseSceneView : SceneView
    {
        /// <summary>
        /// 主相机
        /// </summary>
        public GameObject MainCamera { get; private set; }
        public GameObject Book { get; private set; }
        public BookWidget Book_Widget { get; private set; }
        public Transform InteractionStep_Transform { get; private set; }
    }
}
