/*
 * Builds the player's two moves and two items in Start and stores them in pM and it, which stay
 * null until then. Each move or item pairs opening say blocks with an array of replies.
 */
using UnityEngine;

public class PlayerDataWrapper : MonoBehaviour
{
    public PlayerMove[] pM;
    public Item[] it;

    // Start is called before the first frame update
    void Start()
    {
        /*START COMPLIMENT*/
        PlayerMove m0;
        Reply[] r0;

        SayBlock[] txt0 = new SayBlock[1];
        txt0[0] = new SayBlock("You", "I like your shoes!");

        SayBlock[] txt1 = new SayBlock[1];
        txt1[0] = new SayBlock("Erica", "Oh, thanks.");

        SayBlock[] txt2 = new SayBlock[1];
        txt2[0] = new SayBlock("Erica", "Oh, thank you so much! I love that cape!");
        r0 = new Reply[2];
        // Each Reply takes its lines and two numbers; Item.doReply uses the first one whose canSay
        // accepts the enemy's opinion, so array order settles any overlap.
        r0[0] = new Reply(txt1, 0, 70);
        r0[1] = new Reply(txt2, 71, 100);

        // The short constructor takes a single Effect; the full form used below takes six plus the
        // text and replies.
        m0 = new PlayerMove("Compliment", new Effect(10, 15), txt0, r0);


        /*END COMPLIMENT*/
        /*START NERVOUS TICK*/
        PlayerMove m1;
        Reply[] r1;

        SayBlock[] txt3 = new SayBlock[1];
        txt3[0] = new SayBlock("", "You pick at your fingernails, shifting around on your feet. It's a bit soothing");

        SayBlock[] txt4 = new SayBlock[1];
        txt4[0] = new SayBlock("", "Erica raises an eyebrow at you");

        SayBlock[] txt5 = new SayBlock[1];
        txt5[0] = new SayBlock("", "Erica looks at you patiently.");
        r1 = new Reply[2];
        r1[0] = new Reply(txt4, 0, 80);
        r1[1] = new Reply(txt5, 81, 100);

        Effect noEffect = new Effect(0, 0);
        m1 = new PlayerMove("Nervous Tick", new Effect(-10, -5), new Effect(20, 25), new Effect(0, 5), new Effect (0, 5), noEffect, noEffect, txt3, r1);
        /*End NERVOUS TICK*/
        /*START HAT*/
        Item i0;
        Reply[] ir0;

        SayBlock[] itck0 = new SayBlock[1];
        itck0[0] = new SayBlock("You", "Hey, I've been looking to get rid of this. Do you want it?");
        SayBlock[] itck1 = new SayBlock[1];
        itck1[0] = new SayBlock("Erica", "Oh, I'd love it! Thank you!");
        ir0 = new Reply[1];
        ir0[0] = new Reply(itck1, 0, 100);
        // The short Item form sets only the opinion effect, leaving the stats and axes at zero.
        i0 = new Item("Hat (gift)", new Effect(20, 30), itck0, ir0);

        /*END HAT*/
        /*START GUM*/
        Item i1;
        Reply[] ir1;

        SayBlock[] itck3 = new SayBlock[1];
        itck3[0] = new SayBlock("Erica", "Thanks again!");
        ir1 = new Reply[1];
        ir1[0] = new Reply(itck3, 0, 100);

        SayBlock[] b = new SayBlock[1];
        b[0] = new SayBlock("", "You take out a pack of gum, offering some to Erica. It calms you down, and she appreciates it.");

        // The full form sets opinion, cool and the fifth effect, which exe applies to the
        // silly-serious axis.
        i1 = new Item("Gum", new Effect(10, 15), new Effect(15,20), new Effect(0,0), new Effect(0,0), new Effect(0,5), new Effect(0,0), b, ir1);
        /*END GUM*/

        it = new Item[2];
        // Array position becomes each button's index and row, so the hat is item 0 and sits on
        // top.
        it[0] = i0;
        it[1] = i1;

        pM = new PlayerMove[2];
        pM[0] = m0;
        pM[1] = m1;
    }
}
