/*
 * Builds a sample enemy, two player moves and two items in Start and passes them to
 * CombatRunner.setUpCombat, so combat begins as soon as the scene runs.
 */
using UnityEngine;
using Yarn.Unity.Example;

public class testCombat : MonoBehaviour
{
    public CombatRunner cr;

    // Start is called before the first frame update
    void Start()
    {
        SayBlock[] start1 = {new SayBlock("Arnold", "Oh, hai, YN!"), new SayBlock("Arnold", "I'll be baac")};
        SayBlock[] exitBrief = {new SayBlock("Arnold", "Damn sexy, uwu")};
        SayBlock[] moveText = {new SayBlock("Arnold", "Aww, I love how you just wear anything..."), new SayBlock("You", "O frick")};
        // The only enemy move draws cool from -20 to -11 and confidence and cleverness from -5 to
        // -1; its opinion Effect(0, 0) yields 0, so no opinion line is added.
        EnemyMove [] moves = {new EnemyMove(moveText, new Effect(0,0), new Effect(-20,-10), new Effect(-5,0), new Effect(-5, 0))};

        Enemy arnold = new Enemy("Arnold", start1, exitBrief, moves, 50);


        // Opinion rises by 10 to 14 and the short constructor zeroes the other effects. Both reply
        // ranges include 50, the enemy's starting opinion, and doReply picks the first.
        PlayerMove compliment = new PlayerMove("Compliment", new Effect(10, 15),
         new SayBlock[] {new SayBlock("You", "uhhh, I liek ur hat")}, new Reply[]{
             new Reply(new SayBlock[]{new SayBlock("Arnold", "Thnx, it hates u.")}, 0, 50),
             new Reply(new SayBlock[]{new SayBlock("Arnold", "Thnx boo")}, 50, 100)});

        // The same instance fills both slots, as with the items below.
        PlayerMove [] playerMoves = {compliment, compliment};
        

        Reply [] hatGet = new Reply[]{
             new Reply(new SayBlock[]{new SayBlock("Arnold", "Haha, ok")}, 0, 50),
             new Reply(new SayBlock[]{new SayBlock("Arnold", "I LOVE this hat")}, 51, 100)
             };

        Item hat = new Item("Cooler Hat", new Effect(5, 15), new SayBlock [] {new SayBlock("You", "Here's a hat."), new SayBlock("Arnold", "UWU")}, hatGet);
        Item[] itm = {hat, hat};

        cr.setUpCombat(arnold, playerMoves, itm);


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
