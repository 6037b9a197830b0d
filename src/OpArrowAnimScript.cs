using UnityEngine;


/// <summary>
/// No behaviour yet; the opinion arrow is moved by UIInterface.displayOpinion.
/// </summary>
public class OpArrowAnimScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
