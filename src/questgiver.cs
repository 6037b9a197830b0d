/*
 * Lets Yarn dialogue hide and show a sprite: the leave command disables its SpriteRenderer and
 * come enables it.
 */
using UnityEngine;
using Yarn.Unity;

public class questgiver : MonoBehaviour
{
    public SpriteRenderer man;

    [Yarn.Unity.YarnCommand("leave")]
    public void leave(){
        man.enabled = false;
    }

    [Yarn.Unity.YarnCommand("come")]
    public void come(){
        man.enabled = true;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
