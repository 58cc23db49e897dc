// Plain stand-in of the game's character select menu, for running the plug-in here.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using MoreSlugcats;

namespace Menu
{
    /// <summary>
    /// With MSC the game also lists Gourmand and Spearmaster; only three are added here.
    /// </summary>
    public class SlugcatSelectMenu
    {
        public List<SlugcatStats.Name> slugcatColorOrder;
        public SlugcatSelectMenu() { SetSlugcatColorOrder(); }

        public void SetSlugcatColorOrder() => HookChain<On.Menu.SlugcatSelectMenu.orig_SetSlugcatColorOrder>.Of(On.Menu.SlugcatSelectMenu.SetSlugcatColorOrder, self =>
        {
            self.slugcatColorOrder = new List<SlugcatStats.Name> { SlugcatStats.Name.White, SlugcatStats.Name.Yellow, SlugcatStats.Name.Red };
            if (ModManager.MSC)
            {
                self.slugcatColorOrder.AddRange(new[] { MoreSlugcatsEnums.SlugcatStatsName.Rivulet, MoreSlugcatsEnums.SlugcatStatsName.Artificer, MoreSlugcatsEnums.SlugcatStatsName.Saint });
            }
        })(this);
    }
}
