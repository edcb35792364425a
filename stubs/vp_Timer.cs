// Stand-in for the vp_Timer utility script, which can't be had here: a timer is a component on an
// object of its own in the scene, which calls back once on the first frame that its delay has passed.
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    private Callback callback;
    private float dueTime;

    /// <summary>
    /// Calls callback once, on the first frame after delay seconds of game time.
    /// </summary>
    public static void In(float delay, Callback callback)
    {
        vp_Timer timer = new GameObject().AddComponent<vp_Timer>();
        timer.callback = callback;
        timer.dueTime = Time.time + delay;
    }

    void Update()
    {
        if (callback != null && Time.time >= dueTime)
        {
            Callback due = callback;
            callback = null;
            due();
        }
    }
}
