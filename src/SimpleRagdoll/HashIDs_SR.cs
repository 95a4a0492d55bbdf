using UnityEngine;
/*Arguments must all be public so SimpleRagdoll.cs can access them.
 * Use the recommended hashing string to ID communication for Animator
 */
namespace SimpleRagdoll
{
    /// <summary>
    /// Animator hashes are computed once in Awake, and anything reading them earlier gets 0. State
    /// hashes use the "Base Layer." full path.
    /// </summary>
    public class HashIDs_SR : MonoBehaviour
    {
        public int dyingState;
        public int locomotionState;
        public int deadBool;
        public int speedFloat;
        public int sneakingBool;

        void Awake()
        {
            dyingState = Animator.StringToHash("Base Layer.Dying");
            locomotionState = Animator.StringToHash("Base Layer.Locomotion");
            deadBool = Animator.StringToHash("Dead");
            sneakingBool = Animator.StringToHash("Sneaking");
            speedFloat = Animator.StringToHash("Speed");
        }
    }
}
