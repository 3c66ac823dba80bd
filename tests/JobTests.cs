/*
 * Drives the game scene through scripted input steps and bus messages, one fact per job, and
 * checks the objects, texts, sounds and log lines that result. The first fact runs no steps at
 * all, so every test starts from a scene already on its main window. Do runs steps such as click,
 * press, move, release and wait in order. Send posts a message on the bus, and Hear collects the
 * data later sent under a message id so it can be read afterwards. Several facts reach the result
 * screen through PlayToGameOver before checking what follows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, from its start as a user or the bus starts it.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// The music source is the AudioSource on the AudioController object, and every mute, clip and
    /// play check reads it from there.
    /// </summary>
    private static AudioSource Bgm { get { return Get<AudioSource>("AudioController"); } }

    /// <summary>
    /// Returns objects anywhere under the pool object that have exactly the given name and are
    /// active in the hierarchy, so copies that exist but are switched off are not counted.
    /// </summary>
    private static IEnumerable<GameObject> Spawned(string pool, string name)
    {
        return Tree(Obj(pool).transform).Where(g => name == g.name && g.activeInHierarchy);
    }

    [Fact]
    public void LaunchShowsTheMainWindowWithMusicScenicStageAndLabels()
    {
        Assert.True(Obj("MainWindow").activeInHierarchy);
        Assert.Equal("title_en", Get<Image>("MainTitle").sprite.name);
        Assert.Equal("BGM_Main", Bgm.clip.name);
        Assert.True(Bgm.isPlaying);
        Assert.Equal("sound_on", Get<Image>("MainMuteButton").sprite.name);
        Assert.True(Obj("Back01").activeSelf);
        Assert.False(Obj("Back02").activeSelf);
        Assert.Contains(Tree(Obj("Background").transform), g => "object1" == g.name);
        Assert.Equal("Pause", TextOf("PauseLabel"));
        Assert.Equal("Loading...", TextOf("LoadingLabel"));
    }

    [Fact]
    public void StartHidesTheMainWindowAndDropsABlock()
    {
        // The half-second wait comes before any check, so the checks see the state after start has
        // settled.
        Do("click StartButton", "wait 0.5");
        Assert.False(Obj("MainWindow").activeSelf);
        Assert.Equal("BGM_Play01", Bgm.clip.name);
        Assert.Equal(-67f, Obj("GameScore").transform.localPosition.y);
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal(-63f, Obj("PauseButton").transform.localPosition.y);
        Assert.NotNull(Falling());
        // Pressing and moving to x=540 puts the bar at 1.8. The next fact puts it at -1.8 for
        // x=180, which is just as far on the other side of x=360.
        Do("press 540 300", "move 540 300");
        Assert.Equal(1.8f, Bar.position.x, 3);
    }

    [Fact]
    public void TheBarFollowsThePointerOnlyWhileEnabled()
    {
        // Before start, pressing and moving leave the bar at 0.
        Do("press 540 300", "move 600 300", "release");
        Assert.Equal(0f, Bar.position.x);

        Do("click StartButton", "press 540 300", "move 180 300");
        Assert.Equal(-1.8f, Bar.position.x, 3);
        // After release the bar keeps its place, even when later moves are followed by a 0.1
        // second wait.
        Do("release", "move 600 300", "wait 0.1");
        Assert.Equal(-1.8f, Bar.position.x, 3);
    }

    [Fact]
    public void ABlockCaughtOnTheStackSnapsOnTopAndFreezes()
    {
        Do("click StartButton");
        // The first block is moved to x=0 and keeps its height, so it drops straight over the bar.
        Falling().transform.position = new Vector3(0, Falling().transform.position.y);
        Transform first = Catch();
        Assert.Equal("Jump", Get<Animator>("Character").lastTrigger);
        // The character body is set 0.4 below the bar height Scene.BarY.
        Assert.Equal(Scene.BarY - 0.4f, Obj("CharacterBody").transform.localPosition.y, 4);
        // The first caught block goes under BlockParent, and the bar's collider becomes a trigger.
        // The second block stays under ControlBar.
        Assert.Equal("BlockParent", first.parent.name);
        Assert.True(Get<BoxCollider2D>("ControlBar").isTrigger);

        Transform second = Catch(0.2f);
        Assert.Equal(RigidbodyType2D.Kinematic, second.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(0f, second.rotation.eulerAngles.z, 3);
        // Two flat blocks rest 0.6 apart, so the second sits at the first block's y + 0.6.
        Assert.Equal(first.position.y + 0.6f, second.position.y, 4);
        // Its x scale is above 1 right after landing and back to exactly 1 after the 0.3 second
        // wait further down.
        Assert.True(second.localScale.x > 1f);
        Assert.Equal("ControlBar", second.parent.name);
        // The block below has its collider made a trigger and disabled, so it no longer collides.
        Assert.True(first.GetComponent<BoxCollider2D>().isTrigger);
        Assert.False(first.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(second.position.y, Obj("BlockCameraTarget").transform.position.y, 4);
        // The hit effect is placed 0.3 below the landed block's centre, which is half the 0.6
        // stacking step.
        Assert.Contains(Spawned("Effects", "Effect_Hit"), e => Mathf.Abs(e.transform.position.y - (second.position.y - 0.3f)) < 0.001f);
        // The hit sound can be on any AudioSource under AudioController, so the whole tree is
        // searched for one whose last one-shot clip was FX_Hit.
        Assert.Contains(Tree(Obj("AudioController").transform), g => "FX_Hit" == g.GetComponent<AudioSource>()?.lastOneShot?.name);

        Do("wait 0.3");
        Assert.Equal(1f, second.localScale.x, 4);
        Assert.NotNull(Falling());
    }

    [Fact]
    public void LandingsScoreAndPerfectOnesChainCombos()
    {
        // Hear is set up before start so that every last-block height sent from then on is
        // recorded.
        List<object> lastY = Hear(MessageID.Event_LastBlockY);
        Do("click StartButton");
        Catch();
        Do("wait 0.2");
        // After one landing the board reads 20, while that popup reads +10. The two later catches
        // bring the board to 60, so they add 40 between them.
        Assert.Equal("20", TextOf("Score"));
        // Only a popup above y=-100 is taken, and Single fails if there is none or more than one.
        GameObject popup = Spawned("Effects", "Effect_Text_Combo").Single(e => e.transform.position.y > -100);
        Assert.Equal("1 Combo!", TextOf("ComboText"));
        Assert.Equal("+10", popup.GetComponent<EffectTextCombo>().ScoreText.text);
        Assert.Equal("Perfect", popup.GetComponent<EffectTextCombo>().PerfectText.text);

        Transform second = Catch();
        Catch(0.3f);
        Do("wait 0.3");
        Assert.Equal("60", TextOf("Score"));
        // lastY[1] is the second height heard, and it equals the second block's resting y.
        Assert.Equal(second.position.y, (float)lastY[1]);
    }

    [Fact]
    public void AMissedBlockEndsTheGameAndPaysTheScoreInGold()
    {
        // After game over, input no longer moves the bar, the score hides and the pause button
        // moves up to 70.
        PlayToGameOver();
        float barX = Bar.position.x;
        Do("press 100 300", "move 600 300");
        Assert.Equal(barX, Bar.position.x);
        Assert.False(Obj("Score").activeSelf);
        Assert.Equal(70f, Obj("PauseButton").transform.localPosition.y);
        Assert.Empty(Spawned("Effects", "Effect_Hit"));
        // Gold:120 is the 100 that OwnedFoodAndGoldAnswerTheirRequests starts with, plus the score
        // of 20 that the screenshot fact reads after PlayToGameOver.
        Assert.Equal("Gold:120", TextOf("GoldText"));
        Assert.True(Obj("ResultWindow").activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt()
    {
        Do("click StartButton", "click PauseButton");
        Assert.True(Obj("PauseWindow").activeSelf);
        // While paused, a 0.5 second wait leaves the block's height unchanged. By 0.1 seconds
        // after resume it has moved down.
        float y = Falling().transform.position.y;
        Do("wait 0.5");
        Assert.Equal(y, Falling().transform.position.y);

        Do("click ResumeButton", "wait 0.1");
        Assert.False(Obj("PauseWindow").activeSelf);
        Assert.True(Falling().transform.position.y < y);
    }

    [Fact]
    public void RestartShowsAnAdClearsTheStackAndStartsAgain()
    {
        // The camera target height is read before any play, so the restart can be checked to put
        // it back exactly.
        float targetY = Obj("BlockCameraTarget").transform.position.y;
        PlayToGameOver();
        Do("click RestartButton", "wait 0.5");
        // The ad only appears as a line in the captured log.
        Assert.Contains("[ADManager] interstitial ad shown", Log.ToString());
        Assert.Empty(Stack());
        Assert.False(Get<BoxCollider2D>("ControlBar").isTrigger);
        Assert.Equal(targetY, Obj("BlockCameraTarget").transform.position.y);
        Assert.False(Obj("ResultWindow").activeSelf);
        Assert.Equal("0", TextOf("Score"));
        Assert.Equal(-67f, Obj("GameScore").transform.localPosition.y);
        Assert.Equal(-63f, Obj("PauseButton").transform.localPosition.y);
        Assert.NotNull(Falling());
        // One catch after restart makes a stack of exactly one, so no block from the previous game
        // is left in it.
        Catch();
        Assert.Single(Stack());
    }

    [Fact]
    public void MainButtonGoesBackToTheMainWindow()
    {
        Do("click StartButton", "wait 0.5", "click PauseButton");
        float x = Falling().transform.position.x;
        Do("click MainButton");
        Assert.Contains("[ADManager] interstitial ad shown", Log.ToString());
        Assert.True(Obj("MainWindow").activeSelf);
        Assert.Equal("BGM_Main", Bgm.clip.name);
        Assert.False(Obj("PauseWindow").activeSelf);
        Assert.False(Obj("ResultWindow").activeSelf);
        Assert.False(Obj("Window").activeSelf);
        // Time scale is 1 again, even though the main window was reached from the paused state.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(70f, Obj("PauseButton").transform.localPosition.y);

        // Invariant formatting keeps a dot as the decimal point in the step text under any
        // culture. Pressing at the block's last screen x and waiting 3 seconds must leave no Block
        // object under any root.
        Do(FormattableString.Invariant($"press {ScreenX(x)} 300"), "release", "wait 3");
        Assert.DoesNotContain(Engine.Roots.SelectMany(r => Tree(r.transform)), g => "Block" == g.name);
        Assert.Null(Falling());
    }

    [Fact]
    public void MuteSilencesEverythingAndIsKeptForTheNextLaunch()
    {
        // Muting shows the off sprite and pauses the music rather than stopping it.
        Do("click MainMuteButton");
        Assert.Equal("sound_off", Get<Image>("MainMuteButton").sprite.name);
        Assert.True(Bgm.paused);
        Do("wait 0.5", "click MainAchievementButton");
        // With effects muted, a click after the 0.5 second wait leaves no pooled source spawned.
        Assert.Equal(0, Get<PathologicalGames.SpawnPool>("AudioController").Count);

        // After a second launch the mute state is kept and the main theme stays paused.
        Launch("en-US");
        Assert.Equal("sound_off", Get<Image>("MainMuteButton").sprite.name);
        Assert.Equal("BGM_Main", Bgm.clip.name);
        Assert.True(Bgm.paused);
    }

    [Fact]
    public void AClickPlaysAPooledSoundReturnedAfterItsLength()
    {
        Do("click MainAchievementButton");
        PathologicalGames.SpawnPool pool = Get<PathologicalGames.SpawnPool>("AudioController");
        // A single click spawns exactly one pooled source, and that source plays FX_UIHit.
        Assert.Equal(1, pool.Count);
        Assert.Equal("FX_UIHit", Get<AudioSource>("AudioSource").lastOneShot.name);

        // With time scale 0, the source is still out after 0.2 seconds and back after 0.35 in
        // total. Its return is therefore timed without the game's time scale, and lands between
        // those two marks.
        Time.timeScale = 0;
        Do("wait 0.2");
        Assert.Equal(1, pool.Count);
        Do("wait 0.15");
        Assert.Equal(0, pool.Count);

        // An effect with no clip in the resources is refused, and no source is left spawned.
        Send(MessageID.Audio_PlayFX, Audio.None);
        // Even when the unloaded effect is sent twice, the pool stays at 0.
        Send(MessageID.Audio_PlayFX, Audio.None);
        Assert.Equal(0, pool.Count);
        Assert.Contains("Error: PlayFX - Not Loaded:None", Log.ToString());
        // The captured log is emptied once the expected error line has been checked.
        Log.GetStringBuilder().Clear();
    }

    [Fact]
    public void TheCreditPanelOpensAndCloses()
    {
        Do("click MainCreditButton");
        Assert.True(Obj("CreditPanel").activeSelf);
        Assert.Equal("Credits", TextOf("CreditLabel"));
        Do("click CreditCloseButton");
        Assert.False(Obj("CreditPanel").activeSelf);
    }

    [Fact]
    public void TheGameServiceOpensAchievementsAndLeaderboard()
    {
        Do("click MainAchievementButton", "click MainLeaderBoardButton");
        Assert.Contains("[GameServiceManager] achievement screen opened", Log.ToString());
        Assert.Contains("[GameServiceManager] leaderboard screen opened", Log.ToString());
    }

    [Fact]
    public void AScreenshotIsFramedShownAndShared()
    {
        List<object> loading = Hear(MessageID.Call_Show_Loading);
        List<object> loaded = Hear(MessageID.Call_Hide_Loading);
        PlayToGameOver();
        Do("click ScreenshotButton");
        // Time stays stopped while the screenshot window is up.
        Assert.Equal(0f, Time.timeScale);
        // The loading overlay is asked to show once and to hide at least once, and it is off by
        // the end of the click.
        Assert.Single(loading);
        Assert.NotEmpty(loaded);
        Assert.False(Obj("LoadingWindow").activeSelf);
        Assert.Equal("20", Get<TextMeshPro>("ShotScore").text);
        Image image = Get<Image>("ScreenImage");
        Assert.True(image.gameObject.activeSelf);
        // The shown texture is 360 by 640 and the image is sized 450 by 800, both a 9:16 ratio.
        Assert.Equal(360, image.sprite.texture.width);
        Assert.Equal(640, image.sprite.texture.height);
        Assert.Equal(new Vector2(450, 800).ToString(), ((RectTransform)image.transform).sizeDelta.ToString());

        Do("click ScreenShotShareButton");
        // Sharing writes ScreenshotVSSHARE.png in the persistent data folder, and the file must
        // load as an image. The log then holds the share intent, whose EXTRA_TEXT caption is kept
        // to compare with another language.
        string png = Path.Combine(Application.persistentDataPath, "ScreenshotVSSHARE.png");
        Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(png)));
        string english = Caption("startActivity: android.content.Intent.createChooser(Intent{action=ACTION_SEND, type=image/png, extras={EXTRA_STREAM=android.net.Uri.parse(file://" + png + "), EXTRA_TEXT=");

        // A narrower shot of a taller stack, then a short one again: each fits the same frame.
        Do("click MainButton");
        // The last height is sent straight on the bus, so no play is needed to change the shot.
        Send(MessageID.Event_LastBlockY, 10f);
        Send(MessageID.Call_Show_ScreenShotWindow);
        Assert.True(((RectTransform)image.transform).sizeDelta.x < 450);
        Send(MessageID.Event_LastBlockY, 0f);
        Send(MessageID.Call_Show_ScreenShotWindow);
        Assert.Equal(new Vector2(450, 800).ToString(), ((RectTransform)image.transform).sizeDelta.ToString());

        Do("click MainButton");
        // After going back to the main window and deleting the file, a direct share call must not
        // write it again.
        File.Delete(png);
        Get<Button>("ScreenShotShareButton").onClick.Invoke();
        Assert.False(File.Exists(png));

        Launch("ko-KR");
        // Relaunched in Korean, a 4 by 4 texture sent as the shot response is enough to share, and
        // the caption must differ from the English one.
        Send(MessageID.Response_ScreenShot, new Texture2D(4, 4));
        Get<Button>("ScreenShotShareButton").onClick.Invoke();
        Assert.NotEqual(english, Caption("EXTRA_TEXT="));
    }

    /// <summary>The share caption in the last log line that holds the text before it.</summary>
    private string Caption(string before)
    {
        string log = Log.ToString();
        // The search runs from the end, so when the log holds several shares the newest one is
        // used.
        int start = log.LastIndexOf(before);
        // The check comes before adding the marker length, because -1 plus that length would point
        // into unrelated text.
        Assert.True(start >= 0);
        start += before.Length;
        // The caption runs from just after the marker to the next "}}". For example,
        // "EXTRA_TEXT=Hi}}" with the marker "EXTRA_TEXT=" gives "Hi".
        string caption = log.Substring(start, log.IndexOf("}}", start) - start);
        Assert.NotEmpty(caption);
        return caption;
    }

    [Fact]
    public void ThePrizeMachineTakesGoldAndGivesAFood()
    {
        List<object> owned = Hear(MessageID.Response_Own_FoodList);
        // The food list is requested before any pull, and owned[0] holds the list answered to that
        // request.
        Send(MessageID.Request_Own_FoodList);
        // Starting from 100 gold, each pull costs 50, so the loop runs twice: first expecting 50,
        // then 0.
        for (int gold = 50; gold >= 0; gold -= 50)
        {
            Do("click GachaButton");
            Assert.Equal("Gold:" + gold, TextOf("GoldText"));
            Assert.True(Get<Animation>("GachaMachine").isPlaying);
            // The result window is open after 1.6 seconds, and 1.3 seconds more brings the food
            // image to full scale.
            Do("wait 1.6");
            Assert.True(Obj("GachaResultWindow").activeSelf);
            Assert.StartsWith("food_", Get<Image>("FoodImage").sprite.name);
            Do("wait 1.3");
            Assert.Equal(1f, Obj("FoodImage").transform.localScale.x);
            // The food number is the text after the five characters of "food_" in the sprite name,
            // and it must be in the owned list.
            Assert.Contains(int.Parse(Get<Image>("FoodImage").sprite.name.Substring(5)), (List<int>)owned[0]);
            Do("click CreditCloseButton");
            Assert.False(Obj("GachaResultWindow").activeSelf);
        }

        // A third pull with no gold logs "Gold Lack!!", leaves gold at 0 and opens no result.
        Do("click GachaButton", "wait 2");
        Assert.Contains("Gold Lack!!", Log.ToString());
        Assert.Equal("Gold:0", TextOf("GoldText"));
        Assert.False(Obj("GachaResultWindow").activeSelf);
    }

    [Fact]
    public void SceneryIsBuiltAsTheCameraClimbs()
    {
        List<object> levels = Hear(MessageID.Event_Open_BackgroundLevel);
        Transform target = Obj("BlockCameraTarget").transform;
        // After 10 seconds a Cat exists under Background. After 6 more seconds, no Cat there is
        // inactive.
        Do("wait 10");
        Assert.Contains(Tree(Obj("Background").transform), g => "Cat" == g.name);
        Do("wait 6");
        Assert.DoesNotContain(Tree(Obj("Background").transform), g => "Cat" == g.name && false == g.activeInHierarchy);

        foreach (float cameraY in new[] { 10.5f, 35.5f, 65.5f, 90.5f })
        {
            // Each height is a climb above the bar height. The four climbs open background levels
            // 2 to 5 in order, and each level is heard once.
            target.position = new Vector3(0, cameraY + Scene.BarY);
            Do("wait 0.1");
        }
        Assert.Equal(new object[] { 2, 3, 4, 5 }, levels);
        Assert.True(Obj("Back05").activeSelf);
        Assert.Contains(Tree(Obj("Background").transform), g => "Astronaut" == g.name);

        target.position = new Vector3(0, 78 + Scene.BarY);
        Do("wait 20");
        Assert.Contains(Tree(Obj("Background").transform), g => "Bird" == g.name || "Plane" == g.name || "FallingObject" == g.name);
        target.position = new Vector3(0, 110 + Scene.BarY);
        Do("wait 20");
        Assert.Contains(Tree(Obj("Background").transform), g => "Ufo" == g.name);

        // Climbs of 250.5 and 314.5 build space sections at local heights 300 and 364. Each sits
        // 49.5 above the climb that built it, and the two are 64 apart.
        target.position = new Vector3(0, 250.5f + Scene.BarY);
        Do("wait 0.1");
        target.position = new Vector3(0, 314.5f + Scene.BarY);
        Do("wait 0.1");
        Assert.Equal(new[] { 300f, 364f }, Tree(Obj("Background").transform).Where(g => "SpaceSection" == g.name).Select(g => g.transform.localPosition.y));
    }

    [Fact]
    public void RankRowsShowTheirOwnRankOnly()
    {
        Transform content = Obj("Content").transform;
        Assert.Equal(10, content.childCount);
        // The list holds 10 rows placed 90 apart from -60, so the tenth row sits at -60 - 810 =
        // -870.
        Assert.Equal(-60f - 90f * 9, content.GetChild(9).localPosition.y);
        // Rank 3 fills row index 2, which is the only row left active. The photo goes to that row
        // alone, and 12345 is shown with a group separator.
        Send(MessageID.Call_RankInfo_Other, new MessageData_RankInfo { Rank = 3, Name = "Mia", Score = 12345 });
        // A rank of 0 is shown as "-", and no photo is set for it.
        Send(MessageID.Call_RankInfo_My, new MessageData_RankInfo { Rank = 0, Name = "Me", Score = 50 });
        Send(MessageID.Call_RankInfo_Photo, new MessageData_RankInfo_Photo { Rank = 3, Photo = new Texture2D(8, 8) });

        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => content.GetChild(i).gameObject.activeSelf));
        OtherRankInfo row = content.GetChild(2).GetComponent<OtherRankInfo>();
        Assert.Equal(new[] { "3", "Mia", "12,345" }, new[] { row.Rank.text, row.Name.text, row.Score.text });
        Assert.NotNull(row.Photo.sprite);
        Assert.Null(content.GetChild(3).GetComponent<OtherRankInfo>().Photo.sprite);
        MyRankInfo my = Get<MyRankInfo>("MyRankInfo");
        Assert.True(my.gameObject.activeSelf);
        Assert.Equal(new[] { "-", "Me", "50" }, new[] { my.Rank.text, my.Name.text, my.Score.text });
        Assert.Null(my.Photo.sprite);
    }

    [Fact]
    public void AContinueWaitsForATapThenPlayGoesOn()
    {
        List<object> continued = Hear(MessageID.Call_GameContinueStart);
        Do("click StartButton", "wait 0.2");
        // During a continue, the bar ignores input until the ready message arrives.
        Send(MessageID.Call_GameContinue);
        Do("press 540 300", "move 540 300", "release");
        Assert.Equal(0f, Bar.position.x);

        Send(MessageID.Call_GameContinueReady);
        // After ready, the first press and move sends the continue start once, moves the bar to
        // -1.8 and adds one more Block among the roots.
        int falling = Engine.Roots.Count(g => "Block" == g.name);
        Do("press 540 300", "move 180 300");
        Assert.Single(continued);
        Assert.Equal(-1.8f, Bar.position.x, 3);
        Assert.Equal(falling + 1, Engine.Roots.Count(g => "Block" == g.name));
    }

    [Fact]
    public void TheLoadingOverlayShowsAndHides()
    {
        // The overlay is switched on and off by the two messages alone.
        Send(MessageID.Call_Show_Loading);
        Assert.True(Obj("LoadingWindow").activeSelf);
        Send(MessageID.Call_Hide_Loading);
        Assert.False(Obj("LoadingWindow").activeSelf);
    }

    [Fact]
    public void LabelsFollowTheDeviceLanguage()
    {
        // Launching with ja-JP picks the Japanese title sprite and Japanese labels.
        Launch("ja-JP");
        Assert.Equal("title_ja", Get<Image>("MainTitle").sprite.name);
        Assert.Equal("一時停止", TextOf("PauseLabel"));

        // Setting the UI culture to Korean and then sending Event_Changed_Text gives Korean
        // labels.
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("ko-KR");
        Send(MessageID.Event_Changed_Text);
        Assert.Equal("일시 정지", TextOf("PauseLabel"));
        Assert.Equal("로딩 중...", TextOf("LoadingLabel"));
    }

    [Fact]
    public void OwnedFoodAndGoldAnswerTheirRequests()
    {
        List<object> lists = Hear(MessageID.Response_Own_FoodList);
        // A gold request shows the starting 100 gold.
        Send(MessageID.Request_Update_Gold);
        Assert.Equal("Gold:100", TextOf("GoldText"));
        Send(MessageID.Request_Own_FoodList);
        // The same food index sent twice is listed only once.
        Send(MessageID.Event_Got_FoodIndex, 7);
        Send(MessageID.Event_Got_FoodIndex, 7);
        Assert.Equal(new[] { 7 }, (List<int>)lists[0]);
    }
}
