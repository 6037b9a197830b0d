/*
 * Checks each scene by driving Host as a player would, typing commands and then reading the
 * console output, the dialogue box, the clickable labels and fields of the built objects. Each
 * test starts with Host.Load, which empties the previous scene, and the constructor points the
 * console at a new StringWriter and resets the frame length, so a test reads only its own output.
 * Play clicks Continue while text is queued and otherwise waits a frame, until the menu waits, the
 * fight ends or a scene loads. StartFight touches Erica and waits out her opening lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Yarn.Unity;

// The engine stand-in and the console are one per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a scene with the example's own scene code and plays it with typed commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Every console line lands here, including Host's "box:" lines and the "sound:", "scene:" and
    /// dialogue lines, and tests search it with Contains.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Console.SetOut(output);
        // The frame length is static and one test shortens it, so each test sets it back.
        Time.deltaTime = 0.02f;
    }

    static T Find<T>(string name) where T : Component
    {
        // Unlike Host's lookup, a name with no active object throws, so a wrong name fails the
        // test at once.
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Looked up on each use, so after a Load they reach the new scene's objects.
    /// </summary>
    static UIInterface Ui { get { return Find<UIInterface>("Combat Canvas"); } }
    static CombatRunner Runner { get { return Find<CombatRunner>("Combat Runner"); } }

    /// <summary>Clicks Continue through the queued text until the menu waits or the fight is over.</summary>
    static void Play()
    {
        CombatRunner cr = Runner;
        // The cap of 100 rounds keeps a fight that never reaches the menu from hanging the test.
        for (int i = 0; i < 100 && SceneManager.loaded == null && cr.isCombat && !(cr.awaitingChoice && !cr.ui.isBlockStack()); i++)
        {
            // Continue is clicked only while a block is queued; otherwise one frame passes, giving
            // the runner time to move on.
            Host.Run(cr.ui.isBlockStack() ? "click Continue" : "wait 1");
        }
    }

    static void StartFight()
    {
        Host.Load("overland");
        Host.Run("touch Erica");
        // A line is held round(1 / 0.02) = 50 frames, so 120 frames cover two lines with room to
        // spare.
        Host.Run("wait 120");
    }

    static bool Menu()
    {
        return Ui.dialog.text.StartsWith("Select an Action or Item");
    }

    [Fact]
    public void TouchingEricaPlaysHerLinesThenHerBattleCryThenTheMenu()
    {
        StartFight();
        Assert.Contains("Erica: Oh! Hi there.", output.ToString());
        Assert.True(Ui.can.enabled);
        Assert.Equal("Oh, uh, hey.", Ui.dialog.text);
        Play();
        Assert.True(Menu());
        // The move and item buttons are expected ahead of Continue in scene order.
        Assert.Equal(new[] { "Compliment", "Nervous Tick", "Hat (gift)", "Gum", "Continue" }, Host.Clickable().Take(5));
    }

    [Fact]
    public void ALaterFightShowsOnlyItsOwnButtons()
    {
        Host.Load("test");
        Play();
        SayBlock[] line = { new SayBlock("", "...") };
        // A second fight with one move; the expected labels show that the first fight's buttons
        // must no longer be clickable.
        Runner.setUpCombat(new Enemy("E", line, line, new EnemyMove[0], 0), new[] { new PlayerMove("Wave", new Effect(0, 0), line, new Reply[0]) }, new Item[0]);
        Play();
        Assert.Equal(new[] { "Wave", "Continue", "Actions", "Items" }, Host.Clickable());
    }

    [Fact]
    public void ComplimentRaisesHerOpinionThenHerReplyAndMoveLeadBackToTheMenu()
    {
        StartFight();
        Play();
        Host.Run("click Compliment");
        // A range rather than one value leaves room for a varying effect.
        Assert.InRange(Find<Erica>("Erica").eneData.opinion, 40, 44);
        Host.Run("click Continue");
        // AudioSource.Play's printed line is the only trace of the cue.
        Assert.Contains("sound: Up Cue", output.ToString());
        Host.Run("click Continue");
        Assert.Equal("Oh, thanks.", Ui.dialog.text);
        Host.Run("click Continue");
        Assert.Equal("Erica", Ui.nameBox.text);
        Play();
        Assert.Contains("sound: Down Cue", output.ToString());
        Assert.True(Menu());
    }

    [Fact]
    public void GumIsGivenOnceAndRaisesCool()
    {
        StartFight();
        Play();
        Host.Run("click Gum");
        Assert.DoesNotContain("Gum", Host.Clickable());
        Assert.InRange(Runner.getCool(), 115, 119);
        Play();
        // Show's format is "box: " then the name, " | " and the text.
        Assert.Contains("box: Erica | Thanks again!", output.ToString());
        Assert.True(Menu());
        Assert.DoesNotContain("Gum", Host.Clickable());
    }

    [Fact]
    public void AWonFightPlaysHerExitLinesRestoresTheStatsAndStartsEdsNode()
    {
        Host.Load("overland");
        // Setting her opinion before the touch makes one compliment enough to win.
        Find<Erica>("Erica").eneData.opinion = 100;
        Host.Run("touch Erica");
        Host.Run("wait 120");
        Play();
        Host.Run("click Compliment");
        Play();
        Assert.Contains("box: Erica | Oh, here comes Ed!", output.ToString());
        Assert.False(Ui.can.enabled);
        // After the fight all three stats are expected back at 100.
        Assert.Equal(new[] { 100, 100, 100 }, new[] { Runner.getCool(), Runner.getConf(), Runner.getClev() });
        // One more frame lets Ed's node print its first line.
        Host.Run("wait 1");
        Assert.Contains("Ed: Erica! There you are.", output.ToString());
    }

    [Fact]
    public void ALostFightEndsWithLostCoolAndLoadsLevel3()
    {
        StartFight();
        Play();
        // The second argument goes to cool, so -99 leaves it nearly empty and the next move's cost
        // ends the fight.
        Runner.deltaValues(0, -99, 0, 0, 0, 0);
        Host.Run("click Compliment");
        Play();
        // The name box is empty, hence two spaces after "box:".
        Assert.Contains("box:  | You've lost your cool!", output.ToString());
        // LoadScene has already emptied the scene, so only the recorded name is checked.
        Assert.Equal("level3", SceneManager.loaded);
    }

    [Fact]
    public void BarsArrowAndGraphPointShowTheCurrentValues()
    {
        Host.Load("test");
        // The second to fourth arguments go to cool, confidence and cleverness, as the stat test's
        // calls show; the expected scales 0.5, 0.75 and 1 follow the -50, -25 and 0 changes.
        Runner.deltaValues(20, -50, -25, 0, 0.5f, -2f);
        Host.Run("wait 1");
        UIInterface ui = Ui;
        Assert.Equal(new[] { 0.5f, 0.75f, 1f }, new[] { ui.coolbar, ui.confidenceBar, ui.clevernessBar }.Select(b => b.transform.localScale.x));
        Assert.Equal(70, ui.opArrow.transform.position.x);
        Assert.Equal(new Vector2(75, 0), ui.graphPoint.transform.position);
    }

    [Fact]
    public void TabButtonsSwapTheTabsPlaces()
    {
        Host.Load("test");
        // Transforms are held by reference while the Vector2 positions are copies, so first and
        // second keep the starting places.
        Transform actions = Ui.actionPanel.transform, items = Ui.itemPanel.transform;
        Vector2 first = actions.position, second = items.position;
        Host.Run("click Actions");
        Assert.Equal(new[] { second, first }, new[] { actions.position, items.position });
        Host.Run("click Items");
        Assert.Equal(new[] { first, second }, new[] { actions.position, items.position });
    }

    [Fact]
    public void DMovesThePlayerRightButNotInADialogueOrAFight()
    {
        Host.Load("overland");
        Rigidbody2D rb = Find<Rigidbody2D>("Player");
        Host.Run("press D");
        Host.Run("wait 10");
        Assert.Equal(5, rb.velocity.x);
        // Eleven frames (the press's own and ten waits), each with one physics step of 0.02 s at
        // velocity 5, give 11 × 0.1 = 1.1.
        Assert.InRange(rb.position.x, 1.05f, 1.15f);
        Assert.True(Find<Animator>("Player").GetBool("Moving"));
        Assert.True(Find<AudioSource>("Player").enabled);
        Host.Run("release D");
        // The release's own frame is expected to stop the player at once.
        Assert.Equal(0, rb.velocity.x);
        Host.Run("touch Erica");
        Host.Run("press D");
        // While her dialogue runs, D is expected to move nothing.
        Assert.Equal(0, rb.velocity.x);
        Host.Run("wait 120");
        Host.Run("release D");
        Host.Run("press D");
        Assert.True(Runner.isCombat);
        // Pressing D again once the fight is on still moves nothing.
        Assert.Equal(0, rb.velocity.x);
    }

    [Fact]
    public void APressOrReleaseInAFrameWithNoPhysicsStepIsSeenAtTheNextStep()
    {
        Host.Load("overland");
        Rigidbody2D rb = Find<Rigidbody2D>("Player");
        // Load ran its frame at 0.02 and left no time over; at 0.01 "press D" reaches 0.01 with no
        // step, "press W" reaches 0.02 and steps with both keys held, "release D" has no step and
        // "wait 1" steps, giving (0, 5).
        Time.deltaTime = 0.01f; // every other frame has no physics step
        Host.Run("press D");
        Host.Run("press W");
        Assert.Equal(new Vector2(5, 5), rb.velocity);
        Host.Run("release D");
        Host.Run("wait 1");
        Assert.Equal(new Vector2(0, 5), rb.velocity);
    }

    [Fact]
    public void TouchingAnNpcTwiceStartsItsNodeOnce()
    {
        Host.Load("overland");
        Host.Run("touch Erica");
        Host.Run("touch Erica");
        // Both touches happen within the node's first line, yet the line is expected to print only
        // once.
        Host.Run("wait 60");
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("Erica: Oh! Hi there."));
    }

    [Fact]
    public void ComeShowsEdAndLeaveHidesHim()
    {
        Host.Load("overland");
        SpriteRenderer ed = Find<SpriteRenderer>("Ed");
        // Starting Ed's node directly, with no NPC involved; the next frame runs its opening
        // command, and the 50 frames after hold one line until the following command.
        Find<DialogueRunner>("Dialogue Runner").StartDialogue("Ed");
        Host.Run("wait 1");
        Assert.True(ed.enabled);
        Host.Run("wait 50");
        Assert.False(ed.enabled);
    }

    [Fact]
    public void FinishConvoWalksThePlayerOffWhileTheScreenAndMusicFade()
    {
        Host.Load("overland");
        Find<DialogueRunner>("Dialogue Runner").StartDialogue("Ed");
        Host.Run("wait 60");
        PlayerOverlandMovement pom = Find<PlayerOverlandMovement>("Player");
        // Taken after the node ends, so the following frames must raise the fade and lower the
        // music.
        float alpha = pom.ftb.color.a, music = pom.music.volume;
        Host.Run("wait 10");
        Assert.Equal(5, pom.playerRigidBody.velocity.x);
        Assert.True(pom.ftb.enabled && pom.endingText.enabled);
        Assert.True(pom.ftb.color.a > alpha && pom.endingText.color.a > 0.01f);
        Assert.True(pom.music.volume < music);
    }

    [Fact]
    public void TheClosingSceneWalksCrossfadesClampsFadesAndLoadsLevel3()
    {
        Host.Load("closing");
        sideScript side = Find<sideScript>("Walker");
        // Load's first frame already ran Start, which is expected to set the walker moving left.
        Assert.Equal(-43, side.rb.velocity.x);
        float home = side.home.volume, wind = side.wind.volume;
        Host.Run("wait 10");
        Assert.True(side.home.volume < home && side.wind.volume > wind);
        // Moving the walker past the left end by hand; one frame later it is expected put back at
        // x 31 and stopped.
        side.rb.position = new Vector2(10, 0);
        Host.Run("wait 1");
        Assert.Equal(new Vector2(31, 0), side.rb.position);
        Assert.Equal(0, side.rb.velocity.x);
        Host.Run("wait 40");
        // After 40 more frames it is expected to walk right at speed 100.
        Assert.Equal(100, side.rb.velocity.x);
        home = side.home.volume;
        // Moving it past the right end, where it is expected put back at x 299 with the home music
        // rising again.
        side.rb.position = new Vector2(310, 0);
        Host.Run("wait 1");
        Assert.Equal(new Vector2(299, 0), side.rb.position);
        Assert.True(side.home.volume > home);
        Host.Run("wait 60");
        Assert.True(side.pane.enabled && side.pane.color.a > 0);
        Host.Run("wait 60");
        // By now the closing is expected to have loaded level3, which empties the scene.
        Assert.Equal("level3", SceneManager.loaded);
    }

    [Fact]
    public void TheTestSceneOpensWithArnoldsBattleCry()
    {
        Host.Load("test");
        Assert.True(Ui.can.enabled);
        Assert.Equal(new[] { "Arnold", "Oh, hai, YN!" }, new[] { Ui.nameBox.text, Ui.dialog.text });
        Ui.nextSayBlock();
        // The test expects the second nextSayBlock call to return 1.
        Assert.Equal(1, Ui.nextSayBlock());
    }

    [Fact]
    public void ACombatStarterWithOnTriggStartsTheFightOnTriggerEntry()
    {
        Host.Load("overland");
        // With onTrigg on, the touch's own frame is expected to start the fight with no dialogue
        // first.
        Find<combatStarter>("Erica").onTrigg = true;
        Host.Run("touch Erica");
        Assert.True(Runner.isCombat);
    }

    [Theory]
    [InlineData(0, "cool")]
    [InlineData(1, "confidence")]
    [InlineData(2, "cleverness")]
    public void AMoveOrItemIsRefusedWhenItsCostWouldBringAStatToZero(int stat, string statName)
    {
        Host.Load("test");
        CombatRunner cr = Runner;
        Effect none = new Effect(0, 0);
        Effect[] cost = { none, none, none };
        // Only the tested stat has a cost; the other two stay at zero.
        cost[stat] = new Effect(-10, -9);
        int[] delta = new int[3];
        Func<int> value = () => new[] { cr.getCool(), cr.getConf(), cr.getClev() }[stat];
        var move = new PlayerMove("Move", none, cost[0], cost[1], cost[2], none, none, new SayBlock[0], new Reply[0]);
        var item = new Item("Item", none, cost[0], cost[1], cost[2], none, none, new SayBlock[0], new Reply[0]);
        Func<CombatRunner, UIInterface, bool>[] uses = { move.exe, item.exe };
        foreach (var use in uses)
        {
            // Brings the stat to exactly 10 from any value: in the second pass the stat is 1 and
            // the change is 9.
            delta[stat] = 10 - value();
            cr.deltaValues(0, delta[0], delta[1], delta[2], 0, 0);
            // At 10 the cost would leave 0, so the use is refused and the stat stays at 10.
            Assert.False(use(cr, Ui));
            Assert.StartsWith("Not enough " + statName + " to use", Ui.dialog.text);
            Assert.Equal(10, value());
            delta[stat] = 1;
            cr.deltaValues(0, delta[0], delta[1], delta[2], 0, 0);
            // At 11 the same cost leaves 1, so the use goes through.
            Assert.True(use(cr, Ui));
            Assert.Equal(1, value());
        }
    }

    [Fact]
    public void RepliesPlayForTheFirstInclusiveBandThatHoldsTheOpinion()
    {
        Host.Load("test");
        Play();
        CombatRunner cr = Runner;
        UIInterface ui = cr.ui;
        // The bands share 50; the first band that holds the opinion is expected to win, so 50
        // plays "low", and 101 and -1 fall in no band and play nothing.
        Reply[] bands =
        {
            new Reply(new[] { new SayBlock("", "low") }, 0, 50),
            new Reply(new[] { new SayBlock("", "high") }, 50, 100),
        };
        var move = new PlayerMove("Move", new Effect(0, 0), new SayBlock[0], bands);
        var item = new Item("Item", new Effect(0, 0), new SayBlock[0], bands);
        Action<Enemy>[] replies = { e => move.doReply(cr, ui, e), e => item.doReply(cr, ui, e) };
        foreach (var reply in replies)
        {
            Func<int, string> at = opinion =>
            {
                // pointCode is reset so the check below shows each reply set it to 15, whether or
                // not a band matched.
                cr.pointCode = 0;
                reply(new Enemy("E", null, null, null, opinion));
                // Null when the reply queued no block.
                string said = ui.isBlockStack() ? ui.dialog.text : null;
                // Takes the block off again, so the next opinion starts with nothing queued.
                ui.nextSayBlock();
                Assert.Equal(15, cr.pointCode);
                return said;
            };
            Assert.Equal(new[] { "low", "low", "high", null, null }, new[] { 0, 50, 100, 101, -1 }.Select(at));
        }
    }
}
