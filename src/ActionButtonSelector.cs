using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends this button's move index to the combat runner, but only while it awaits a choice.
/// </summary>
public class ActionButtonSelector : MonoBehaviour
{
    public int coreNum;
    public Button btn;
    public CombatRunner cr;
    void onClick()
    {

        if (cr.awaitingChoice)
        {
            cr.doAction(coreNum);
        }
        
    }
    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(onClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
