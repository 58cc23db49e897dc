using System.Runtime.CompilerServices;

namespace EighthFoodPoint
{
    /// <summary>
    /// Food in eighths of a point, for prey worth less than the game's smallest unit, a quarter pip.
    /// </summary>
    public static class EighthFoodPoints
    {
        private class Count
        {
            public int eighths;
        }

        // The odd eighth each player has eaten and not yet turned into a quarter pip.
        private static readonly ConditionalWeakTable<Player, Count> counts = new ConditionalWeakTable<Player, Count>();

        /// <summary>
        /// Adds an eighth of a food point to the player. Every second eighth becomes a quarter pip.
        /// </summary>
        public static void AddEighthFoodPoint(Player player)
        {
            Count count = counts.GetOrCreateValue(player);
            count.eighths++;
            if (count.eighths == 2)
            {
                count.eighths = 0;
                player.AddQuarterFood();
            }
        }
    }
}
