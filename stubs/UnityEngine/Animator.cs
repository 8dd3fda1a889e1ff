/*
 * Stand-in for the engine's animator: one layer whose current state has a name hash, a length and
 * a normalized time that Update advances while the animator is enabled. It has no transitions. The
 * state stands for the prefab's animator controller and is filled as a serialized field.
 */
namespace UnityEngine
{
  public struct AnimatorStateInfo
  {
    public int shortNameHash { get; internal set; }

    public float length { get; internal set; }

    public float normalizedTime { get; internal set; }
  }

  public class Animator : Behaviour
  {
    private AnimatorStateInfo _state;

    public float speed { get; set; } = 1;

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state;

    public bool IsInTransition(int layerIndex) => false;

    public void Play(int stateNameHash, int layer, float normalizedTime)
    {
      _state.shortNameHash = stateNameHash;
      _state.normalizedTime = normalizedTime;
    }

    public void Update(float deltaTime)
    {
      if (enabled && _state.length > 0)
      {
        _state.normalizedTime += deltaTime * speed / _state.length;
      }
    }
  }
}
