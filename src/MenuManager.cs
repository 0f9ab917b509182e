/*
 * Sets up the menu scene: the loading panel stays visible until the GBNHZinit load listener fires,
 * music starts and time scale is restored. Start spawns a persistent Location object only when
 * none tagged "Location" exists yet, so returning to the menu does not duplicate it.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private GameObject loadingPanel;
    [SerializeField]
    private GameObject locationPrefab;

    [SerializeField]
    private string musicName;

    private void OnEnable()
    {
        loadingPanel.SetActive(true);
        GBNHZinit.AddOnLoadListener(OnDataLoaded);
        AudioManager.PlayMusic(musicName, 0.5f);
        Time.timeScale = 1f;
    }

    private void OnDisable()
    {
        GBNHZinit.RemoveOnLoadListener(OnDataLoaded);
    }

    private void OnDataLoaded(bool ok)
    {
        loadingPanel.SetActive(false);
    }

    void Start()
    {
        if (GameObject.FindGameObjectWithTag("Location") == null)
        {
            Object.DontDestroyOnLoad(Instantiate(locationPrefab));
        }
    }
}
