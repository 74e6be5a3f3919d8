// Stand-in for Final IK (RootMotion.FinalIK): the CCD solver's bone chain; no IK is solved.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class CCDIK : MonoBehaviour
    {
        public IKSolverCCD solver = new IKSolverCCD();

        internal override void OnCopied()
        {
            // The copy gets its own solver; its bones still name the transforms the original names.
            var copy = new IKSolverCCD { bones = new IKSolver.Bone[solver.bones.Length], target = solver.target };
            for (var i = 0; i < copy.bones.Length; i++)
            {
                copy.bones[i] = new IKSolver.Bone { transform = solver.bones[i]?.transform };
            }
            solver = copy;
        }
    }

    public class IKSolverCCD
    {
        public IKSolver.Bone[] bones = new IKSolver.Bone[0];
        /// <summary>The transform the chain's end reaches for; none unless one is set.</summary>
        public Transform target;
    }

    public class IKSolver
    {
        public class Bone
        {
            public Transform transform;
        }
    }
}
