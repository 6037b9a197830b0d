/*
 * Moves the combat UI to the next queued SayBlock on each click of the linked button; the listener
 * is added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity.Example;

public class continueSayBlockButton : MonoBehaviour
{
    public UIInterface ui;
    public CombatRunner cr;
    public Button btn;

    private void onClick(){
        ui.nextSayBlock();
    }
    void Start()
    {
        btn.onClick.AddListener(onClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
