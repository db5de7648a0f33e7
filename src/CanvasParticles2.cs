using UnityEngine;

/// <summary>
/// A pooled UI particle: each time it is shown it starts from its start position, and it hides
/// itself when its lifetime is over.
/// </summary>
public class CanvasParticles2 : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private float lifetime = 1f;
    private Vector3 startPosition;
    private float age;
    #endregion

    #region Methods
    #region UnityMethods
    private void OnEnable()
    {
        age = 0;
        GetComponent<RectTransform>().anchoredPosition = startPosition;
    }

    private void Update()
    {
        age += Time.deltaTime;
        if (age >= lifetime)
            gameObject.SetActive(false);
    }
    #endregion

    public void SetStartPosition(Vector3 position)
    {
        startPosition = position;
    }
    #endregion
}
