using UnityEngine;
using UnityEngine.Events;

namespace Example
{
    /// <summary>
    /// The host's stand-in for a scene's EventTrigger wiring: pointer down raises onPress, pointer up onRelease.
    /// </summary>
    public class HoldButton : MonoBehaviour
    {
        public UnityEvent onPress = new UnityEvent();
        public UnityEvent onRelease = new UnityEvent();
    }
}
