/*
 * Holds user-facing popup messages as compile-time string constants, grouped by game stage: intro,
 * map unlock tiles, dress-up, augmented-reality scanning, dance and carriage. Because each value
 * is const, it is copied into any code that reads it at compile time, so changing a string means
 * rebuilding the code that reads it. A few strings embed \n to insert a newline character into the
 * message.
 */
using UnityEngine;


/// <summary>
/// Text to display on popup windows in App
/// All text displayed to the user should be added in this class.
/// </summary>
public static class PopupText
{
    // Intro Text
    public const string INTRO_POPUP_1 = "Look, it's a royal messenger bird! He seems rather excited. I wonder what he wants?";
    public const string INTRO_POPUP_2 = "His friends have brought an invitation to the Royal Ball... and it's for you!";
    /// <summary>
    /// The \n escape puts a newline before the second sentence of this message.
    /// </summary>
    public const string INTRO_POPUP_3 = "It's a map to the Royal Ball! \n Let's see what it says!";

    // Invite Unlock Tiles
    public const string INVITE_UNLOCK_DRESS_POPUP = "First, we need to go to the Princess Boutique to choose the perfect princess outfit!";
    /// <summary>
    /// Message for unlocking the carriage tile on the invitation map.
    /// </summary>
    public const string INVITE_UNLOCK_CARRIAGE_POPUP = "Now we can go to the Carriage Shop to design your dream carriage!";
    /// <summary>
    /// Message for unlocking the ball tile, inviting the player into the palace.
    /// </summary>
    public const string INVITE_UNLOCK_BALL_POPUP = "We've made it! Let's go into the palace for the Royal Ball!";

    // Dressup Popups
    public const string DRESS_INITIAL_POPUP_1 = "Every princess needs a tiara, dress, necklace and shoes!  Tap the gems on the right to create your perfect princess outfit!";
    /// <summary>
    /// Second initial dress-up message, pointing the player to in-store scanning for more outfits.
    /// </summary>
    public const string DRESS_INITIAL_POPUP_2 = "Visit a participating Jalvavia store to unlock more outfits and continue your journey to the Royal Ball!";

    /// <summary>
    /// Text for a wardrobe with no saved outfits; it names the SAVE button the player should use.
    /// </summary>
    public const string DRESS_WARDROBE_NO_OUTFITS_POPUP = "You haven't saved any outfits yet! Use the SAVE button on the wardrobe to save an outfit.";

    /// <summary>
    /// Text for a wardrobe emptied by removing every outfit, kept separate from the never-saved
    /// case above.
    /// </summary>
    public const string DRESS_WARDROBE_ALL_OUTFITS_REMOVED_POPUP = "You've removed all of your outfits! Design a new one and SAVE it to see it appear in the wardrobe.";

    /// <summary>
    /// Unlock message offering either a photo or a wardrobe save of the current outfit.
    /// </summary>
    public const string DRESS_PHOTOSHOT_UNLOCK = "Take a picture to see how you look in your pretty princess outfit, or save it to the wardrobe for later!";
	


    /// <summary>
    /// Dress-up AR intro asking the player to scan in-store images to unlock outfits.
    /// </summary>
    public const string DRESS_AR_INTRO_POPUP = "Locate and Scan these images on Cytera displays in participating Jalvavia stores to unlock more outfits and to continue the game!";
    /// <summary>
    /// Longer help variant of the intro above, explaining that this is an augmented reality
    /// experience.
    /// </summary>
    public const string DRESS_AR_HELP_POPUP = "This is an Augmented Reality experience. Go to participating Jalvavia stores, then locate and point your device at these images on Cytera displays to unlock more outfits and continue the game!";
    /// <summary>
    /// One unlock message per scanned outfit follows; the third of them covers two outfits at once.
    /// </summary>
    public const string DRESS_AR_UNLOCK_PINK_POPUP = "You've unlocked the Pink Cinderella outfit!";
    public const string DRESS_AR_UNLOCK_BLUE_POPUP = "You've unlocked the Blue Cinderella outfit!";
    public const string DRESS_AR_UNLOCK_RAPUNZEL_POPUP = "You've unlocked the Rapunzel and Snow White outfits!";
    /// <summary>
    /// Follow-up to an outfit unlock, telling the player the carriage shop is also open.
    /// </summary>
    public const string DRESS_AR_UNLOCK_GAME_POPUP = "You've also unlocked the Carriage Shop! Design your dream carriage so you can go to the Royal Ball!";


    // Dance Popups
    public const string DANCE_INITIAL_POPUP = "We made it to the Royal Ball. You look so nice! Move the device to look around the ballroom. Follow the bird to dance!";
    public const string DANCE_COMPLETE_POPUP = "That was such a wonderful ball and you're such a pretty princess!";
    /// <summary>
    /// Second completion message, listing what the player can do next.
    /// </summary>
    public const string DANCE_COMPLETE_POPUP2 = "You can dance again or go back to the map to try on other pretty princess outfits or design a new dream carriage!";
    /// <summary>
    /// Unlock text for the photo feature after dancing.
    /// </summary>
    public const string DANCE_UNLOCKED_POPUP = "Photoshoot unlocked! Take a picture of you in your pretty dress at the ball!";
	
	
    // Carriage Popups
    public const string CARRIAGE_INITIAL_POPUP_1 = "Your dream carriage will take you \n to the Royal Ball!  Build it now by tapping the gems on the right.";
    /// <summary>
    /// Second initial carriage message, directing the player to scan a disc cover in a store.
    /// </summary>
    public const string CARRIAGE_INITIAL_POPUP_2 = "Locate and scan the Cinderella Diamond Edition Blu-ray & DVD cover from a participating Jalvavia store to experience the magic carriage!";
	
    public const string CARRIAGE_PHOTOSHOT_UNLOCK = "Take a picture to see how you look in your beautiful dream carriage!";

    /// <summary>
    /// Carriage AR intro; the next constant is its longer help variant, mirroring the dress-up
    /// pair.
    /// </summary>
    public const string CARRIAGE_AR_INTRO_POPUP = "Locate and scan the Cinderella Diamond Edition Blu-ray & DVD cover available at participating Jalvavia stores.";
    public const string CARRIAGE_AR_HELP_POPUP = "This is an Augmented Reality experience. Locate and point your device at the Cinderella Diamond Edition Blu-ray & DVD cover to experience the magic carriage!";

    public const string INTRO_POPUP_9 = "???";
    public const string INTRO_POPUP_10 = "???";
    public const string INTRO_POPUP_11 = "???";
    public const string INTRO_POPUP_12 = "???";
    public const string INTRO_POPUP_13 = "???";
    public const string INTRO_POPUP_14 = "???";
    /// <summary>
    /// Message for the case where every outfit becomes unlocked at once.
    /// </summary>
    public const string POST_DATE_UNLOCK_ALL_OUTFITS = "All outfits are now unlocked!";
}
