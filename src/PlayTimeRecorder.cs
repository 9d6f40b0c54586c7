/*
 * Adds each frame's scaled deltaTime to a total loaded from storage, defaulting to 0. It saves the
 * total when the app pauses or when Save is called, so time passed while timeScale is 0 is not
 * counted.
 */
using UnityEngine;

public class PlayTimeRecorder : SingletonMonoBehaviour<PlayTimeRecorder>
{
    float totalPlayTime;

    void Awake()
    {
        totalPlayTime = DataManager.Load(Const.TotalPlayTimeTag, 0f);
    }

    void Update()
    {
        totalPlayTime += Time.deltaTime;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }

    public void Save()
    {
        DataManager.Save(Const.TotalPlayTimeTag, totalPlayTime);
    }
}
