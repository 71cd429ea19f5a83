/*
 * Roughly once a second, shows the latest frame's rate in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsTest : MonoBehaviour {

    public Text m_fps;
    private float time;
	
	void Start ()
    {
		
    }
	
	void Update ()
    {
        time += Time.deltaTime;
        if (time >= 1)
        {
            // Uses only this frame's time, not an average: a 0.02 s frame shows 50.
            m_fps.text = (1 / Time.deltaTime).ToString();
            time -= 1;
        }
    }
}
