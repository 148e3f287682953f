using UnityEngine;

/// <summary>
/// Destroys its object 0.2 seconds after Start, for short one-shot sound objects.
/// </summary>
public class TimerSoundDestroy : MonoBehaviour
{
    private float TimeLeft;
    // Start is called before the first frame update
    void Start()
    {
        TimeLeft = 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        TimeLeft -= Time.deltaTime;
        if (TimeLeft <= 0)
            Destroy(gameObject);
    }
}
