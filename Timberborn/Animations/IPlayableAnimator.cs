/*
 * Extends IAnimator with named, looped or backwards playback, stopping, and change notification.
 */
using System;

namespace Timberborn.Animations
{
    public interface IPlayableAnimator : IAnimator
    {
        event EventHandler AnimationChanged;
        bool PlayBackwards { set; }
        void Play(string animationName, bool looped = true);
        void Stop();
    }
}
