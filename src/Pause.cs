/*
 * Runs an on-screen pause button that sits in the top-right corner and reacts when a ray through
 * the pointer hits its own collider. Pressing it while the game runs freezes time at once.
 * Releasing it on the button keeps the pause, and releasing it elsewhere undoes the pause.
 * Pressing and releasing it while paused resumes on release. Sprites swap between pressed and idle
 * images for each state, and input is ignored until the button has existed for a second.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

    float currentTimeToRePlay;
    public Sprite defaultPauseImage;
    public Sprite touchDownPauseImage;

    public Sprite defaultResumeImage;
    public Sprite touchDownResumeImage;
    bool isPause = false;
    bool pausedOnPress;
    float rightBorder;

    float topBorder;

    void Start ()
    {
        isPause = false;
        // The right edge and the top edge of the screen are converted to world units so the button
        // can sit 1 unit inside each.
        rightBorder = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        
        topBorder = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y;

        transform.position = new Vector3(rightBorder-1, topBorder-1, transform.position.z);
    }
    void Update ()
    {

        // This uses scaled time, so it stops growing while timeScale is 0. By then it has already
        // passed 1, so paused input still works.
        currentTimeToRePlay += Time.deltaTime;
        // The && operators bind tighter than ||, so both the touch test and the mouse test need
        // more than one second to have passed.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && currentTimeToRePlay > 1f || Input.GetMouseButtonDown(0) && currentTimeToRePlay > 1f)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            
            // Only this object's own collider is tested, up to 100 units along the ray.
            if (GetComponent<Collider>().Raycast(ray, out hit, 100.0f))
            {

                // Pausing on press freezes the game immediately. pausedOnPress remembers this so
                // that a release away from the button can undo it.
                if (isPause == false)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = touchDownPauseImage;
                    TogglePauseGame();
                    pausedOnPress = true;
                }
                else
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = touchDownResumeImage;
                }
                SoundController.PlaySound(soundsGame.touch);

            }
        }

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended && currentTimeToRePlay > 1f || Input.GetMouseButtonUp(0) && currentTimeToRePlay > 1f)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            
            RaycastHit hit;
            
            if (GetComponent<Collider>().Raycast(ray, out hit, 100.0f))
            {
                // While running, releasing on the button keeps the pause that the press made and
                // records it in isPause. While paused, releasing on the button resumes.
                if (isPause == false)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = defaultResumeImage;
                    isPause = true;
                }
                else
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = defaultPauseImage;
                    isPause = false;
                    TogglePauseGame();
                }
           
             }
            else
            {
                // A release away from the button restores the idle sprite and does not change the
                // state: a pause made by the press is undone.
                if (isPause == false)
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = defaultPauseImage;
                    if (pausedOnPress) TogglePauseGame();
                }
                else
                {
                    gameObject.GetComponent<SpriteRenderer>().sprite = defaultResumeImage;
                }

              }
            // This is cleared after every release, so only the pending press can be undone.
            pausedOnPress = false;
        }
    }
  

    void TogglePauseGame()
    {
        // Only exact 0 and 1 are swapped. Any other scale, such as the 0.5 set in
        // PlayerBehaviour.ShotAction, is left unchanged.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        
        }
        else if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            
        }

    }
  
}
