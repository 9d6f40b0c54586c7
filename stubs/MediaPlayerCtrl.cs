// Stand-in for the movie player plug-in: loading logs the movie and gets ready on the next frame;
// a placeholder movie plays for 3 seconds.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public Action OnReady;
    public Action OnEnd;

    public void Load(string file)
    {
        Host.Write("[play] " + gameObject.name + " movie " + file);
        Host.After(0, () => { if (this) OnReady?.Invoke(); });
    }

    public void Play()
    {
        Host.After(3f, () => { if (this) OnEnd?.Invoke(); });
    }
}
