// The rules, branches and error paths that the jobs rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with Game.Start and then reads its results from Engine.Gui, Engine.Output or
/// Game.SavedPrefs.
/// </summary>
public class RulesTests
{
    /// <summary>
    /// Counts the captured output lines that begin with the prefix, such as each "sound fart" line.
    /// </summary>
    static int Count(string prefix) => Engine.Output.Count(line => line.StartsWith(prefix));

    [Fact]
    public void LevelSelectionOpensEachLevelAfterASavedBestAndCountsStars()
    {
        // Only Level1 and Level2 have saved bests. In the expected list, 17 earns one copper star
        // and 20 adds a silver one, while Level3 is still listed with three locked stars.
        Game.Start(prefs: "Level1=17\nLevel2=20");
        // The two Return presses lead to level selection, following the state order asserted in
        // the messages test.
        Game.Run("key Return", "key Return", "frames 1");
        Assert.Equal(new[] {
            "button Level1", "texture copper star", "texture locked star", "texture locked star",
            "button Level2", "texture copper star", "texture silver star", "texture locked star",
            "button Level3", "texture locked star", "texture locked star", "texture locked star" }, Engine.Gui);
    }

    [Theory]
    [InlineData("Level1=24", new[] { Game.Body }, "box Score : 19", "box Two Stars", "Level1=24")]
    [InlineData("", new[] { Game.Jump, Game.Mouth }, "box Score : 14", "box One Star", "Level1=14")]
    public void ScoreCountsPricesStarsAndSavesOnlyABetterScore(string prefs, int[] parts, string score, string stars, string saved)
    {
        // Gives each part its cell, so the listed parts become (part, x, y) triples for Game.Play.
        var cells = new System.Collections.Generic.Dictionary<int, (int, int)> { [Game.Body] = (1, 2), [Game.Jump] = (1, 1), [Game.Mouth] = (3, 2) };
        Game.Start(prefs: prefs);
        // A leg at (2,1) is placed in every case. With a body added the score is 19, and with a
        // jump and a mouth added it is 14.
        Game.Play(parts.Select(part => (part, cells[part].Item1, cells[part].Item2)).Prepend((Game.Leg, 2, 1)).ToArray());
        Game.Run("touch EndTrigger", "frames 1");
        Assert.Equal(new[] { score, stars }, Engine.Gui.Take(2));
        // The best-score box shows only in the case with no stored best. A stored 24 stays in
        // place over a score of 19.
        Assert.Equal(prefs == "", Engine.Gui.Contains("box Best Score Ever !"));
        Assert.Equal(saved, Game.SavedPrefs);
    }

    [Fact]
    public void FinishingOpensOnlyTheNextLevel()
    {
        Game.Start();
        Game.Play();
        Game.Run("touch EndTrigger");
        LevelManager levels = Game.Find<LevelManager>("StateManager");
        // Finishing Level1 from a fresh start unlocks Level1 and Level2, while Level3 stays
        // locked.
        Assert.Equal(new[] { false, false, true }, levels.levelTable.Select(level => level.isLocked));
        Assert.True(levels.levelTable[0].isCompleted);

        // With two saved bests, Level3, the last of the three entries, is played to its end. The
        // Next Level button still appears, and no output line mentions an exception.
        Game.Start(prefs: "Level1=1\nLevel2=1");
        Game.ToEditor("Level3");
        Game.Run("click Play !", "frames 2", "touch EndTrigger", "frames 1");
        Assert.Contains("button Next Level", Engine.Gui);
        Assert.DoesNotContain(Engine.Output, line => line.Contains("Exception"));
    }

    [Fact]
    public void MessagesGoToTheCurrentStateWhichExitsBeforeTheNextEnters()
    {
        Game.Start();
        // Both trigger touches come while the visualisation state is current, so only its build
        // button is on screen and no further state is entered.
        Game.Run("key Return", "key Return", "click Level1", "frames 1", "touch EndTrigger", "touch DeathTrigger");
        Assert.Equal(new[] { "button Build up your creature !" }, Engine.Gui);
        // Each state writes its name to the output on entry, so these lines record the order of
        // entry.
        Assert.Equal(new[] { "StateStoryScreen", "StateLevelSelection", "StateLevelVisualisation" }, Engine.Output.Where(line => line.StartsWith("State")));
        Game.Run("click Build up your creature !", "frames 1");
        Game.Drag(Game.Leg, 2, 1);
        // The creature is fetched before Play, so its state can be checked after the editor has
        // exited.
        GameObject creature = Game.Find("EditorPersistentAnimal");
        Game.Run("click Play !");
        // The editor's Exit hid its creature before the game's Enter copied it, so the hidden one
        // keeps its joints until the editor comes back.
        Assert.False(creature.activeSelf);
        Assert.NotEmpty(creature.transform.GetChild(1).gameObject.GetComponents<FixedJoint>());
        Assert.True(Game.Find("LevelPersistentAnimal").activeSelf);
    }

    [Fact]
    public void LevelsComeFromTheDescriptorWithDefaultsForMissingFields()
    {
        Game.Start();
        Assert.Equal(new[] { "Level1", "Level2", "Level3" }, Game.Find<LevelManager>("StateManager").levelTable.Select(level => level.name));
        // This descriptor gives only a name and a startScore, so the two star counts and the lock
        // flag fall back to their defaults.
        LevelManager levels = new GameObject("Levels").AddComponent<LevelManager>();
        levels.levelDescriptor = new TextAsset("[{\"name\": \"Only\", \"startScore\": 9}]");
        // This manager has no descriptor and prints a missing-descriptor exception, but the
        // manager above still loads its level.
        new GameObject("NoLevels").AddComponent<LevelManager>();
        Game.Run("frames 1");
        LevelInfo only = Assert.Single(levels.levelTable);
        // The defaults that show are twoStarPartCount 2, threeStarPartCount 1 and isLocked true.
        Assert.Equal(("Only", 9, 2, 1, true), (only.name, only.startScore, only.twoStarPartCount, only.threeStarPartCount, only.isLocked));
        Assert.True(Game.Printed("Exception: Missing levelDescriptor"));
    }

    [Fact]
    public void LegPushesOnlyOnTheGroundAndTheWayItFaces()
    {
        Game.Start();
        Game.Play((Game.Leg, 2, 1));
        GameObject leg = Game.Find("Leg(Clone)");
        GameObject floor = Game.Find("Floor");
        // With the floor hidden, horizontal input plays the leg's animation at speed 1 but gives
        // it no push.
        floor.SetActive(false);
        Game.Run("axis Horizontal 1", "frames 3");
        Assert.Equal(0, leg.rigidbody.velocity.x);
        Assert.Equal(1, leg.GetComponent<Animation>()["Take 001"].speed);
        floor.SetActive(true);
        // An x scale of -1 mirrors the leg, so input of +1 leaves it still and -1 drives it to the
        // left.
        leg.transform.localScale = new Vector3(-1, 1, 1);
        Game.Run("frames 3");
        Assert.Equal(0, leg.rigidbody.velocity.x);
        Game.Run("axis Horizontal -1", "frames 3");
        Assert.True(leg.rigidbody.velocity.x < 0);
    }

    [Fact]
    public void JumpWaitsForItsCoolDownAndTiresWhilePushing()
    {
        Game.Start();
        Game.Play((Game.Jump, 1, 1));
        Rigidbody jump = Game.Find("Jump(Clone)").rigidbody;
        // A press right after the start plays no fart sound because the cool-down has not yet run
        // out.
        Game.Run("key UpArrow");
        Assert.Equal(0, Count("sound fart"));
        Game.Run("frames 200", "hold UpArrow");
        float first_step = jump.velocity.y;
        Game.Run("frames 99");
        float before = jump.velocity.y;
        Game.Run("frames 1");
        // After 99 more frames of holding, one frame still adds at least 0.01 but at least 0.05
        // less than the first step, so the push weakens while held.
        Assert.InRange(jump.velocity.y - before, 0.01f, first_step - 0.05f);
        Game.Run("frames 60");
        before = jump.velocity.y;
        Game.Run("frames 1");
        // After 60 more frames the push has stopped completely and the Fart particles are no
        // longer playing.
        Assert.Equal(before, jump.velocity.y);
        Assert.False(Game.Find<ParticleSystem>("Fart").isPlaying);
        Game.Run("release UpArrow", "frames 60", "key UpArrow");
        Assert.Equal(1, Count("sound fart"));
    }

    [Fact]
    public void MouthSnapsShortOfTheSurfaceOrFails()
    {
        Game.Start();
        Game.Play((Game.Mouth, 3, 2));
        GameObject mouth = Game.Find("Mouth(Clone)");
        GameObject wall = Game.Find("Wall");
        wall.SetActive(false);
        // With the wall hidden there is nothing to grab, so the fail sound plays and the mouth
        // stays at (1,5,0).
        Game.Run("hold DownArrow", "release DownArrow");
        Assert.True(Game.Printed("sound fail"));
        Assert.Equal(new Vector3(1, 5, 0), mouth.transform.position);
        wall.SetActive(true);
        // With the wall back, holding for 10 frames grabs it, snaps the mouth to x 1.4 and prints
        // both messages.
        Game.Run("hold DownArrow", "frames 10");
        Assert.True(Game.Printed("sound grab") && Game.Printed("Snapped!"));
        Assert.Equal(new Vector3(1.4f, 5, 0), mouth.transform.position);
        Game.Run("release DownArrow");
        Assert.True(Game.Printed("sound release"));
        // Releasing the mouth plays the release sound and leaves it moving towards negative x.
        Assert.True(mouth.rigidbody.velocity.x < 0);
    }

    [Fact]
    public void RotationSearchTakesTheNearestValidOrientation()
    {
        Game.Start();
        Game.ToEditor();
        Game.Drag(Game.Mouth, 3, 2);
        // Dragging with button 1 from cell (3,2) to (1,2) turns the mouth. The log reports forward
        // 9, and the transform ends at 135 degrees with its x scale mirrored to -1.
        Game.Run(Game.Cell(3, 2), "down 1", Game.Cell(1, 2), "up 1");
        Assert.True(Game.Printed("Set forward to 9"));
        Transform mouth = Game.Find("Mouth(Clone)").transform;
        Assert.Equal((135f, -1f), (mouth.localRotation.eulerAngles.z, mouth.localScale.x));
        // A second drag, from (2,2) towards (2,4), leaves the Eyes part at 0 degrees.
        Game.Run(Game.Cell(2, 2), "down 1", Game.Cell(2, 4), "up 1");
        Assert.Equal(0, Game.Find("Eyes(Clone)").transform.localRotation.eulerAngles.z);
    }

    [Fact]
    public void JointsGoToFourNeighboursAndStitchesOnlyBetweenStitchedSides()
    {
        Game.Start();
        Game.Play((Game.Leg, 2, 1), (Game.Body, 1, 1), (Game.Brain, 1, 2));
        // Lists, in component order, the names of the bodies that a part's FixedJoints connect to.
        string[] Joined(string part) =>
            Game.Find(part).GetComponents<FixedJoint>().Select(joint => joint.connectedBody.gameObject.name).ToArray();
        // Each joined pair appears once, on one side only, which is why Eyes holds no joints of
        // its own.
        Assert.Equal(new[] { "Leg(Clone)", "Eyes(Clone)", "Brain(Clone)" }, Joined("Body(Clone)"));
        Assert.Equal(new[] { "Eyes(Clone)", "Brain(Clone)" }, Joined("Leg(Clone)"));
        Assert.Equal(new[] { "Eyes(Clone)" }, Joined("Brain(Clone)"));
        Assert.Empty(Joined("Eyes(Clone)"));
        // Only Body gets stitches, one vertical and one horizontal. The vertical one sits at
        // (-0.5,4,0), and Leg and Brain have no children.
        Assert.Equal(new[] { "StitchesV(Clone)", "StitchesH(Clone)" }, Game.Children("Body(Clone)"));
        Assert.Equal(new Vector3(-0.5f, 4, 0), Game.Find("StitchesV(Clone)").transform.position);
        Assert.Empty(Game.Children("Leg(Clone)").Concat(Game.Children("Brain(Clone)")));
    }
}
