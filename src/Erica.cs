/*
 * Builds one enemy's data in Start: four moves, each pairing a say-block script with four Effect
 * values, plus two more line arrays, all stored as an Enemy in the inherited eneData.
 */
using UnityEngine;
public class Erica : EnemyDataWrapper
{
    // Start is called before the first frame update
    void Start()
    {
        SayBlock[] a, b, d;
        Effect noEffect = new Effect(0, 0);
        /*ERICA DIALOGUE*/
        EnemyMove e0, e1, e2, e3;
        a = new SayBlock[4];
        a[0] = new SayBlock("Erica", "So, uh, what's in that bag at your hip?");
        a[1] = new SayBlock("", "You ache with embarassment");
        a[2] = new SayBlock("You", "Uh, some.... goblin eyes.");
        a[3] = new SayBlock("Erica", "Oh. Huh.");

        e0= new EnemyMove(a, noEffect, new Effect(-14,-10), new Effect(-6,-3), new Effect(-6,-3));

        b = new SayBlock[3];
        b[0] = new SayBlock("Erica", "I love your cape, where'd you get it?");
        b[1] = new SayBlock("You", "Thanks, you too!");
        b[2] = new SayBlock("You", "Uh, wait...");
        e1= new EnemyMove(b, new Effect(-10,-5), new Effect(-10,-5), noEffect, noEffect);
        // Rebinding a to a new array leaves e0's lines untouched; a and d are reused the same way
        // below.
        a = new SayBlock[4];
        a[0] = new SayBlock("Erica", "So you live up the road?");
        a[1] = new SayBlock("Erica", "I didn't know there was a town out there.");
        a[2] = new SayBlock("You", "Uh, th-there isn't.");
        a[3] = new SayBlock("Erica", "... So you live in the cave, huh?");
        // Moves differ in which of the four Effect slots are non-zero; e2 sets only the second.
        e2 = new EnemyMove(a, noEffect, new Effect(-20, -1), noEffect, noEffect);

        d = new SayBlock[4];
        d[0] = new SayBlock("Erica", "...");
        d[1] = new SayBlock("You", "Uh, so how's... your, uh. Work.");
        d[2] = new SayBlock("Erica", "Ya know. Good.");
        d[3] = new SayBlock("You", "Nice...");
        e3 = new EnemyMove(d, noEffect, new Effect(-14, -11), new Effect(-5,0), new Effect(-5,0));
        /*END ERICA DIALOGUE*/

        a = new SayBlock[3];
        a[0] = new SayBlock("Erica", "Oh, uh, hey.");
        a[1] = new SayBlock("You", "Hey...");
        a[2] = new SayBlock("", "The buzzing in your head is getting louder, more painful.");
        d = new SayBlock[1];
        d[0] = new SayBlock("Erica", "Oh, here comes Ed! Have a nice day, miss, it was nice meeting you!");

        EnemyMove[] arr = new EnemyMove[4];
        arr[0] = e0;
        arr[1] = e1;
        arr[2] = e2;
        arr[3] = e3;
        // The name, the two line arrays, the moves and the number 30 go to Enemy; eneData stays
        // null until Start runs.
        eneData = new Enemy("Erica", a, d, arr, 30);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
