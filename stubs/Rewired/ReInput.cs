// Stands in for Rewired's ReInput: the players, found by id.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            readonly Dictionary<int, Player> _players = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!_players.TryGetValue(playerId, out var player)) _players[playerId] = player = new Player();
                return player;
            }

            /// <summary>Forgets the players and their presses (EngineLoop.Reset: the frame count starts again).</summary>
            internal void Reset() => _players.Clear();
        }
    }
}
