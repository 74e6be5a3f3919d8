// Stand-in for the app's DynamicNavMeshBuilder engine-side script: rebuilds the navigation mesh around
// `trackingTarget`. No navigation mesh is built here, so a rebuild only logs.
using UnityEngine;

public class DynamicNavMeshBuilder : MonoBehaviour
{
    public Transform trackingTarget;

    public void UpdateNavMesh()
    {
        Debug.Log($"[DynamicNavMeshBuilder] {name}: rebuild around {(trackingTarget != null ? trackingTarget.name : "nothing")}: no navigation mesh here");
    }

    public void UpdateNavMeshAsync()
    {
        Debug.Log($"[DynamicNavMeshBuilder] {name}: rebuild (async) around {(trackingTarget != null ? trackingTarget.name : "nothing")}: no navigation mesh here");
    }
}
