/*
 * Holds game-wide state: the pause switch, settings derived from the chosen difficulty, and
 * counters that hand out crop and trap indexes from the farm save. QualityPrices stays null until
 * SetDifficulty accepts a level.
 */
using UnityEngine;

public static class Global
{
    // Boolean choice fields
    public static bool isPaused = false;

    // Properties
    public static int Difficulty { get; private set; }
    public static float[] QualityPrices { get; private set; }
    public static int CritterHunger { get; private set; }
    public static float CritterChewSpeed { get; private set; }
    public static float StressModifier { get; private set; }


    public static void SetDifficulty(int difficultyLevel)
    {
        // Only levels 1 to 3 are accepted, and any other value leaves every setting unchanged; for
        // example, 3 stores Difficulty 2 and picks the hard price table.
        if (difficultyLevel > 0 && difficultyLevel <= 3)
        {
            Difficulty = difficultyLevel - 1;
            CritterChewSpeed = Constants.CRITTER_CHEW_SPEED[Difficulty];
            CritterHunger = Constants.CRITTER_HUNGER[Difficulty];
            StressModifier = Constants.CROP_STRESS_MODIFIERS[Difficulty];

            switch (difficultyLevel)
            {
                case 1:
                    QualityPrices = Constants.QUALITY_MODIFIERS_EASY;
                    break;
                case 2:
                    QualityPrices = Constants.QUALITY_MODIFIERS_NORMAL;
                    break;
                case 3:
                    QualityPrices = Constants.QUALITY_MODIFIERS_HARD;
                    break;
            }
        }
    }

    public static uint NextCropIndex()
    {
        // Post-increment returns the stored value and leaves the save's counter one higher, so
        // successive calls give n, n+1 and so on.
        return SaveData.farmSave.cropIndex++;
    }

    public static uint NextTrapIndex()
    {
        return SaveData.farmSave.trapIndex++;
    }

    /// <summary>
    /// Unit price times quantity, held at int.MaxValue where the product would overflow.
    /// </summary>
    public static int TotalPrice(int unitPrice, int quantity)
    {
        // For example, 70000 × 40000 = 2,800,000,000 returns 2,147,483,647; multiplying as long
        // keeps the product from wrapping before the comparison.
        return (int)System.Math.Min((long)unitPrice * quantity, int.MaxValue);
    }
}
