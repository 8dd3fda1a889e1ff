/*
 * Checks that initializing a game-context entity gives every Animator in its hierarchy, the
 * child's too, an IAnimator. It also checks that this IAnimator reports the state's name hash and
 * length, starts out disabled, and turns speed and normalized time into Time, PlayingFinished and
 * RepeatedTime.
 */
using Example;
using Host;
using Timberborn.Animations;
using UnityEngine;
using Xunit;

namespace Tests
{
  public class AnimationsTest
  {
    [Fact]
    public void EveryAnimatorGetsADecoratorThatDrivesItsSpeedTimeAndFinishedState()
    {
      GameObject windmill = new(), gear = new();
      gear.transform.parent = windmill.transform;
      Animator blades = windmill.AddComponent<Animator>();
      // The state is given as the serialized field, as the prefab's controller would supply it;
      // name hash 11 is expected back as the animation name "11".
      Context.SetSerializedField(blades, "_state", new AnimatorStateInfo { shortNameHash = 11, length = 3 });
      gear.AddComponent<Animator>();
      Map.Load("Game").InitializeEntity(windmill);
      Assert.NotNull(gear.GetComponent<IAnimator>());

      IAnimator animator = windmill.GetComponent<IAnimator>();
      Assert.Equal(("11", 3f, false), (animator.AnimationName, animator.AnimationLength, animator.Enabled));
      animator.Enabled = true;
      animator.Speed = 2;
      // With length 3 and speed 2, each Update(1) adds 1 × 2 / 3 to normalized time, so Time reads
      // 2 after one step and 4 after two. Passing the length of 3 marks it finished, and
      // RepeatedTime wraps 4 to 4 − 3 = 1.
      blades.Update(1);
      Assert.Equal((2f, false), (animator.Time, animator.PlayingFinished));
      blades.Update(1);
      Assert.Equal((4f, true), (animator.Time, animator.PlayingFinished));
      Assert.Equal(1f, animator.RepeatedTime, 0.0001f);
      // Setting the time back below the length clears the finished state again.
      animator.SetTime(1.5f);
      Assert.Equal((1.5f, false), (animator.Time, animator.PlayingFinished));
    }
  }
}
