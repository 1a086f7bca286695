/*
 * These tests play the game end to end through a scripted command driver, the way a player would.
 * The constructor sends console output to a buffer and boots the game. Helpers then pass typed
 * commands such as wait, tap, down/move/up, push and hit to Play.Run one at a time. Assertions
 * check four things: scene objects found by hierarchy path, component state, GameData.Instance,
 * and the captured log, where sounds and platform calls appear as printed lines. Test
 * parallelization is turned off because every test shares the console, the static game state and
 * the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the start program and drives it with its typed commands, as a player
/// would, then reads what the player would see or what the game keeps.</summary>
public class GameTests
{
    /// <summary>
    /// Path prefixes of the cloned level prefabs. Level indices start at zero, so index 0 loads
    /// GameLevel1 and StartLevel(4) finds GameLevel5.
    /// </summary>
    const string L1 = "GameLayer/GameLevel1(Clone)/", L2 = "GameLayer/GameLevel2(Clone)/", L3 = "GameLayer/GameLevel3(Clone)/";
    /// <summary>
    /// Chapter pages of the level-select screen sit under this content node, one child named
    /// chapterN per chapter.
    /// </summary>
    const string Chapters = "LevelScene/Scroll View/Viewport/Content/";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test's log buffer starts empty and holds
    /// only what that test's boot and commands printed.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This must come before Boot, or lines printed during boot (such as the menu music start)
        // would go to the real console and never reach the buffer.
        Console.SetOut(output);
        Play.Boot();
    }

    /// <summary>
    /// Runs each command to completion before the next one. The splash test shows that "wait N"
    /// advances game time by N seconds.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Play.Run(command);
    }

    /// <summary>
    /// GameObject.Find returns null when nothing matches, so a wrong path makes these helpers throw
    /// instead of failing an assertion.
    /// </summary>
    static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    static string TextOf(string path) => Get<Text>(path).text;
    static string SpriteOf(string path) => Get<Image>(path).sprite.name;
    /// <summary>
    /// Reads the live singleton, so values that tests set here change the running game directly.
    /// </summary>
    static GameData Data => GameData.Instance;

    static void StartLevel(int index)
    {
        // Sets both the current level and the highest reached level. The level-button test shows
        // that with Level 1, button 2 stays locked and button 1 opens.
        Data.curLevel = Data.Level = index;
        // The splash closes between 2.9 and 3.1 seconds, so 3.1 reaches the menu. The last 0.1
        // seconds lets the level prefab and the game UI appear.
        Run("wait 3.1", "tap MainScene startGame", "wait 0.1");
    }

    /// <summary>Presses at the first corner, moves through the others 10 pixels a frame, releases.</summary>
    static void Stroke(params int[] corners)
    {
        Run($"down {corners[0]} {corners[1]}");
        // The corners are flat x,y pairs. Each pass walks from the previous corner to corner i,
        // and the loop ends only when both coordinates match exactly.
        for (int i = 2; i < corners.Length; i += 2)
            for (int x = corners[i - 2], y = corners[i - 1]; x != corners[i] || y != corners[i + 1];)
            {
                // Each axis moves at most 10 pixels per step. From (300,600) to (300,650) that is
                // five moves, and a diagonal moves on both axes until the shorter one arrives.
                x += Math.Clamp(corners[i] - x, -10, 10);
                y += Math.Clamp(corners[i + 1] - y, -10, 10);
                Run($"move {x} {y}");
            }
        // The release is at the last corner and nothing walks back to the first, so the game
        // closes the shape itself.
        Run($"up {corners[^2]} {corners[^1]}");
    }

    /// <summary>
    /// Visits the four corners in order around the square without returning to the first, so only
    /// three edges are drawn. With half 60 each edge takes 12 moves: 36 moves plus the press gives
    /// the 37 points checked later.
    /// </summary>
    static void Square(int x, int y, int half) => Stroke(x - half, y - half, x + half, y - half, x + half, y + half, x - half, y + half);

    /// <summary>
    /// Null until a stroke has been accepted as a shape.
    /// </summary>
    static GameObject Shape => GameObject.Find("DrawPolygon/Polygon(Clone)");

    [Fact]
    public void Splash_OpensTheMainMenuAfterThreeSeconds()
    {
        // The splash is still up at 2.9 seconds and gone by 3.1, which pins its lifetime to about
        // three seconds.
        Run("wait 2.9");
        Assert.NotNull(GameObject.Find("Splash"));
        Assert.Null(GameObject.Find("MainScene"));
        Run("wait 0.2");
        Assert.Null(GameObject.Find("Splash"));
        Assert.NotNull(GameObject.Find("MainScene"));
    }

    [Fact]
    public void MainMenu_PlaysTheMusicAndShowsTheIcons()
    {
        Run("wait 3.1");
        Assert.Contains("[sound] sound/bgm (loop)", output.ToString());
        Assert.Equal("home/btn-yinyue", SpriteOf("MainScene/Panel/Music"));
        Assert.Equal("home/btn-zhendong", SpriteOf("MainScene/Panel/Vibrate"));
    }

    [Fact]
    public void MusicSwitch_TurnsMusicAndEffectsOffTogether_OnTheMenuAndThePausePanel()
    {
        // A single switch sets both Music and Voice. Turning it off logs a stop of the looping
        // menu track.
        Run("wait 3.1", "tap MainScene switchMusic");
        Assert.Equal((0, 0), (Data.Music, Data.Voice));
        Assert.Equal("home/btn-yinyue2", SpriteOf("MainScene/Panel/Music"));
        Assert.EndsWith("[sound] stop sound/bgm", output.ToString().Trim());
        Run("tap MainScene startGame", "wait 0.1", "tap GameUi pauseGame", "wait 0.1");
        // Everything logged after the stop line must lack the button-click sound, because effects
        // went off with the music.
        Assert.DoesNotContain("btn_click", output.ToString().Split("stop sound/bgm")[1]);
        Assert.Equal("pauseui/btn-yinyue2", SpriteOf("GameUi/PausePanel(Clone)/bg/music"));
        Run("tap GameUi/PausePanel(Clone) switchMusic");
        Assert.Equal((1, 1), (Data.Music, Data.Voice));
        Assert.Equal("pauseui/btn-yinyue1", SpriteOf("GameUi/PausePanel(Clone)/bg/music"));
        Assert.EndsWith("[sound] sound/bgm (loop)", output.ToString().Trim());
    }

    [Fact]
    public void VibrateSwitch_TogglesTheSettingAndItsIcon()
    {
        Run("wait 3.1", "tap MainScene switchVibrate");
        Assert.Equal(0, Data.Vibrate);
        Assert.Equal("home/btn-zhendong2", SpriteOf("MainScene/Panel/Vibrate"));
        Run("tap MainScene switchVibrate");
        Assert.Equal(1, Data.Vibrate);
        Assert.Equal("home/btn-zhendong", SpriteOf("MainScene/Panel/Vibrate"));
    }

    [Fact]
    public void StartGame_OpensTheCurrentLevel()
    {
        // Index 4 opens GameLevel5, and the level label shows the one-based number.
        StartLevel(4);
        Assert.NotNull(GameObject.Find("GameLayer/GameLevel5(Clone)/cat"));
        Assert.Equal("关卡：5", TextOf("GameUi/level"));
    }

    [Fact]
    public void LevelSelect_OpensAtTheCurrentChapterWithItsStars()
    {
        // Level 45 falls in the second chapter, which holds indices 30 to 59.
        StartLevel(45);
        Data.setLevelStar(30, 3);
        Data.setLevelStar(59, 2);
        // The star counter adds 3 + 2 = 5 from indices 30 and 59. Index 60 belongs to chapter
        // three and is left out. The total of 90 is 30 levels times 3 stars.
        Data.setLevelStar(60, 1);
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 1.1");
        Assert.Equal("第二章", TextOf("LevelScene/chapter"));
        Assert.Equal("5/90", TextOf("LevelScene/star/num"));
        Assert.NotNull(GameObject.Find("LevelScene/BottomPanel/left"));
        Assert.NotNull(GameObject.Find("LevelScene/BottomPanel/right"));
        // Seven chapter pages give six steps, so the second page sits at 1/6.
        Assert.Equal(1f / 6, Get<ScrollRect>("LevelScene/Scroll View").horizontalNormalizedPosition, 3);
        Assert.Equal(1000, Get<RectTransform>("LevelScene/Scroll View").rect.height);
    }

    [Fact]
    public void ChapterPaging_IsHeldToChaptersOneToSeven_AndBackGoesToTheMenu()
    {
        StartLevel(0);
        // Going back from the first chapter leaves the screen on chapter one, and that page has no
        // left arrow.
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1", "tap LevelScene gotoPreview");
        Assert.Equal("第一章", TextOf("LevelScene/chapter"));
        Assert.Null(GameObject.Find("LevelScene/BottomPanel/left"));
        // Seven forward taps from chapter one would reach chapter eight, but paging stops at
        // seven. The 1.1-second wait lets the scroll settle at position 1.
        for (int i = 0; i < 7; i++)
            Run("tap LevelScene gotoNext");
        Run("wait 1.1");
        Assert.Equal("第七章", TextOf("LevelScene/chapter"));
        Assert.Null(GameObject.Find("LevelScene/BottomPanel/right"));
        Assert.Equal(1, Get<ScrollRect>("LevelScene/Scroll View").horizontalNormalizedPosition, 3);
        Run("tap LevelScene gotoPreview");
        Assert.Equal("第六章", TextOf("LevelScene/chapter"));
        Run("tap LevelScene back", "wait 0.1");
        Assert.NotNull(GameObject.Find("MainScene"));
    }

    /// <summary>
    /// The index-th level button on a chapter page; each page holds 30 buttons.
    /// </summary>
    static Transform Button(int chapter, int index) => Engine.Children(GameObject.Find(Chapters + "chapter" + chapter + "/Scroll View"))[index].transform;

    [Fact]
    public void LevelButtons_ShowUnlockedOnesWithNumberAndStars_LockedOnesGrey_AndScrollToTheCurrentLevel()
    {
        // At Level 31, button 0 of chapter two (index 30) is unlocked and button 2 (index 32) is
        // still locked.
        StartLevel(31);
        Data.setLevelStar(30, 2);
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1");
        Transform unlocked = Button(2, 0), locked = Button(2, 2);
        Assert.Equal(30, Engine.Children(unlocked.parent.gameObject).Count);
        Assert.Equal("ui/guanka1", unlocked.Find("bg").GetComponent<Image>().sprite.name);
        Assert.True(unlocked.Find("wrap2").gameObject.active);
        // Index 30 is shown as 31. index0 holds the ones digit (1) and index1 the tens digit (3).
        Assert.Equal(new[] { "ui/shuzi/1", "ui/shuzi/3" }, new[] { "index0", "index1" }.Select(d => unlocked.Find("wrap2/" + d).GetComponent<Image>().sprite.name));
        // With two stars earned, the first two star images are filled and the third is empty.
        Assert.Equal(new[] { "ui/xing1", "ui/xing1", "ui/xing2" }, new[] { "star1", "star2", "star3" }.Select(s => unlocked.Find(s).GetComponent<Image>().sprite.name));
        Assert.Equal("ui/guanka2", locked.Find("bg").GetComponent<Image>().sprite.name);
        Assert.False(locked.Find("star1").gameObject.active);
        Assert.Equal(640 + 300, unlocked.parent.position.y);
    }

    [Fact]
    public void LevelButton_OpensAnUnlockedLevelOnly()
    {
        StartLevel(1);
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1");
        // A "[n]" suffix in a tap command picks the n-th sibling with that name, counting from
        // zero. Here [1] opens level index 1 (GameLevel2), while [2] is locked and leaves the
        // level screen up.
        string buttons = Chapters + "chapter1/Scroll View/LevelItem(Clone)";
        Run($"tap {buttons}[2] itemClick", "wait 0.1");
        Assert.NotNull(GameObject.Find("LevelScene"));
        Run($"tap {buttons}[1] itemClick", "wait 0.1");
        Assert.NotNull(GameObject.Find(L2 + "cat"));
        Assert.Equal(1, Data.curLevel);
    }

    [Fact]
    public void GameScreen_ShowsLevelDrawsAndACountdownThatStopsAtZero()
    {
        StartLevel(0);
        // The draw counter reads used/allowed, and the countdown starts at 30 seconds.
        Assert.Equal(("关卡：1", "0/1", "30s"), (TextOf("GameUi/level"), TextOf("GameUi/drawtimes"), TextOf("GameUi/countdown")));
        Run("wait 1.1");
        Assert.Equal("29s", TextOf("GameUi/countdown"));
        // After 32 seconds in total the countdown shows 0s, not a negative number.
        Run("wait 31");
        Assert.Equal("0s", TextOf("GameUi/countdown"));
    }

    [Fact]
    public void DrawingAShape_MakesABodyPinnedToTheAnchor_CountsIt_DropsTheWaterBall_FadesTheTutorial()
    {
        StartLevel(0);
        // The water ball stays static until the first accepted drawing.
        Assert.Equal(RigidbodyType2D.Static, Get<Rigidbody2D>(L1 + "waterBall").bodyType);
        Square(360, 700, 60);
        GameObject shape = Shape;
        // The shape's transform lands on the centre of the stroke, here the square's centre.
        Assert.Equal(new Vector2(360, 700), (Vector2)shape.transform.position);
        Assert.Equal(37, shape.GetComponent<PolygonCollider2D>().points.Length);
        Assert.Equal(37, shape.GetComponent<LineRenderer>().positionCount);
        // A mesh over 37 outline points has 37 − 2 = 35 triangles, with three indices each.
        Assert.Equal(35 * 3, shape.GetComponent<MeshFilter>().mesh.triangles.Length);
        Assert.Equal("anchor", shape.GetComponent<HingeJoint2D>().connectedBody.gameObject.name);
        Assert.Equal("1/1", TextOf("GameUi/drawtimes"));
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>(L1 + "waterBall").bodyType);
        Run("wait 1");
        Assert.Null(GameObject.Find(L1 + "guide"));
    }

    [Fact]
    public void RefusedStrokes_StartingOnTheCatOrRunningIntoABomb_AreRed_AndTheNoDrawAreaFlashes()
    {
        StartLevel(0);
        // The stroke starts on the cat, so the line turns red at once.
        Run("down 360 260", "move 380 260");
        Assert.Equal(Color.red, Get<LineRenderer>("DrawLine").startColor);
        // This stroke runs into a bomb. It stays red and keeps its points while held, but
        // releasing it makes no shape.
        Run("up 380 260", "down 560 900", "move 580 900", "move 590 900");
        Assert.Equal(Color.red, Get<LineRenderer>("DrawLine").startColor);
        Assert.NotEqual(0, Get<LineRenderer>("DrawLine").positionCount);
        Run("up 590 900");
        Assert.Null(Shape);
        // Pointing into the no-draw area tints it red. After 0.4 seconds it is white again, and no
        // draw is counted.
        Run("down 100 1000", "move 100 1090");
        Assert.Equal(Color.red, Get<Image>(L1 + "noDraw").color);
        Run("wait 0.4", "up 100 1090");
        Assert.Equal(Color.white, Get<Image>(L1 + "noDraw").color);
        Assert.Equal("0/1", TextOf("GameUi/drawtimes"));
    }

    [Fact]
    public void AStrokeWhoseClosingEdgeCrossesIt_IsTrimmedBack_OrRefusedWithTheWarning()
    {
        StartLevel(0);
        // The closing edge from (350,350) back to (300,400) crosses the stroke, and this stroke is
        // refused outright.
        Run("down 300 400", "move 400 400", "move 400 500", "move 300 500", "move 350 350", "up 350 350");
        Assert.Null(Shape);
        Assert.Equal("0/1", TextOf("GameUi/drawtimes"));
        // This refused stroke also clears the line (0 points) and leaves it red.
        Run("down 300 400", "move 400 400", "move 400 500", "move 500 450", "up 500 450");
        Assert.Equal((0, Color.red), (Get<LineRenderer>("DrawLine").positionCount, Get<LineRenderer>("DrawLine").startColor));
        int[] hook = { 300, 600, 300, 650, 400, 650, 400, 550, 200, 550, 200, 700 };
        // The hook stroke records 76 points: one press plus 5 + 10 + 10 + 20 + 15 + 15 moves. The
        // accepted shape keeps ten fewer, so the part beyond the crossing is cut off.
        Stroke(hook.Concat(new[] { 350, 700 }).ToArray());
        Assert.NotNull(Shape);
        Assert.Equal(76 - 10, Shape.GetComponent<PolygonCollider2D>().points.Length);
        Assert.Equal(Color.white, Get<LineRenderer>("DrawLine").startColor);
        Run("tap GameUi restartGame", "wait 0.1");
        // Ending at (700,700) instead is refused and raises the warning flag.
        Stroke(hook.Concat(new[] { 700, 700 }).ToArray());
        Assert.Null(Shape);
        Assert.Equal(Color.red, Get<LineRenderer>("DrawLine").startColor);
        Assert.True(Get<DrawPolygon>("DrawPolygon").getNeedWarning());
    }

    [Fact]
    public void LongPress_PlacesABallThatIsRedOverABlockedPlace_AndDropsItOnRelease()
    {
        StartLevel(0);
        // Holding still for half a second places a ball. It stays a trigger while being placed.
        Run("down 400 900", "wait 0.5");
        GameObject ball = GameObject.Find("GameBall/Ball(Clone)");
        Assert.True(ball.GetComponent<CircleCollider2D>().isTrigger);
        Run("move 560 520");
        Assert.Equal(Color.red, ball.GetComponent<Image>().color);
        // On release over a free spot the ball turns solid with a small downward velocity. It
        // counts as a draw and frees the water ball.
        Run("move 400 800", "up 400 800");
        Assert.Equal(Color.white, ball.GetComponent<Image>().color);
        Assert.False(ball.GetComponent<CircleCollider2D>().isTrigger);
        Assert.Equal(new Vector2(0, -1), ball.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal("1/1", TextOf("GameUi/drawtimes"));
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>(L1 + "waterBall").bodyType);
    }

    [Fact]
    public void ABallReleasedOnABlockedPlace_IsDestroyedAndNotCounted()
    {
        StartLevel(0);
        // Released over the blocked spot, the ball is removed and the draw counter stays at 0/1.
        Run("down 400 900", "wait 0.5", "move 560 520", "up 560 520");
        Assert.Null(GameObject.Find("GameBall/Ball(Clone)"));
        Assert.Equal("0/1", TextOf("GameUi/drawtimes"));
    }

    [Fact]
    public void ShapesAndBalls_LaunchRockets_AndHangOnHooks_AScaleMassHookMakingThemTenTimesHeavier()
    {
        StartLevel(1);
        // A square drawn on the rocket is hinged to it. The rocket then moves up at 10, and a
        // Rocket(Clone) appears at the square's centre.
        Square(160, 400, 40);
        GameObject shape = Shape;
        Assert.Equal("Rocket", shape.GetComponent<HingeJoint2D>().connectedBody.gameObject.name);
        Rigidbody2D rocket = Get<Rigidbody2D>(L2 + "Rocket");
        Assert.Equal((RigidbodyType2D.Dynamic, new Vector2(0, 10)), (rocket.bodyType, rocket.velocity));
        Assert.Equal(new Vector2(160, 400), (Vector2)GameObject.Find(L2 + "Rocket(Clone)").transform.position);
        Assert.Equal(10, GameObject.Find(L2 + "Rocket(Clone)").GetComponent<Rocket>().velocityy);
        // The first shape is removed so that Shape finds the square drawn next.
        UnityEngine.Object.Destroy(shape);
        Square(600, 1145, 40);
        // A square drawn at the scale-mass hook gets mass 10.
        Assert.Equal(10, Shape.GetComponent<Rigidbody2D>().mass);
        Run("down 360 1145", "wait 0.5", "up 360 1145");
        GameObject[] hooks = GameObject.FindGameObjectsWithTag(Tags.hook);
        Rigidbody2D ball = Get<Rigidbody2D>("GameBall/Ball(Clone)");
        // Of the tagged hooks, the first holds the ball through its own joint and the ball keeps
        // mass 1; the second hook has no joint.
        Assert.Same(ball, hooks[0].GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal(1, ball.mass);
        Assert.Null(hooks[1].GetComponent<HingeJoint2D>());
    }

    [Fact]
    public void PushingTheCat_EndsTheLevelAfterASecond_WithStarsTheNextLevelAndTheResultPanel()
    {
        StartLevel(0);
        // The finish sound comes before one second, and the result panel only after it.
        Run("push " + L1 + "cat 5 0", "wait 0.9");
        Assert.Contains("[sound] sound/finish1", output.ToString());
        Assert.Null(GameObject.Find("GameUi/ResultPanel(Clone)"));
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("GameUi/ResultPanel(Clone)/Cat_Yellow_Ani(Clone)"));
        Assert.Equal("ui/xing1", SpriteOf("GameUi/ResultPanel(Clone)/star3"));
        // Zero draws against one allowed gives three stars, and Level moves on to 1.
        Assert.Equal((3, 1), (Data.getLevelStar(0), Data.Level));
        Assert.Equal("Yellow_Agravity_04", Get<SkeletonAnimation>(L1 + "cat/Cat_Yellow_Ani(Clone)/ani_01").state.animation);
    }

    [Fact]
    public void WaterHittingTheCat_MakesItAngryAndStill_ThenShowsTheResult()
    {
        StartLevel(0);
        // Hitting the plank leaves the cat dynamic. Only the water ball makes it static and angry.
        Run("hit " + L1 + "cat " + L1 + "plank");
        Assert.Equal(RigidbodyType2D.Dynamic, Get<Rigidbody2D>(L1 + "cat").bodyType);
        Run("hit " + L1 + "cat " + L1 + "waterBall");
        Assert.Equal(RigidbodyType2D.Static, Get<Rigidbody2D>(L1 + "cat").bodyType);
        Assert.Equal("Yellow_Angry_03", Get<SkeletonAnimation>(L1 + "cat/Cat_Yellow_Ani(Clone)/ani_01").state.animation);
        Assert.Contains("[sound] sound/finish2", output.ToString());
        Run("wait 1.1");
        Assert.NotNull(GameObject.Find("GameUi/ResultPanel(Clone)/Cat_Yellow_Ani(Clone)"));
    }

    [Fact]
    public void Stars_AreThreeWithinTheAllowedDraws_TwoWithOneMore_ElseOne_AndTheBestIsKept()
    {
        StartLevel(0);
        GameController game() => Get<GameController>("GameLayer");
        // One draw is allowed. The first round with 2 draws (one over) earns 2 stars. The round
        // with 3 draws earns 1 star, but the stored best stays at 2. The round with 0 draws raises
        // it to 3.
        foreach ((int draws, int kept) in new[] { (2, 2), (3, 2), (0, 3) })
        {
            for (int i = 0; i < draws; i++)
                game().updateDrawStar();
            game().gotoResult(false);
            // A second result call must not store anything new or open a second panel.
            game().gotoResult(false);
            Assert.Equal(kept, Data.getLevelStar(0));
            Assert.Single(Engine.Children(GameObject.Find("GameUi")), g => g.name == "ResultPanel(Clone)");
            Run("tap GameUi restartGame", "wait 0.1");
        }
        // At index 209 the result leaves Level at 209 instead of moving it on.
        Data.curLevel = Data.Level = 209;
        Run("tap GameUi restartGame", "wait 0.1");
        game().gotoResult(false);
        Assert.Equal(209, Data.Level);
    }

    [Fact]
    public void TappingTheCat_PlaysItsReactionThenIdles()
    {
        StartLevel(1);
        // Tapping the cat plays its sound and click animation, which goes back to idle 0.1 seconds
        // later.
        Run("tap " + L2 + "cat catClick");
        Assert.Contains("[sound] sound/cat2", output.ToString());
        Assert.Equal("white_Click_02", Get<SkeletonAnimation>(L2 + "cat/Cat_White_Ani(Clone)/ani_01").state.animation);
        Run("wait 0.1");
        Assert.Equal("white_Idle_01", Get<SkeletonAnimation>(L2 + "cat/Cat_White_Ani(Clone)/ani_01").state.animation);
    }

    [Fact]
    public void PausePanel_ClosesContinuesRestartsAndGoesToLevelSelectOrHome()
    {
        StartLevel(0);
        // Both buttons close the pause panel.
        foreach (string method in new[] { "close", "continueGame" })
        {
            Run("tap GameUi pauseGame");
            Assert.NotNull(GameObject.Find("GameUi/PausePanel(Clone)"));
            Run("tap GameUi/PausePanel(Clone) " + method);
            Assert.Null(GameObject.Find("GameUi/PausePanel(Clone)"));
        }
        Square(360, 700, 60);
        // Restarting from the pause panel resets the draw counter that the square had raised.
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) restartGame", "wait 0.1");
        Assert.Equal("0/1", TextOf("GameUi/drawtimes"));
        Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1");
        Assert.NotNull(GameObject.Find("LevelScene"));
        // A tap path without an index takes the first level button, index 0.
        Run("tap LevelScene/Scroll View/Viewport/Content/chapter1/Scroll View/LevelItem(Clone) itemClick", "wait 0.1",
            "tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoHome", "wait 0.1");
        Assert.NotNull(GameObject.Find("MainScene"));
    }

    [Fact]
    public void Restart_StartsTheLevelAfresh()
    {
        StartLevel(0);
        Square(360, 700, 60);
        Run("tap GameUi restartGame", "wait 0.1");
        Assert.Null(Shape);
        Assert.Equal(("0/1", "30s"), (TextOf("GameUi/drawtimes"), TextOf("GameUi/countdown")));
        Assert.NotNull(GameObject.Find(L1 + "guide"));
    }

    [Fact]
    public void Ads_ShowOnEveryThirdMenuVisitLevelSelectVisitAndRestart_AndTheCountersStartAgain()
    {
        // Takes the second-to-last character of each trimmed ad line, the single-digit argument;
        // for example, "showInterstitialAd(6)" gives "6".
        string[] Ads() => output.ToString().Split('\n').Where(l => l.Contains("showInterstitialAd(")).Select(l => l.Trim()[^2..^1]).ToArray();
        Run("wait 3.1");
        // Boot plus two round trips make three menu visits, which show one ad with argument 6.
        for (int i = 0; i < 2; i++)
            Run("tap MainScene startGame", "wait 0.1", "tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoHome", "wait 0.1");
        Assert.Equal(new[] { "6" }, Ads());
        Run("tap MainScene startGame", "wait 0.1");
        // Three visits to level select show the ad with argument 5.
        for (int i = 0; i < 3; i++)
            Run("tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1",
                "tap " + Chapters + "chapter1/Scroll View/LevelItem(Clone) itemClick", "wait 0.1");
        Assert.Equal(new[] { "6", "5" }, Ads());
        // Three restarts show the ad with argument 4, and all three counters end at zero.
        for (int i = 0; i < 3; i++)
            Run("tap GameUi restartGame", "wait 0.1");
        Assert.Equal(new[] { "6", "5", "4" }, Ads());
        Assert.Equal((0, 0, 0), (Data.enterMainCount, Data.enterLevelCount, Data.restartCount));
    }

    static List<GameObject> Chain(string rope)
    {
        List<GameObject> chain = new List<GameObject>();
        // Follows each hinge to its connected body and then that body's own hinge. It stops at a
        // body with no hinge or no connected body. The start object is left out, so the last entry
        // is the rope's end.
        for (HingeJoint2D joint = Get<HingeJoint2D>(rope); joint != null && joint.connectedBody != null; joint = joint.connectedBody.GetComponent<HingeJoint2D>())
            chain.Add(joint.connectedBody.gameObject);
        return chain;
    }

    [Fact]
    public void Tutorial_ShowsTheStrokeInALoop()
    {
        StartLevel(0);
        // The guide hand alternates between two sprites and moves along the stroke, then repeats.
        Run("wait 0.6");
        Assert.Equal("guide/shou02", SpriteOf(L1 + "guide/hand"));
        Run("wait 0.5");
        Assert.Equal("guide/shou01", SpriteOf(L1 + "guide/hand"));
        Run("wait 1.6");
        Assert.Equal(new Vector2(300, 760), (Vector2)GameObject.Find(L1 + "guide/hand").transform.position);
        Run("wait 1.8");
        Assert.Equal("guide/shou02", SpriteOf(L1 + "guide/hand"));
    }

    [Fact]
    public void Tutorial_ShowsASecondHandWhereThereIsGuide2()
    {
        StartLevel(1);
        // Where guide2 exists, its hand plays first and the main hand appears only after it goes
        // away.
        Run("wait 3.2");
        Assert.Null(GameObject.Find(L2 + "guide/hand"));
        Assert.NotNull(GameObject.Find(L2 + "guide/guide2/hand"));
        Run("wait 2.6");
        Assert.Equal(new Vector2(320, 1190), (Vector2)GameObject.Find(L2 + "guide/guide2/hand").transform.position);
        Run("wait 1");
        Assert.Null(GameObject.Find(L2 + "guide/guide2/hand"));
        Assert.NotNull(GameObject.Find(L2 + "guide/hand"));
    }

    [Fact]
    public void Ropes_AreChainsOfHingedNodesEndingInAHook()
    {
        StartLevel(1);
        List<GameObject> rope = Chain(L2 + "rope"), ropeDouble = Chain(L2 + "ropeDouble");
        // The single rope has 27 nodes. Its end hook is dynamic, tilted −30°, and does not scale
        // mass.
        Assert.Equal(27, rope.Count);
        Assert.False(rope[^1].GetComponent<Hook>().getScaleMass());
        Assert.Equal(RigidbodyType2D.Dynamic, rope[^1].GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(-30, rope[^1].transform.rotation.eulerAngles.z);
        // The double rope ends in a static hook that does scale mass.
        Assert.True(ropeDouble[^1].GetComponent<Hook>().getScaleMass());
        Assert.Equal(RigidbodyType2D.Static, ropeDouble[^1].GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(new Vector2(362.8f, 1149.1f), (Vector2)GameObject.Find(L2 + "rope").transform.position);
        // Booting again switches to the third level within the same test. The log buffer keeps
        // growing across the reboot.
        Play.Boot();
        StartLevel(2);
        List<GameObject> rope2 = Chain(L3 + "rope");
        Assert.Equal(37, rope2.Count);
        Assert.NotNull(rope2[^1].GetComponent<Hook>());
        Assert.Equal(1142.6, rope2[^1].transform.position.y, 1);
    }

    [Fact]
    public void Launcher_ThrowsARopeAtThePointerOnEachPress()
    {
        StartLevel(2);
        // Each press and release throws one rope aimed at the press point.
        Run("down 500 1000", "up 500 1000", "down 300 1100", "up 300 1100");
        GameObject[] ropes = Engine.Children(GameObject.Find(L3 + "launcher").transform.parent.gameObject).Where(g => g.name == "ThrowRope(Clone)").ToArray();
        Assert.Equal(2, ropes.Length);
        Assert.Equal(new Vector2(500, 1000), (Vector2)ropes[0].GetComponent<RopeScript1>().destiny);
        // A thrown rope is a chain of 27 nodes, like the fixed rope.
        Assert.Equal(27, Chain(L3 + "ThrowRope(Clone)").Count);
    }

    [Fact]
    public void Movement_TheBoxFollowsThePointerWhilePressed()
    {
        StartLevel(2);
        Rigidbody2D box = Get<Rigidbody2D>(L3 + "box");
        // While pressed the box is kinematic and follows the pointer.
        Run("down 300 900", "move 320 950");
        Assert.Equal((RigidbodyType2D.Kinematic, new Vector2(320, 950)), (box.bodyType, (Vector2)box.transform.position));
        // After release it turns dynamic again, and later pointer moves no longer move it.
        Run("up 320 950", "move 100 100");
        Assert.Equal((RigidbodyType2D.Dynamic, new Vector2(320, 950)), (box.bodyType, (Vector2)box.transform.position));
    }

    [Fact]
    public void LibraryCalls_LogLabels_TypeTest_AndTheUnlockAd()
    {
        // Prints the message and then the stack trace on the next line. Carriage returns are
        // removed so the check also holds where lines end in CRLF.
        logdata.Init("out", "stack").Show();
        Assert.Contains("out\nstack", output.ToString().Replace("\r", ""));
        Run("wait 3.1", "tap MainScene startGame", "wait 0.1", "tap GameUi pauseGame", "tap GameUi/PausePanel(Clone) gotoLevelScene", "wait 0.1");
        // Tapping the chapter's unlock action logs a platform ad call.
        Run("tap " + Chapters + "chapter1/Scroll View showInterstitial3");
        Assert.Contains("[android] com.minigame.rhythmmaster.vivo.UnityPlayerActivity.showUnclockInterstitialAd()", output.ToString());
        Component content = Get<LevelContent>(Chapters + "chapter1/Scroll View");
        Assert.True(content.IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(content.IsSameOrSubclassOf<Text>());
        // A null component returns false instead of throwing.
        Assert.False(((Component)null).IsSameOrSubclassOf<MonoBehaviour>());
    }

    [Fact]
    public void PointInPolygon_TellsTheNotchOfAConcaveShapeFromItsArms()
    {
        DrawPolygon draw = new DrawPolygon();
        // A U shape 30 wide: two arms at x 0–10 and 20–30, with a notch between x 10 and 20 above
        // y 10.
        Vector2[] u = { new Vector2(0, 0), new Vector2(30, 0), new Vector2(30, 30), new Vector2(20, 30), new Vector2(20, 10), new Vector2(10, 10), new Vector2(10, 30), new Vector2(0, 30) };
        Assert.True(draw.IsPointInPolygon(new Vector2(5, 25), u));
        Assert.True(draw.IsPointInPolygon(new Vector2(25, 25), u));
        // The point in the notch and the point right of the shape are outside, while both arm
        // points are inside.
        Assert.False(draw.IsPointInPolygon(new Vector2(15, 25), u));
        Assert.False(draw.IsPointInPolygon(new Vector2(40, 5), u));
    }
}
