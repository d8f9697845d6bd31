using System;
using System.Collections.Generic;
using pririto.storage;

/// <summary>
/// UI for pushing messages to clients
/// </summary>
public static class NewsFlash
{
    /// <summary>
    /// NewsFlash's initial Delay
    /// </summary>
    public const float NEWS_FLASH_DELAY = 4.2f;

    /// <summary>
    /// String constant for recording new flash messages already seen
    /// </summary>
    private const string NEWS_FLASH_HASH = "new_flash_hash";

    /// <summary>
    /// The News Flash Message this client will see
    /// </summary>
    private static string Message;

    /// <summary>
    /// The News Flash expiration, after which this message is never seen.
    /// </summary>
    private static DateTime Expiration;

    /// <summary>
    /// This function must be called after the Knobs have been pulled
    /// </summary>
    public static void DataReady()
    {
        // Reads the news flash message and expiry from the Knobs configuration.
        JsonDictionary flash = App.Storage.getKnobs().getNewsFlashConfiguration();

        Message = flash.getString("message", string.Empty);

        string expire = flash.getString("expiration", string.Empty);
        try
        {
            // An absent or unparseable expiration ends the call, so no flash is shown.
            Expiration = DateTime.Parse(expire);
        }
        catch (Exception)
        {
            return;
        }

        // Shown only while the expiry lies after the current UTC time.
        if (Expiration.CompareTo(DateTime.UtcNow) > 0)
        {
            Player player = App.Player;
            // A player at level 1 with zero experience is taken as brand new and sees no flash.
            if (player.level == 1 && player.experience == 0)
                return;
            
            // The message hash is stored so each distinct message is shown once; changing the text
            // shows it again.
            if (!player.PLAYER_STATS.ContainsKey(NEWS_FLASH_HASH) || player.PLAYER_STATS[NEWS_FLASH_HASH] != Message.GetHashCode())
            {
                ErrorPopup.ShowErrorPopup("News Flash!", Message);
                // Remove before Add because Add throws on a key that already exists.
                player.PLAYER_STATS.Remove(NEWS_FLASH_HASH);
                player.PLAYER_STATS.Add(NEWS_FLASH_HASH, Message.GetHashCode());
                player.SaveState();
            }
        }
    }
}
