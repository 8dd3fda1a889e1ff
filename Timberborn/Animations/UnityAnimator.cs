/*
 * Wraps the Unity Animator on the same game object as an IAnimator, always reading and seeking the
 * current state of layer 0.
 */
using UnityEngine;

namespace Timberborn.Animations
{
    internal class UnityAnimator : MonoBehaviour, IAnimator
    {
        private Animator _animator;

        public bool Enabled { get => _animator.enabled; set => _animator.enabled = value; }
        public float Speed { set => _animator.speed = value; }
        /// <summary>
        /// Gives the state's short name hash as decimal text, not its written name.
        /// </summary>
        public string AnimationName => _animator.GetCurrentAnimatorStateInfo(0).shortNameHash.ToString();
        public float AnimationLength => _animator.GetCurrentAnimatorStateInfo(0).length;
        /// <summary>
        /// A normalized time above 1 means one full length has passed, and an ongoing transition
        /// does not count as finished.
        /// </summary>
        public bool PlayingFinished => _animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !_animator.IsInTransition(0);
        public float Time => _animator.GetCurrentAnimatorStateInfo(0).normalizedTime * AnimationLength;
        public float RepeatedTime => _animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1 * AnimationLength;

        public void Awake()
        {
            _animator = GetComponent<Animator>();
            _animator.enabled = false;
        }

        public void SetTime(float time)
        {
            var info = _animator.GetCurrentAnimatorStateInfo(0);
            // Converts seconds to normalized time. For example, 1.5 s in a 3 s clip gives 0.5.
            _animator.Play(info.shortNameHash, 0, time / info.length);
            // A zero-delta update applies the jump now without advancing playback.
            _animator.Update(0);
        }
    }
}
