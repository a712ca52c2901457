// Free flight (J28: gates in order, timer, rank, best time saved) and the landing course (J29: gates, arrival),
// flown in the mission scene of MissionScenes: the plane flies straight ahead at MissionScenes.Speed through gates laid
// across its path.
using UnityEngine;
using Xunit;
using static MissionScenes;

public class FreeFlightAndLandingTests : GameTest
{
    // A point on the plane's path, the given distance ahead (and to the right) of where it starts.
    static Vector3 Ahead(float distance, float right = 0f)
    {
        // x is the sideways offset and z the distance, both at flight altitude. The plane's path
        // runs along +z, so a gate with right = 0 lies straight on it.
        return new Vector3(right, Altitude, distance);
    }

    // Where the radar's compass points, in degrees to the right (negative) or left of straight ahead.
    static float CompassHeading()
    {
        // eulerAngles.z is mapped into (−180, 180]. For example, 354.3 becomes −5.7, meaning 5.7
        // degrees to the right.
        float z = Current.screenInput.CompassSpt.eulerAngles.z % 360f;
        return z > 180f ? z - 360f : z < -180f ? z + 360f : z;
    }

    static GameObject Gate(MonoBehaviour course, int index)
    {
        // Any course that is not a FreeFlightManager is cast to LandingManager. Passing another
        // kind of MonoBehaviour would throw InvalidCastException.
        Transform gates = course is FreeFlightManager ? ((FreeFlightManager)course).parentWaypointTransf
                                                      : ((LandingManager)course).parentWaypointTransf;
        return gates.GetChild(index).gameObject;
    }

    // The free-flight mission chosen in the menus, flown until its results ask for a touch.
    static FreeFlightManager FlyCourse(out EndMission results, float topTime, params Vector3[] gates)
    {
        // The game mode is set before the scene loads, so the mission wakes in free-flight mode.
        StateKeeper.Instance.SetGameMode(StateKeeper.gameMode.FREE_FLIGHT);
        FreeFlightManager course = null;
        EndMission end = null;
        Load(r =>
        {
            // The mission is set as the next one so that Player saves its time, rank and
            // completion under its missionID.
            Player.Instance.SetNextMission(r.mission);
            course = FreeFlightCourse(r, topTime, gates);
            end = Results(r);
        });
        // The out parameter is set through a local, because C# lambdas cannot assign an out
        // parameter.
        results = end;
        return course;
    }

    static bool ResultsShown(EndMission results)
    {
        // The results are counted as shown once their touch-to-proceed element is active, within
        // 30 seconds.
        return RunUntil(() => results.touchToProceedElements.gameObject.activeSelf, 30f);
    }

    // ---------------------------------------------------------------- J28 free flight

    [Fact]
    public void FlyingTheGatesInOrder_CountsThemAgainstTheClock_AndTheResultsSaveTheBestTimeAndTopRank()
    {
        EndMission results;
        // Three gates 200 apart with a top time of 8 seconds. At first only gate 0 is active and
        // the counter reads 00/03.
        var course = FlyCourse(out results, 8f, Ahead(200f), Ahead(400f), Ahead(600f));
        var rig = Current;
        Assert.Equal("00/03", course.wptCounterText.text);
        Assert.True(Gate(course, 0).activeSelf);
        Assert.False(Gate(course, 1).activeSelf);
        Assert.False(Gate(course, 2).activeSelf);

        // Passing a gate hides it and shows the next. The mission score then equals one
        // waypointScore.
        Assert.True(RunUntil(() => course.wptCounterText.text == "01/03"));
        Assert.False(Gate(course, 0).activeSelf);
        Assert.True(Gate(course, 1).activeSelf);
        Assert.False(Gate(course, 2).activeSelf);
        Assert.Equal(course.waypointScore, rig.score.TotalMissionScore);
        Assert.True(RunUntil(() => course.timerText.text == "00:03"));
        Assert.InRange(course.GetTime(), 3f, 3.6f);

        // The clock stops when the mission ends. Its panels hide and the time stays fixed a second
        // later.
        Assert.True(RunUntil(() => rig.game.MissionEnded));
        float time = course.GetTime();
        Assert.InRange(time, 5.5f, 6.5f);
        Assert.Equal("03/03", course.wptCounterText.text);
        Assert.False(course.timerPanel.activeSelf);
        Assert.False(course.wptPanel.activeSelf);
        Seconds(1f);
        Assert.Equal(time, course.GetTime());

        Assert.True(ResultsShown(results));
        // Entry 1 of the stats texts is this run's time and entry 2 the best time. They match on a
        // first run.
        Assert.Equal(Timer.FormatFloatTime(time), results.ffStatsScoresTexts[1].text);
        Assert.Equal(Timer.FormatFloatTime(time), results.ffStatsScoresTexts[2].text);
        Assert.Equal(time, Player.Instance.GetMissionTime(rig.mission.missionID));
        // Badge 4 lit white goes with the saved rank 4 and a completed mission.
        Assert.Equal(Color.white, results.badgesImages[4].color);                // under the top time: the top rank
        Assert.Equal(4, Player.Instance.MissionRank(rig.mission.missionID));
        Assert.True(Player.Instance.IsMissionCompleted(rig.mission.missionID));
    }

    [Fact]
    public void ASlowerRunOnALaterDay_KeepsTheSavedBestTimeAndRank()
    {
        EndMission results;
        var course = FlyCourse(out results, 8f, Ahead(200f), Ahead(400f), Ahead(600f));
        Assert.True(ResultsShown(results));
        float best = course.GetTime();

        // Relaunch keeps the data folder but clears memory, so only what Player saved carries
        // over.
        Relaunch();
        // Gates now 300 apart take about 9 seconds, over the 8-second top time. Badge 2 is lit
        // instead of badge 4.
        course = FlyCourse(out results, 8f, Ahead(300f), Ahead(600f), Ahead(900f));
        Assert.True(ResultsShown(results));
        float slower = course.GetTime();
        Assert.InRange(slower, 8.5f, 9.5f);
        Assert.Equal(Color.white, results.badgesImages[2].color);                 // over the top time: fewer stars
        Assert.NotEqual(Color.white, results.badgesImages[4].color);
        Assert.Equal(Timer.FormatFloatTime(slower), results.ffStatsScoresTexts[1].text);
        // The best-time text, saved time and saved rank stay those of the faster first run.
        Assert.Equal(Timer.FormatFloatTime(best), results.ffStatsScoresTexts[2].text);
        Assert.Equal(best, Player.Instance.GetMissionTime(Current.mission.missionID));
        Assert.Equal(4, Player.Instance.MissionRank(Current.mission.missionID));
    }

    [Fact]
    public void AGateFlownBeforeItsTurn_IsNotCounted_AndTheCourseGoesOn()
    {
        EndMission results;
        // Gate 1 lies at 200, before gate 0 at 400, so the plane reaches it first while it is
        // still hidden.
        var course = FlyCourse(out results, 8f, Ahead(400f), Ahead(200f));
        Seconds(3f);                                    // through the second gate's place: it is not up yet
        Assert.Equal("00/02", course.wptCounterText.text);
        Assert.False(Gate(course, 1).activeSelf);

        Assert.True(RunUntil(() => course.wptCounterText.text == "01/02"));
        // Gate 1 turns active only after gate 0. The plane never turns back, so the course stays
        // open and the timer keeps running.
        Assert.True(Gate(course, 1).activeSelf);       // now up, behind the plane
        float time = course.GetTime();
        Seconds(3f);
        Assert.False(Current.game.MissionEnded);
        Assert.True(course.timerPanel.activeSelf);
        Assert.True(course.GetTime() > time + 2.5f);
    }

    // ---------------------------------------------------------------- J29 landing

    [Fact]
    public void FlyingThroughTheApproachGates_FollowingTheCompass_Arrives()
    {
        LandingManager landing = null;
        bool arrived = false;
        Load(r =>
        {
            landing = LandingCourse(r, false, Ahead(300f, 30f), Ahead(450f), Ahead(600f));
            landing.onCleared.AddListener(() => arrived = true);
        });
        Seconds(1f);
        // A gate 30 right at 300 ahead gives atan(30/300) ≈ 5.7 degrees, negative because it is to
        // the right.
        Assert.Equal(-5.7f, CompassHeading(), 1);  // the first gate
        // The last gate already shows while the first is still pending.
        Assert.True(Gate(landing, 2).activeSelf);

        Assert.True(RunUntil(() => !Gate(landing, 0).activeSelf));
        Seconds(0.2f);
        // Once gate 0 has gone inactive, the compass points at the next gate, dead ahead.
        Assert.Equal(0f, CompassHeading(), 1);     // on to the next
        Assert.False(arrived);

        // onCleared fires after the last gate, which is then hidden.
        Assert.True(RunUntil(() => arrived));
        Assert.False(Gate(landing, 2).activeSelf);
    }

    [Fact]
    public void AnApproachLaidFromTheRunway_IsFlownFromItsFarEnd()
    {
        LandingManager landing = null;
        bool arrived = false;
        Load(r =>
        {
            // Here the gates are listed from the far end, and true is passed. waypoints[0] is
            // child 2, the gate 300 ahead and 30 right, so the course is flown nearest first.
            landing = LandingCourse(r, true, Ahead(600f), Ahead(450f), Ahead(300f, 30f));
            landing.onCleared.AddListener(() => arrived = true);
        });
        Seconds(1f);
        Assert.Same(Gate(landing, 2), landing.waypoints[0].gameObject);
        Assert.Equal(-5.7f, CompassHeading(), 1);

        Assert.True(RunUntil(() => arrived));
    }

    [Fact]
    public void PausingOnTheApproach_StopsTheFlight_AndBackResumesIt()
    {
        var rig = Load(r => { LandingCourse(r, false, Ahead(300f), Ahead(450f)); PauseMenu(r); });
        // Escape toggles the pause. The time scale reads 0 while paused and 1 after the second
        // press.
        Key(KeyCode.Escape);
        Assert.True(rig.game.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.False(rig.game.IsPaused);
        Assert.Equal(1f, Time.timeScale);
    }
}
