/*
 * Starts a Yarn dialogue at an NPC's node the first time a 2D collider enters this trigger.
 */
using UnityEngine;
using Yarn.Unity;

namespace Yarn.Unity.Example {
public class startDialougeOnTriggerEnter : MonoBehaviour
{

    /// <summary>
    /// Set on the first entry, so later entries do nothing.
    /// </summary>
    bool flicked = false;
    public DialogueRunner dia;
    public NPC npcInfo;

   private void OnTriggerEnter2D(Collider2D other){
       if(!flicked){
           flicked = true;
           // Replaces the runner's first script with the NPC's script before the node is started.
           dia.yarnScripts[0] = npcInfo.scriptToLoad;
           dia.StartDialogue(npcInfo.talkToNode);
       }

   }
}
}
