using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The farm camera (CameraController, FreeCam) and the keyboard (PlayerControls), played through
/// the start program's commands.
/// </summary>
public class ControlsTests
{
    static Vector3 CameraPosition
    {
        get { return CameraController.Instance.Camera.transform.position; }
    }

    static bool FreeCamOn
    {
        get { return CameraController.Instance.Camera.GetComponent<FreeCam>().enabled; }
    }

    // Issue 5: at night a click on a critter makes the camera follow it; Escape stops that and
    // only the next Escape opens the pause menu.
    [Fact]
    public void ClickOnCritterAtNight_CameraFollowsIt_EscapeStops()
    {
        Play.NewFarm();
        Random.InitState(7);
        Play.Run("ui FarmUI SkipDay", "wait 1");
        Critter critter = EngineHost.All<Critter>().First(c => c.gameObject.activeInHierarchy);
        Vector3 before = CameraPosition;

        Play.ClickAt(critter.transform.position);
        Play.Run("wait 2");
        Assert.True(CameraController.Instance.IsFollowing);
        Assert.True(critter.Following);
        Assert.False(FreeCamOn);
        Vector3 goal = critter.transform.position + FarmScene.CameraOffset;
        Assert.True((CameraPosition - goal).magnitude < 1.5f, "camera at " + CameraPosition + ", critter's view at " + goal);
        Assert.True((CameraPosition - before).magnitude > 5f);

        Play.Run("key Escape", "wait 0.1");
        Assert.False(CameraController.Instance.IsFollowing);
        Assert.False(critter.Following);
        Assert.True(FreeCamOn);
        Assert.False(PauseMenuController.Instance.isOpen);
        Play.Run("key Escape", "wait 0.1");
        Assert.True(PauseMenuController.Instance.isOpen);
        Play.NoErrors();
    }

    // Issue 6: by day one press of Water (even held) selects watering once; at night the same key
    // does nothing.
    [Fact]
    public void WaterKey_SelectsWateringByDay_NothingAtNight()
    {
        Play.NewFarm();
        Play.Run("key Water 0.5", "wait 0.6");
        Assert.Equal(Enums.ACTIONS.Watering, GameManager.Instance.SelectedAction);
        Play.Run("key Water", "wait 0.1");
        Assert.Equal(Enums.ACTIONS.None, GameManager.Instance.SelectedAction);

        Play.Run("ui FarmUI SkipDay", "wait 0.5");
        Assert.False(DayCycleManager.Instance.IsDay);
        Play.Run("key Water", "wait 0.1");
        Assert.Equal(Enums.ACTIONS.None, GameManager.Instance.SelectedAction);
        Play.Run("key Plant", "wait 0.1");
        Assert.Equal(Enums.ACTIONS.None, GameManager.Instance.SelectedAction);
        Assert.DoesNotContain("SeedsMenu", Play.Show("FarmUI"));
        Play.NoErrors();
    }

    // FarmUIManager.Escape undoes one layer a press: farmhouse before crop info, crop info before
    // the action, the action before the pause menu.
    [Fact]
    public void Escape_UndoesOneLayerAPress()
    {
        Play.NewFarm();
        Play.Run("ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1", "ui FarmUI ToggleTillEarth", "key Plant", "wait 0.1");
        Assert.Equal(Enums.ACTIONS.Planting, GameManager.Instance.SelectedAction);
        Assert.Contains("SeedsMenu", Play.Show("FarmUI"));
        Play.Run("ui SeedButton(Clone)#0 SelectSeed");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1");
        Play.ClickPlot(4, 0);
        Assert.Contains("CropInfoPanel", Play.Show("FarmUI"));

        Play.Run("key Escape", "wait 0.1");
        Assert.DoesNotContain("CropInfoPanel", Play.Show("FarmUI"));
        Assert.Equal(Enums.ACTIONS.Planting, GameManager.Instance.SelectedAction);
        Play.Run("key Escape", "wait 0.1");
        Assert.Equal(Enums.ACTIONS.None, GameManager.Instance.SelectedAction);
        Assert.DoesNotContain("SeedsMenu", Play.Show("FarmUI"));
        Assert.False(PauseMenuController.Instance.isOpen);
        Play.Run("key Escape", "wait 0.1");
        Assert.True(PauseMenuController.Instance.isOpen);
        Play.Run("key Escape", "wait 0.1");
        Assert.False(PauseMenuController.Instance.isOpen);

        // The farmhouse, with the crop info opened behind it by a click on the plot.
        Play.Run("key FarmHouse", "wait 0.1");
        Assert.True(FarmhouseMenuManager.Instance.IsOpen);
        Play.ClickPlot(4, 0);
        Play.Run("key Escape", "wait 0.1");
        Assert.False(FarmhouseMenuManager.Instance.IsOpen);
        Assert.Contains("CropInfoPanel", Play.Show("FarmUI"));
        Play.Run("key Escape", "wait 0.1");
        Assert.DoesNotContain("CropInfoPanel", Play.Show("FarmUI"));
        Assert.False(PauseMenuController.Instance.isOpen);
        Play.NoErrors();
    }

    // Move walks the player by day (the camera follows, FreeCam is off); at night it pans the
    // camera, held at FreeCam's bounds.
    [Fact]
    public void MoveKey_WalksByDay_PansWithinBoundsAtNight()
    {
        Play.NewFarm();
        Vector3 start = PlayerController.Instance.transform.position;
        Play.Run("key Move 1 0 1", "wait 2");
        Vector3 walked = PlayerController.Instance.transform.position;
        Assert.InRange(walked.x - start.x, 4f, 6f);
        Assert.False(FreeCamOn);
        Assert.True((CameraPosition - (walked + FarmScene.CameraOffset)).magnitude < 0.1f, "camera at " + CameraPosition);

        Play.Run("ui FarmUI SkipDay", "wait 1.5");
        Assert.True(FreeCamOn);
        Play.Run("key Move 1 0 1", "wait 1.1");
        Assert.InRange(CameraPosition.x - walked.x, 4f, 6f);
        Play.Run("key Move 1 0 5", "wait 5.1");
        Assert.Equal(6f, CameraPosition.x, 3);
        Play.Run("key Move -1 0 8", "wait 8.1");
        Assert.Equal(-20f, CameraPosition.x, 3);
        Play.Run("key Move 0 -1 3", "wait 3.1");
        Assert.Equal(-16f, CameraPosition.z, 3);
        Assert.Equal(walked.y + FarmScene.CameraOffset.y, CameraPosition.y, 3);
        Play.NoErrors();
    }

    // Issue 35: held Move turns the farmer to face the way he walks, and he settles there.
    [Fact]
    public void MoveKey_TurnsTheFarmerToFaceTheWayHeWalks()
    {
        Play.NewFarm();
        Play.Run("key Move 1 0 1", "wait 1");
        Assert.Equal(0f, Mathf.DeltaAngle(PlayerController.Instance.transform.eulerAngles.y, 90f), 0);
        Play.Run("key Move 0 1 1", "wait 1");
        Assert.Equal(0f, Mathf.DeltaAngle(PlayerController.Instance.transform.eulerAngles.y, 0f), 0);
        Play.NoErrors();
    }

    // Issue 35: a fence beyond the farmer, on the line from the plot through him, is not in the way.
    [Fact]
    public void FenceBehindTheFarmer_IsNotInTheWay()
    {
        Play.NewFarm();
        Play.Dev("type StoneWallInput 10", "ui DevMenu AddToBag");
        Play.Run("ui FencingManager SetAction true", "ui FencingManager SetFenceLevel 1");
        Play.OnPlots("ToggleFencing", "wait 0", 3, 0);
        // The farmer walks onto plot (4, 0), between plot (5, 0) and the fence on plot (3, 0).
        Play.Run("point -9 -2", "key Interact", "wait 1");
        Play.OnPlots("ToggleTillEarth", null, 5, 0);
        Assert.DoesNotContain("Fence in the way", Play.Show("FarmUI"));
        Assert.True(Play.Plot(5, 0).isTilled);
        Play.NoErrors();
    }

    // The HUD's overhead-view button turns the camera to look straight down on the player, and
    // Move forward still walks up the screen (the camera's up axis).
    [Fact]
    public void OverheadView_LooksStraightDown_AndMoveForwardStillWalks()
    {
        Play.NewFarm();
        Play.Run("ui \"Main Camera\" SwitchPerspective", "wait 2");
        Vector3 player = PlayerController.Instance.transform.position;
        Assert.True(Vector3.Distance(CameraController.Instance.Camera.transform.forward, Vector3.down) < 0.01f);
        Assert.True(Mathf.Abs(CameraPosition.x - player.x) < 0.1f && Mathf.Abs(CameraPosition.z - player.z) < 0.1f, "camera at " + CameraPosition);
        Play.Run("key Move 0 1 1", "wait 1.5");
        Assert.InRange(PlayerController.Instance.transform.position.z - player.z, 4f, 6f);
        Play.NoErrors();
    }
}
