/*
 * Exposes the splash texture object through a static instance that is set in Awake and cleared on
 * destroy. `Close` destroys it, then unloads unused assets and forces a garbage collection.
 */
using UnityEngine;

public class Ipad_SplashImage : MonoBehaviour {

    public static Ipad_SplashImage instance;

    void Awake()
    {
        instance = this;
        Debug.Log(gameObject.GetComponent<UITexture>().width + "  " + gameObject.GetComponent<UITexture>().width);
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void PlayTween()
    {
        gameObject.GetComponent<TweenRotation>().Play(true);
    }

    public void Close()
    {
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
