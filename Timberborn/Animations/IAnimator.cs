/*
 * Common contract for controlling animation playback, reading the current clip's timing, detecting
 * completion and seeking.
 */
namespace Timberborn.Animations
{
    public interface IAnimator
    {
        bool Enabled { get; set; }
        float Speed { set; }
        float Time { get; }
        float RepeatedTime { get; }
        string AnimationName { get; }
        float AnimationLength { get; }
        bool PlayingFinished { get; }
        void SetTime(float time);
    }
}
