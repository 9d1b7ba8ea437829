/*
 * Keeps a static running total of scaled frame time that survives scene loads; Init only requests
 * a reset, which the next Update performs.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static float fAccumeTime;
    static bool reset;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        fAccumeTime = 0f;
        reset = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (reset)
        {
            fAccumeTime = 0f;
            reset = false;
        }
        else
        {
            fAccumeTime += Time.deltaTime * 1f;
        }
    }

    public static void Init()
    {
        reset = true;
        // Logs the value from before the reset takes effect.
        Debug.Log("fAccumTime reset" + TimeManager.fAccumeTime);
    }
}
