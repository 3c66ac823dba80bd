/*
 * Checks the rules under the jobs through the same scene. The facts cover how a caught block's
 * angle decides whether it snaps or stays loose, how the audio pool is capped and muted, and how
 * the screenshot camera scales with stack height and scenery stage. They also cover when scenery
 * stages open and how the message bus behaves when listeners change during a send. Each fact
 * drives the scene with scripted steps and bus messages, then reads the result.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, through the same scene.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void BlocksFoldTheirAngleSnapToAQuarterTurnAndRefuseTiltsAndMisses()
    {
        Do("click StartButton");
        // A turn of 200 degrees ends at 180 after the catch.
        Falling().transform.rotation = Quaternion.Euler(0, 0, 200);
        Transform first = Catch();
        Assert.Equal(180f, first.rotation.eulerAngles.z, 3);

        // 95 folds to 15, which is taken; it rests on its long side.
        Falling().transform.rotation = Quaternion.Euler(0, 0, 95);
        Transform side = Catch();
        Assert.Equal(RigidbodyType2D.Kinematic, side.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(90f, side.rotation.eulerAngles.z, 3);
        // The block lying on its side sits 0.3 + 0.6 = 0.9 above the first block.
        Assert.Equal(first.position.y + 0.3f + 0.6f, side.position.y, 4);

        // At 30 degrees the block is refused, so it stays dynamic with its rotation free.
        Falling().transform.rotation = Quaternion.Euler(0, 0, 30);
        Rigidbody2D tilted = Catch().GetComponent<Rigidbody2D>();
        Assert.Equal(RigidbodyType2D.Dynamic, tilted.bodyType);
        Assert.False(tilted.freezeRotation);

        Do("wait 1.5", "click RestartButton");
        Catch();
        // After restart, the block caught with 0.7 ends dynamic and free like the tilted one.
        Rigidbody2D missed = Catch(0.7f).GetComponent<Rigidbody2D>();
        Assert.Equal(RigidbodyType2D.Dynamic, missed.bodyType);
        Assert.False(missed.freezeRotation);
    }

    [Fact]
    public void AudioCapsItsPoolAndMuteHoldsEffectsAndPausesMusic()
    {
        PathologicalGames.SpawnPool pool = Get<PathologicalGames.SpawnPool>("AudioController");
        // Thirty plays leave 21 sources out, so the pool stops growing at that count.
        for (int i = 0; i < 30; ++i) Send(MessageID.Audio_PlayFX, Audio.FX_UIHit);
        Assert.Equal(21, pool.Count);

        // Muting effects and waiting 0.5 seconds leaves no source out, and a play while muted
        // spawns none.
        Send(MessageID.Audio_MuteFX, true);
        Do("wait 0.5");
        Send(MessageID.Audio_PlayFX, Audio.FX_UIHit);
        Assert.Equal(0, pool.Count);

        AudioSource bgm = Get<AudioSource>("AudioController");
        // Muting music pauses it, and unmuting plays the same BGM_Main clip again.
        Send(MessageID.Audio_MuteBGM, true);
        Assert.True(bgm.paused);
        Send(MessageID.Audio_MuteBGM, false);
        Assert.True(bgm.isPlaying);
        Assert.Equal("BGM_Main", bgm.clip.name);
    }

    [Fact]
    public void ScreenshotsZoomOutForATallStackAndSizeByTheSceneryStage()
    {
        List<object> shots = Hear(MessageID.Response_ScreenShot);
        Camera camera = Get<Camera>("ScreenShotCamera");

        Send(MessageID.Event_Open_BackgroundLevel, 3);
        Send(MessageID.Event_Score, 1234);
        Send(MessageID.Event_LastBlockY, 10f);
        Send(MessageID.Request_ScreenShot);
        // The camera size is 6.4 for a low stack and 9.7 for a last block at 10. The centre rises
        // by 9.7 - 6.4 = 3.3, so the bottom edge stays at -6.4.
        Assert.Equal(9.7f, camera.orthographicSize, 4);
        Assert.Equal(3.3f, camera.transform.position.y, 4);
        Assert.Equal(9.7f, Obj("ShotObject").transform.localPosition.y, 4);
        Assert.Equal("1,234", Get<TMPro.TextMeshPro>("ShotScore").text);
        // The height stays 1280 while the width shrinks by 6.4/9.7, from 720 to (int)475.05 = 475.
        Assert.Equal(new[] { (int)(720 * 6.4f / 9.7f), 1280 }, new[] { ((Texture2D)shots[0]).width, ((Texture2D)shots[0]).height });

        Send(MessageID.Event_Open_BackgroundLevel, 5);
        Send(MessageID.Event_LastBlockY, 2f);
        Send(MessageID.Request_ScreenShot);
        Assert.Equal(6.4f, camera.orthographicSize);
        Assert.Equal(0f, camera.transform.position.y);
        // At stage 5 the texture is 1440 by 2560, twice the 720 by 1280 of stage 3. The camera is
        // switched off once the shot is taken.
        Assert.Equal(new[] { 1440, 2560 }, new[] { ((Texture2D)shots[1]).width, ((Texture2D)shots[1]).height });
        Assert.False(camera.gameObject.activeSelf);
    }

    [Fact]
    public void SceneryWaitsForEachThresholdAndBuildsOneStageAFrame()
    {
        List<object> levels = Hear(MessageID.Event_Open_BackgroundLevel);
        Transform target = Obj("BlockCameraTarget").transform;
        // A climb of 9.9 opens no level.
        target.position = new Vector3(0, 9.9f + Scene.BarY);
        Do("wait 0.1");
        Assert.Empty(levels);

        target.position = new Vector3(0, 95f + Scene.BarY);
        // A single step after a climb of 95 opens only level 2. The following steps open 3, 4 and
        // 5, one per step, and no space section is built by then.
        Engine.Step();
        Assert.Equal(new object[] { 2 }, levels);
        Do("wait 0.05");
        Assert.Equal(new object[] { 2, 3, 4, 5 }, levels);
        Assert.DoesNotContain(Tree(Obj("Background").transform), g => "SpaceSection" == g.name);
    }

    /// <summary>Hears a message under its own name, and may act while it hears it.</summary>
    private class Ear
    {
        /// <summary>
        /// A list shared between ears. Each entry is an ear's name followed by the data it heard.
        /// </summary>
        public readonly List<string> Calls;
        /// <summary>
        /// Runs after the call is recorded, and does nothing by default.
        /// </summary>
        public System.Action<object> Then = data => { };
        private readonly string _name;

        public Ear(string name, List<string> calls) { _name = name; Calls = calls; }

        /// <summary>
        /// Has the shape that AddListener takes. It records before calling Then, so a send made
        /// from Then is recorded after this call.
        /// </summary>
        public void On(MessageID msgID, object sender, object data)
        {
            Calls.Add(_name + data);
            Then(data);
        }
    }

    [Fact]
    public void ListenersMayRegisterUnregisterAndSendWhileASendRuns()
    {
        MessageManager bus = Singleton<MessageManager>.Instance;
        const MessageID id = MessageID.Response_Own_FoodList;
        List<string> calls = new List<string>();
        Ear first = new Ear("first", calls), removed = new Ear("removed", calls), late = new Ear("late", calls);
        // On data 1, first adds late, removes removed and sends 2, all while the outer send is
        // still running.
        first.Then = data =>
        {
            if (1 != (int)data) return;
            bus.AddListener(id, late.On);
            bus.RemoveListener(removed);
            bus.Send(id, null, 2);
        };
        bus.AddListener(id, first.On);
        bus.AddListener(id, removed.On);

        bus.Send(id, null, 1);
        // Removed is never called, not even for 1, although it was added before the send. The
        // nested send reaches first and the newly added late, and late is not called for 1.
        Assert.Equal(new[] { "first1", "first2", "late2" }, calls);
        // The listeners still on the singleton bus are removed at the end.
        bus.RemoveListener(first);
        bus.RemoveListener(late);
    }
}
