/*
 * Starts combat when a 2D collider enters this trigger while onTrigg is true, or when Yarn runs
 * the startCombat command.
 */
using UnityEngine;
using UnityEngine.Events;
using Yarn.Unity;
using Yarn.Unity.Example;

public class combatStarter : MonoBehaviour
{
    public Enemy ene;

    public GameObject player;
    public GameObject par;

    public CombatRunner cr;
    public PlayerDataWrapper pdw;
    public EnemyDataWrapper edw;
    public CombatRunner com;

    public NPC exitNpc;

    private void OnTriggerEnter2D(Collider2D collision){
        if(onTrigg){
            startCombat();
        }
    }

    public bool onTrigg = true;

    [Yarn.Unity.YarnCommand("startCombat")]
    public void startCombat(){
        // com gets the NPC to talk to on exit before cr sets up the fight from the data wrappers.
        com.npc = exitNpc;
        com.diaOnExit = true;
        cr.setUpCombat(this.edw.eneData, pdw.pM, pdw.it);
    }


}
