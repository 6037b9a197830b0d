/*
 * Moves the overland player from WASD in FixedUpdate, driving the Rigidbody2D velocity, the
 * animator flags and the footstep sound. Input is ignored while CombatRunner has called stop or a
 * Yarn dialogue is running. Once finishConvo runs, input is dropped for good and the player walks
 * right while the fade image and ending text grow more opaque and the music, wind and footsteps
 * fade out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

 using Yarn.Unity;

public class PlayerOverlandMovement : MonoBehaviour
{
    /// <summary>
    /// Cleared by stop and set by start; CombatRunner calls them around each fight.
    /// </summary>
    private bool goVar = true;
    public float speed = 5f;

    private bool finConTrig = false;

    public Animator playerOverlandMovement;
    public Rigidbody2D playerRigidBody;
    public AudioSource footstep;
    public AudioSource music;
    public AudioSource windSound;
    public Image ftb;
    public GameObject ftbFull;
    public GameObject comPanel;
    public Text endingText;
    public DialogueRunner dia;
    public UIInterface uii;
    /// <summary>
    /// Each axis holds -1, 0 or 1 and is scaled by speed.
    /// </summary>
    private float xVel = 0;
    private float yVel = 0;
    // A press or release shows in one frame only, which may have no physics step, so FixedUpdate
    // compares the keys held now with those held at its last step.
    private HashSet<KeyCode> held = new HashSet<KeyCode>();

    bool keyDown(KeyCode key)
    {
        return Input.GetKey(key) && !held.Contains(key);
    }

    bool keyUp(KeyCode key)
    {
        return !Input.GetKey(key) && held.Contains(key);
    }

    /// <summary>
    /// The YarnCommand attribute lets Yarn scripts call this as finishConvo.
    /// </summary>
    [YarnCommand("finishConvo")]
    public void finishConvo()
    {
        uii.can.enabled = true;
        comPanel.SetActive(false);
        finConTrig = true;
        playerOverlandMovement.SetBool("Moving", true);
        ftbFull.SetActive(true);
        ftb.enabled = true;
        endingText.enabled = true;
    }

    void Start()
    {
        ftb.enabled = false;
        ftbFull.SetActive(false);
    }

    public void stop()
    {
        goVar = false;
    }

    public void start()
    {
        goVar = true;
    }


    void FixedUpdate()
    {
        if(finConTrig)
        {
            playerOverlandMovement.SetBool("Up", false);
            playerOverlandMovement.SetBool("Down", false);
            playerOverlandMovement.SetBool("Left", false);
            playerOverlandMovement.SetBool("Right", true);

            // Alpha is multiplied by 1.05 every physics step, so once above zero it doubles in
            // about 14 steps.
            ftb.color = new Color(0, 0, 0, ftb.color.a * 1.05f);
            footstep.enabled = true;
            playerRigidBody.velocity = new Vector2(1 * speed, 0);
            endingText.color = new Color(255, 255, 255, endingText.color.a * 1.05f);

            // Music and footsteps halve in about 34 steps, the wind in about 11.
            music.volume = music.volume * 0.98f;
            windSound.volume = windSound.volume * 0.94f;
            footstep.volume = footstep.volume * 0.98f;
        }
        else
        {
            if (goVar && !dia.IsDialogueRunning)
            {
                // The last key pressed sets its axis, so pressing D while A is held switches to
                // the right.
                if (keyDown(KeyCode.W))
                {
                    yVel = 1;
                }
                if (keyDown(KeyCode.S))
                {
                    yVel = -1;
                }
                if (keyDown(KeyCode.A))
                {
                    xVel = -1;
                }
                if (keyDown(KeyCode.D))
                {
                    xVel = 1;
                }
                // A release clears its axis only if the axis still holds that key's direction;
                // e.g. hold A, press D, release A, and xVel stays 1.
                if (keyUp(KeyCode.W) && yVel == 1)
                {
                    yVel = 0;
                }
                if (keyUp(KeyCode.S) && yVel == -1)
                {
                    yVel = 0;
                }
                if (keyUp(KeyCode.A) && xVel == -1)
                {
                    xVel = 0;
                }
                if (keyUp(KeyCode.D) && xVel == 1)
                {
                    xVel = 0;
                }
                // With no key held at all, both axes reset as a catch-all.
                if (!Input.anyKey)
                {
                    xVel = 0;
                    yVel = 0;
                }

                // keyDown is true only at the first step after the press, so these direction flags
                // pulse rather than hold.
                playerOverlandMovement.SetBool("Up", keyDown(KeyCode.W));
                playerOverlandMovement.SetBool("Down", keyDown(KeyCode.S));
                playerOverlandMovement.SetBool("Left", keyDown(KeyCode.A));
                playerOverlandMovement.SetBool("Right", keyDown(KeyCode.D));
                if(yVel != 0 || xVel != 0)
                {
                    playerOverlandMovement.SetBool("Moving", true);
                }
                else 
                {
                    playerOverlandMovement.SetBool("Moving", false);
                }
                if(yVel != 0 || xVel != 0)
                {
                    footstep.enabled = true;
                }
                else
                {
                    footstep.enabled = false;
                }
                // Diagonal input is not normalized: with speed 5, W and D give (5, 5), about 7.07
                // in magnitude.
                playerRigidBody.velocity = new Vector2(xVel * speed, yVel * speed);
            }
            else
            {
                xVel = 0;
                yVel = 0;
                playerOverlandMovement.SetBool("Moving", false);
                footstep.enabled = false;
                playerRigidBody.velocity = new Vector2(0, 0);
            }
        }
        // The snapshot is taken after all checks, so keyDown and keyUp in the next step compare
        // against this one.
        held = new HashSet<KeyCode>(new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }.Where(Input.GetKey));


    }
}
