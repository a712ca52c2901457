// J30 tutorial: on a first start the title offers it (TouchToTutorial), the player picks the controls
// (ChooseControllerUI), the tutorial scene runs its steps (IngameTutorial, WaitForActionEvents): calibrating the tilt
// controls (AdjustAccelerometer), shooting down a drone (EnemyInstancerTut); finishing or quitting it sets the flags
// that keep the title from offering it again.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MissionScenes;

public class TutorialTests : GameTest
{
    readonly MenuScenes menus = new MenuScenes();

    // A first start: the title offers the tutorial, the player takes it and picks tilt or touch controls.
    void TakeTheTutorial(bool tilt)
    {
        menus.Launch();
        RegisterTutorial();
        Assert.True(menus.RunUntilTitleShown());
        Assert.True(menus.tutorialPrompt.gameObject.activeSelf);
        Assert.False(menus.title.titleMenu.activeSelf);

        menus.tutorialPrompt.GoToTutorial();
        ChooseControllerUI chooser = menus.title.chooseController;
        Assert.True(chooser.gameObject.activeSelf);
        if (tilt)
            chooser.ChoosedAccel();
        else
            chooser.ChoosedTouch();
        Assert.False(chooser.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == StateKeeper.Instance.TutorialScene, 600));
        Step();
        Assert.True(StateKeeper.Instance.isOnTutorial);
    }

    bool BackAtTitleMenu()
    {
        return Host.RunUntil(() => SceneManager.GetActiveScene().name == StateKeeper.Instance.TitleScreenName
                                   && menus.title != null && menus.title.titleMenu.activeSelf, 600);
    }

    static GameObject Drone()
    {
        return GameObject.Find("Drone(Clone)");
    }

    [Fact]
    public void WithTilt_CalibratingThenShootingDownTheDrone_FinishesTheTutorial_AndTheTitleOffersItNoMore()
    {
        Host.SetAcceleration(new Vector3(0f, -0.7071f, -0.7071f));     // the phone held tilted towards the player
        TakeTheTutorial(true);
        Assert.Equal(MovementControl.Accelerometer, StateKeeper.Instance.MMControl);
        Assert.Contains("Game event: ChoosedControlType (Accelerometer)", Host.Logs);
        Seconds(1.5f);
        Assert.Contains("Game event: TutorialBegin", Host.Logs);
        Assert.True(Current.adjustAccel.enabled);                         // the calibration screen, the game going on
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Drone());

        Tap(new Vector2(20f, 20f));                                      // beside the button: nothing
        Assert.True(Current.adjustAccel.enabled);
        Assert.False(StateKeeper.Instance.calibAccelThisSession);
        Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
        Assert.False(Current.adjustAccel.enabled);
        Assert.True(StateKeeper.Instance.calibAccelThisSession);
        Assert.NotNull(Drone());

        Vector2 gun = On(Current.screenInput.machinegunPos);
        Hold(gun);
        Assert.True(RunUntil(() => Drone().GetComponent<DamageReceiver>().HitPointsLeft <= 0f, 5f));
        Release(gun);
        Assert.False(IngameTutorial.HavePlayerFinishedTutorial());       // the step ends a second later
        Seconds(1.2f);
        Assert.True(IngameTutorial.HavePlayerFinishedTutorial());
        Assert.False(StateKeeper.Instance.isOnTutorial);
        Assert.Contains("Game event: TutorialComplete", Host.Logs);

        Assert.True(BackAtTitleMenu());
        Assert.False(menus.tutorialPrompt.gameObject.activeSelf);
        Assert.False(IngameTutorial.HavePlayerSkipedTutorial());
    }

    [Fact]
    public void WithTouch_TheCalibrationStepPasses_AndQuittingFromThePauseMenu_SkipsTheTutorial()
    {
        TakeTheTutorial(false);
        Assert.Equal(MovementControl.TouchPad, StateKeeper.Instance.MMControl);
        Seconds(1.5f);
        Assert.False(Current.adjustAccel.enabled);
        Assert.NotNull(Drone());                                         // straight on to shooting

        Tap(On(Current.screenInput.pausePos));
        Assert.True(Current.game.IsPaused);
        Current.game.inGameMenu.Quit();                                  // the menu's quit button
        Assert.True(Current.game.confirmDial.gameObject.activeSelf);
        Current.game.confirmDial.Yes();
        Assert.True(IngameTutorial.HavePlayerSkipedTutorial());
        Assert.Contains("Game event: TutorialAbandoned (ShootDown)", Host.Logs);

        Assert.True(BackAtTitleMenu());
        Assert.False(menus.tutorialPrompt.gameObject.activeSelf);
        Assert.False(IngameTutorial.HavePlayerFinishedTutorial());
    }
}
