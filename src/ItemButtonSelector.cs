using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item button; it hides itself after use, so each item can be given only once.
/// </summary>
public class ItemButtonSelector : MonoBehaviour
{
    public int coreNum;
    public Button btn;
    public CombatRunner cr;
    public GameObject buttonObject;
    
    void onClick()
    {

        if (cr.awaitingChoice)
        {
            cr.doItem(coreNum);
            // UIInterface sets this field to the button's own object.
            buttonObject.SetActive(false);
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
