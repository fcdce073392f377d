using UnityEngine;

/// <summary>
/// Clock for managing the 2D Toolkit GUI system
/// </summary>
public static class tk2dUITime 
{
    /// <summary>
    /// Real time of the previous Update. The paused branch measures the frame from it.
    /// </summary>
    private static double lastRealTime = 0;
	
    /// <summary>
    /// One sixtieth of a second until Init or Update first runs.
    /// </summary>
    private static float _deltaTime = 1.0f / 60.0f;
    public static float deltaTime
    {
        get
        {
            return _deltaTime;
        }
    }
    
    /// <summary>
    /// Initializes the world (real) clock.
    /// </summary>
    public static void Init()
    {
        lastRealTime = Time.realtimeSinceStartup;
        // The first UI frame after Init uses Unity's per-frame cap as its delta.
        _deltaTime = Time.maximumDeltaTime;
    }
	
    /// <summary>
    /// Updates both clocks. Call this every frame.
    /// </summary>
    public static void Update()
    {
        double curTime = Time.realtimeSinceStartup;
        // Near zero the division below would blow up, so real elapsed time is used instead, capped
        // at 1/15 s. A 0.5 s stall gives about 0.067.
        if (Time.timeScale < 0.001f)
            _deltaTime = Mathf.Min(1.0f / 15.0f, (float)(curTime - lastRealTime));
        else
            _deltaTime = Time.deltaTime / Time.timeScale;    	
        // This is set in both branches, so the paused branch never measures more than one frame.
        lastRealTime = curTime;
    }
}
