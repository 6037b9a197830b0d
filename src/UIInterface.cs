/*
 * Owns the combat canvas: it builds choice buttons, plays a queue of say blocks, and draws the
 * stat bars, opinion arrow and personality graph. CombatRunner loads text through
 * loadSayBlockArray and checks isBlockStack to wait for it. nextSayBlock advances the queue one
 * block per call and returns the end code when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInterface : MonoBehaviour
{
    
    public GameObject opArrow;
    
    public GameObject itemScroll;
    public GameObject actionScroll;

    public Text nameBox;
    public Text dialog;

    public Button contBtn;

    public Canvas can;

    public GameObject actionPanel;
    public GameObject itemPanel;

    public GameObject actionButtonPrefab;
    public GameObject itemButtonPrefab;

    public GameObject coolbar;
    public GameObject confidenceBar;
    public GameObject clevernessBar;

    public GameObject maxXY;
    public GameObject minXY;

    public GameObject maxOP;
    public GameObject minOP;

    public GameObject graphPoint;

    public AudioSource upsie;
    public AudioSource downsie;
    
   

    public void playUp()
    {
        upsie.Play();
    }
    public void playDown()
    {
        downsie.Play();
    }

    public void addActionButton(PlayerMove pm, int ind, CombatRunner cr)
    {
        GameObject btn = Instantiate(actionButtonPrefab);
        btn.transform.SetParent(actionScroll.transform, true);
        // Buttons stack 60 units apart starting 80 above the scroll's position: index 0 at +80, 1
        // at +20, 2 at -40.
        btn.transform.position = new Vector2(actionScroll.transform.position.x-5,
            actionScroll.transform.position.y + 80 - ind * 60);

        // coreNum is what the button reports back to CombatRunner on click.
        btn.GetComponent<ActionButtonSelector>().coreNum = ind;

        btn.GetComponentInChildren<Text>().text = pm.getName();

        btn.GetComponent<ActionButtonSelector>().cr = cr;

    }
    public void addItemButton(Item im, int ind, CombatRunner cr)
    {
        GameObject btn = Instantiate(itemButtonPrefab);
        btn.transform.SetParent(itemScroll.transform, true);
        btn.transform.position = new Vector2(itemScroll.transform.position.x-5,
            itemScroll.transform.position.y + 80 - ind * 60);

        btn.GetComponent<ItemButtonSelector>().coreNum = ind;

        btn.GetComponentInChildren<Text>().text = im.getName();

        btn.GetComponent<ItemButtonSelector>().cr = cr;

        // The item button gets its own object so it can hide itself once used.
        btn.GetComponent<ItemButtonSelector>().buttonObject = btn;

    }

    /**************SAYBLOCK RIGMAROLE******************/
    bool blockStack = false;
    SayBlock[] blocks;
    int onBlock;
    /// <summary>
    /// The action code loaded with the queue; nextSayBlock returns it once the queue ends.
    /// </summary>
    int endAct = -1;
    public bool isBlockStack()
    {
        return blockStack;
    }

    public void onComp()
    {
    }

    /// <summary>
    /// Replaces any running queue; onBlock starts at -1 so the first nextSayBlock shows block 0. An
    /// empty array ends at once, leaving blockStack false.
    /// </summary>
    public void loadSayBlockArrayOVERWRITECURRENT(SayBlock[] _blocks, int _endAct)
    {
        blocks = _blocks;
        endAct = _endAct;
        onBlock = -1;
        blockStack = true;
        nextSayBlock();
    }
    public void loadSayBlockArray(SayBlock[] _blocks, int _endAct)
    {
        // While a queue is running, it keeps playing and the new one, with its end code, is
        // discarded.
        if (!blockStack)
        {
            loadSayBlockArrayOVERWRITECURRENT(_blocks, _endAct);
        }
        
    }
    public int nextSayBlock()
    {
        onBlock++;
        // Past the end, every further call returns endAct again while blockStack stays false.
        if (onBlock >= blocks.Length)
        {
            blockStack = false;
            return endAct;
        }
        else
        {
            blocks[onBlock].disp(this);

            return -1;
        }
    }

    //This is just cosmetic
    public void displayCool(float c)
    {
        // Stats are clamped to 0..100 and drawn as a horizontal scale: 40 gives 0.4, 130 gives 1,
        // -5 gives 0.
        c = c < 0 ? 0 : c;
        c = c > 100 ? 100 : c;
        coolbar.transform.localScale = new Vector2(c / 100, 1);
    }
    public void displayConfidence(float c)
    {
        c = c < 0 ? 0 : c;
        c = c > 100 ? 100 : c;
        confidenceBar.transform.localScale = new Vector2(c / 100, 1);
    }
    public void displayCleverness(float c)
    {
        c = c < 0 ? 0 : c;
        c = c > 100 ? 100 : c;
        clevernessBar.transform.localScale = new Vector2(c / 100, 1);
    }
    public void displayOpinion(float c)
    {
        // Opinion is clamped to 0 to 100, which maps between minOP and maxOP.
        c = c < 0 ? 0 : c;
        c = c > 100 ? 100 : c;
        // E.g. opinion 25 puts the arrow a quarter of the way from minOP to maxOP.
        float dist = maxOP.transform.position.x - minOP.transform.position.x;

        opArrow.transform.position = new Vector2(
            minOP.transform.position.x + (c / 100) * dist, opArrow.transform.position.y);
    }
    public void displayGraph(float sillySerious, float cynicalPragmatic)
    {
        sillySerious = sillySerious > 1 ? 1 : sillySerious;
        sillySerious = sillySerious < -1 ? -1 : sillySerious;

        cynicalPragmatic = cynicalPragmatic > 1 ? 1 : cynicalPragmatic;
        cynicalPragmatic = cynicalPragmatic < -1 ? -1 : cynicalPragmatic;

        // Each axis is mapped from -1..1 to 0..1, e.g. -0.5 becomes 0.25, then placed between
        // minXY and maxXY.
        sillySerious = (sillySerious / 2) + 0.5f;
        cynicalPragmatic = (cynicalPragmatic / 2) + 0.5f;



        float distX = maxXY.transform.position.x - minXY.transform.position.x;
        float distY = maxXY.transform.position.y - minXY.transform.position.y;

        graphPoint.transform.position = new Vector2(
            sillySerious * distX + minXY.transform.position.x,
            cynicalPragmatic * distY + minXY.transform.position.y);
    }
    public void textDisp(string _name, string _text)
    {
        // Writes directly, bypassing the say-block queue; CombatRunner and Item use it for prompts
        // and refusals.
        nameBox.text = _name;
        dialog.text = _text;
    }
    public void allActive(bool b)
    {
        can.enabled = b;
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
