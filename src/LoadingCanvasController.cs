/*
 * Runs scene changes behind a dissolve transition on a canvas that survives scene loads. LoadScene
 * reuses an existing controller or creates one from a Resources prefab, and loads the scene
 * directly if neither is available. The dissolve covers the screen over 0.6 seconds and then loads
 * the scene. The activeSceneChanged event then plays the reverse dissolve and disables the canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Coffee.UIExtensions;

public class LoadingCanvasController : MonoBehaviour
{
    public UIDissolve dissolveEffect;

    public bool isAnimating = true;

    private string sceneName;
    private Canvas canvas;

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        // The handler is global, so it runs on every later active-scene change, including ones not
        // started through LoadScene.
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        Object.DontDestroyOnLoad(gameObject);
    }

    public static void LoadScene(string sceneName)
    {
        LoadingCanvasController canvas = FindObjectOfType<LoadingCanvasController>();

        if(canvas == null)
        {
            LoadingCanvasController loadingCanvasPrefab = Resources.Load<LoadingCanvasController>("Prefabs/UI/LoadingCanvas");
            if(loadingCanvasPrefab != null)
            {
                canvas = Instantiate(loadingCanvasPrefab);
            }
        }

        if (canvas != null)
        {
            canvas.StartLoadingCanvasAnimation(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    private void StartLoadingCanvasAnimation(string scene)
    {
        canvas.enabled = true;
        isAnimating = true;

        // The scene name must be stored before the tween starts, because StartLoadingAsyncScene
        // reads it when the tween completes.
        sceneName = scene;
        AppearLoadingScreen();
    }

    private void OnActiveSceneChanged(Scene fromScene, Scene toScene)
    {
        DisappearLoadingScreen();
    }

    private void StartLoadingAsyncScene()
    {
        SceneManager.LoadScene(sceneName);

        System.Console.Write(sceneName);
    }

    private void AppearLoadingScreen()
    {
        // The start value is applied at once, before the tween's first update; 'ignoretimescale'
        // makes the tween use unscaled time, so it still runs when the time scale is zero.
        DissolveEffectTween(1f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onupdate", "DissolveEffectTween", "time", 0.6f, "oncomplete", "StartLoadingAsyncScene", "ignoretimescale", true));
    }

    private void DisappearLoadingScreen()
    {
        // The reverse tween runs 0 to 1 and ends by disabling the canvas in
        // OnDisappearAnimationEnd.
        DissolveEffectTween(0f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "DissolveEffectTween", "time", 0.6f, "oncomplete", "OnDisappearAnimationEnd", "ignoretimescale", true));
    }

    private void OnDisappearAnimationEnd()
    {
        canvas.enabled = false;
    }

    void DissolveEffectTween(float value)
    {
        dissolveEffect.location = value;
    }
}
