/*
 * Runs a conversation fight as a state machine in pointCode, which Update advances only when the
 * UI has no say blocks queued. setUpCombat stores the enemy, moves and items and sets code 1,
 * which shows the choice buttons. A click sets arg and code 11 or 12, and the chosen item or move
 * then moves the code on through the reply and enemy steps. Code 16 either loops back to 1 or
 * calls endCombat, whose text ends in code 80 and so in strikeCombat.
 */
using System;
using UnityEngine;
using Yarn.Unity;
public class CombatRunner : MonoBehaviour
{
    /// <summary>
    /// Stats start at 100 and strikeCombat restores them; cool at or below 0 ends the fight.
    /// </summary>
    private int cool = 100;
    private int confidence = 100;
    private int cleverness = 100;

    private float sillySerious = 0;
    private float cynicalIdealistic = 0;

    private Enemy ene;
    private PlayerMove[] pMoves;
    private Item[] pItems;
    /// <summary>
    /// Indices into pItems already used this fight; dispButtons skips them.
    /// </summary>
    private int[] deadItems;

    public UIInterface ui;
    public int pointCode;
    public int arg;
    public bool awaitingChoice;
    public bool isCombat;

    public DialogueRunner dia;
    public PlayerOverlandMovement pom;

    public Yarn.Unity.Example.NPC npc;
    public bool diaOnExit;

    public int getCool() { return cool; }
    public int getClev() { return cleverness; }
    public int getConf() { return confidence; }

    public float getSilSer() { return sillySerious; }
    public float getCynIdl() { return cynicalIdealistic; }

    /// <summary>
    /// Adds each delta unclamped, opinion included, so stats may pass 100 or drop below 0; only the
    /// display methods clamp.
    /// </summary>
    public void deltaValues(int _op, int _cool, int _conf, int _clev, float _silSer, float _cynIdl) 
    {
        ene.opinion += _op;
        cool += _cool;
        cleverness += _clev;
        confidence += _conf;

        sillySerious += _silSer;
        cynicalIdealistic += _cynIdl;
    }

    public void doItem(int ind)
    {
        arg = ind;
        pointCode = 11;
    }

    public void doAction(int ind)
    {
        arg = ind;
        pointCode = 12;
    }
    

    /// <summary>
    /// Buttons are built once per fight, at its first menu; setUpCombat clears the last fight's.
    /// </summary>
    bool haveButtons = false;
    void dispButtons()
    {
        if(!haveButtons)
        {
            
            haveButtons = true;
            for (int a = 0; a < pMoves.Length; a++)
            {
                ui.addActionButton(pMoves[a], a, this);
            }
            // Items keep their array index even when earlier ones are dead, so a button's index
            // always matches pItems.
            for(int a = 0; a < pItems.Length; a++)
            {
                bool dead = false;
                for(int i = 0; i < deadItems.Length; i++)
                {
                    if (deadItems[i] == a)
                    {
                        dead = true;
                    }
                }
                if (!dead)
                {
                    ui.addItemButton(pItems[a], a, this);
                }
            }
        }
    }

    /// <summary>
    /// A repeated index just appears twice, which the lookup in dispButtons tolerates.
    /// </summary>
    void killItem(int adr)
    {
        int[] arr = new int[deadItems.Length+1];
        for(int a = 0; a<deadItems.Length; a++)
        {
            arr[a] = deadItems[a];
        }
        arr[arr.Length - 1] = adr;
        deadItems = arr;
    }


    public void combatProper()
    {
        dispButtons();

        ui.textDisp("", "Select an Action or Item \n Mind your stats on the right.");

        awaitingChoice = true;
    }

    public void setUpCombat(Enemy _ene, PlayerMove[] _pMoves, Item[] _items)
    {
        // deadItems, the flag that gates button creation in dispButtons and the last fight's
        // buttons are reset here.
        deadItems = new int[0];
        haveButtons = false;
        // Passing true also finds inactive objects, such as item buttons hidden after use, so none
        // carry into the new fight.
        foreach (ActionButtonSelector b in ui.actionScroll.GetComponentsInChildren<ActionButtonSelector>(true))
        {
            Destroy(b.gameObject);
        }
        foreach (ItemButtonSelector b in ui.itemScroll.GetComponentsInChildren<ItemButtonSelector>(true))
        {
            Destroy(b.gameObject);
        }

        isCombat = true;
        pom.stop();
        ene = _ene;
        pMoves = _pMoves;
        pItems = _items;

        // Code 1 makes Update open the choice menu once the battle cry has been read.
        ui.loadSayBlockArray(ene.battleCry, 1);

        pointCode = 1;



        ui.can.enabled = true;
        ui.contBtn.image.enabled = true;
    }

    public void strikeCombat()
    {
        isCombat = false;
        pom.start();

        cool = 100;
        confidence = 100;
        cleverness = 100;

        sillySerious = 0;
        cynicalIdealistic = 0;

        ene = null;
        pMoves = null;

        // The flag is cleared before the dialogue starts, so the NPC's script and node run once
        // per flagged fight.
        if (diaOnExit)
        {
            Debug.Log(npc.name);
            diaOnExit = false;
            dia.yarnScripts[0] = npc.scriptToLoad;
            Debug.Log("1a: "+dia.yarnScripts[0]);
            Debug.Log("2b: " + npc.scriptToLoad);
            dia.StartDialogue(npc.talkToNode);
            
           

        }
    }

    public void endCombat()
    {
        if (cool <= 0)
        {
            SayBlock[] a = new SayBlock[3];
            a[0] = new SayBlock("", "You've lost your cool!");
            a[1] = new SayBlock("", "You run away as the other person is mid-sentance, heading back to the safety of the dungeons nearby.");
            a[2] = new SayBlock("", "", 69);
            ui.loadSayBlockArray(a, 80);
            pointCode = 80;
        }
        else
        {
            // Both branches end in code 80, which hides the canvas and calls strikeCombat.
            ui.loadSayBlockArray(ene.exitDialog, 80);
            pointCode = 80;
        }
    }

    public bool checkDead()
    {
        // E.g. opinion 95 plus a +10 change gives 105 and ends the fight.
        return ene.opinion >= 100 || cool <= 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        ui.can.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (ene != null)
        {
            ui.displayCool(cool);
            ui.displayConfidence(confidence);
            ui.displayCleverness(cleverness);

            ui.displayOpinion(ene.opinion);


            ui.displayGraph(sillySerious, cynicalIdealistic);
        }
        // Each code runs only after the text queued before it has been read.
        if(!ui.isBlockStack())
        {
            switch(pointCode)
            {
                case 1:
                    combatProper();
                    pointCode = 0;
                    break;
                case 11:
                    // Item.exe returns false with stats unchanged when one is too low, keeping the
                    // choice open; on success it queues its text and sets code 13.
                    if (pItems[arg].exe(this, ui))
                    {
                        awaitingChoice = false;
                    }
                    killItem(arg);
                    break;
                case 12:
                    if (pMoves[arg].exe(this, ui))
                    {
                        awaitingChoice = false;
                    }
                    break;
                case 13:
                    // doReply queues the first reply matching the opinion and sets code 15, the
                    // enemy's turn.
                    pItems[arg].doReply(this, ui, ene);
                    break;

                case 14:
                    pMoves[arg].doReply(this, ui, ene);
                    break;

                case 15:
                    ene.doThing(this, ui);
                    break;
                case 16:
                    if (checkDead())
                    {
                        endCombat();
                    }
                    else
                    {
                        pointCode = 1;
                    }
                    break;

                case 80:
                    ui.can.enabled = false;
                    strikeCombat();
                    pointCode = 0;
                    break;
                case 100100:
                    pointCode = 1;
                    break;
            }
        }
        
        
    }
}
