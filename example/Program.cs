// The game's start. It plays the Unity engine's part: builds a scene from the game's classes with
// every reference set as the scene would set it, runs frames, turns typed commands into key
// presses, clicks and trigger entries, and prints what the screen and the speakers show.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Yarn.Unity;
using Yarn.Unity.Example;

/// <summary>
/// Plays the engine's side from the console: Load builds every object and reference in code, Run
/// turns one typed command into an input event and then steps frames, and Show and Status print
/// what changed. Objects are looked up through GameObject.Find, which sees only active objects, so
/// the names given here are the ones commands, status lines and tests must use.
/// </summary>
public static class Host
{
    /// <summary>
    /// The box text printed last, so Show prints a box only when it differs; Load seeds it with the
    /// box as built, so the empty starting box is never printed.
    /// </summary>
    static string shown;

    public static void Main(string[] args)
    {
        // With no argument the overland scene is played; any name other than overland, closing or
        // test makes Load throw.
        Load(args.Length > 0 ? args[0] : "overland");
        // Load has already run the first frame, so this status already reflects every Start.
        Console.WriteLine(Status());
        string command;
        // The loop ends at the end of input, or once code calls SceneManager.LoadScene, which
        // empties the scene and records its name in loaded, leaving nothing to play.
        while (SceneManager.loaded == null && (command = Console.ReadLine()) != null)
        {
            Run(command);
        }
    }

    /// <summary>Builds the scene (overland, closing or test) and runs its first frame.</summary>
    public static void Load(string scene)
    {
        // Clearing first matters when Load runs again, as every test does: GameObject.Find returns
        // the first match, so an old scene's objects would otherwise shadow the new ones, and held
        // keys or a leftover loaded name would carry over.
        Engine.Clear();
        // The dialogue is read from the program's output directory; File.ReadAllText throws if the
        // file is absent there.
        var yarn = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dialogue.yarn"))) { name = "Dialogue" };
        // One dialogue runner serves the whole scene; Combat, Overland and Closing all wire to it.
        DialogueRunner dia = new GameObject("Dialogue Runner").AddComponent<DialogueRunner>();
        dia.yarnScripts = new[] { yarn };
        if (scene == "closing")
        {
            Closing(dia);
        }
        else if (scene == "overland")
        {
            // Combat returns the runner so that Overland can hand it to Erica's combat starter.
            Overland(Combat(dia), yarn);
        }
        else if (scene == "test")
        {
            Combat(dia);
            // The test scene has the combat parts but no Erica or Ed; testCombat gets the runner
            // by its name.
            new GameObject("Test Combat").AddComponent<testCombat>().cr = Find<CombatRunner>("Combat Runner");
        }
        else
        {
            throw new ArgumentException("scenes: overland, closing, test");
        }
        // Taken before the first frame, so anything that frame writes into the box is printed,
        // while the box as built is not.
        shown = Box();
        // The first frame runs every Start before any command can arrive.
        Step(1);
    }

    /// <summary>Runs one typed command, then one frame (N frames for wait N), then prints the status.</summary>
    public static void Run(string command)
    {
        // Splitting into at most two parts keeps the rest of the line whole, so "click Hat (gift)"
        // gives the word click and the argument "Hat (gift)".
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        int frames = 1;
        KeyCode key;
        switch (words[0])
        {
            // Only W, A, S and D parse, case-sensitively; "press d" or "press X" falls to the help
            // line.
            case "press" when Enum.TryParse(arg, out key):
                Input.Press(key);
                break;
            case "release" when Enum.TryParse(arg, out key):
                Input.Release(key);
                break;
            case "touch":
                // Every component of the named object gets OnTriggerEnter2D with the player's
                // collider; a name with no active object does nothing.
                GameObject.Find(arg)?.SendMessage("OnTriggerEnter2D", GameObject.Find("Player").GetComponent<Collider2D>());
                break;
            case "click":
                // A button matches by its label text or its object's name, and the first in scene
                // order wins.
                Button button = Buttons().FirstOrDefault(b => Label(b) == arg || b.name == arg);
                if (button == null)
                {
                    Console.WriteLine("no button " + arg + " here");
                }
                else
                {
                    button.onClick.Invoke();
                }
                break;
            // A number that does not parse falls to the help line; "wait 0" runs no frame but
            // still prints the status.
            case "wait" when int.TryParse(arg, out frames):
                break;
            // The help line returns before any frame runs, so a mistyped command leaves the scene
            // untouched.
            default:
                Console.WriteLine("commands: press W|A|S|D, release W|A|S|D, touch NAME, click LABEL, wait N");
                return;
        }
        // Printing before stepping shows a box that the command itself changed, such as a click
        // writing new text.
        Show();
        Step(frames);
        // After a scene load the objects are gone, so Status would find nothing to report.
        if (SceneManager.loaded == null)
        {
            Console.WriteLine(Status());
        }
    }

    /// <summary>The labels of the buttons that can be clicked: active, under an enabled Canvas.</summary>
    public static string[] Clickable()
    {
        // Labels come in scene order: roots in the order they joined, each parent before its
        // children.
        return Buttons().Select(Label).ToArray();
    }

    static Button[] Buttons()
    {
        // A button counts only if its object is active through all its parents and the nearest
        // Canvas above it is enabled; the Button's own enabled flag is not checked.
        return Engine.All().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
            .Where(b => b != null && CanvasOf(b.transform)?.enabled == true).ToArray();
    }

    static Canvas CanvasOf(Transform t)
    {
        // Looks at the object first, then walks up its parents; a button with no Canvas above it,
        // such as a template taken out by Engine.Prefab, is never listed.
        return t == null ? null : t.GetComponent<Canvas>() ?? CanvasOf(t.parent);
    }

    static string Label(Button b)
    {
        // Reads the first Text in the button or below it; MakeButton always adds one holding the
        // label, and copies made from a template keep it.
        return b.gameObject.GetComponentInChildren<Text>().text;
    }

    static T Find<T>(string name) where T : Component
    {
        // Returns null when no active object has the name or it lacks T; Status and Box depend on
        // that null to tell the scenes apart.
        return GameObject.Find(name)?.GetComponent<T>();
    }

    static void Step(int frames)
    {
        // Stops as soon as a scene load happens mid-wait, and shows the box after every frame, so
        // each box along the way is printed in order.
        for (int i = 0; i < frames && SceneManager.loaded == null; i++)
        {
            Engine.Frame();
            Show();
        }
    }

    static string Box()
    {
        UIInterface ui = Find<UIInterface>("Combat Canvas");
        // Null in the closing scene, which has no combat canvas, so Show prints no box there.
        return ui == null ? null : "box: " + ui.nameBox.text + " | " + ui.dialog.text;
    }

    static void Show()
    {
        string box = Box();
        // A box is printed once, however many frames it stays the same.
        if (box != null && box != shown)
        {
            Console.WriteLine(box);
        }
        // When the box goes away the last printed text is kept, so its return is not printed
        // again.
        shown = box ?? shown;
    }

    static string Status()
    {
        // A Walker means the closing scene; otherwise overland and test both have a combat runner,
        // which the lines below take as given.
        sideScript side = Find<sideScript>("Walker");
        if (side != null)
        {
            // The format "0.#" drops a zero fraction and keeps at most one decimal: 150 prints as
            // 150 and 1.125 as 1.1.
            return $"walker x {side.rb.position.x:0.#} | home {side.home.volume:0.00} wind {side.wind.volume:0.00} | pane {side.pane.color.a:0.00}";
        }
        CombatRunner cr = Find<CombatRunner>("Combat Runner");
        UIInterface ui = cr.ui;
        // During a fight the status shows the bars' x scale, the arrow, the graph point, the tab
        // positions and the clickable labels; outside a fight it shows the player's movement.
        if (cr.isCombat)
        {
            Vector2 point = ui.graphPoint.transform.position;
            return $"bars cool {ui.coolbar.transform.localScale.x:0.00} confidence {ui.confidenceBar.transform.localScale.x:0.00} cleverness {ui.clevernessBar.transform.localScale.x:0.00}"
                + $" | opinion arrow x {ui.opArrow.transform.position.x:0.#} | graph point {point.x:0.#}, {point.y:0.#}"
                + $" | action tab x {ui.actionPanel.transform.position.x:0.#} item tab x {ui.itemPanel.transform.position.x:0.#} | buttons: " + string.Join(", ", Clickable());
        }
        PlayerOverlandMovement pom = cr.pom;
        Rigidbody2D rb = pom.playerRigidBody;
        string status = $"player {rb.position.x:0.#}, {rb.position.y:0.#} velocity {rb.velocity.x:0.#}, {rb.velocity.y:0.#}"
            + $" | moving {pom.playerOverlandMovement.GetBool("Moving")} footsteps {(pom.footstep.enabled ? "on" : "off")}";
        // Ed exists only in the overland scene, so the test scene adds no Ed part.
        questgiver ed = Find<questgiver>("Ed");
        if (ed != null)
        {
            status += " | Ed " + (ed.man.enabled ? "shown" : "hidden");
        }
        // The fade and music part is added only once the fade image has been enabled.
        if (pom.ftb.enabled)
        {
            status += $" | fade {pom.ftb.color.a:0.00} music {pom.music.volume:0.00}";
        }
        return status;
    }

    /// <summary>
    /// Position is set before parenting, and SetParent only moves the object into its parent's
    /// children without changing the position, so x and y are scene coordinates, not offsets.
    /// </summary>
    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector2(x, y);
        o.transform.SetParent(parent == null ? null : parent.transform, true);
        return o;
    }

    /// <summary>
    /// Gives the Button an Image and a child named label plus " Label" whose Text is the label,
    /// which both Label and the click command read.
    /// </summary>
    static Button MakeButton(string label, GameObject parent)
    {
        GameObject o = Child(label, parent);
        Button b = o.AddComponent<Button>();
        b.image = o.AddComponent<Image>();
        Child(label + " Label", o).AddComponent<Text>().text = label;
        return b;
    }

    /// <summary>
    /// The node to start is the object's own name, so Dialogue.yarn needs a node titled "Erica" and
    /// one titled "Ed"; StartDialogue throws for a missing title.
    /// </summary>
    static NPC Npc(GameObject o, TextAsset yarn)
    {
        NPC npc = o.AddComponent<NPC>();
        npc.talkToNode = o.name;
        npc.scriptToLoad = yarn;
        return npc;
    }

    /// <summary>The combat canvas with all its parts, the combat runner and the player.</summary>
    static CombatRunner Combat(DialogueRunner dia)
    {
        // "Combat Canvas" is the name Box, Status and the tests look up, and its Canvas gates
        // which buttons are clickable.
        GameObject canvas = new GameObject("Combat Canvas");
        UIInterface ui = canvas.AddComponent<UIInterface>();
        ui.can = canvas.AddComponent<Canvas>();
        GameObject panel = Child("Combat Panel", canvas);
        ui.nameBox = Child("Name Box", panel).AddComponent<Text>();
        ui.dialog = Child("Dialog", panel).AddComponent<Text>();
        // The two tabs start 200 apart on x; the tab buttons get both so they can swap their
        // places.
        ui.actionPanel = Child("Action Tab", panel, 0, -100);
        ui.itemPanel = Child("Item Tab", panel, 200, -100);
        ui.actionScroll = Child("Action Scroll", ui.actionPanel, 0, -200);
        ui.itemScroll = Child("Item Scroll", ui.itemPanel, 200, -200);

        ui.contBtn = MakeButton("Continue", panel);
        // This script receives its ui and button here, and its runner once the runner exists.
        continueSayBlockButton cont = ui.contBtn.gameObject.AddComponent<continueSayBlockButton>();
        cont.ui = ui;
        cont.btn = ui.contBtn;
        Button actions = MakeButton("Actions", panel);
        toActionTabScript toAction = actions.gameObject.AddComponent<toActionTabScript>();
        toAction.b = actions;
        toAction.actionTab = ui.actionPanel;
        toAction.itemTab = ui.itemPanel;
        Button items = MakeButton("Items", panel);
        toItemTabScript toItem = items.gameObject.AddComponent<toItemTabScript>();
        toItem.b = items;
        toItem.actionTab = ui.actionPanel;
        toItem.itemTab = ui.itemPanel;

        // The action and item buttons are made as roots with no canvas and then taken out of the
        // scene, so they get no Start or Update and are never clickable; they serve only as
        // templates for Instantiate, whose copies point at their own parts and start with an empty
        // onClick.
        Button action = MakeButton("Action Button", null);
        action.gameObject.AddComponent<ActionButtonSelector>().btn = action;
        ui.actionButtonPrefab = Engine.Prefab(action.gameObject);
        Button item = MakeButton("Item Button", null);
        item.gameObject.AddComponent<ItemButtonSelector>().btn = item;
        ui.itemButtonPrefab = Engine.Prefab(item.gameObject);

        ui.coolbar = Child("Cool Bar", panel);
        ui.confidenceBar = Child("Confidence Bar", panel);
        ui.clevernessBar = Child("Cleverness Bar", panel);
        // The opinion ends sit at x 0 and 100, and the graph corners at (0, 0) and (100, 100).
        ui.minOP = Child("Opinion Min", panel, 0, 50);
        ui.maxOP = Child("Opinion Max", panel, 100, 50);
        ui.opArrow = Child("Opinion Arrow", panel, 0, 60);
        ui.opArrow.AddComponent<OpArrowAnimScript>();
        ui.minXY = Child("Graph Min", panel, 0, 0);
        ui.maxXY = Child("Graph Max", panel, 100, 100);
        ui.graphPoint = Child("Graph Point", panel);
        // AudioSource.Play prints "sound: " with the object's name, so these cues show as "sound:
        // Up Cue" and "sound: Down Cue".
        ui.upsie = Child("Up Cue", canvas).AddComponent<AudioSource>();
        ui.downsie = Child("Down Cue", canvas).AddComponent<AudioSource>();

        CombatRunner cr = new GameObject("Combat Runner").AddComponent<CombatRunner>();
        cr.ui = ui;
        cr.dia = dia;
        cont.cr = cr;

        // Named "Player" because the touch command sends this object's Collider2D.
        GameObject player = new GameObject("Player");
        PlayerOverlandMovement pom = player.AddComponent<PlayerOverlandMovement>();
        pom.playerOverlandMovement = player.AddComponent<Animator>();
        pom.playerRigidBody = player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        pom.footstep = player.AddComponent<AudioSource>();
        // Music and Wind are separate roots, each with its own volume.
        pom.music = new GameObject("Music").AddComponent<AudioSource>();
        pom.windSound = new GameObject("Wind").AddComponent<AudioSource>();
        // The fade and the ending text grow their alpha by a factor, so they start above zero.
        pom.ftb = Child("Fade", canvas).AddComponent<Image>();
        pom.ftb.color = new Color(0, 0, 0, 0.01f);
        pom.ftbFull = Child("Fade Full", canvas);
        pom.endingText = Child("Ending Text", canvas).AddComponent<Text>();
        pom.endingText.text = "The End";
        pom.endingText.color = new Color(1, 1, 1, 0.01f);
        // The ending text starts hidden and is shown only later.
        pom.endingText.enabled = false;
        pom.comPanel = panel;
        pom.dia = dia;
        pom.uii = ui;
        cr.pom = pom;
        return cr;
    }

    /// <summary>Erica, who starts a fight through her dialogue, and Ed, who ends the game.</summary>
    static void Overland(CombatRunner cr, TextAsset yarn)
    {
        PlayerDataWrapper pdw = new GameObject("Player Data").AddComponent<PlayerDataWrapper>();
        GameObject ed = new GameObject("Ed");
        NPC edNpc = Npc(ed, yarn);
        questgiver giver = ed.AddComponent<questgiver>();
        giver.man = ed.AddComponent<SpriteRenderer>();
        // Ed starts unseen; his node's commands show and hide him.
        giver.man.enabled = false;

        GameObject erica = new GameObject("Erica");
        startDialougeOnTriggerEnter talk = erica.AddComponent<startDialougeOnTriggerEnter>();
        talk.dia = cr.dia;
        talk.npcInfo = Npc(erica, yarn);
        combatStarter starter = erica.AddComponent<combatStarter>();
        // With this false, touching Erica starts her dialogue rather than the fight.
        starter.onTrigg = false;
        starter.cr = cr;
        // Both fields get the same runner.
        starter.com = cr;
        starter.pdw = pdw;
        starter.edw = erica.AddComponent<Erica>();
        // Ed's NPC is handed over, and a won fight is expected to start his node.
        starter.exitNpc = edNpc;
    }

    /// <summary>The closing scene: the walker, the black pane, the two tracks, and its node.</summary>
    static void Closing(DialogueRunner dia)
    {
        GameObject walker = new GameObject("Walker");
        sideScript side = walker.AddComponent<sideScript>();
        side.rb = walker.AddComponent<Rigidbody2D>();
        // The walker starts at x 150.
        side.rb.position = new Vector2(150, 0);
        side.ssa = walker.AddComponent<Animator>();
        side.pane = new GameObject("Black Pane").AddComponent<Image>();
        // The pane starts fully transparent and disabled, and below the wind starts silent while
        // home music keeps the default volume of 1.
        side.pane.color = new Color(0, 0, 0, 0);
        side.pane.enabled = false;
        side.home = new GameObject("Home Music").AddComponent<AudioSource>();
        side.wind = new GameObject("Wind").AddComponent<AudioSource>();
        side.wind.volume = 0;
        // The node is only queued here; its first step runs in the Update of Load's first frame.
        dia.StartDialogue("Closing");
    }
}
