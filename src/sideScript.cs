/*
 * Moves a side-view character through four Yarn commands and cross-fades two audio sources. left
 * and right set a velocity and a fade mode, left2 also starts fading the pane to black, and nextt
 * loads the next scene. Update keeps the body within x 31..299 and applies the active fades every
 * frame.
 */
using UnityEngine;
using Yarn.Unity;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class sideScript : MonoBehaviour
{
    public Rigidbody2D rb;
    public Animator ssa;
    public Image pane;
    public AudioSource home;
    public AudioSource wind;
    private bool fade1 = false;
    private bool fade2 = false;
    private bool fade3 = false;
    private float op = 0;
    private bool outro = false;

    [YarnCommand("left")]
    public void left()
    {
        // Volumes fade by multiplying, so a zero volume would never rise; it is seeded at 0.01
        // first.
        if(wind.volume == 0)
        {
            wind.volume = 0.01f;
        }
        fade1 = true;
        ssa.SetBool("Moving", true);
        rb.velocity = new Vector2(-43, 0);
        ssa.SetBool("Left", true);
        Debug.Log("Lefting");
    }

    [YarnCommand("left2")]
    public void left2()
    {
        // left sets fade1, which is then swapped for fade3 and the outro fade.
        left();
        fade1 = false;
        fade2 = false;
        fade3 = true;
        outro = true;
        pane.enabled = true;

    }

    [YarnCommand("right")]
    public void right()
    {
        fade1 = false;
        fade2 = true;
        rb.velocity = new Vector2(100, 0);
        ssa.SetBool("Right", true);
        Debug.Log("Righting");
    }

    [YarnCommand("nextt")]
    public void next()
    {
        // Single mode unloads the current scene.
        SceneManager.LoadScene("level3", LoadSceneMode.Single);
    }

    // Start is called before the first frame update
    void Start()
    {
        ssa.SetBool("Left", true);
        ssa.SetBool("Moving", false);
    }

    // Update is called once per frame
    void Update()
    {
        // The body is pushed one unit inside the bound and stopped.
        if(rb.position.x <= 30)
        {
            rb.velocity = new Vector2(0,0);
            rb.position = new Vector2(31, rb.position.y);
        }

        if (rb.position.x >= 300)
        {
            rb.velocity = new Vector2(0, 0);
            rb.position = new Vector2(299, rb.position.y);
        }
        if (outro)
        {
            // Alpha rises 0.25 per second, so the pane is opaque after 4 seconds.
            op += Time.deltaTime * 0.25f;
            pane.color = new Color(0, 0, 0, op);


        }

        if (fade1)
        {
            if(wind.volume <= 0)
            {
                wind.volume = 0.01f;
            }
            home.volume = home.volume * 0.990f;
            // Rates apply per frame, not per second; at 1.01 the wind doubles in about 70 frames.
            wind.volume = wind.volume * 1.010f;
        }

        if (fade2)
        {
            if (home.volume <= 0)
            {
                home.volume = 0.01f;
            }
            home.volume = home.volume * 1.050f;
            wind.volume = wind.volume * 0.950f;
        }

        if (fade3)
        {
            if (wind.volume <= 0)
            {
                wind.volume = 0.02f;
            }
            home.volume = home.volume * 0.980f;
            wind.volume = wind.volume * 1.020f;
        }

        // Volumes are capped at 1 after the fades.
        if (wind.volume > 1)
        {
            wind.volume = 1;
        }
        if (home.volume > 1)
        {
            home.volume = 1;
        }
    }
}
