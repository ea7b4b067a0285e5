using System;
using UnityEngine;
using UnityEngine.Events;

namespace Selvevo.Core
{
    /// <summary>
    /// 
    /// SetRandomIntAnimParamBehaviour class - behaviour that assigns a randomized Animator integer
    /// parameter on entering a state that is inside a Mecanim-based layer.
    /// 
    /// </summary>
    public sealed class SetRandomIntAnimParamBehaviour : StateMachineBehaviour
    {
        /// <summary>
        /// Random.Range with ints excludes its maximum, so the defaults 0 and 1 always pick 0, and
        /// minIndex 0 with maxIndex 3 picks 0, 1 or 2.
        /// </summary>
        public int minIndex = 0;
        public int maxIndex = 1;

        public string selectedStateIntParamName = "";

        private int selectedIdx = -1;

        private int selectedStateIntParamHash = 0;

        private void OnEnable()
        {
            // The hash is computed once when the behaviour is enabled, so renaming the parameter
            // at runtime has no effect until it is enabled again.
            this.selectedStateIntParamHash = Animator.StringToHash(this.selectedStateIntParamName);
        }
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            this.selectedIdx = UnityEngine.Random.Range(this.minIndex, this.maxIndex);
            
            animator.SetInteger(this.selectedStateIntParamHash, selectedIdx);
        }
    }
}
