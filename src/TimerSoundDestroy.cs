using UnityEngine;

/// <summary>
/// Destroys its object 0.2 seconds after Start, for short one-shot sound objects.
/// </summary>
public class TimerSoundDestroy : MonoBehaviour
{
    private float T;
    // Start is called before the first frame update
    void Start()
    {
        T = 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        T -= Time.deltaTime;
        if (T <= 0)
            Destroy(gameObject);
    }
}
