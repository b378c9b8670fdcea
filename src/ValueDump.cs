/*
 * Writes the game's tuning values into one text log whose name carries the running application
 * version, as a reference sheet of the current balance numbers. DumpAllValues fills a single
 * LogWriter in a fixed order: starting values, difficulty arrays, controls, critters, energy,
 * animal caps, farm generation, plots, time and trap costs, then one brace-delimited block per
 * crop and per trap. Array values are flattened into comma-separated lines by seeding the text
 * with element 0 and appending the rest. Crop and trap blocks come from CropsList and TrapsList,
 * looked up by enum value. Nothing is kept between calls, and the log is pushed once after every
 * line has been added.
 */
using System.Collections.Generic;
using UnityEngine;

// STATIC CLASS:: Just log all gameplay variables and references into a log file
public static class ValueDump
{
        // Dump all the game's var values
    public static void DumpAllValues()
    {
        // Start a log with version included
        LogWriter log = new LogWriter($"Farm_Game_v{Application.version}_Values");

        log.AddLine("=== STARTING VALUES ===");
        log.AddLine($"Starting Money: {Constants.STARTING_MONEY}");
        log.AddLine($"Starting Oil: {Constants.STARTING_OIL}");
        log.AddLine($"Starting Parts: {Constants.STARTING_PARTS}");
        log.AddLine($"Starting Seeds: {Constants.STARTING_SEED_COUNT}");
        log.AddLine($"Starting Traps: {Constants.STARTING_TRAPS_COUNT}");
        log.AddLine($" ");
        
        // Dump Difficulty List Values
        log.AddLine($"=== DIFFICULTY VALUES ===");
        // Index 0 is read before the loop, so each of these arrays needs at least one element. The
        // loop then appends ", value" for indexes 1 onward, so [1, 0.8, 0.5] yields "Easy Quality
        // Modifiers: 1, 0.8, 0.5" with no trailing comma.
        string lineText = $"Easy Quality Modifiers: {Constants.QUALITY_MODIFIERS_EASY[0]}";
        for (int i = 1; i < Constants.QUALITY_MODIFIERS_EASY.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.QUALITY_MODIFIERS_EASY[i]}";
        }
        log.AddLine(lineText);

        // lineText is reused for every joined line, so each block must reassign it with its own
        // label before appending; appending to the previous text would run two arrays together.
        lineText = $"Normal Quality Modifiers: {Constants.QUALITY_MODIFIERS_NORMAL[0]}";
        for (int i = 1; i < Constants.QUALITY_MODIFIERS_NORMAL.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.QUALITY_MODIFIERS_NORMAL[i]}";
        }
        log.AddLine(lineText);

        lineText = $"Hard Quality Modifiers: {Constants.QUALITY_MODIFIERS_HARD[0]}";
        for (int i = 1; i < Constants.QUALITY_MODIFIERS_HARD.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.QUALITY_MODIFIERS_HARD[i]}";
        }
        log.AddLine(lineText);

        lineText = $"Crop Stress Modifiers: {Constants.CROP_STRESS_MODIFIERS[0]}";
        for (int i = 1; i < Constants.CROP_STRESS_MODIFIERS.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.CROP_STRESS_MODIFIERS[i]}";
        }
        log.AddLine(lineText);

        lineText = $"Critter Chew Speed Modifiers: {Constants.CRITTER_CHEW_SPEED[0]}";
        for (int i = 1; i < Constants.CRITTER_CHEW_SPEED.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.CRITTER_CHEW_SPEED[i]}";
        }
        log.AddLine(lineText);

        lineText = $"Critter Hunger Modifiers: {Constants.CRITTER_HUNGER[0]}";
        for (int i = 1; i < Constants.CRITTER_HUNGER.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.CRITTER_HUNGER[i]}";
        }
        log.AddLine(lineText);
        log.AddLine(" ");
		
		 // CONTROLS
        log.AddLine($"=== CONTROLS ===");
        log.AddLine($"Move Speed: {Constants.MOVE_SPEED}");
        log.AddLine($"Camera Angle Change: {Constants.CAMERA_ANGLE_CHANGE}");
        log.AddLine($"Interaction Distance: {Constants.INTERACTION_DISTANCE}");
        log.AddLine($" ");	

        // CRITTER VALUES
        log.AddLine($"=== CRITTER VALUES ===");
        log.AddLine($"Chew Damage: {Constants.CRITTER_CHEW_DAMAGE}");
        log.AddLine($"Max Path Search: {Constants.CRITTER_MAX_PATH_SEARCH}");
        log.AddLine($" ");

        // ENERGY
        log.AddLine($"=== ENERGY ===");
        log.AddLine($"Daily Energy: {Constants.DAILY_ENERGY}");
        log.AddLine($"Tilling Energy: {Constants.TILLING_ENERGY}");
        log.AddLine($"Untilling Energy: {Constants.UNTILLING_ENERGY}");
        log.AddLine($"Planting Energy: {Constants.PLANTING_ENERGY}");
        log.AddLine($"Watering Energy: {Constants.WATERING_ENERGY}");
        log.AddLine($"Fertilizing Energy: {Constants.FERTILIZING_ENERGY}");
        log.AddLine($"Harvesting Energy: {Constants.HARVESTING_ENERGY}");
        log.AddLine($"Weeding Energy: {Constants.WEEDING_ENERGY}");
        log.AddLine($"Tinkering Energy: {Constants.TRAP_SETUP_ENERGY}");
        log.AddLine($"Repairing Energy: {Constants.TRAP_REPAIR_ENERGY}");
        log.AddLine($"Fencing Energy: {Constants.FENCING_ENERGY}");
        
        // ANIMAL MAXIMUMS
        log.AddLine($" ");
        log.AddLine($"=== FARM ANIMALS ===");
        log.AddLine($"Max Cats: {Constants.MAX_CATS}");
        log.AddLine($"Max Dogs: {Constants.MAX_DOGS}");
        log.AddLine($"Max Cows: {Constants.MAX_COWS}");
        log.AddLine($"Max Pigs: {Constants.MAX_PIGS}");
        log.AddLine($"Max Chickens: {Constants.MAX_CHICKENS}");
        log.AddLine($"Max Goats: {Constants.MAX_GOATS}");
        log.AddLine($"Max Sheep: {Constants.MAX_SHEEP}");

        // FARM GENERATION
        log.AddLine($" ");
        log.AddLine($"=== FARM GENERATION ===");
        log.AddLine($"Length: {Constants.FARM_LENGTH}");
        log.AddLine($"Width: {Constants.FARM_WIDTH}");
        log.AddLine($"Fence Place Cost: {Constants.FENCE_PRICE}");
        log.AddLine($"Fence Remove Cost: {Constants.FENCE_REMOVAL_PRICE}");

        // PLOT TILES
        log.AddLine($" ");
        log.AddLine($"=== FARM PLOTS ===");
        log.AddLine($"Grass Grow Rate: {Constants.GRASS_GROW_RATE}");
        log.AddLine($"Grass Minimum Block: {Constants.FARM_PLOT_GRASS_MINIMUM}");
        log.AddLine($"Untill Chance: {Constants.FARM_PLOT_UNTILL_CHANCE}");
        log.AddLine($"Underfertilize Stress: {Constants.NUTRIENT_STRESS_MODIFIER}");
        log.AddLine($"Overfertilize Stress: {Constants.OVERFERTILIZE_STRESS_MODIFIER}");
        log.AddLine($"Water per Action: {Constants.WATER_PER_ACTION}");
        log.AddLine($"Max Water in Bucket: {Constants.MAX_WATER}");

        // TIME
        log.AddLine($" ");
        log.AddLine($"=== TIME ===");
        log.AddLine($"Days Per Season: {Constants.DAYS_PER_SEASON}");
        log.AddLine($"Day Length: {Constants.DAY_LENGTH}");
        // DAY_START is printed unchanged with an AM suffix, so it reads correctly only for morning
        // hours on the 1-12 scale.
        log.AddLine($"Day Start: {Constants.DAY_START} AM");
        // Subtracting 12 turns a 24-hour value into the 12-hour clock, so 19 prints "7 PM"; a
        // value of 12 or less would print zero or a negative hour.
        log.AddLine($"Night Start: {Constants.NIGHT_START - 12} PM");

        // TRAPS AND REPAIRS
        log.AddLine($" ");
        log.AddLine($"=== TRAPS AND REPAIRS ===");
        log.AddLine($"Oil/Parts Use : {Constants.OIL_TO_PART_USE_RATIO}");
        // This uses the same join as the difficulty arrays, so OIL_USE must also hold at least one
        // element.
        lineText = $"Oil Use: {Constants.OIL_USE[0]}";
        for (int i = 1; i < Constants.OIL_USE.Length; i++) 
        {
            lineText = $"{lineText}, {Constants.OIL_USE[i]}";
        }
        log.AddLine(lineText);
        log.AddLine($" ");

        // CROPS
        log.AddLine("=== CROPS ===");
        // Starting at 1 leaves out the member whose value is 0. The int-to-enum cast reaches every
        // other member only while the values run from 0 to Length-1 with no gaps, because Length
        // counts members rather than the highest value.
        for(int i = 1; i < System.Enum.GetValues(typeof(Enums.CROPS)).Length; i ++) 
        {
            CropRef crop = CropsList.GetCrop((Enums.CROPS) i);
            // The doubled braces escape to a literal "{", opening a block that the "}" line after
            // the market values closes.
            log.AddLine($"Crop: {crop.CropType} {{");
            log.AddLine($"    Category: {crop.CropCategory}");

            // GROWTH
            log.AddLine($"    GROWTH VALUES");
            log.AddLine($"    Total Growth: {crop.GrowthTime} days");
            // If both GrowthTime and FAVORED_SEASON_GROWTH are integers, the division truncates;
            // for example, 5 / 2 prints 2.
            log.AddLine($"    Growth in Season: {crop.GrowthTime / Constants.FAVORED_SEASON_GROWTH} days");
            // PreferredSeasons[0] is read unconditionally, so every crop asset reached here must
            // list at least one preferred season. Further seasons are appended with +=, which
            // gives the same comma format as the other joined lines.
            lineText = $"    Favored Seasons: {crop.PreferredSeasons[0]}";
            for (int j = 1; j < crop.PreferredSeasons.Count; j ++ )
            {
                lineText += $", {crop.PreferredSeasons[j]}";
            }
            log.AddLine(lineText);
            log.AddLine($"    Min Yield: {crop.MinYield}");
            log.AddLine($"    Max Yield: {crop.MaxYield}");

            // WATER AND NUTRIENTS [Crops] 
            log.AddLine($"    WATER AND NUTRIENT VALUES");
            log.AddLine($"    Water Intake: {crop.WaterIntake}");
            log.AddLine($"    Water Spread: {crop.WaterReach}");
            log.AddLine($"    Water Decay: {crop.WaterDecay}");
            log.AddLine($"    Nitrogen Use: {crop.UseNitrogen}");
            log.AddLine($"    Phosphorus Use: {crop.UsePhosphorus}");
            log.AddLine($"    Potassium Use: {crop.UsePotassium}");

            // MARKET
            log.AddLine($"    MARKET VALUES");
            // The "$" before the brace is a literal dollar sign in the output, so a price of 10
            // prints "Seed Price: $10".
            log.AddLine($"    Seed Price: ${crop.BaseBuyPrice}");
            log.AddLine($"    Sell Price: ${crop.BaseSellPrice}");
            // SpoilDays is how long a harvest lasts before spoiling, labelled here as Decay Time.
            // It is unrelated to the WaterDecay value printed above.
            log.AddLine($"    Decay Time: {crop.SpoilDays} days");
            log.AddLine("}");
            log.AddLine($" ");
        }

        // TRAPS
        log.AddLine("=== TRAPS ===");
        // This is the same enum walk as for crops: value 0 is skipped and each remaining value is
        // looked up through TrapsList.
        for(int i = 1; i < System.Enum.GetValues(typeof(Enums.TRAPS)).Length; i ++) 
        {
            TrapRef trap = TrapsList.GetTrap((Enums.TRAPS) i);
            log.AddLine($"Trap: {trap.TrapType} {{");
            log.AddLine($"    Price: {trap.BuyPrice}");
            log.AddLine($"    Max Oil: {trap.MaxOil}");
            log.AddLine($"    Max Parts: {trap.MaxParts}");
            log.AddLine($"    Max Level: {trap.MaxUpgradeLevel}");
            // Unlike the constant arrays, each per-trap array is checked for length first. A trap
            // with no upgrade costs simply leaves that line out instead of failing on index 0.
            if(trap.UpgradeCost.Length != 0) 
            {
                lineText = $"    Upgrade Cost: {trap.UpgradeCost[0]}";
                for (int j = 1; j < trap.UpgradeCost.Length; j++) 
                {
                    lineText = $"{lineText}, {trap.UpgradeCost[j]}";
                }
                log.AddLine(lineText);
            }
            if(trap.ResetSpeed.Length != 0) 
            {
                lineText = $"    Reset Speed: {trap.ResetSpeed[0]}";
                for (int j = 1; j < trap.ResetSpeed.Length; j++) 
                {
                    lineText = $"{lineText}, {trap.ResetSpeed[j]}";
                }
                log.AddLine(lineText);
            }
            if(trap.StunDuration.Length != 0) 
            {
                lineText = $"    Stun Duration: {trap.StunDuration[0]}";
                for (int j = 1; j < trap.StunDuration.Length; j++) 
                {
                    lineText = $"{lineText}, {trap.StunDuration[j]}";
                }
                log.AddLine(lineText);
            }
            if(trap.MaxCapacity.Length != 0) 
            {
                lineText = $"    Max Capacity: {trap.MaxCapacity[0]}";
                for (int j = 1; j < trap.MaxCapacity.Length; j++) 
                {
                    lineText = $"{lineText}, {trap.MaxCapacity[j]}";
                }
                log.AddLine(lineText);
            }
            // Trap blocks close without the blank separator line that the crop blocks add after
            // their closing brace.
            log.AddLine("}");
        }

        // Let the LogWriter do its thing
        log.PushLog();
    }
}
