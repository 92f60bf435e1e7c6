/*
 * On start, plays an explosion and the background music. After that, each new touch or release of
 * the A key plays the explosion or the rocket sound, chosen at random.
 */
using UnityEngine;

public class SoundTester : MonoBehaviour {
  
  public AudioClip explosionSound;
  public AudioClip rocketSound;
  public AudioClip bgSound;

	// Use this for initialization
	void Start () {
    So.und.playSound(explosionSound);
    So.und.playBGMusic(bgSound, 1f, true);
	}
	
	// Update is called once per frame
	void Update () {
    bool touchDetected = false;
    for(int i=0; i<Input.touchCount; i++)
    {
      if(Input.GetTouch(i).phase == TouchPhase.Began)
      {
        Debug.Log("playing sound");
        touchDetected = true;
        break;
      }
    }
    
    if(touchDetected || Input.GetKeyUp(KeyCode.A))
    {
      // The integer Range gives values 0 to 99, so each sound has an even chance.
      if(Random.Range(0, 100) % 2 == 0)
      {
        So.und.playSound(explosionSound);
      }else {
        So.und.playSound(rocketSound);
      }
    }
    
    
  }
}
