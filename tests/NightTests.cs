using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NightTests
{
    static void P(string s) { File.AppendAllText("/tmp/night-scratch/explore.txt", s + "\n"); }

    [Fact]
    public void Explore()
    {
        File.WriteAllText("/tmp/night-scratch/explore.txt", "");
        Play.NewFarm();
        Random.InitState(7);
        P(Play.Run("ui FarmUI ToggleTillEarth"));
        foreach (var c in new[] { "-10.5 -2", "-9 -2", "-7.5 -2", "-9 -0.5" }) P(Play.Run("click " + c, "wait 0.7"));
        P(Play.Run("ui FarmUI TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed"));
        foreach (var c in new[] { "-9 -0.5" }) P(Play.Run("click " + c, "wait 0.7"));
        P(Play.Run("key DevMenu", "set TrapTypeInput 0", "type TrapAmountInput 8", "ui DevMenu AddToBag", "key DevMenu"));
        P(Play.Run("ui FarmUI ToggleTinkering", "show FarmUI"));
        P(Play.Run("ui TrapButton(Clone)#0 SelectTrap"));
        foreach (var c in new[] { "-10.5 -2", "-9 -2", "-7.5 -2" }) P(Play.Run("click " + c, "wait 0.7"));
        P("traps: " + string.Join(",", EngineHost.All<Trap>().Select(t => t.name + t.transform.position)));
        P(Play.Run("ui FarmUI SkipDay"));
        for (int k = 0; k < 60; k++)
        {
            P(Play.Run("wait 1").Trim());
            string cs = string.Join(" ", EngineHost.All<Critter>().Select(c => c.CritterType + "@" + c.Position + "h" + c.Hunger));
            P("t" + k + " " + DayCycleManager.Instance.TimeOfDay.ToString("F2") + " rem=" + CrittersManager.Instance.RemainingCritters + " stress=" + Play.Plot(4,1).StressLevel + " " + cs);
        }
        P(Play.Run("ui FarmUI SkipDay", "wait 30", "show FarmUI"));
        P(string.Join("\n", EngineHost.Errors.Select(e => e.ToString())));
    }
}
