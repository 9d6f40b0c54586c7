/*
 * Base of the managers that live once: Instance finds the live T, and a second copy can be
 * removed with CheckInstance.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    /// <summary>
    /// 生きているTのインスタンス（なければ探す）
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    public static bool ExistsInstance { get { return Instance != null; } }

    /// <summary>
    /// 二つ目のインスタンスなら自身を破棄してtrueを返す
    /// </summary>
    protected bool CheckInstance()
    {
        if (instance == null)
        {
            instance = this as T;
        }
        if (instance == this)
        {
            return false;
        }
        Destroy(this);
        return true;
    }

    public virtual void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
