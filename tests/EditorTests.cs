/*
 * Drives the level editor through Play's scripted Run commands (set a field, press a button, move
 * and click the mouse, hold keys, scroll, step frames) and checks the tile grid, the camera, saved
 * level files and the sprite-packer info class. The constructor makes a new folder from NewSave
 * the working directory, so each test writes files such as lvl.txt into its own folder. It then
 * builds the editor scene and runs one frame before any command, and Dispose restores the working
 * directory that was current before.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SimpleSpritePacker;
using UnityEngine;
using Xunit;
using static Play;

public class EditorTests : IDisposable
{
    readonly string before = Environment.CurrentDirectory;

    public EditorTests()
    {
        string folder = NewSave();
        Directory.CreateDirectory(folder);
        Environment.CurrentDirectory = folder;
        Scene.BuildEditor();
        Engine.Frame();
    }

    public void Dispose() { Environment.CurrentDirectory = before; }

    static GenerateLevel editor { get { return GenerateLevel.Instance; } }
    /// <summary>
    /// Tile kind of the i-th generated tile, read from its Tile component; indexes follow the order
    /// in which generation lays the tiles out.
    /// </summary>
    static TileEnum kind(int i) { return editor.tiles[i].GetComponent<Tile>().typeOfTile; }

    [Fact]
    public void GenerateLaysRowsOfFourAndFiveOnlyForANumber()
    {
        // An empty row count and a non-number such as 2x both leave the grid empty.
        Run("set Rows ", "press GenerateBtn", "set Rows 2x", "press GenerateBtn");
        Assert.Empty(editor.tiles);
        // Generate pressed twice still gives 13 tiles, so generating again replaces the grid: 3
        // rows alternate 4 and 5 tiles, 4 + 5 + 4 = 13.
        Run("set Rows 3", "press GenerateBtn", "press GenerateBtn");
        Assert.Equal(13, editor.tiles.Count);
        // Rows of 4 sit at x -3, -1, 1, 3 and rows of 5 at x -4 to 4 in steps of 2, so the rows
        // interleave; each row is one unit lower in z, with the first tiles of the rows (0, 4 and
        // 9) at 10, 9 and 8.
        Assert.Equal(new float[] { -3, -1, 1, 3, -4, -2, 0, 2, 4, -3 }, editor.tiles.Take(10).Select(t => t.transform.position.x));
        Assert.Equal(new float[] { 10, 9, 8 }, new[] { 0, 4, 9 }.Select(i => editor.tiles[i].transform.position.z));
    }

    [Fact]
    public void ClickReplacesTheTileUnderTheCursorRightClickRotatesItAndSaveOpensBack()
    {
        Run("set Rows 4", "press GenerateBtn", "press WaterBtn");
        Assert.Equal("Current: Water", Text("CurrentTile"));
        // Button 0 over tile 2 paints it with the chosen Water kind and button 1 rotates it; the
        // last mouse command carries no button, and a frame after each lets the editor see the
        // input.
        Run("mouse 926 1012 0", "frames 1", "mouse 926 1012 1", "frames 1", "mouse 926 1012", "frames 1");
        Assert.Equal(TileEnum.Water, kind(2));
        Assert.Equal(135, editor.tiles[2].transform.eulerAngles.y);
        // 4 rows give 4 + 5 + 4 + 5 = 18 tiles, and the Tiles parent still has 18 children, so a
        // replaced tile leaves no extra object behind.
        Assert.Equal(18, Obj("Tiles").transform.childCount);
        Run("call GenerateLevel.Save");
        // With no SaveName set, Save writes no lvl.txt.
        Assert.False(File.Exists("lvl.txt"));
        Run("set SaveName lvl", "set Hard on", "set Night on", "call GenerateLevel.Save");
        SerializableTileList saved = JsonConvert.DeserializeObject<SerializableTileList>(File.ReadAllText("lvl.txt"));
        Assert.Equal(4, saved.l);
        Assert.Equal(DifficultyLevel.Hard, saved.lvl);
        Assert.True(saved.n);
        // The toggles are set against the saved state before opening, so the asserts below show
        // that Open takes the tiles, the rotation and the Night, Hard and Light toggles from the
        // file.
        Run("call GenerateLevel.Reset", "frames 1", "set Night off", "set Light on", "set OpenPath lvl", "press OpenBtn");
        Assert.Equal(18, editor.tiles.Count);
        Assert.Equal(18, Obj("Tiles").transform.childCount);
        Assert.Equal(TileEnum.Water, kind(2));
        Assert.Equal(135, editor.tiles[2].transform.eulerAngles.y);
        Assert.True(Obj("Night").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.True(Obj("Hard").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.False(Obj("Light").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    [Fact]
    public void CameraMovesZoomsDragsAndClicksOverThePanelAreIgnored()
    {
        Run("set Rows 2", "press GenerateBtn", "press WaterBtn", "key D 92");
        Transform cam = Camera.main.transform;
        Assert.Equal(-23, cam.position.x, 3);
        // x 150 lies over the panel, so this click leaves tile 2 as Floor even with Water chosen.
        Run("mouse 150 1012 0", "frames 1");
        Assert.Equal(TileEnum.Floor, kind(2));
        Run("key W 30", "scroll 1", "frames 1");
        Assert.Equal(16.5f, cam.position.z, 3);
        Assert.Equal(11, Camera.main.orthographicSize, 3);
        // A drag with button 2 over 100 px moves the camera x by 100 * 22 / 1080, about 2.04
        // units: 22 is twice the orthographic size of 11 and 1080 the screen height, so the drag
        // maps screen pixels to world units.
        Run("mouse 960 540 2", "frames 1", "mouse 1060 540 2", "frames 1", "mouse 1060 540");
        Assert.Equal(-23 + 100 * 22f / 1080, cam.position.x, 3);
        Run("call GenerateLevel.Exit");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void SpriteInfoNamesSizesAndOrdersByName()
    {
        // The name comes from targetSprite when set, else from source, else empty; the size
        // prefers source (texture size or sprite rect) over targetSprite, which counts only
        // without a source, and another source type such as a Mesh gives zero.
        SPSpriteInfo texture = new SPSpriteInfo { source = new Texture2D(64, 32) { name = "hero" } };
        SPSpriteInfo sprite = new SPSpriteInfo { source = new Sprite { name = "src", rect = new Rect(0, 0, 8, 4) }, targetSprite = new Sprite { name = "bird", rect = new Rect(0, 0, 1, 1) } };
        SPSpriteInfo packed = new SPSpriteInfo { targetSprite = new Sprite { rect = new Rect(0, 0, 5, 6), name = "zebra" } };
        Assert.Equal("hero", texture.name);
        Assert.Equal("bird", sprite.name);
        Assert.Equal("", new SPSpriteInfo().name);
        Assert.Equal(new Vector2(64, 32), texture.sizeForComparison);
        Assert.Equal(new Vector2(8, 4), sprite.sizeForComparison);
        Assert.Equal(new Vector2(5, 6), packed.sizeForComparison);
        Assert.Equal(Vector2.zero, new SPSpriteInfo { source = new Mesh() }.sizeForComparison);
        // Order follows the names: bird before hero before zebra.
        Assert.True(sprite.CompareTo(texture) < 0 && packed.CompareTo(texture) > 0);
    }
}
