using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player in a match (PlayerController): movement, jumps, rolls, rings, hazards, game
/// over, Chaos emeralds and level pieces; and the scene's splash, ring and tsunami.</summary>
public class PlayTests
{
    /// <summary>
    /// Builds n copies of the line, each ending in a newline, so Times("trigger:Chaos", 6) yields
    /// six separate lines; n of zero gives an empty string.
    /// </summary>
    static string Times(string line, int n)
    {
        return string.Concat(Enumerable.Repeat(line + "\n", n));
    }

    /// <summary>
    /// Player 1's axes carry no suffix and the others carry their number, so player 3 types
    /// "Vertical3=1 Horizontal3=1 *10".
    /// </summary>
    [Theory]
    [InlineData(1, "")]
    [InlineData(2, "2")]
    [InlineData(3, "3")]
    [InlineData(4, "4")]
    public void EachPlayersAxesTurnAndMoveThePlayerAndWhatFollowsIt(int player, string axes)
    {
        Game.Start(Game.ToMatch + "Vertical" + axes + "=1 Horizontal" + axes + "=1 *10", player);
        PlayerController pc = Game.PC;
        Vector3 at = pc.transform.position;
        // With both axes held the player turns 18 degrees. The distance check zeroes y, so only
        // the horizontal move of about 4 units is measured and the fall is left out.
        Assert.Equal(18, pc.transform.eulerAngles.y, 2);
        Assert.Equal(4, new Vector3(at.x, 0, at.z).magnitude, 1);
        Assert.True(at.x > 0.5f);
        Assert.Equal(1f, pc.baseAn.values["Velocidad"]);
        // The camera, GM, GM2, Mar and Aire are checked as offsets from the player's own end
        // position, so the test holds wherever the move stops.
        Assert.Equal(at.z - 5, pc.CamP1.transform.position.z, 3);
        Assert.Equal(at.z - 1, pc.GM.transform.position.z, 3);
        Assert.Equal(at.x - 1, pc.GM2.transform.position.x, 3);
        Assert.Equal(at.x, pc.Mar.transform.position.x, 3);
        Assert.Equal(at.z, pc.Aire.transform.position.z, 3);
    }

    [Theory]
    [InlineData(1, "C")]
    [InlineData(2, "Keypad1")]
    [InlineData(3, "N")]
    [InlineData(4, "Period")]
    public void JumpOnTheGroundThenDashInTheAir(int player, string key)
    {
        Game.Start(Game.ToMatch, player);
        float falling = Game.Body.velocity.y;
        Game.Feed(key + "\n");
        // The jump is measured against the vertical velocity read before the key: 10 up, less 0.2
        // for the gravity that Rigidbody.Step adds in the same step.
        Assert.Equal(falling + 10 - 0.2f, Game.Body.velocity.y, 3);
        Assert.True(Game.PC.JumpP.activeSelf && Game.PC.sc.enabled && !Game.PC.bc.enabled);
        // A second press of the same key while in the air starts the dash. The trail must switch
        // on within these lines and switch off on the next blank line.
        string printed = Game.Feed("\n" + key + "\n*19");
        Assert.Contains("Player trail on\n", printed);
        Assert.True(Game.PC.isDashing);
        printed = Game.Feed("\n");
        Assert.Contains("Player trail off\n", printed);
        Assert.False(Game.PC.isDashing);
        Assert.Equal(21 * 0.125f, Game.Body.velocity.z, 3);
    }

    /// <summary>
    /// The last column is the number of steps the roll's push of 5 downward applies before the
    /// check. For player 2 the velocity is therefore falling - 0.4 - 10.
    /// </summary>
    [Theory]
    [InlineData(1, "V", 1)]
    [InlineData(2, "Keypad2", 2)]
    [InlineData(3, "M", 2)]
    [InlineData(4, "Minus", 2)]
    public void RollThenBackToTheBasePoseOnTheGround(int player, string key, int rolledFrames)
    {
        Game.Start(Game.ToMatch, player);
        float falling = Game.Body.velocity.y;
        string printed = Game.Feed(key + " *2");
        Assert.Contains("Player plays RollS once at 0.1\n", printed);
        Assert.True(Game.PC.Roll.activeSelf && Game.PC.sc.enabled && !Game.PC.bc.enabled);
        Assert.False(Game.PC.BaseP.activeSelf);
        Assert.Equal(falling - 0.4f - 5 * rolledFrames, Game.Body.velocity.y, 3);
        Game.Feed("*2");
        // Two more steps return the player to the base pose with the box collider back on.
        Assert.True(Game.PC.BaseP.activeSelf && Game.PC.bc.enabled);
        Assert.False(Game.PC.Roll.activeSelf);
    }

    [Fact]
    public void RingsScoreTradeFor49AndLivesCapAt5()
    {
        // One Ring and one Ring10 give 11 rings and 10100 points, the same on all three HUD
        // copies.
        Game.Start(Game.ToMatch + "collide:Ring\ncollide:Ring10\n");
        Assert.Equal(new[] { "11", "11", "11" }, Game.Texts(Game.PC.nRings));
        Assert.Equal(new[] { "10100", "10100", "10100" }, Game.Texts(Game.PC.nScore));
        // Four more Ring10 pickups pass the trade threshold. Lives go from 3 to 4 and the ring
        // text returns to 0.
        Game.Feed(Times("collide:Ring10", 4));
        Assert.Equal(4, Game.PC.vidas);
        Assert.Equal("0", Game.PC.nRings[0].text);
        // Ten more pickups would be enough for further trades, but the cap holds lives at 5.
        Game.Feed(Times("collide:Ring10", 10));
        Assert.Equal(5, Game.PC.vidas);
        Assert.Equal(new[] { "5", "5", "5" }, Game.Texts(Game.PC.nVidas2));
    }

    [Fact]
    public void KillCostsRingsAndALifeThenHitsAreIgnoredFor5Seconds()
    {
        // Three rings followed by a Kill collision drop the rings to 0 and lives from 3 to 2, and
        // play the ring-loss sound.
        string printed = Game.Start(Game.ToMatch + "collide:Ring\ncollide:Ring\ncollide:Ring\ncollide:Kill\n");
        Assert.Equal(2, Game.PC.vidas);
        Assert.Equal("0", Game.PC.nRings[0].text);
        Assert.Contains("Player plays MenosRingS once at 0.4\n", printed);
        // The two Kill triggers fed here both fall within the protected window, so lives stay at
        // 2. The hit on the next line comes after the window and costs a life.
        Game.Feed("trigger:Kill\n*248\ntrigger:Kill\n");
        Assert.Equal(2, Game.PC.vidas);
        Game.Feed("trigger:Kill\n");
        Assert.Equal(1, Game.PC.vidas);
    }

    [Fact]
    public void KillUpLaunchesAndHurts()
    {
        Game.Start(Game.ToMatch);
        float falling = Game.Body.velocity.y;
        Game.Feed("trigger:KillUP\n");
        // KillUP adds 150 upward on top of the pre-hit velocity, less one step of gravity, and
        // still costs a life.
        Assert.Equal(falling - 0.2f + 150, Game.Body.velocity.y, 2);
        Assert.Equal(2, Game.PC.vidas);
        Assert.True(Game.PC.JumpP.activeSelf);
    }

    [Fact]
    public void AHitAtNoLivesLeftEndsTheGame()
    {
        // Three Kill collisions, each followed by *250 so the next hit lands after the protected
        // window, bring lives from 3 to 0. The fourth hit then ends the game.
        Game.Start(Game.ToMatch + "collide:Kill\n*250\ncollide:Kill\n*250\ncollide:Kill\n*250\n");
        Assert.Equal(0, Game.PC.vidas);
        string printed = Game.Feed("collide:Kill\n\n");
        Assert.False(Game.Scene.AD.GameActive);
        Assert.Contains("Player plays DieS once at 0.4\n", printed);
        Assert.Contains("Player plays FINS once at 0.9\n", printed);
        Assert.Equal(new[] { "0", "0", "0" }, Game.Texts(Game.PC.nVidas));
        Assert.Equal(true, Game.PC.baseAn.values["Muerto"]);
    }

    [Fact]
    public void GameOverShowsTheResultsAfterOneSecond()
    {
        // Two rings and the FIN trigger make the total score text read 400. The result panel stays
        // hidden until one more line is fed.
        Game.Start(Game.ToMatch + "collide:Ring\ncollide:Ring\ntrigger:FIN\n*50\n");
        PlayerController pc = Game.PC;
        Assert.Equal(new[] { "400", "400", "400" }, Game.Texts(pc.ntScore));
        Assert.Empty(Game.Shown(pc.resulta2));
        Game.Feed("\n");
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Game.Shown(pc.resulta2));
        Assert.Equal(new[] { 0, 1, 2 }, Game.Shown(pc.ntscore));
        // Only resultados[6] receives the P1 flag; the key is never set on resultados[7].
        Assert.Equal(true, pc.resultados[6].values["P1"]);
        Assert.False(pc.resultados[7].values.ContainsKey("P1"));
        Assert.All(pc.resultados, a => Assert.Equal(-1, a.values["Vida"]));
        Assert.Equal(true, pc.baseAn.values["Muerto"]);
    }

    [Fact]
    public void ChaosPickupsAdvanceAndGiveBonusesAndTheSeventhStartsTheSuperForm()
    {
        // No D was pressed, so the character is 0. Six Chaos triggers show only the emerald icon
        // at index 6, give 300000 points, raise the four speed and force fields to the listed
        // values and start SuperForms[0].
        string printed = Game.Start(Game.ToMatch + Times("trigger:Chaos", 6));
        PlayerController pc = Game.PC;
        Assert.Equal(new[] { 6 }, Game.Shown(pc.Chaoses));
        Assert.Equal(new[] { 6 }, Game.Shown(pc.HUDChaosesP3));
        Assert.Equal("300000", pc.nScore[0].text);
        Assert.Equal(new[] { 50f, 115f, 20f, 25f }, new[] { pc.vel, pc.velgir, pc.force, pc.forcenemy });
        Assert.Contains("SuperForms[0] plays\n", printed);
        // The seventh trigger, plus one more line, switches to the super form and hides every HUD
        // emerald icon.
        Game.Feed("trigger:Chaos\n\n");
        Assert.True(pc.FIN.activeSelf && pc.super.activeSelf && pc.superForm && pc.invencible);
        Assert.False(pc.baseForm.activeSelf);
        Assert.Empty(Game.Shown(pc.HUDChaoses));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void SixEmeraldsPlayTheChosenCharactersFormMusic(int character)
    {
        // Each D before E moves player 1's choice on by one character, so character n presses D n
        // times and expects SuperForms[n].
        string printed = Game.Start(Game.ToSelect + Times("D\n", character) + "E\n" + Times("trigger:Chaos", 6));
        Assert.Contains("NAudio stops\n", printed);
        Assert.Contains("SuperForms[" + character + "] plays\n", printed);
    }

    [Fact]
    public void CloudsSpringsMoveRingsEnemiesAndDownPiecesPushThePlayer()
    {
        // Each push below is measured against the velocity read just before it, less one step of
        // gravity. Nube gives 18 up, Spring 10 up, MoveRing 18 up and 18.125 forward, Enemy 15 up
        // plus 100 points, and Down about 100000 downward, checked to zero decimals.
        Game.Start(Game.ToMatch);
        Vector3 v = Game.Body.velocity;
        Game.Feed("collide:Nube\n");
        Assert.Equal(v.y - 0.2f + 18, Game.Body.velocity.y, 2);
        Assert.True(Game.PC.JumpP.activeSelf);
        // C is player 1's jump key; pressed in the air after the cloud bounce, it starts the dash.
        Game.Feed("C\n");
        Assert.True(Game.PC.isDashing);
        v = Game.Body.velocity;
        Game.Feed("trigger:Spring\n");
        Assert.Equal(v.y - 0.2f + 10, Game.Body.velocity.y, 2);
        v = Game.Body.velocity;
        Game.Feed("trigger:MoveRing\n");
        Assert.Equal(v.y - 0.2f + 18, Game.Body.velocity.y, 2);
        Assert.Equal(v.z + 18.125f, Game.Body.velocity.z, 2);
        v = Game.Body.velocity;
        string printed = Game.Feed("trigger:Enemy\n");
        Assert.Contains("Enemy destroyed\n", printed);
        Assert.Equal(v.y - 0.2f + 15, Game.Body.velocity.y, 2);
        Assert.Equal("100", Game.PC.nScore[0].text);
        v = Game.Body.velocity;
        Game.Feed("trigger:Down\n");
        Assert.Equal(v.y - 0.2f - 100000, Game.Body.velocity.y, 0);
    }

    [Fact]
    public void FallsTurnsAndTeleportsMoveThePlayerAndTheCameras()
    {
        // Caida enters zone 3's fall with separa set to (0,10,0). Each later trigger changes
        // separa and the zone flags in turn.
        Game.Start(Game.ToMatch + "trigger:Caida\n");
        PlayerController pc = Game.PC;
        Assert.True(pc.Caida.activeSelf && pc.EnZona3);
        Assert.False(pc.Aire.activeSelf);
        Assert.Equal(new Vector3(0, 10, 0), pc.separa);
        string printed = Game.Feed("trigger:giroN\n");
        Assert.Contains("giroN hidden\n", printed);
        Assert.False(pc.Caida.activeSelf || pc.EnZona1);
        Assert.Equal(new Vector3(0, 0, -5), pc.separa);
        Game.Feed("trigger:giroR\n");
        Assert.True(pc.EnZona1);
        Assert.Equal(new Vector3(-5, 0, 0), pc.separa);
        Assert.Equal(90, pc.CamP2.transform.eulerAngles.y, 2);
        Game.Feed("trigger:giroN2\n");
        Assert.True(pc.EnZona2);
        Assert.Equal(pc.GM3.transform.position.z, pc.transform.position.z, 3);
        Game.Feed("trigger:giroR2\n");
        // giroR2 sets the static gravity to -30 and lifts the player to y 500. Touching Ground
        // then sets gravity to -10 and marks the player grounded.
        Assert.Equal(-30, Physics.gravity.y);
        Assert.Equal(500, pc.transform.position.y);
        Assert.True(pc.Mar.activeSelf);
        Game.Feed("collide:Ground\n");
        Assert.Equal(-10, Physics.gravity.y);
        Assert.True(pc.Aire.activeSelf && pc.IsOnGround);
        float turned = pc.CamP1.transform.eulerAngles.y;
        Game.Feed("trigger:Transicion\n");
        // Transicion turns CamP1 a further 18 degrees from its heading just before the trigger.
        Assert.Equal(turned + 18, pc.CamP1.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void RailsClimbsAndCaerse()
    {
        Game.Start(Game.ToMatch + "Horizontal=1 *10\ntrigger:Rail\n");
        PlayerController pc = Game.PC;
        // velgir is set by hand to 10, so the check after three more steps shows the rail raising
        // it to 90.
        pc.velgir = 10;
        Assert.Equal(0, pc.transform.eulerAngles.y, 2);
        Assert.Equal(true, pc.baseAn.values["EnRailes"]);
        Game.Feed("*3");
        Assert.Equal(90, pc.velgir);
        // EnZona2 is set by hand before Climb and again before Caerse, so each check shows that
        // trigger clearing it.
        pc.EnZona2 = true;
        Game.Feed("trigger:Climb\n");
        Assert.False(pc.EnZona2);
        pc.EnZona2 = true;
        Game.Feed("trigger:Caerse\n*24\n");
        Assert.False(pc.EnZona2);
        Assert.Contains("Caerse hidden\n", Game.Feed("\n"));
    }

    [Fact]
    public void SplashFollowsThePlayerAndShowsFor2Seconds()
    {
        Game.Start(Game.ToMatch + "Vertical=1 *10\ntrigger:@DetectPlayers\n*99\n");
        DetectPlayers detect = Game.Scene.Detect.GetComponent<DetectPlayers>();
        Vector3 at = Game.Scene.Player.transform.position;
        Assert.True(detect.SplashImg.activeSelf);
        // The splash takes the player's x and z but stays at a fixed height of -17.
        Assert.Equal(new Vector3(at.x, -17, at.z), detect.SplashImg.transform.position);
        Game.Feed("\n");
        Assert.False(detect.SplashImg.activeSelf);
    }

    [Fact]
    public void RingSpinsAndIsPushedWhenThePlayerEnters()
    {
        Game.Start("*5\ntrigger:@Ring\n");
        Rigidbody ring = Game.Scene.RingObject.GetComponent<Rigidbody>();
        // After five steps and the Ring trigger, the ring's angular x is 6 × 20 = 120 and its z
        // velocity is -10 × 100 × 0.02 = -20.
        Assert.Equal(6 * 20, ring.angularVelocity.x, 3);
        Assert.Equal(-10 * 100 * 0.02f, ring.velocity.z, 3);
    }

    [Fact]
    public void TsunamiSpinsAndIsPulledTowardThePlayer()
    {
        Game.Start("*10");
        Rigidbody wave = Game.Scene.Wave.GetComponent<Rigidbody>();
        // After ten steps the wave spins at 10 × 100 = 1000 around y and moves at 10 × 5 × 0.02 =
        // 1 along z.
        Assert.Equal(10 * 100, wave.angularVelocity.y, 3);
        Assert.Equal(10 * 5 * 0.02f, wave.velocity.z, 3);
    }
}
