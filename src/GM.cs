/*
 * Holds the game-wide current state, a static event hub for state changes and zombie kills, and
 * static accessors for values kept in PlayerPrefs. Listeners subscribe to the EM events and are
 * notified when Do_ChangeGameState or Do_CZombieKilled is called. The PP accessors read and write
 * PlayerPrefs directly and return a default when a key is absent. Boat unlock flags are kept as a
 * bool array stored through PPArray.
 */
using UnityEngine;

public class GM {

    /// <summary>
    /// Game states - shared globally  
    /// </summary>
    public static GameState GAMESTATE_CURRENT = GameState.mainmenu;

    /// <summary>
    /// event manager
    /// </summary>
    public class EM
    {
    	public delegate void ChangeGameState(GameState _newState);
	    public static event ChangeGameState OnChangedGameState;

        public delegate void ZombieKilled();
        public static event ZombieKilled OnZombieKilled;

        /// <summary>
        /// Listeners run before GAMESTATE_CURRENT is assigned, so while they run it still reports
        /// the previous state; a listener that needs the new state must use its argument.
        /// </summary>
        public static void Do_ChangeGameState(GameState _newState)
        {
            Debug.Log("New State " + _newState); 
            if ( OnChangedGameState != null)
            {
                OnChangedGameState(_newState);
            }

            GM.GAMESTATE_CURRENT = _newState;

        }

        /// <summary>
        /// With no subscribers nothing happens, as the null check skips the raise.
        /// </summary>
        public static void Do_CZombieKilled()
        {
            if (OnZombieKilled != null)
            {
                OnZombieKilled();
            }

            

        }

       
    }


    /// <summary>
    /// PlayerPrefs manager
    /// </summary>
    public class PP
    {
        private static string PPKey_BEST = "best";
        private static string PPKey_BoatIdx = "boatIdx";
        private static string PPKey_Credits = "1d222c2146fdb3eea4fd9452cb1ab108";

        

        public static int BEST
        {
            get
            {
                if (PlayerPrefs.HasKey(PPKey_BEST))
                    return PlayerPrefs.GetInt(PPKey_BEST);
                return 0;
            }

            set { PlayerPrefs.SetInt(PPKey_BEST, value); }
        }

        public static int BOATIDX
        {
            get
            {
                if (PlayerPrefs.HasKey(PPKey_BoatIdx))
                    return PlayerPrefs.GetInt(PPKey_BoatIdx);
                return 0;
            }

            set { PlayerPrefs.SetInt(PPKey_BoatIdx, value); }
        }

        public static int CREDITS
        {
            get
            {
                if (PlayerPrefs.HasKey(PPKey_Credits))
                    return PlayerPrefs.GetInt(PPKey_Credits);
                // With no stored value a player starts with 500 credits; nothing is written until
                // the setter is used.
                return 500;
            }

            set { PlayerPrefs.SetInt(PPKey_Credits, value); }
        }

        private static string m_PPKeyBoats = "boatsunlocked";
        public static bool IsBoatUnlocked(int idx)
        {
            bool[] b = PPArray.GetBoolArray(m_PPKeyBoats);


            Debug.Log("Boats " + b.Length);

            // default boatarray 
            if(b.Length == 0)
            {
                b = new bool[20];
                PPArray.SetBoolArray(m_PPKeyBoats, b);
                PlayerPrefs.Save();
            }

            return b[idx];
        }

        public static void UnlockBoat(int idx)
        {

            // Reads the array without creating it, so idx must already lie within the stored
            // array, as written by IsBoatUnlocked.
            bool[] b = PPArray.GetBoolArray(m_PPKeyBoats);

            b[idx] = true;

            PPArray.SetBoolArray(m_PPKeyBoats, b);
            PlayerPrefs.Save();
        }

    }
    
}
