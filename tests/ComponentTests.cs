using UnityEngine;
using UnityStub;
using Xunit;

/// <summary>Sound, the camera magnets and the components no scene places.</summary>
public class ComponentTests
{
    [Fact]
    public void SoundNumbersPlayTheirSourceAndOneBgmTrackLoopsAtATime()
    {
        using var p = new Play();
        p.Run(2);
        Play.Get<SoundManager>().PlaySound(22);
        Play.Get<SoundManager>().PlaySound(35);
        Assert.EndsWith(": sound SoundManager: se22_heal", p.Lines[^1]);
        var bgm = Play.Get<BgmManager>();
        bgm.PlayBgm(2);
        Assert.Equal(new[] { false, false, true, false, false }, System.Array.ConvertAll(bgm.bgm, s => s.isPlaying));
        Assert.True(bgm.bgm[2].loop);
        bgm.BgmStop();
        Assert.DoesNotContain(bgm.bgm, s => s.isPlaying);
    }

    [Fact]
    public void CameraMagnetsWeighByTheirDistanceToThePlayer()
    {
        using var p = new Play(null);
        p.Stage(2);
        p.NoEnemies();
        Play.Miko.transform.position = new Vector3(38, 0.8f, 0);
        p.Run(1);
        var group = Play.Get<Cinemachine.CinemachineTargetGroup>();
        float d = (new Vector3(38, 0.8f, 0) - new Vector3(40, 1, 0)).magnitude;
        Assert.Equal(5f * (1f - d / 5f), group.m_Targets[1].weight, 3);
        Assert.Equal(0f, group.m_Targets[2].weight);
    }

    [Fact]
    public void PlayerMovementMovesAlongItsAxesAndMouseXTurnsIt()
    {
        using var p = new Play(null);
        var mover = new GameObject("Walker").AddComponent<PlayerMovement>();
        p.Run(60, "w");
        Assert.Equal(10f, mover.transform.position.z, 3);
        p.Run(60, "a", "d");
        p.Run(60, "d");
        Assert.Equal(10f, mover.transform.position.x, 3);
        p.Run(18, "MouseX=1");
        p.Run(60, "w");
        Assert.Equal(90f, mover.transform.eulerAngles.y, 2);
        Assert.Equal(20f, mover.transform.position.x, 3);
    }

    [Fact]
    public void PlayerLookAtTurnsYawInTheWorldAndPitchLocally()
    {
        using var p = new Play(null);
        var look = new GameObject("Eye").AddComponent<PlayerLookAt>();
        p.Run(1, "MouseX=2", "MouseY=-1");
        Vector3 e = look.transform.eulerAngles;
        Assert.Equal((5f, 10f, 0f), ((float)System.Math.Round(e.x, 3), (float)System.Math.Round(e.y, 3), (float)System.Math.Round(e.z, 3)));
    }

    [Fact]
    public void PointAtAimTargetFacesItsTarget()
    {
        using var p = new Play(null);
        var pointer = new GameObject("Pointer").AddComponent<PointAtAimTarget>();
        pointer.AimTarget = new GameObject("Target").transform;
        pointer.AimTarget.position = new Vector3(5, 0, 5);
        p.Run(1);
        Vector3 forward = pointer.transform.rotation * Vector3.forward;
        Assert.Equal(45f, pointer.transform.eulerAngles.y, 3);
        Assert.Equal(forward.x, forward.z, 4);
    }

    [Fact]
    public void TagChangerSwitchesBetweenPlayerAndUntagged()
    {
        using var p = new Play(null);
        var changer = new GameObject("Changer").AddComponent<TagChanger>();
        changer.PlayerTagChanger();
        Assert.True(changer.CompareTag("Player"));
        changer.UntaggedTagChanger();
        Assert.Equal("Untagged", changer.gameObject.tag);
    }

    [Fact]
    public void EmptyBehavioursRunFrames()
    {
        using var p = new Play(null);
        var go = new GameObject("Empty");
        go.AddComponent<NoClick>();
        go.AddComponent<GoScript>();
        go.AddComponent<SpineAnimSimple>();
        p.Run(3, "Mouse0");
        p.Run(3);
        Assert.Equal(6, Engine.Frame);
    }
}
