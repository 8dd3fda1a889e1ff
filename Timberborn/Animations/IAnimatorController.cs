/*
 * Drives an animator through named float and bool parameters, lists its animation names, and
 * switches it on or off.
 */
using System.Collections.Generic;

namespace Timberborn.Animations
{
    public interface IAnimatorController
    {
        IEnumerable<string> AnimationNames { get; }
        bool HasParameter(string parameterName);
        void SetFloat(string parameterName, float value);
        void SetBool(string parameterName, bool state);
        void Enable();
        void Disable();
    }
}
