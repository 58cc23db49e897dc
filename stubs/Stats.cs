// Plain stand-in of the game's characters, stats, sessions, saves and settings, for running the plug-in here.
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using MoreSlugcats;
using RWCustom;

public static class ModManager
{
    /// <summary>
    /// MSC is on by default here; in the game it follows whether More Slugcats is enabled.
    /// </summary>
    public static bool MSC = true, Expedition, CoopAvailable;
}

namespace Expedition
{
    public static class ExpeditionGame
    {
        public static List<string> activeUnlocks = new List<string>();
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class SlugcatStatsName
        {
            public static readonly SlugcatStats.Name Rivulet = new SlugcatStats.Name("Rivulet", true);
            public static readonly SlugcatStats.Name Artificer = new SlugcatStats.Name("Artificer", true);
            public static readonly SlugcatStats.Name Saint = new SlugcatStats.Name("Saint", true);
        }

        public enum GameTypeID { Competitive, Sandbox, Challenge }
    }
}

public class SlugcatStats
{
    public class Name : ExtEnum<Name>
    {
        public Name(string value, bool register = false) : base(value, register) { }
        public static readonly Name White = new Name("White", true);
        public static readonly Name Yellow = new Name("Yellow", true);
        public static readonly Name Red = new Name("Red", true);
    }

    public float bodyWeightFac, lungsFac, runspeedFac;
    public int maxFood, foodToHibernate;
    public bool malnourished;

    public SlugcatStats(Name slugcat, bool malnourished)
    {
        HookChain<On.SlugcatStats.orig_ctor>.Of(On.SlugcatStats.ctor, (self, s, m) => self.Init(s, m))(this, slugcat, malnourished);
    }

    void Init(Name slugcat, bool malnourished)
    {
        this.malnourished = malnourished;
        IntVector2 food = SlugcatFoodMeter(slugcat);
        maxFood = food.x;
        foodToHibernate = food.y;
        // All characters get factor 1 here; the game gives characters such as Hunter their own
        // factors.
        bodyWeightFac = 1f;
        lungsFac = 1f;
        runspeedFac = malnourished ? 0.875f : 1f;
    }

    public static Name[] getSlugcatTimelineOrder() => HookChain<On.SlugcatStats.orig_getSlugcatTimelineOrder>.Of(On.SlugcatStats.getSlugcatTimelineOrder, () => ModManager.MSC
        ? new[] { Name.Yellow, Name.White, MoreSlugcatsEnums.SlugcatStatsName.Artificer, Name.Red, MoreSlugcatsEnums.SlugcatStatsName.Rivulet, MoreSlugcatsEnums.SlugcatStatsName.Saint }
        : new[] { Name.Yellow, Name.White, Name.Red })();

    /// <summary>
    /// This gives names such as "The White" here, where the game uses names such as "The Survivor".
    /// </summary>
    public static string getSlugcatName(Name i) => HookChain<On.SlugcatStats.orig_getSlugcatName>.Of(On.SlugcatStats.getSlugcatName, n => "The " + n.value)(i);

    /// <summary>x is the most food the character can hold, y what it needs to hibernate.</summary>
    public static IntVector2 SlugcatFoodMeter(Name slugcat) => HookChain<On.SlugcatStats.orig_SlugcatFoodMeter>.Of(On.SlugcatStats.SlugcatFoodMeter,
        s => s == Name.Red ? new IntVector2(9, 6) : s == Name.Yellow ? new IntVector2(5, 3) : new IntVector2(7, 4))(slugcat);

    /// <summary>Quarter pips a food gives: four for each of its food points.</summary>
    public static int NourishmentOfObjectEaten(Name slugcatIndex, IPlayerEdible eatenObject) =>
        HookChain<On.SlugcatStats.orig_NourishmentOfObjectEaten>.Of(On.SlugcatStats.NourishmentOfObjectEaten, (s, food) => 4 * food.FoodPoints)(slugcatIndex, eatenObject);
}

public class RainWorld
{
    public bool safariMode, ExpeditionMode;
    public RainWorldGame.SetupValues setup = new RainWorldGame.SetupValues();
    public PlayerProgression progression;
    public RainWorld() { progression = new PlayerProgression(this); }
}

public class PlayerProgression
{
    public RainWorld rainWorld;
    public PlayerProgression(RainWorld rainWorld) { this.rainWorld = rainWorld; }
}

public class RainWorldGame
{
    public class SetupValues
    {
        public string startMap = "";
        public bool arenaDefaultColors;
    }

    public RainWorld rainWorld;
    public GameSession session;
    public bool DEBUGMODE;

    /// <summary>A story game for the character; with none, a challenge arena game.</summary>
    public RainWorldGame(RainWorld rainWorld, SlugcatStats.Name storyCharacter)
    {
        this.rainWorld = rainWorld;
        session = storyCharacter != null ? (GameSession)new StoryGameSession(storyCharacter, this) : new ArenaGameSession();
    }

    public SetupValues setupValues => rainWorld.setup;
    public bool IsStorySession => session is StoryGameSession;
    public bool IsArenaSession => session is ArenaGameSession;
    public ArenaGameSession GetArenaGameSession => session as ArenaGameSession;
}

public class GameSession { }

public class StoryGameSession : GameSession
{
    public SaveState saveState;
    public StoryGameSession(SlugcatStats.Name saveStateNumber, RainWorldGame game) { saveState = new SaveState(saveStateNumber, game.rainWorld.progression); }
}

public class ArenaGameSession : GameSession
{
    public class Sitting
    {
        public GameTypeSetup gameTypeSetup = new GameTypeSetup();
    }

    public class GameTypeSetup
    {
        public MoreSlugcatsEnums.GameTypeID gameType = MoreSlugcatsEnums.GameTypeID.Challenge;
    }

    public Sitting arenaSitting = new Sitting();
}

public class SaveState
{
    public SlugcatStats.Name saveStateNumber;
    public PlayerProgression progression;
    public string denPosition;

    public SaveState(SlugcatStats.Name saveStateNumber, PlayerProgression progression)
    {
        this.saveStateNumber = saveStateNumber;
        this.progression = progression;
        // The game picks a starting den by character; here every character gets the same default.
        setDenPosition();
    }

    /// <summary>The custom start map when one is set, else the game's starting den.</summary>
    public void setDenPosition() => HookChain<On.SaveState.orig_setDenPosition>.Of(On.SaveState.setDenPosition, self => self.denPosition =
        self.progression.rainWorld.setup.startMap != "" ? self.progression.rainWorld.setup.startMap : "SU_C04")(this);
}

public class World
{
    public RainWorldGame game;
    public bool singleRoomWorld;
    public World(RainWorldGame game, bool singleRoomWorld) { this.game = game; this.singleRoomWorld = singleRoomWorld; }
}

public class RainCycle
{
    public World world;
    public float minutes;
    public int cycleLength;

    public RainCycle(World world, float minutes)
    {
        this.world = world;
        this.minutes = minutes;
        cycleLength = GetDesiredCycleLength();
    }

    /// <summary>The cycle's minutes in ticks, 40 to a second.</summary>
    public int GetDesiredCycleLength() => HookChain<On.RainCycle.orig_GetDesiredCycleLength>.Of(On.RainCycle.GetDesiredCycleLength, self => (int)(self.minutes * 60f * 40f))(this);
}
