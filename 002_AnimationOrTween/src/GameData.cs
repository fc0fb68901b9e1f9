/*
 * Keeps the game's progress in static fields and persists each part to PlayerPrefs under its own
 * key: which of three sections are unlocked, which reveals were watched, which first playthroughs
 * are done, which of six outfit items are available, the current outfit and carriage, and a list
 * of saved outfits. Init loads everything. Each Unlock, Reveal, Complete, Select or Save call
 * changes the fields, writes them straight back and, where one exists, invokes the matching static
 * Action. Booleans are stored as "True"/"False" strings, outfit and carriage parts as ints read as
 * -1 when absent, and saved outfits as one delimited string. A fixed-date check can open all
 * outfits and the carriage section at load time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// These values match the indices used by availableSections, reveals and playthroughs, so index
    /// 0 is dress up, 1 is carriage and 2 is dance across all three arrays.
    /// </summary>
    public const int     DRESSUP = 0;
    public const int     CARRIAGE = 1;
    public const int     DANCE = 2;



    //----------------------------------
    //  PlayerPref Keys
    //----------------------------------

    // Section 1 = Dress up, Section 2 = Carriage, Section 3 = Dance
    
    private const string SECTION_1                      = "Section_1_Unlocked";
    /// <summary>
    /// Each key is read and written in a Get/Load and Save pair below; renaming one strands what
    /// was already stored under the old name, and it then reads back as its default.
    /// </summary>
    private const string SECTION_2                      = "Section_2_Unlocked";
    private const string SECTION_3                      = "Section_3_Unlocked";
    private const string WHEELS_CONFIG                  = "Carriage_Wheels_Config";
    private const string BODY_CONFIG                    = "Carriage_Body_Config";
    private const string TOP_CONFIG                     = "Carriage_Top_Config";
        
    private const string DRESS_CONFIG                   = "Outfit_Dress_Config";
    private const string TIARA_CONFIG                   = "Outfit_Tiara_Config";
    private const string NECKLACE_CONFIG                = "Outfit_Necklace_Config";
    private const string SHOES_CONFIG                   = "Outfit_Shoes_Config";
    private const string OUTFITS                        = "Outfit_Configurations";
    
    private const string UNLOCKABLE_OUTFIT_1            = "Unlockable_Outfit_1";
    private const string UNLOCKABLE_OUTFIT_2            = "Unlockable_Outfit_2";
    private const string UNLOCKABLE_OUTFIT_3            = "Unlockable_Outfit_3";
    private const string UNLOCKABLE_OUTFIT_4            = "Unlockable_Outfit_4";
    private const string UNLOCKABLE_OUTFIT_5            = "Unlockable_Outfit_5";
    private const string UNLOCKABLE_OUTFIT_6            = "Unlockable_Outfit_6";
    
    private const string REVEAL_1                       = "DressUp_Reveal_Seen";
    private const string REVEAL_2                       = "Carriage_Reveal_Seen";
    private const string REVEAL_3                       = "Dance_Reveal_Seen";
    
    private const string DRESS_UP_FIRST_PLAYTHROUGH     = "DressUp_First_Playthrough";
    private const string CARRIAGE_FIRST_PLAYTHROUGH     = "Carriage_First_Playthrough";
    private const string DANCE_FIRST_PLAYTHROUGH        = "Dance_First_Playthrough";



    //----------------------------------
    //  URLs
    //----------------------------------
    
    public const 	string      EXTERNAL_URL_SHOP_JALVAVIA       = "http://shop.example/princess-collection";
	public const	string		EXTERNAL_URL_PHOTOCENTER 		= "https://photos.example/welcome";



    //----------------------------------
    //  Saved Data
    //----------------------------------
    
	public static CarriageConfiguration carriageConfig = new CarriageConfiguration(  );
	/// <summary>
	/// The four values in this configuration are persisted under the dress, tiara, necklace and
	/// shoes keys as indices 0 to 3 by LoadCachedOutfit and CacheOutfit.
	/// </summary>
	public static OutfitConfiguration   dressConfig = new OutfitConfiguration(  );
    
    // items: dress 1, dress 2, dress 3, tiara, necklace, shoes
	public static bool[]    availableOutfits = new bool[] { true, true, false, false, false, false };
    
    // available sections
	public static bool[]    availableSections = new bool[3];
    
    // watched reveals
	public static bool[]    reveals = new bool[3];
    
    // completed playthroughs
	public static bool[]    playthroughs = new bool[3];



    //----------------------------------
    //  Event Handling
    //----------------------------------
	
    public static Action<int>                   OnContentUnlock;
    /// <summary>
    /// Raised only by UnlockSection(int), after the new state has been saved, with the section
    /// index 0 to 2.
    /// </summary>
    public static Action<int>                   OnSectionUnlock;

    /// <summary>
    /// Raised only from CacheOutfit and SaveCarriage respectively; the Load methods replace or fill
    /// the configurations without raising either.
    /// </summary>
    public static Action<OutfitConfiguration>   OnOutfitUpdated;
    public static Action<CarriageConfiguration> OnCarriageUpdated;



    /// <summary>
    /// Starts true and can be assigned exactly once; _jLSet records that the one assignment has
    /// happened.
    /// </summary>
    private static bool _justLaunched = true;
    private static bool _jLSet = false;
    // looking at this for the first time; don't use instance properties to determine any logic;
    // after first evaluation, set to false;
    public static bool justLaunched {
        get { return _justLaunched; }
        set 
        {
            // A second assignment throws, even if it repeats the current value.
            if( _jLSet )
                throw new Exception("Can only set this once.");
                
            _justLaunched = value;
            _jLSet = true;
        }
    }

	 
	 
// INITIALIZATION OF THIS DATA -------------------------------------------------------    
	      
    public static void Init ()
    {
        // GetSections must run before GetPlaythroughs: the latter can call UnlockSection, whose
        // SaveSections writes all three section flags from memory, and unloaded flags would
        // overwrite stored unlocks with false.
        GetSections();
        GetUnlockables();
        LoadCachedOutfit();
        LoadCarriage();
        LoadReveals();
        GetPlaythroughs();
    }
    
    /// <summary>
    /// Deletes every PlayerPrefs key, not only those in this class; the static fields keep their
    /// values until the next Init.
    /// </summary>
    internal static void CLEAR_ALL_DATA () { PlayerPrefs.DeleteAll(  ); }
    
    internal static void LOG ()
    {
        // Reloads from PlayerPrefs first, so unsaved in-memory changes are replaced, and the load
        // can unlock sections and fire events as a side effect.
        Init();
        
        Debug.Log("////////////////////////////////////////////////");
        Debug.Log(
            "[GAME DATA LOG]" +
            "\nAvailable Sections: " +
            "\nDress Up " + availableSections[0] +
            "\nCarriage " + availableSections[1] +
            "\nDance " + availableSections[2] + "\n\n" +
            
            "Reveals: " +
            "\nDress Up " + reveals[0] +
            "\nCarriage " + reveals[1] +
            "\nDance " + reveals[2] + "\n\n" +
            
            "Playthroughs: " +
            "\nDress Up " + playthroughs[0] +
            "\nCarriage " + playthroughs[1] +
            "\nDance " + playthroughs[2] + "\n\n" +
            
            "Unlocked Content: " +
            "\n" + OutfitConfiguration.dressNames[0] + " " + availableOutfits[0] +
            "\n" + OutfitConfiguration.dressNames[1] + " " + availableOutfits[1] +
            "\n" + OutfitConfiguration.dressNames[2] + " " + availableOutfits[2] +
            "\n" + OutfitConfiguration.dressNames[3] + " " + availableOutfits[3] +
            "\n" + OutfitConfiguration.dressNames[4] + " " + availableOutfits[4] +
            "\n" + OutfitConfiguration.dressNames[5] + " " + availableOutfits[5] + "\n"
            );
        Debug.Log("////////////////////////////////////////////////");

        ReportSavedOutfits();   
    }
    
    

// SECTIONS ---------------------------------------------------------------------------

    public static void GetSections ()
    {
        bool s1 = false;
        bool s2 = false;
        bool s3 = false;

        // A missing key yields "False"; a stored string that does not parse also leaves the flag
        // false, because TryParse sets its out value to false on failure.
        bool.TryParse( PlayerPrefs.GetString(SECTION_1, false.ToString()), out s1 );
        bool.TryParse( PlayerPrefs.GetString(SECTION_2, false.ToString()), out s2 );
        bool.TryParse( PlayerPrefs.GetString(SECTION_3, false.ToString()), out s3 );

        availableSections[0] = s1;
        availableSections[1] = s2;
        availableSections[2] = s3;
    }
    
    public static void SaveSections ()
    {
        PlayerPrefs.SetString(SECTION_1, availableSections[0].ToString());
        PlayerPrefs.SetString(SECTION_2, availableSections[1].ToString());
        PlayerPrefs.SetString(SECTION_3, availableSections[2].ToString());
    }



    /// <summary>
    /// Maps the scene to its section index; any other Scenes value throws before anything is
    /// changed.
    /// </summary>
    public static void UnlockSection ( Scenes scene )
    {
        Debug.Log("********************* UnlockSection " + scene);
        
        switch( scene )
        {
            case Scenes.Dressup:
                UnlockSection( 0 );
                break;
            case Scenes.Carriage:
                UnlockSection( 1 );
                break;
            case Scenes.Dance:
                UnlockSection( 2 );
                break;
            default:
                throw new Exception( "Scene " + scene + " is not an unlockable." );
        }
    }
    
    public static void UnlockSection ( int section )
    {
        // Indices outside 0 to 2 match no case here but then throw at the array write below,
        // before saving or raising the event.
        switch( section )
        {
            case 0:
                FlurryManager.DressupSceneUnlocked(  );
                break;
            case 1:
                FlurryManager.CarriageSceneUnlocked(  );
                break;
            case 2:
                FlurryManager.DanceSceneUnlocked(  );
                break;
        }
        
        Debug.Log("********************* UnlockSection " + section);
    
        availableSections[section] = true;
        SaveSections();
        
        if( OnSectionUnlock != null )
            OnSectionUnlock( section );
    }
    
    public static bool IsSectionUnlocked ( int section )
    {
        return availableSections[section];
    }



    public static void Reveal(  int id  )
    {
        // Writes all three reveal flags, not just this one, so reveals must already hold loaded
        // values.
        reveals[id] = true;
        SaveReveals(  );
    }
    
    public static void SaveReveals ()
    {
        PlayerPrefs.SetString( REVEAL_1, reveals[0].ToString() );
        PlayerPrefs.SetString( REVEAL_2, reveals[1].ToString() );
        PlayerPrefs.SetString( REVEAL_3, reveals[2].ToString() );
    }

    public static void LoadReveals()
    {
        bool r1 = false;
        bool r2 = false;
        bool r3 = false;

        bool.TryParse( PlayerPrefs.GetString( REVEAL_1, false.ToString() ), out r1 );
        bool.TryParse( PlayerPrefs.GetString( REVEAL_2, false.ToString() ), out r2 );
        bool.TryParse( PlayerPrefs.GetString( REVEAL_3, false.ToString() ), out r3 );

        Debug.Log("Loaded reveals: " + r1 + ", " + r2 + ", " + r3);
        // Unlike the other loaders, this one replaces the array instead of filling it, so any
        // reference held to the old reveals array stops tracking changes.
        reveals = new bool[] { r1, r2, r3 };
    }
    
    public static bool WasRevealSeenForUnlockedSection ( int section )
    {
        // A locked section always reports false, even when its reveal flag was saved as true.
        if( !IsSectionUnlocked( section ) )
        {
            Debug.Log("SECTION IS NOT UNLOCKED! SOMETHING IS LOGICALLY WRONG HERE");
            return false;
        }
        
        return reveals[section]; 
    }
    


    // returns an entry for each scene where the respective reveal is unlocked
    // but hasn't been seen yet
    public static bool[] CheckForUnviewedReveals ()
    {
        // For example, sections {true, true, false} and reveals {true, false, false} give {false,
        // true, false}: only carriage is unlocked but unwatched.
        bool[] u = new bool[3];
        
        u[0] = availableSections[0] && !reveals[0];
        u[1] = availableSections[1] && !reveals[1];
        u[2] = availableSections[2] && !reveals[2];
        
        return u;
    }
    
    public static bool HasPlayedThrough ( int section )
    {
        return playthroughs[section];
    }
    
    public static void CompletePlaythrough ( int id )
    {
        // An id outside 0 to 2 throws here, so nothing is unlocked or saved.
        playthroughs[id] = true;

        // The carriage area opens here only on or after this date. Playthroughs finished earlier
        // are caught at the next load by GetPlaythroughs, which checks the same date.
        if( id == 0 && IsPastDate( 11, 1, 2012 ) )
            UnlockSection( Scenes.Carriage );
        
        // UnlockSection saves the section flags itself; this call stores only the three
        // playthrough flags.
        SavePlaythroughs();
    }
    
    public static void GetPlaythroughs ()
    {
        bool ddp = false;
        bool cp = false;
        bool dp = false;

        bool.TryParse( PlayerPrefs.GetString( DRESS_UP_FIRST_PLAYTHROUGH, false.ToString() ), out ddp );
        bool.TryParse( PlayerPrefs.GetString( CARRIAGE_FIRST_PLAYTHROUGH, false.ToString() ), out cp );
        bool.TryParse( PlayerPrefs.GetString( DANCE_FIRST_PLAYTHROUGH, false.ToString() ), out dp );
        
        playthroughs[0] = ddp;
        playthroughs[1] = cp;
        playthroughs[2] = dp;

        // Repeats the check made in CompletePlaythrough, so it runs on every load once the date
        // has passed and re-saves the unlock and raises OnSectionUnlock each time.
        if( HasPlayedThrough( 0 ) && IsPastDate( 11, 1, 2012 ) )
            UnlockSection( 1 );
    }
    
    public static void SavePlaythroughs ()
    {
        PlayerPrefs.SetString( DRESS_UP_FIRST_PLAYTHROUGH, playthroughs[0].ToString() );
        PlayerPrefs.SetString( CARRIAGE_FIRST_PLAYTHROUGH, playthroughs[1].ToString() );
        PlayerPrefs.SetString( DANCE_FIRST_PLAYTHROUGH, playthroughs[2].ToString() );
    }



// UNLOCKABLES


    public static void GetUnlockables ()
    {
        // The first two items default to available; if their stored strings fail to parse,
        // TryParse still turns them to false.
        bool o1 = true;
        bool o2 = true;
        bool o3 = false;
        bool o4 = false;
        bool o5 = false;
        bool o6 = false;

        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_1, true.ToString() ), out o1 );
        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_2, true.ToString() ), out o2 );
        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_3, false.ToString() ), out o3 );
        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_4, false.ToString() ), out o4 );
        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_5, false.ToString() ), out o5 );
        bool.TryParse( PlayerPrefs.GetString( UNLOCKABLE_OUTFIT_6, false.ToString() ), out o6 );

        availableOutfits[0] 		= o1;
		availableOutfits[1]         = o2;
        availableOutfits[2]         = o3;
        availableOutfits[3]         = o4;
        availableOutfits[4]         = o5;
        availableOutfits[5]         = o6;
        
        // Runs after loading so that, past the date, the stored flags are overwritten with all six
        // true.
        DateUnlock();
    }
    
    public static void SaveUnlockables ()
    {
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_1, availableOutfits[0].ToString() );
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_2, availableOutfits[1].ToString() );
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_3, availableOutfits[2].ToString() );
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_4, availableOutfits[3].ToString() );
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_5, availableOutfits[4].ToString() );
        PlayerPrefs.SetString( UNLOCKABLE_OUTFIT_6, availableOutfits[5].ToString() );
    }
    
    public static void UnlockContent ( string outfitName )
    {
        // The name is turned into an index by OutfitConfiguration and then handled exactly like an
        // id.
        UnlockContent( OutfitConfiguration.GetOutfitIDByName( outfitName  ));
    }

    public static void UnlockContent ( int id )
    {
        // The event names the outfit; an id outside dressNames throws before anything is unlocked.
        // Ids 2 to 4 are the only ones that change availableOutfits, and 4 turns on both of the
        // last two items.
        FlurryManager.ContentUnlocked( OutfitConfiguration.dressNames[id] );

        switch( id )
        {
            case 2:
                availableOutfits[2] = true;
                break;
            case 3:
                availableOutfits[3] = true;
                break;
            case 4:
                availableOutfits[4] = true;
                availableOutfits[5] = true;
                break;
        }
        // Saves even when the id matched no case, so ids 0, 1 and 5 re-store the current flags and
        // still raise OnContentUnlock.
        SaveUnlockables();
        
        if( OnContentUnlock != null )
            OnContentUnlock( id );
    }
    
    public static void DateUnlock ()
    {
        if( IsPastDate( 11, 1, 2012 ) )
		{
            // Assigns a new array rather than setting elements, so a reference taken to
            // availableOutfits before this call no longer sees the values.
            availableOutfits = new bool[] { true, true, true, true, true, true };
            SaveUnlockables();
        }
    }

// CARRIAGE & CACHED OUTFIT -----------------------------------------------------------

    public static void LoadCarriage ()
    {
        // Parts never saved read as -1; the new configuration replaces the old object without
        // raising OnCarriageUpdated.
        int wheels = PlayerPrefs.GetInt( WHEELS_CONFIG, -1    );
        int body   = PlayerPrefs.GetInt( BODY_CONFIG, -1 );
        int top    = PlayerPrefs.GetInt( TOP_CONFIG, -1  );

        carriageConfig = new CarriageConfiguration( wheels, body, top );
    }
    
    public static void SaveCarriage ()
    {
        // Persists whatever carriageConfig holds now, so callers change it first and then call
        // this to store it and notify listeners.
        PlayerPrefs.SetInt( WHEELS_CONFIG, carriageConfig.wheels    );
        PlayerPrefs.SetInt( BODY_CONFIG, carriageConfig.body  );
        PlayerPrefs.SetInt( TOP_CONFIG, carriageConfig.top    );

        if( OnCarriageUpdated != null )
            OnCarriageUpdated( carriageConfig );
    }

    public static void LoadCachedOutfit ()
    {
        // Fills the existing dressConfig object in place, so a reference obtained earlier sees the
        // loaded parts.
        dressConfig[0]    = PlayerPrefs.GetInt( DRESS_CONFIG, -1    );
        dressConfig[1]  = PlayerPrefs.GetInt( TIARA_CONFIG, -1  );
        dressConfig[2] = PlayerPrefs.GetInt( NECKLACE_CONFIG, -1  );
        dressConfig[3]   = PlayerPrefs.GetInt( SHOES_CONFIG, -1  );
    }
    
    public static void CacheOutfit ()
    {
       
        PlayerPrefs.SetInt( DRESS_CONFIG, dressConfig[0]    );
        PlayerPrefs.SetInt( TIARA_CONFIG, dressConfig[1]  );
        PlayerPrefs.SetInt( NECKLACE_CONFIG, dressConfig[2] );
        PlayerPrefs.SetInt( SHOES_CONFIG, dressConfig[3]    );
        
        if( OnOutfitUpdated != null )
            OnOutfitUpdated( dressConfig );
    }
    
    public static void SelectOutfit ( int id )
    {
        // Indexes the saved list as loaded now; an id at or past its length throws.
        SelectOutfit( LoadDressConfigurations()[id] );
    }
    
    public static void SelectOutfit ( OutfitConfiguration outfit )
    {
        // Stores the passed object itself as the current outfit, then persists its four parts and
        // raises OnOutfitUpdated.
        dressConfig = outfit;
        CacheOutfit();
    }



// SAVED OUTFITS ----------------------------------------------------------------------

    public static void SaveOutfit ( OutfitConfiguration outfit )
    {
        OutfitConfiguration[] outfits = LoadDressConfigurations();
        OutfitConfiguration[] updated = new OutfitConfiguration[ outfits.Length + 1];
        
        for( int i=0; i < outfits.Length; i++ )
        {
            // A match found by IsSameAs ends the call with nothing written, so the saved list
            // never gets the same outfit twice through this method.
            if( outfit.IsSameAs( outfits[i] ) )
            {
                Debug.Log("Outfit already exists! Just ignore!");
                return;
            }
                
            updated[i] = outfits[i];
        }
        
        // New outfits always go to the end, so existing indices used by SelectOutfit(int) stay
        // stable.
        updated[outfits.Length] = outfit;
        
        SaveOutfitConfigurations( updated );
    }

    public static OutfitConfiguration[] LoadDressConfigurations ()
    {
        string val = PlayerPrefs.GetString( OUTFITS, string.Empty  );

        // No saved outfits, whether the key is missing or was saved as an empty string, gives an
        // empty array rather than null.
        if( val.Length <= 0 ) 
            return new OutfitConfiguration[] {  };

        // The saved string ends with ';', so splitting "0,1,-1,2;3,0,0,1;" gives two entries and a
        // trailing empty one, which the length check below skips.
        string[] list = val.Split( ";"[0] );
        List<OutfitConfiguration> outfits = new List<OutfitConfiguration>();

        for( int i=0; i < list.Length; i++ ) // a single, serialized, configuration
        {
            string[] vals = list[i].Split( ","[0] );
            
            if( vals.Length < 4 )
                continue;
        
            int dress   = -1;
            int tiara   = -1;
            int necklace = -1;
            int shoes   = -1;
            
            // Entries with more than four fields skip parsing and are added with all parts at -1;
            // a field that fails to parse becomes 0, not -1, so "1,2,x,3" loads as 1, 2, 0, 3.
            if( vals.Length == 4 )
            {
                int.TryParse( vals[0], out dress   );
                int.TryParse( vals[1], out tiara   );
                int.TryParse( vals[2], out necklace );
                int.TryParse( vals[3], out shoes   );
            }
            
            outfits.Add( new OutfitConfiguration( dress, tiara, necklace, shoes ) );
        }

        return outfits.ToArray(  ) as OutfitConfiguration[];
    }

    public static void SaveOutfitConfigurations( OutfitConfiguration[] configurations )
    {
        string val = string.Empty;
    
        foreach( OutfitConfiguration c in configurations )
        {
            // Null entries and ones equal to OutfitConfiguration.Empty are left out of the stored
            // string.
            if( c == null || c.IsSameAs( OutfitConfiguration.Empty ) ) continue;

            // Each outfit becomes "dress,tiara,necklace,shoes" followed by ';', the format
            // LoadDressConfigurations splits apart.
            string b = c.dress + "," + c.tiara + "," + c.necklace + "," + c.shoes;
    
            val += b; // element
            val += ";"; // delimiter
        }
        
        PlayerPrefs.SetString( OUTFITS, val );
    }
    
    public static void ReportSavedOutfits ()
    {
        Debug.Log("////////////////////////////////////////////////");
        Debug.Log("Saved Outfits:");
        
        OutfitConfiguration[] outfits = LoadDressConfigurations();
        
        for( int i=0; i < outfits.Length; i++ )
            Debug.Log( "[" + i + "] " + outfits[i].Report() );
        
        Debug.Log("////////////////////////////////////////////////");    
    }
    
    
    


// UTILITY ----------------------------------------------------------------------------

    public static bool IsPastDate ( int mm, int dd, int yyyy )
    {
        // Out-of-range parts are clamped rather than rejected: month 13 or 44 becomes 12, and day
        // 50 in September becomes 30; a year outside what DateTime supports still throws.
        mm = Mathf.Clamp( mm, 1, 12 );
        dd = Mathf.Clamp( dd, 1, DateTime.DaysInMonth( yyyy, mm ) );
        
        Debug.Log("Date evaluation: " + DateTime.Now + " >= " + (new DateTime(yyyy, mm, dd)) + " ? " + (DateTime.Now >= new DateTime(yyyy, mm, dd)) );
        
        // Compares local time with midnight at the start of the given day, so the result turns
        // true from that midnight on.
        return (DateTime.Now >= new DateTime(yyyy, mm, dd));
    }
    
    public static void TestPastData ()
    {
        Debug.Log("---");
        // Exercises ordinary dates on both sides of today plus clamped month and day values,
        // printing each comparison through IsPastDate's own log line as well.
        Debug.Log( IsPastDate( 9, 10, 2012 ) );
        Debug.Log( IsPastDate( 9, 10, 2013 ) );
        Debug.Log( IsPastDate( 9, 11, 2012 ) );
        Debug.Log( IsPastDate( 9, 11, 2013 ) );
        Debug.Log( IsPastDate( 1, 10, 2012 ) );
        Debug.Log( IsPastDate( 13, 10, 2012 ) );
        Debug.Log( IsPastDate( 44, 11, 2012 ) );
        Debug.Log( IsPastDate( 9, 50, 9912  ) );
        Debug.Log("---");
    }

}
