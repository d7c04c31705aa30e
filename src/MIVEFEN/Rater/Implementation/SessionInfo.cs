/*
 * Holds the game counters that the rater conditions read. Game count, balance and win streak live
 * in memory and start at zero on each launch, while the session count persists in PlayerPrefs
 * under "SessionCounter".
 */
using UnityEngine;

namespace MIVEFEN.Rater.Implementation
{
    public static class SessionInfo
    {
        public static int GameCounter = 0;
        public static int GameBalance = 0;
        public static int WonInARow = 0;

        public static int Session
        {
            get
            {
                return PlayerPrefs.GetInt("SessionCounter", 0);
            }
            // Any assignment adds one to the stored count and ignores the value: Session++ and
            // Session = 0 both raise it by one.
            set
            {
                PlayerPrefs.SetInt("SessionCounter", PlayerPrefs.GetInt("SessionCounter", 0) + 1);
            }
        }

        public static void GameWon()
        {
            GameBalance++;
            WonInARow++;
        }

        /// <summary>
        /// The balance never drops below zero (at 0, a loss leaves it at 0), while the streak
        /// always resets.
        /// </summary>
        public static void GameLost()
        {
            if (GameBalance > 0)
            {
                GameBalance--;
            }
            WonInARow = 0;
        }
    }
}
