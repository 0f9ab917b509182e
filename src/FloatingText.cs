using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an amount that rises and goes after about a second.
/// </summary>
public class FloatingText : MonoBehaviour
{
    public bool isRed;
    public string text;
    [SerializeField]
    private Text label;
    [SerializeField]
    private float lifeTime = 1f;

    void Start()
    {
        label.text = text;
        label.color = isRed ? Color.red : Color.white;
    }

    void Update()
    {
        transform.localPosition += Vector3.up * Time.deltaTime;
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0f)
            Destroy(gameObject);
    }
}
