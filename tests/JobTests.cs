// One test for each job of the game, run from the start as the host runs it.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// The GUI lines the editor screen draws, in drawing order.
    /// </summary>
    static readonly string[] EditorButtons = { "button Back To Level Selection", "button Play !" };

    [Fact]
    public void WelcomeScreenGoesOnToTheStory()
    {
        Game.Start();
        Assert.Equal(new[] { "texture welcome" }, Engine.Gui);
        // A mouse press and release passes the welcome screen; one frame draws the next one.
        Game.Run("down 0", "up 0", "frames 1");
        Assert.Equal(new[] { "texture story" }, Engine.Gui);
    }

    [Fact]
    public void StoryScreenGoesOnToLevelSelection()
    {
        Game.Start();
        // Two Return presses pass the welcome and story screens.
        Game.Run("key Return", "key Return", "frames 1");
        Assert.Contains("button Level1", Engine.Gui);
    }

    [Fact]
    public void LevelSelectionShowsLevelsStarsAndLocks()
    {
        // A saved best of 22 for Level1 lights all three of its stars and unlocks Level2, while
        // Level3 stays disabled with locked stars.
        Game.Start(prefs: "Level1=22");
        Game.Run("key Return", "key Return", "frames 1");
        string[] locked = Enumerable.Repeat("texture locked star", 3).ToArray();
        Assert.Equal(new[] { "button Level1", "texture copper star", "texture silver star", "texture gold star", "button Level2" }
            .Concat(locked).Append("button Level3 (disabled)").Concat(locked), Engine.Gui);
        Game.Run("click Level2", "frames 1");
        Assert.Equal(new[] { "button Build up your creature !" }, Engine.Gui);
        Assert.Equal("Level2", Game.Find<LevelManager>("StateManager").GetCurrentLevel().name);
    }

    [Fact]
    public void LevelPreviewLoadsTheLevelAndDropsTheLeftoverCreature()
    {
        Game.Start();
        Game.Play();
        // Finishing the level and going on keeps the played creature until a level is picked
        // again.
        Game.Run("touch EndTrigger", "click Next Level", "frames 1");
        Assert.NotNull(Game.Find("LevelPersistentAnimal"));
        Game.Run("click Level1", "frames 1");
        Assert.NotNull(Game.Find("GameManager"));
        Assert.Null(Game.Find("LevelPersistentAnimal"));
        Game.Run("click Build up your creature !", "frames 1");
        Assert.Equal(EditorButtons, Engine.Gui);
    }

    [Fact]
    public void EditorMakesTheGridAndCreatureOnceAndReusesThem()
    {
        Game.Start();
        Game.ToEditor();
        EntityManager entities = Game.Find<EntityManager>("StateManager");
        // Kept to check that Retry brings back these same instances rather than new ones.
        GameObject grid = entities.PersistentGrid, creature = entities.EditorAnimal;
        Assert.Equal("PersistentGrid", grid.name);
        Assert.Equal(new[] { "Eyes(Clone)" }, Game.Children("EditorPersistentAnimal"));
        Assert.Equal(Vector3.zero, Game.Find("Eyes(Clone)").transform.position);
        Game.Run("click Play !", "frames 1", "click Retry", "frames 1");
        Assert.Same(grid, Game.Find("PersistentGrid"));
        Assert.Same(creature, Game.Find("EditorPersistentAnimal"));
        // A destroyed object reads as false, so the level creature must be gone after Retry.
        Assert.False(entities.LevelAnimal);
        Assert.Equal(new[] { "Eyes(Clone)" }, Game.Children("EditorPersistentAnimal"));
    }

    [Fact]
    public void DraggedPartIsPlacedAndCanBeMoved()
    {
        Game.Start();
        Game.ToEditor();
        Engine.Output.Clear();
        // Store(6) is mouse 650 150 and Cell(2, 3) is 400 350; the leg is held mid-drag with the
        // button still down.
        Game.Run(Game.Store(Game.Leg), "down 0", Game.Cell(2, 3));
        GameObject leg = Game.Find("Leg(Clone)");
        Assert.Equal("dragged", leg.GetComponent<Renderer>().materials[0].name);
        Game.Run(Game.Cell(2, 1), "up 0");
        Assert.Equal("Leg", leg.GetComponent<Renderer>().materials[0].name);
        // Cell (2, 1) is one below the eyes' cell (2, 2) at the origin, so world (0, -1, 0); later
        // cell (3, 2) gives (1, 0, 0).
        Assert.Equal(new Vector3(0, -1, 0), leg.transform.position);
        Assert.Equal("EditorPersistentAnimal", leg.transform.parent.gameObject.name);
        Assert.Contains(Engine.Output, line => line.StartsWith("sound block"));
        // Pressing on the placed leg picks it up again and moves it.
        Game.Run(Game.Cell(2, 1), "down 0", Game.Cell(3, 2), "up 0");
        Assert.Equal(new Vector3(1, 0, 0), leg.transform.position);
        Assert.Equal(new IntVector2(3, 2), leg.GetComponent<EditorItem>().slotCoords);
    }

    [Fact]
    public void RightDragTurnsAPlacedPart()
    {
        Game.Start();
        Game.ToEditor();
        Game.Drag(Game.Body, 1, 2);
        // Right button pressed on the body at cell (1, 2) and dragged to 350 400, which is cell
        // (1, 4), straight above it.
        Game.Run(Game.Cell(1, 2), "down 1", "mouse 350 400");
        Assert.Equal(90, Game.Find("Body(Clone)").transform.localRotation.eulerAngles.z);
        // The rotation marker lives only while the right button is held.
        Assert.NotNull(Game.Find("Rotate(Clone)"));
        Game.Run("up 1");
        Assert.Null(Game.Find("Rotate(Clone)"));
    }

    [Fact]
    public void BackToLevelSelectionHidesTheGridAndCreature()
    {
        Game.Start();
        Game.ToEditor();
        Assert.Equal(EditorButtons, Engine.Gui);
        Game.Run("click Back To Level Selection", "frames 1");
        // GameObject.Find skips inactive objects, so null holds whether these are deactivated or
        // destroyed.
        Assert.Null(Game.Find("PersistentGrid"));
        Assert.Null(Game.Find("EditorPersistentAnimal"));
        Assert.Contains("button Level1", Engine.Gui);
    }

    [Fact]
    public void PlayStartsTheLevelWithAWeldedPhysicalCreature()
    {
        Game.Start();
        // Leg under the eyes, jump left of the leg and body right of the eyes, by grid cell.
        Game.Play((Game.Leg, 2, 1), (Game.Jump, 1, 1), (Game.Body, 3, 2));
        GameObject creature = Game.Find("LevelPersistentAnimal");
        Assert.Null(Game.Find("EditorPersistentAnimal"));
        Assert.Equal(Vector3.zero, creature.transform.position);
        Assert.Empty(creature.GetComponentsInChildren<EditorItem>());
        Assert.All(creature.GetComponentsInChildren<Rigidbody>(), body => Assert.False(body.isKinematic));
        // The jump carries two joints, the first tied to the leg's body.
        Assert.Equal(2, Game.Find("Jump(Clone)").GetComponents<FixedJoint>().Length);
        Assert.Same(Game.Find("Leg(Clone)").rigidbody, Game.Find("Jump(Clone)").GetComponent<FixedJoint>().connectedBody);
        // FartDirection must exist, as Find<T> would throw otherwise, yet carry no ParticleSystem.
        Assert.Null(Game.Find<ParticleSystem>("FartDirection"));
        Assert.Equal(Game.Find("Eyes(Clone)").transform.position + new Vector3(5, 5, -12), Camera.main.transform.position);
        Assert.False(Camera.main.GetComponent<BlurEffect>().enabled);
        AudioSource music = Game.Find<AudioSource>("StateManager");
        Assert.True(music.isPlaying && music.loop);
        Assert.True(Game.Find<Animation>("Leg(Clone)").isPlaying);
        Assert.All(new[] { "Body(Clone)", "Eyes(Clone)" }, still => Assert.True(Game.Find<Animation>(still)["idle"].enabled));
        Assert.Equal(new[] { "button Retry" }, Engine.Gui);
    }

    [Fact]
    public void ArrowsAndAxisDriveTheParts()
    {
        Game.Start();
        Game.Play((Game.Leg, 2, 1), (Game.Jump, 1, 1), (Game.Mouth, 3, 2));
        Game.Run("frames 200");
        // Cleared so the sound checks see only lines printed from here on.
        Engine.Output.Clear();
        Game.Run("axis Horizontal 1", "frames 5", "axis Horizontal 0");
        Assert.True(Game.Find("Leg(Clone)").rigidbody.velocity.x > 0);
        Assert.Contains(Engine.Output, line => line.StartsWith("sound step"));
        Game.Run("hold UpArrow");
        Assert.Contains(Engine.Output, line => line.StartsWith("sound fart"));
        Rigidbody jump = Game.Find("Jump(Clone)").rigidbody;
        Assert.True(jump.velocity.y > 0);
        Assert.True(Game.Find<ParticleSystem>("Fart").isPlaying);
        Game.Run("release UpArrow");
        Assert.False(Game.Find<ParticleSystem>("Fart").isPlaying);
        // Speed at release; an immediate second press and release must not add to it.
        float after_release = jump.velocity.y;
        Game.Run("hold UpArrow", "release UpArrow");
        Assert.Equal(after_release, jump.velocity.y);
        Game.Run("hold DownArrow");
        Assert.True(Game.Printed("sound grab"));
    }

    [Fact]
    public void PartsAnimateStayUprightAndFlipTheirParticles()
    {
        Game.Start();
        Game.ToEditor();
        Game.Drag(Game.Jump, 1, 2);
        Game.Drag(Game.Ears, 3, 2);
        EditorItem jump = Game.Find<EditorItem>("Jump(Clone)");
        jump.favoriteOrientation = 15;
        jump.FindValidOrientation(new IntVector2(1, 0));
        Game.Run("frames 1");
        // Favourite 15 on the jump, placed left of the eyes, is expected to point its second
        // child's up straight down.
        Assert.Equal(new Vector3(0, -1, 0), jump.transform.GetChild(1).up);
        Game.Run("click Play !", "frames 2");
        Transform ears = Game.Find("Ears(Clone)").transform;
        // Ears tilted 30 degrees and eyes pushed sideways; two frames later the ears must be
        // upright again and the eyes walking.
        ears.localRotation = Quaternion.AngleAxis(30, Vector3.forward);
        Game.Find("Eyes(Clone)").rigidbody.velocity = new Vector3(20, 0, 0);
        Game.Run("frames 2");
        Assert.Equal(Vector3.up, ears.up);
        Animation eyes = Game.Find<Animation>("Eyes(Clone)");
        Assert.True(eyes["walk"].enabled && !eyes["idle"].enabled);
    }

    [Fact]
    public void RetryAndDeathGoBackToTheEditor()
    {
        Game.Start();
        Game.Play((Game.Leg, 2, 1));
        Animation leg = Game.Find<Animation>("Leg(Clone)");
        Game.Run("click Retry", "frames 1");
        Assert.Equal(EditorButtons, Engine.Gui);
        // StateManager must still exist, since Find<T> would throw otherwise, but its music source
        // is gone.
        Assert.Null(Game.Find<AudioSource>("StateManager"));
        Assert.False(leg.isPlaying);
        Game.Run("click Play !", "frames 2", "touch DeathTrigger", "frames 1");
        Assert.Equal(EditorButtons, Engine.Gui);
    }

    [Fact]
    public void EndTriggerShowsTheScoreAndSavesTheBest()
    {
        Game.Start();
        Game.Play((Game.Leg, 2, 1));
        Game.Run("touch EndTrigger", "frames 1");
        // Starting from empty prefs, 21 is a new best and is saved as Level1=21.
        Assert.Equal(new[] { "box Score : 21", "box Three Stars", "box Best Score Ever !", "button Next Level" }, Engine.Gui);
        Assert.Equal("Level1=21", Game.SavedPrefs);
        Game.Run("click Next Level", "frames 1");
        Assert.Contains("button Level2", Engine.Gui);
    }

    [Fact]
    public void MovingGroundGoesToItsEndAndBack()
    {
        Game.Start("Level1");
        Transform platform = Game.Find("Platform").transform;
        float farthest = 0;
        // Highest x seen over 30 single frames, which must be the platform's far end near 15.
        for (int i = 0; i < 30; i++)
        {
            Game.Run("frames 1");
            farthest = System.Math.Max(farthest, platform.position.x);
        }
        Assert.InRange(farthest, 15f, 15.5f);
        Game.Run("frames 22");
        Assert.InRange(platform.position.x, 9.9f, 11f);
    }

    [Fact]
    public void SceneOnItsOwnLoadsLevelAndEditorDirectly()
    {
        Game.Start("Editor");
        // Played alone, the Editor scene offers a LoadLevel button instead of the level selection.
        Game.Run("click LoadLevel", "frames 1");
        Assert.NotNull(Game.Find("GameManager"));
        Assert.Contains("button QuitLevel", Engine.Gui);
        // In this mode finishing keeps the level loaded, and dying loads the editor.
        Game.Run("touch EndTrigger", "frames 1");
        Assert.NotNull(Game.Find("GameManager"));
        Game.Run("touch DeathTrigger", "frames 1");
        Assert.NotNull(Game.Find("EditorManager"));
        Game.Run("click LoadLevel", "frames 1", "click QuitLevel", "frames 1");
        Assert.Equal(new[] { "button LoadLevel" }, Engine.Gui);
    }

    [Fact]
    public void EntitySaveScriptKeepsItsObjectAcrossLoads()
    {
        Game.Start("Editor");
        // Single throws unless exactly one root is named Animal.
        GameObject animal = Engine.Roots.Single(root => root.name == "Animal");
        Game.Run("click LoadLevel", "frames 1");
        Assert.Contains(animal, Engine.Roots);
        Assert.DoesNotContain(Engine.Roots, root => root.name == "Grid");
    }
}
