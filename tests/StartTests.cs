/*
 * Checks the screens before play and the scene's side objects by typing keys through Game.Start
 * and Game.Feed, then reading the printed log and the ActivateDe and PlayerController state. Menu
 * keys are separated by blank lines, as in Game.ToSelect. Some log lines carry a time stamp, which
 * the title test matches exactly.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The title, menus, character select, match start and retry (ActivateDe), and the
/// scene's cameras, Tails effect and video.</summary>
public class StartTests
{
    [Fact]
    public void TitlePlaysIntroBlinksMeAndShowsCharacter0()
    {
        // The intro sound plays at time 0.00, and Me hides at 1.00 and shows again at 2.00. Only
        // characters[0] is shown, and all six life texts read 3.
        string printed = Game.Start("*101");
        Assert.Contains("  0.00 IAudio plays\n", printed);
        Assert.Contains("  1.00 Me hidden\n", printed);
        Assert.Contains("  2.00 Me shown\n", printed);
        Assert.Equal(new[] { 0 }, Game.Shown(Game.Scene.AD.characters));
        Assert.Equal(new[] { "3", "3", "3", "3", "3", "3" }, Game.Texts(Game.PC.nVidas).Concat(Game.Texts(Game.PC.nVidas2)));
    }

    [Fact]
    public void SpaceOpensMainMenu()
    {
        string printed = Game.Start("Space");
        Assert.Contains("IAudio stops\n", printed);
        Assert.Contains("MAudio plays\n", printed);
        Assert.False(Game.Scene.AD.Intro.activeSelf);
        Assert.False(Game.Scene.AD.Me.activeSelf);
        Assert.True(Game.Scene.AD.mainMenus.activeSelf);
    }

    [Fact]
    public void DownThenSpaceQuits()
    {
        // Down selects the second main-menu item, and Space on it quits. FrameCount stays at 5
        // even though *50 follows, so no steps run after the quit.
        string printed = Game.Start("Space\n\nDownArrow\n\nSpace\n*50");
        Assert.EndsWith("quit\n", printed);
        Assert.Equal(new[] { 0, 1 }, Game.Shown(Game.Scene.AD.Seleccion2));
        Assert.Equal(5, Engine.FrameCount);
    }

    [Fact]
    public void UpAfterDownThenSpaceOpensCharacterSelect()
    {
        // Up after Down returns to the first item, so Space opens character select instead of
        // quitting.
        string printed = Game.Start("Space\n\nDownArrow\n\nUpArrow\n\nSpace\n\nSpace\n");
        Assert.DoesNotContain("quit", printed);
        Assert.Equal(new[] { 0, 1 }, Game.Shown(Game.Scene.AD.Seleccion1));
        Assert.True(Game.Scene.AD.Personajes.activeSelf);
        Assert.False(Game.Scene.AD.mainMenus.activeSelf);
    }

    [Fact]
    public void CharacterSelectCyclesAndWrapsEachPlayer()
    {
        // Starting from character 0, A and then two D presses leave player 1 on character 1 only
        // if the moves wrap at the ends. The other keys join players 2 to 4 and leave their own
        // choices on 3, 3 and 1.
        Game.Start(Game.ToSelect + "A\n\nD\n\nD\n\nRightArrow\n\nLeftArrow\n\nLeftArrow\n\nF\n\nL\n");
        ActivateDe ad = Game.Scene.AD;
        Assert.Equal(new[] { 1 }, Game.Shown(ad.characters));
        Assert.Equal(new[] { 1 }, Game.Shown(ad.HUDcharacters));
        Assert.Equal(new[] { 3 }, Game.Shown(ad.characters2));
        Assert.Equal(new[] { 3 }, Game.Shown(ad.HUDcharacters2));
        Assert.Equal(new[] { 3 }, Game.Shown(ad.characters3));
        Assert.Equal(new[] { 1 }, Game.Shown(ad.characters4));
        Assert.True(ad.P2 && ad.P3 && ad.P4);
        Assert.True(ad.Personajes2.activeSelf && ad.Personajes3.activeSelf && ad.Personajes4.activeSelf);
    }

    [Fact]
    public void EscapeAndControlsMoveBetweenScreens()
    {
        // Q on character select opens the controls screen, and each Escape goes back one screen.
        Game.Start(Game.ToSelect + "Q\n");
        ActivateDe ad = Game.Scene.AD;
        Assert.True(ad.Controles.activeSelf);
        Game.Feed("\nEscape\n");
        Assert.False(ad.Controles.activeSelf);
        Assert.True(ad.Personajes.activeSelf);
        Game.Feed("\nEscape\n");
        Assert.True(ad.mainMenus.activeSelf);
        Assert.False(ad.Personajes.activeSelf);
    }

    [Theory]
    [InlineData("RightArrow\n\n", 2, "CamP2")]
    [InlineData("RightArrow\n\nH\n\n", 3, "CamP3")]
    [InlineData("RightArrow\n\nH\n\nL\n\n", 4, "CamP3")]
    public void EStartsTheMatchForTheJoinedPlayers(string joins, int players, string camera)
    {
        // Only a three-player match shows P3Cam. Player 1 uses CamP2 with two players and CamP3
        // with three or four.
        string printed = Game.Start(Game.ToSelect + joins + "E\n\n");
        ActivateDe ad = Game.Scene.AD;
        Assert.Contains("MAudio stops\n", printed);
        Assert.Contains("NAudio plays\n", printed);
        Assert.True(ad.GameActive);
        Assert.Equal(players, ad.nPlayers);
        Assert.Equal(players == 3, ad.P3Cam.activeSelf);
        Assert.False(ad.cam.activeSelf);
        Assert.False(Game.PC.CamP1.activeSelf);
        Assert.True((camera == "CamP2" ? Game.PC.CamP2 : Game.PC.CamP3).activeSelf);
    }

    [Fact]
    public void RetryAfterTheGameReloadsTheScene()
    {
        // Space after the game ends reloads the scene. Game.PC reads the new scene, so lives are 3
        // again and startGame is false.
        Game.Start(Game.ToMatch + "trigger:FIN\n\n");
        string printed = Game.Feed("Space\n\n");
        Assert.Contains("scene Main loaded\n", printed);
        Assert.Contains("IAudio plays\n", printed);
        Assert.False(Game.Scene.AD.startGame);
        Assert.Equal(3, Game.PC.vidas);
    }

    [Fact]
    public void CameraFacesThePlayer()
    {
        Game.Start("*20");
        Transform cam = Game.Scene.MenuCam.transform;
        // Facing is checked by comparing the camera's forward vector with the unit vector from the
        // camera to the player.
        Vector3 toPlayer = (Game.Scene.Player.transform.position - cam.position).normalized;
        Assert.Equal(0, (cam.forward - toPlayer).magnitude, 3);
    }

    [Fact]
    public void TailsRingShowsWhileUpIsHeldAndLowersWhileRollIsHeld()
    {
        Game.Start("W\n");
        TailsPart tails = Game.Scene.Tails.GetComponent<TailsPart>();
        Assert.True(tails.ring.activeSelf);
        Assert.False(tails.spark.activeSelf);
        // "I M" holds both keys on one line, which lowers the ring to one unit below the player. A
        // blank line releases them, hiding the ring and showing the spark.
        Game.Feed("I M\n");
        Assert.Equal(Game.Scene.Player.transform.position.y - 1, tails.ring.transform.position.y, 3);
        Game.Feed("\n");
        Assert.False(tails.ring.activeSelf);
        Assert.True(tails.spark.activeSelf);
    }

    [Fact]
    public void VideoPlaysItsFileFromStreamingAssets()
    {
        string printed = Game.Start("\n");
        // The expected path is built with Path.Combine, so it uses the running platform's
        // separator.
        Assert.Contains("video plays " + Path.Combine(Application.streamingAssetsPath, "Intro.mp4") + "\n", printed);
    }
}
