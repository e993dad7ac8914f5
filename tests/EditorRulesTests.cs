// The grid's drop rules and the parts' dock rules, on the editor scene played on its own: the eyes
// sit in the middle cell (2, 2) and have a blocked top.
using System;
using UnityEngine;
using Xunit;

public class EditorRulesTests
{
    /// <summary>
    /// Looked up on each use, as every test calls Game.Start, which resets the engine.
    /// </summary>
    static EditorGrid Grid => Game.Find("PersistentGrid").GetComponent<EditorGrid>();

    /// <summary>A copy of a store part dropped at a world position, then one frame.</summary>
    static EditorItem Drop(string part, float x, float y)
    {
        var item = ((GameObject)UnityEngine.Object.Instantiate(Game.Find(part))).GetComponent<EditorItem>();
        item.inStore = false;
        item.transform.position = new Vector3(x, y, 0);
        // Cleared so Game.Printed sees only what this drop prints.
        Engine.Output.Clear();
        Grid.OnDrop(item);
        // Destroy waits for the end of the frame, so one frame must pass before a refused item can
        // read as false.
        Game.Run("frames 1");
        return item;
    }

    /// <summary>
    /// With the eyes at world (0, 0) in cell (2, 2): x -2.6 lies past the grid's left edge, (0.3,
    /// -0.2) rounds onto the eyes' own cell, (-2, -2) is the corner cell (0, 0) touching no part,
    /// and (0, 1) is cell (2, 3) right over the eyes' blocked top.
    /// </summary>
    [Theory]
    [InlineData(-2.6f, 0f, "Out of grid")]
    [InlineData(0.3f, -0.2f, "Already an item here")]
    [InlineData(-2f, -2f, "No neighbor")]
    [InlineData(0f, 1f, "Couldn't find a valid orientation")]
    public void RefusedDropIsDestroyed(float x, float y, string reason)
    {
        Game.Start("Editor");
        EditorItem item = Drop("Body", x, y);
        Assert.True(Game.Printed(reason));
        Assert.False(item);
    }

    [Fact]
    public void AcceptedDropIsSnappedAndJoined()
    {
        Game.Start("Editor");
        // A cell is the world position plus 2, rounded: (-0.7, -0.6) snaps to (-1, -1), which is
        // cell (1, 1), diagonal to the eyes.
        EditorItem item = Drop("Leg", -0.7f, -0.6f);
        Assert.True(item);
        Assert.Equal(new Vector3(-1, -1, 0), item.transform.position);
        Assert.Equal(new IntVector2(1, 1), item.slotCoords);
        Assert.Same(item, Grid.GetItemFromSlot(new IntVector2(1, 1)));
        Assert.Equal("EditorPersistentAnimal", item.transform.parent.gameObject.name);
    }

    /// <summary>A part far from any other takes its favourite orientation, turned and mirrored.</summary>
    static EditorItem Orient(EditorItem item, int favorite)
    {
        item.favoriteOrientation = favorite;
        Assert.True(item.FindValidOrientation(new IntVector2(1, 0)));
        return item;
    }

    /// <summary>
    /// Each row gives where a blocked top right is read at favourite 0, then its mirror image
    /// across the given axis; favourite 15 is expected to move the block to that mirror image.
    /// </summary>
    [Theory]
    [InlineData(MirrorAxis.X, 1, 1, -1, 1)]
    [InlineData(MirrorAxis.Y, 1, 1, 1, -1)]
    [InlineData(MirrorAxis.MinusX, -1, 1, 1, 1)]
    [InlineData(MirrorAxis.MinusY, 1, -1, 1, 1)]
    public void MirrorAxisMovesTheDockSide(MirrorAxis axis, int x, int y, int mirrored_x, int mirrored_y)
    {
        Game.Start("Editor");
        EditorItem item = Game.Find("Body").GetComponent<EditorItem>();
        item.mirrorAxis = axis;
        item.topRight = DockInfo.Type.Block;
        Assert.Equal(DockInfo.Type.Block, Orient(item, 0).GetDockType(new IntVector2(x, y)));
        Assert.Equal(DockInfo.Type.None, item.GetDockType(new IntVector2(mirrored_x, mirrored_y)));
        Assert.Equal(DockInfo.Type.Block, Orient(item, 15).GetDockType(new IntVector2(mirrored_x, mirrored_y)));
    }

    [Fact]
    public void RotationTurnsTheDockSidesWithThePart()
    {
        Game.Start("Editor");
        EditorItem mouth = Game.Find("Mouth").GetComponent<EditorItem>();
        // Favourite 12 turns the mouth a quarter turn left, so its right side points up and its
        // block is read at (0, 1).
        Assert.Equal(DockInfo.Type.Block, Orient(mouth, 12).GetDockType(new IntVector2(0, 1)));
        Assert.Equal(new Vector3(0, 1, 0), mouth.transform.right);
        Assert.Equal(DockInfo.Type.Block, Orient(mouth, 14).GetDockType(new IntVector2(1, 1)));
        Assert.Equal(DockInfo.Type.None, mouth.GetDockType(new IntVector2(1, 0)));
        // An offset two cells away is refused; Assert.Throws wants exactly Exception, not a
        // subclass.
        Exception error = Assert.Throws<Exception>(() => mouth.GetDockType(new IntVector2(2, 0)));
        Assert.Equal("Invalid dock offset", error.Message);
    }

    [Fact]
    public void LockedPartKeepsAngleZero()
    {
        Game.Start("Editor");
        EditorItem eyes = Orient(Game.Find("Eyes").GetComponent<EditorItem>(), 4);
        // The eyes are mirrored, with an x scale of -1, instead of turned, so the z angle stays 0.
        Assert.Equal(0, eyes.transform.localRotation.eulerAngles.z);
        Assert.Equal(-1, eyes.transform.localScale.x);
    }

    [Fact]
    public void NoValidOrientationRestoresThePrevious()
    {
        Game.Start("Editor");
        EditorItem mouth = Orient(Game.Find("Mouth").GetComponent<EditorItem>(), 12);
        // Cell (2, 3) sits on top of the eyes, whose top is blocked, so no orientation docks and
        // the quarter turn from favourite 12 must remain.
        mouth.slotCoords = new IntVector2(2, 3);
        Assert.False(mouth.FindValidOrientation(new IntVector2(0, -1)));
        Assert.Equal(90, mouth.transform.localRotation.eulerAngles.z);
    }
}
