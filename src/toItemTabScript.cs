/*
 * Swaps the world positions of the action and item tab objects each time the button is clicked, so
 * repeated clicks toggle them back and forth.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class toItemTabScript : MonoBehaviour
{

    public Button b;

    public GameObject actionTab;
    public GameObject itemTab;

    void onClick(){
        float tempXAct = actionTab.transform.position.x;
        float tempXIt = itemTab.transform.position.x;
        float tempYAct = actionTab.transform.position.y;
        float tempYIt = itemTab.transform.position.y;

        // Both positions are read before either is written so the swap uses the old values;
        // assigning a Vector2 sets z to 0.
        actionTab.transform.position = new Vector2(tempXIt, tempYIt);
        itemTab.transform.position = new Vector2(tempXAct, tempYAct);
    }

    void Start()
    {
        b.onClick.AddListener(onClick);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
