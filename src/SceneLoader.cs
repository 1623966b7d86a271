/*
 * Runs in the loader scene and opens the scene named by AssetsCore.SceneManager.LastSceneName. It
 * can free memory first, then loads the scene asynchronously and reports completion through
 * NotifyLoad. When that name is "Main", loading waits for Client.Tables to deliver a non-empty
 * table list; otherwise it starts at once. The AsyncOperation is kept in a field so Load can hold
 * scene activation and later release it.
 */
using System;
using System.Collections;
using AssetsCore;
using BuildSystem;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private bool _allowSceneActivation = true;
    [SerializeField]
    private bool _unloadResources = true;
    private AsyncOperation async = null;
    private int progressRound = 0;

    void Start()
    {
        var lastScene = AssetsCore.SceneManager.LastSceneName;

        // DoLoad replaces "Main" with the configured main scene name, so this branch is taken only
        // when that configured name is itself "Main".
        if (lastScene != "Main")
        {
            StartCoroutine(DoWork());
        }
        else
        {
            Client.Tables.Subscribe(n =>
            {
                if (n == null || n.TableInfoList == null || n.TableInfoList.Count == 0)
                    return;

                StartCoroutine(DoWork());
            }).WhenDestroy(this);
        }

        WaitingForServerDialog.Hide();
    }

    private IEnumerator DoWork()
    {
        var lastScene = AssetsCore.SceneManager.LastSceneName;

        if (_unloadResources)
            yield return StartCoroutine(UnloadResources());

        // A negative build index from this lookup loads the "rooms" bundle before the scene is
        // requested.
        if (SceneManager.GetSceneByName(lastScene).buildIndex < 0)
        {
            Debug.Log("No " + lastScene + " scene in build config.");
            AssetManager.LoadBundle("rooms");
        }

        async = SceneManager.LoadSceneAsync(lastScene);
        async.allowSceneActivation = _allowSceneActivation;

        if (!_allowSceneActivation)
            StartCoroutine(Load());
        else
            AssetsCore.SceneManager.NotifyLoad();
    }

    private IEnumerator UnloadResources()
    {
        // Unloading takes at least 2.5 seconds: 1.5 s before it, the wait for UnloadUnusedAssets,
        // then 1 s after.
        yield return new WaitForSeconds(1.5f);
        DoUnloadResources();
        AssetManager.UnloadAllBundles(true);
        System.GC.Collect();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        AsyncOperation unloadResources = Resources.UnloadUnusedAssets();

        while (!unloadResources.isDone)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1);
    }

    private IEnumerator Load()
    {
        while (!async.isDone)
        {
            // While activation is held, Unity's progress stops at 0.9 and isDone stays false, so
            // this check is what ends the loop.
            if (async.progress >= 0.9f)
            {
                break;
            }
            yield return null;
        }

        async.allowSceneActivation = true;
        // NotifyLoad runs as activation is released, before the new scene has become active.
        AssetsCore.SceneManager.NotifyLoad();
    }

    protected virtual void DoUnloadResources() {}
}
