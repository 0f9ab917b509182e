/*
 * Lazily cached scene-lookup singleton that starts an asynchronous scene load and shows the
 * loading panel if one is set. OnDestroy clears the cache so the next scene's instance is looked
 * up again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager _instance;
    public static LoadingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LoadingManager>();
            }
            return _instance;
        }
    }

    [SerializeField]
    private GameObject loadingPanel;

    private void OnDestroy()
    {
        _instance = null;
    }

    public void LoadSceneAsync(string name)
    {
        SceneManager.LoadSceneAsync(name);
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true);
        }
    }
}
