/*
 * Story map scene view exposing the UI frame, camera, camera widget, path and checkpoint objects,
 * with protected setters so that only subclasses assign them.
 */
using XPI;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapBaseSceneView: SceneView
    {
        public GameObject UI_Frm_StoryMap { get; protected set; }
                
        public GameObject MapCamera { get; protected set; }
                
        public StoryMapCameraWidget MapCamera_Widget { get; protected set; }
                
        public GameObject Path { get; protected set; }
                
        public GameObject CheckpointObject { get; protected set; }
    }
}
