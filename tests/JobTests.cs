// One test a job of the game, each run as players run it.
public class JobTests
{
    /// <summary>
    /// Pick tilts the view down, and MouseY=7 in Job08 tilts it back; Left and Right are equal and
    /// opposite, and Back is two Right turns.
    /// </summary>
    const string Pick = "MouseY=-7", Left = "MouseX=-18", Right = "MouseX=18", Back = "MouseX=36";

    [Fact]
    public void Job01_JoinTakeSlotAndRespawnAfterLoad()
    {
        // Each test starts its own server and players, and disposing the game kills every process
        // it started.
        using var game = new Game();
        Player p1 = game.Join(1);
        // Slot 1 spawns at x 0 with the camera 1.60 up, and after leaving to the menu and playing
        // again it must be back at that spawn.
        Assert.Contains("camera PlayerCamera at (0.00, 1.60, 0.00)", p1.Look());
        p1.Send("W 30", "click Menu", "5", "click Play");
        p1.LookUntil(s => s.Contains("camera PlayerCamera at (0.00, 1.60, 0.00)"));
    }

    [Fact]
    public void Rules_JoinersTakeTheLowestFreeSlotAndTheRoomHoldsFour()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        game.Join(2);
        p1.Quit();
        // Waiting for the server to log the leave stops the next Join from racing it, so the freed
        // slot 1 goes to the new joiner before slots 3 and 4.
        game.Server.WaitFor("actor 1 left");
        game.Join(1);
        game.Join(3);
        game.Join(4);
        Player fifth = game.Menu();
        fifth.Send("click Play");
        fifth.WaitFor("ERROR: the room is full");
    }

    [Fact]
    public void Job02_PlayersSeeEachOtherInTheirSlotColours()
    {
        using var game = new Game();
        Player p1 = game.Join(1), p2 = game.Join(2);
        p1.Send("W 60");
        p2.Send("W 30");
        // After W 60, p1 stands on slot 1's plate at z 5, as Job13 shows, so p2 sees it there in
        // Red together with GreenLight1.
        string seen = p2.LookUntil(s => s.Contains("NetworkedPlayer at (0.00, 1.00, 5.00) Red") && s.Contains("GreenLight1"));
        // Two players are in the room, but only this player's own PlayerCamera may render.
        Assert.Single(seen.Split('\n'), l => l.StartsWith("camera PlayerCamera"));
        p1.Send(Back);
        // p2 walked half as far, W 30 to z 2.5 from its spawn at x 10, and p1 sees it in Blue
        // after turning.
        p1.LookUntil(s => s.Contains("NetworkedPlayer at (10.00, 1.00, 2.50) Blue"));
    }

    /// <summary>
    /// Players join in order, so p[i] holds slot i + 1, and slot n spawns at x = 10(n − 1), which
    /// puts slot 4 at x 30.
    /// </summary>
    static Player[] Four(Game game) => Enumerable.Range(1, 4).Select(game.Join).ToArray();

    [Fact]
    public void Job03_DoorsOpenWhenAllCompleteAndTheNextLevelLoadsWhenAllAreReady()
    {
        using var game = new Game();
        Player[] p = Four(game);
        p[0].Send("W 60");
        p[1].Send("W 60");
        // Two of the three walkers are done: two lights are on, the third is off, Door1 still
        // stands and no door sound has played.
        string shut = p[0].LookUntil(s => s.Contains("GreenLight2"));
        Assert.Contains("Door1 at", shut);
        Assert.DoesNotContain("GreenLight3", shut);
        Assert.Equal(0, p[0].Count("DoorOpen"));

        p[2].Send("W 60");
        // Once the third walker finishes, each player hears the door of its own slot, DoorSound1
        // for p[0] through DoorSound4 for p[3].
        for (int i = 0; i < 4; i++) p[i].WaitFor($"[sound] DoorSound{i + 1} plays DoorOpen");
        Assert.DoesNotContain("Door", p[0].Look());
        Assert.Equal(1, p[3].Count("DoorOpen"));

        // 60 + 72 = 132, so all four players walk the same total, and slot 4 walks it all at once.
        for (int i = 0; i < 3; i++) p[i].Send("W 72");
        p[3].Send("W 132");
        // The next level has loaded when each camera is back on its slot's x (0, 10, 20, 30) and
        // Socket1 is on screen.
        for (int i = 0; i < 4; i++)
            p[i].LookUntil(s => s.Contains($"camera PlayerCamera at ({i * 10}.00, 1.60, ") && s.Contains("Socket1"));
    }

    static void Hand(Player giver, Player receiver)
    {
        // The giver tilts down, picks up the cube, turns left and walks into the hand-over, and
        // both sides then hear their sound.
        giver.Send(Pick, "E", "20", Left, "W 24");
        giver.WaitFor("[sound] NetworkedObject plays Give");
        receiver.WaitFor("[sound] NetworkedObject plays Get");
    }

    [Fact]
    public void Job04_TheCubeIsHandedOnToTheNextSlotAndWrapsToSlotOne()
    {
        using var game = new Game();
        Player[] p = Four(game);
        Hand(p[0], p[1]);
        // For slot 2 the cube reappears at x 10, in the same place relative to the spawn as slot
        // 1's cube in Job05.
        Assert.Contains("NetworkedObject at (10.00, 0.25, 2.00) Orange", p[1].Look());
        // The y is matched only as 0.2…, so a cube that is still settling also counts, and up to
        // 60 looks are allowed.
        p[2].LookUntil(s => s.Contains("NetworkedObject at (10.00, 0.2"), 60);
        Hand(p[1], p[2]);
        Hand(p[2], p[3]);
        // Slot 4 hands the cube to slot 1, so the order wraps round.
        Hand(p[3], p[0]);
    }

    [Fact]
    public void Job05_OnlyTheMatchingSlotSpawnsTheCube()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        // A y of 0.25 is where OnFloor rests a box 0.5 tall, since half is size.y / 2.
        p1.LookUntil(s => s.Contains("NetworkedObject at (0.00, 0.25, 2.00) Orange"));
        Player p2 = game.Join(2);
        p2.LookUntil(s => s.Contains("NetworkedObject at"));
        p2.Send("30");
        // Thirty frames after slot 2 joins there is still one cube, so slot 2 did not spawn a
        // second.
        Assert.Single(Player.Seen(p2.Look(), "PlayerCamera"), l => l.Contains("NetworkedObject"));
    }

    [Fact]
    public void Job06_WalkTurnJumpAndCrosshair()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        p1.Send("D 12", Right, "W 12");
        string screen = p1.Look();
        Assert.Contains("camera PlayerCamera at (2.00, 1.60, 0.00)", screen);
        // A 32 by 32 crosshair at 944,524 has its middle at 944 + 16 = 960 and 524 + 16 = 540.
        Assert.Contains("gui: Crosshair at 944,524 size 32x32", screen);
        p1.Send("Space", "10");
        // Ten frames after Space the camera is above 2, up from 1.60, and 150 frames later it is
        // back at eye height.
        Assert.True(Player.At(p1.Look(), "camera PlayerCamera")[1] > 2f);
        p1.Send("150");
        Assert.Contains("camera PlayerCamera at (2.00, 1.60, 0.00)", p1.Look());
    }

    [Fact]
    public void Job07_RigidbodyWalkerPushesStopsAndJumps()
    {
        using var game = new Game();
        Player menu = game.Menu();
        menu.Send("W 30", "120");
        string moved = menu.Look();
        Assert.True(Player.At(moved, "camera MenuCamera")[2] > 1f);
        menu.Send("30");
        // Thirty more frames leave the walker exactly where it was, so it has stopped instead of
        // drifting.
        Assert.Equal(Player.At(moved, "camera MenuCamera"), Player.At(menu.Look(), "camera MenuCamera"));
        menu.Send("Space", "10");
        Assert.True(Player.At(menu.Look(), "camera MenuCamera")[1] > 1.6f);
    }

    [Fact]
    public void Job08_CarryDropAndUse()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        p1.Send(Pick, "E", "30");
        float[] carried = Player.At(p1.Look(), "NetworkedObject");
        // While held, the cube sits at y 0.4 to 0.5 and z 1.6 to 1.7, and once dropped it falls to
        // the floor rest height of 0.25.
        Assert.InRange(carried[1], 0.4f, 0.5f);
        Assert.InRange(carried[2], 1.6f, 1.7f);
        p1.Send("E", "60");
        Assert.Equal(0.25f, Player.At(p1.Look(), "NetworkedObject")[1], 0.01f);
        // After the tilt is undone and the player turns left, a use brings out the platform.
        p1.Send("MouseY=7", Left, "E", "5");
        Assert.Contains("Platform at", p1.Look());
    }

    [Fact]
    public void Job09_ButtonSinksAndShowsItsPlatformOnlyOnce()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        Assert.DoesNotContain("Platform", p1.Look());
        p1.Send(Left, "E", "5", "E", "5");
        string screen = p1.Look();
        // After two uses the button has sunk to 1.45 and the platform stands at x −5.
        Assert.Contains("Button at (-3.00, 1.45, 0.00)", screen);
        Assert.Contains("Platform at (-5.00, 0.00, 0.00) Wood", screen);
    }

    [Fact]
    public void Job10_PressBlockSinksAndComesBackAfterASecond()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        p1.Send(Back, "E", "5");
        // One use sinks the block by 0.15, from 1.60 to 1.45.
        Assert.Contains("PressBlock at (0.00, 1.45, -3.00)", p1.Look());
        p1.Send("70");
        Assert.Contains("PressBlock at (0.00, 1.60, -3.00)", p1.Look());
        // A use while the last one waits sinks it further, and both come back.
        p1.Send("E", "E", "5");
        // Two uses in a row sink it twice, to 1.60 − 2 × 0.15 = 1.30.
        Assert.Contains("PressBlock at (0.00, 1.30, -3.00)", p1.Look());
        p1.Send("70");
        Assert.Contains("PressBlock at (0.00, 1.60, -3.00)", p1.Look());
    }

    [Fact]
    public void Job11_SocketsUseTheirItemOnceOrFinishTheOwnerAndTakeTheCube()
    {
        using var game = new Game();
        Player p1 = game.Join(1), p2 = game.Join(2);
        p1.Send("S 66");
        p1.WaitFor("[sound] Bell plays Accept");
        Assert.Contains("PressBlock at (0.00, 1.45, -3.00)", p1.Look());
        p1.Send("W 12", "S 12", "W 66", "10");
        p1.Look();
        // Stepping off the Bell and back on leaves the Accept count at 1, so the socket used its
        // item only once.
        Assert.Equal(1, p1.Count("Bell plays Accept"));

        p1.Send(Pick, "E", "20", Right, "W 24");
        p1.WaitFor("[sound] CubeSocket plays Accept");
        Assert.DoesNotContain("NetworkedObject", p1.Look());
        // When the CubeSocket takes the cube, slot 1 is finished and p2 sees GreenLight1 with no
        // cube on screen.
        p2.LookUntil(s => s.Contains("GreenLight1") && !s.Contains("NetworkedObject at"));
    }

    [Fact]
    public void Job12_ZonesShowTheirObjectWhileOccupiedAndFlippedZonesHideIt()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        string empty = p1.Look();
        Assert.Contains("Shade at", empty);
        Assert.DoesNotContain("Lamp at", empty);
        p1.Send("A W 30");
        p1.WaitFor("[sound] LightZone plays StepOn");
        // LightZone shows Lamp only while someone stands in it, and ShadeZone works the other way
        // round and hides Shade.
        Assert.Contains("Lamp at", p1.Look());
        p1.Send("S D 30");
        p1.WaitFor("[sound] LightZone plays StepOff");
        Assert.DoesNotContain("Lamp at", p1.Look());
        p1.Send("D W 30");
        p1.WaitFor("[sound] ShadeZone plays StepOn");
        Assert.DoesNotContain("Shade at", p1.Look());
    }

    [Fact]
    public void Job13_PlateIgnoresTheCubeSinksUnderThePlayerAndUndoesOnLeaving()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        p1.Send(Pick, "E", "20", "W 30", "5");
        Assert.Contains("Plate1 at (0.00, 0.00, 5.00)", p1.Look());
        p1.Send("E", "W 24", "5");
        string on = p1.Look();
        // The cube alone leaves Plate1 up, but the player's weight sinks it by 0.5 and lights
        // GreenLight1, and stepping off undoes both.
        Assert.Contains("Plate1 at (0.00, -0.50, 5.00)", on);
        Assert.Contains("GreenLight1", on);
        p1.Send("S 24", "5");
        string off = p1.Look();
        Assert.Contains("Plate1 at (0.00, 0.00, 5.00)", off);
        Assert.DoesNotContain("GreenLight1", off);
    }

    [Fact]
    public void Job14_ReadyPadSinksBlindsAndFreezesThePlayer()
    {
        using var game = new Game();
        Player p1 = game.Join(1), p2 = game.Join(2);
        p1.Send("W 132", "5");
        string blind = p1.Look();
        float[] frozen = Player.At(blind, "camera PlayerCamera");
        // Walking toward the pad at z 11 stops the camera between z 9.5 and 10 and blanks its
        // view, and more W does not move it.
        Assert.InRange(frozen[2], 9.5f, 10f);
        Assert.Empty(Player.Seen(blind, "PlayerCamera"));
        p1.Send("W 24");
        Assert.Equal(frozen, Player.At(p1.Look(), "camera PlayerCamera"));
        p2.LookUntil(s => s.Contains("ReadyPad1 at (0.00, -0.20, 11.00)"));
    }

    [Fact]
    public void Job15_DarkZoneBlanksTheEnteringPlayersCamera()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        Assert.NotEmpty(Player.Seen(p1.Look(), "PlayerCamera"));
        p1.Send("D S 30");
        Assert.Empty(Player.Seen(p1.Look(), "PlayerCamera"));
    }

    [Fact]
    public void Job16_BumpingTheSecurityCameraTurnsItOff()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        Assert.Contains("camera SecurityCam", p1.Look());
        p1.Send("A S 30");
        Assert.DoesNotContain("camera SecurityCam", p1.Look());
    }

    [Fact]
    public void Job17_SlotFourCannotJumpAndFinishesAfterTheOthers()
    {
        using var game = new Game();
        Player[] p = Four(game);
        p[3].Send("Space", "10");
        // Ten frames after Space, slot 4 is still at 1.60, unlike the rise above 2 seen in Job06.
        Assert.Contains("camera PlayerCamera at (30.00, 1.60, 0.00)", p[3].Look());
        p[0].Send("W 60");
        p[1].Send("W 60");
        p[3].LookUntil(s => s.Contains("GreenLight2"));
        // Slot 4's own light waits until slot 3 has finished as well.
        Assert.DoesNotContain("GreenLight4", p[3].Look());
        p[2].Send("W 60");
        p[3].LookUntil(s => s.Contains("GreenLight4"));
    }

    [Fact]
    public void Job18_SuperJumpLowersTheJump()
    {
        using var game = new Game();
        Player p1 = game.Join(1);
        p1.Send("5", "Space", "60");
        // Sixty frames after Space the camera is between 5 and 8 up, far above the 1.60 eye
        // height.
        Assert.InRange(Player.At(p1.Look(), "camera PlayerCamera")[1], 5f, 8f);
    }

    [Fact]
    public void Job19_MusicCyclesWrapsSkipsMutesAndQuits()
    {
        using var game = new Game();
        Player menu = game.Menu();
        menu.WaitFor("[sound] MusicPlayer plays Song1");
        // Because WaitFor keeps its read position, the three waits must match Song2, then Song3,
        // then the wrap back to Song1, in that order.
        menu.Send("Period", "Period", "Period");
        menu.WaitFor("plays Song2");
        menu.WaitFor("plays Song3");
        menu.WaitFor("plays Song1");
        menu.Send("M");
        menu.WaitFor("[sound] MusicPlayer stops Song1");
        menu.Send("M");
        menu.WaitFor("plays Song1");
        menu.Send("click MusicOff");
        menu.WaitFor("stops Song1");
        menu.Send("click MusicOn");
        menu.WaitFor("plays Song1");
        menu.Send("Escape");
        // Escape must end the process within the 10 seconds that Exits waits.
        Assert.True(menu.Exits());
    }

    [Fact]
    public void Job20_MenuButtons()
    {
        using var game = new Game();
        Player menu = game.Menu();
        menu.Send("click Credits");
        Assert.Contains("Credits at", menu.Look());
        menu.Send("click Back");
        Assert.DoesNotContain("Credits at", menu.Look());
        menu.Send("click Play");
        menu.LookUntil(s => s.Contains("camera PlayerCamera"));
        menu.Send("click Menu");
        menu.LookUntil(s => s.Contains("camera MenuCamera"));
        menu.Send("click Quit");
        Assert.True(menu.Exits());
    }

    [Fact]
    public void Job21_LiftTurnsBackAtTheTopAndTheBottom()
    {
        using var game = new Game();
        Player menu = game.Menu();
        var heights = new List<float>();
        for (int i = 0; i < 25; i++)
        {
            menu.Send("10");
            heights.Add(Player.At(menu.Look(), "Lift")[1]);
        }
        // Frames run on between samples, so the turns show as bounds that it never passes.
        Assert.True(heights.All(h => h > 0.45f && h < 3.05f) && heights.Max() > 2.5f && heights.Min() < 1f, string.Join(" ", heights));
    }
}
