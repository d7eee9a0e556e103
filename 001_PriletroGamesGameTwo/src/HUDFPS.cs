using UnityEngine;

using UnityEngine.UI;
 
// Attach this script as a parent of some UI Text, like FPS Text (UI)
// This script will keep FPS (Frames Per Second) updated on screen

public class HUDFPS : MonoBehaviour {
 
	public Text label;
    float accum   = 0; // FPS accumulated over the interval
    int frames  = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
 
    public float updateInterval = 0.5f;
 
    void Start()
    {
        if( !label )
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;  
    }
 
    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
 
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            float fps = accum/frames;
            label.text = System.String.Format("{0} FPS",(int)fps);
 
            if(fps < 10)
                label.color = Color.red;
            else 
                if(fps < 30)
                    label.color = Color.yellow;
                else
                    label.color = Color.green;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
