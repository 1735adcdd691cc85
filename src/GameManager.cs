/*
 * Keeps one GameManager alive across scene loads and holds player progress in PlayerPrefs, saving
 * after every int write. Shop ownership works through a key made of a prefix and the item index:
 * an item is owned when its price is 0 or that key is 1. Buying spends coins, while CheckLockSkin
 * grants items whose price is a play target such as a challenge count, game count or best score
 * instead of a coin price. The prize wheel time and daily sign-in date are kept as strings, and
 * round state such as lockedTypes is never saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Persistent game state (PlayerPrefs), shop data, sound and flow between scenes and panels.
public class GameManager : Singleton<GameManager>
{
    // Shop icons (SpriteRenderer) and the in-game cat per skin (alive / dead).
    public GameObject[] handles, skins, accessoriess;
    public Sprite[] gameSkins, gameSkins2;
    // Prices: skins 0 / 300 / 400 coins, else challenges; handles 0 / 300 coins, else endless games; hats 0 / 800 coins, else best score.
    public List<ShopItem> playerSkins, playerHandleSkins, accessoriesSkins;
    public LevelData levelData;
    /// <summary>
    /// Layer numbers read by the Game scene builder for the hand and the cat.
    /// </summary>
    public int lockedLayer, BouncyLayer, borderLayer, handLayer, catLayer;
    public AudioSource audioSource;
    public AudioClip bgm;
    public AudioClip[] sounds;

    // Round state (not saved).
    [NonSerialized] public List<LockedType> lockedTypes = new List<LockedType>();
    [NonSerialized] public int currentLevel;
    [NonSerialized] public int GoLevelNum = -1;
    [NonSerialized] public bool isGoToLevel;
    /// <summary>
    /// Read fresh from the SceneManager on every call.
    /// </summary>
    public string currentScene { get { return SceneManager.GetActiveScene().name; } }

    void Awake()
    {
        // When another GameManager already exists it stays the instance and this new copy destroys
        // itself, so the first one's state survives each scene load.
        foreach (var other in FindObjectsOfType<GameManager>())
            if (other != this) { _instance = other; Destroy(gameObject); return; }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A missing key yields def; CurrentAccessoriesSkin passes -1, so no hat is chosen by default.
    /// </summary>
    static int Get(string key, int def = 0) { return PlayerPrefs.GetInt(key, def); }
    /// <summary>
    /// Saving after every write means no progress waits for a later save.
    /// </summary>
    static void Set(string key, int value) { PlayerPrefs.SetInt(key, value); PlayerPrefs.Save(); }

    public GameObject LoadPrefab(string name) { return Resources.Load<GameObject>("Art/" + name); }

    /// <summary>
    /// The fade flag is ignored; the scene loads at once.
    /// </summary>
    public void LoadScene(string name, bool fade) { SceneManager.LoadScene(name); }   // no fade drawn here

    // Sound
    public void StartPlaySound()
    {
        // Returns while bgm is already playing, so repeated calls do not restart the music.
        if (audioSource == null || (audioSource.isPlaying && audioSource.clip == bgm)) return;
        audioSource.clip = bgm;
        audioSource.loop = true;
        audioSource.Play();
    }
    public void StopPlaySound() { if (audioSource != null) audioSource.Stop(); }
    public void PlaySound(string name, float volume)
    {
        // Clips are matched by name; an unknown name or a null sounds array plays nothing.
        var clip = sounds == null ? null : Array.Find(sounds, s => s != null && s.name == name);
        if (audioSource != null && clip != null) audioSource.PlayOneShot(clip, volume);
    }

    public bool showGuided { get { return Get("ShowGuided") == 1; } set { Set("ShowGuided", value ? 1 : 0); } }
    public void OpenHelp() { Panel.Open("HelpPanel"); }

    // Game flow
    public void OnGameStart() { if (lockedTypes.Count == 0) Set("GameCount", GetGameCount() + 1); }
    /// <summary>
    /// The level is reported 1-based, so currentLevel 0 is sent as "Level1" with value 1.
    /// </summary>
    public void OnLevelStart() { EzAnalytics.LogEvent("Level", "Start", "Level" + (currentLevel + 1), currentLevel + 1); }
    public void OnGameOver(bool canRevive) { if (canRevive) Panel.Open("RevivePanel"); else GameOver(); }
    public void GameOver() { Panel.Open("GameOverPanel"); }
    public int bestScore { get { return Get("BestScore"); } }
    public void UpdateScore(int score) { if (score > bestScore) Set("BestScore", score); }
    public int GetGameCount() { return Get("GameCount"); }
    public int GetChallengeCount() { return Get("ChallengeCount"); }
    public void AddChallengeCount() { Set("ChallengeCount", GetChallengeCount() + 1); }

    // Levels
    public void CompleteLevel(int i) { Set("Level_" + i, 1); }
    public bool LevelIsComplete(int i) { return Get("Level_" + i) == 1; }
    /// <summary>
    /// Counts every completed level, not only the unbroken run from level 0.
    /// </summary>
    public int GetCompleteRealLevelNum()
    {
        int n = 0;
        for (int i = 0; i < levelData.Level.Count; i++) if (LevelIsComplete(i)) n++;
        return n;
    }
    // Levels open in order: the completed run from level 0, plus the next one.
    public int unlockedLevels
    {
        get
        {
            // With levels 0, 1 and 3 complete, n stops at 2 and levels 0 to 2 are open; when all
            // are complete, Min caps the result at the level count, and an empty list gives 0.
            int n = 0, count = levelData.Level.Count;
            while (n < count && LevelIsComplete(n)) n++;
            return Math.Min(n + 1, count);
        }
    }

    // Coins and shop
    public int Coins { get { return Get("Coins"); } private set { Set("Coins", Math.Max(0, value)); } }
    /// <summary>
    /// The Coins setter clamps at 0, so the stored value never goes negative.
    /// </summary>
    public void GainCoins(int n, string reason) { Coins += n; Debug.Log("coins +" + n + " " + reason + " = " + Coins); }

    bool Has(string key, List<ShopItem> items, int i) { return items[i].Price == 0 || Get(key + i) == 1; }
    /// <summary>
    /// An item already owned returns true without charging; with a price of 300 and 250 coins it
    /// returns false and changes nothing; with 500 coins 200 remain and the key is set.
    /// </summary>
    bool Buy(string key, List<ShopItem> items, int i)
    {
        if (Has(key, items, i)) return true;
        if (Coins < items[i].Price) return false;
        Coins -= items[i].Price;
        Set(key + i, 1);
        return true;
    }
    public bool HasSkin(int i) { return Has("Skin_", playerSkins, i); }
    public bool HasHandleSkin(int i) { return Has("Handle_", playerHandleSkins, i); }
    public bool HasAccessoriesSkin(int i) { return Has("Hat_", accessoriesSkins, i); }
    /// <summary>
    /// FirstShop is set after any successful call, including one for a skin already owned, which
    /// turns IsFirstShop false.
    /// </summary>
    public bool BuySkin(int i)
    {
        if (!Buy("Skin_", playerSkins, i)) return false;
        Set("FirstShop", 1);
        return true;
    }
    public bool BuyHandleSkin(int i) { return Buy("Handle_", playerHandleSkins, i); }
    public bool BuyAccessoriesSkin(int i) { return Buy("Hat_", accessoriesSkins, i); }

    public int CurrentSkin { get { return Get("CurrentSkin"); } set { Set("CurrentSkin", value); } }
    public int CurrentHandleSkin { get { return Get("CurrentHandleSkin"); } set { Set("CurrentHandleSkin", value); } }
    public int CurrentAccessoriesSkin { get { return Get("CurrentAccessoriesSkin", -1); } set { Set("CurrentAccessoriesSkin", value); } }

    // Owns every item whose play target is reached.
    public void CheckLockSkin()
    {
        // Prices 300 and 400 for skins, 300 for handles and 800 for hats count as coin prices and
        // are skipped; any other nonzero price is a threshold, e.g. a skin priced 5 becomes owned
        // once ChallengeCount reaches 5.
        for (int i = 0; i < playerSkins.Count; i++)
        {
            int p = playerSkins[i].Price;
            if (p != 0 && p != 300 && p != 400 && GetChallengeCount() >= p) Set("Skin_" + i, 1);
        }
        for (int i = 0; i < playerHandleSkins.Count; i++)
        {
            int p = playerHandleSkins[i].Price;
            if (p != 0 && p != 300 && GetGameCount() >= p) Set("Handle_" + i, 1);
        }
        for (int i = 0; i < accessoriesSkins.Count; i++)
        {
            int p = accessoriesSkins[i].Price;
            if (p != 0 && p != 800 && bestScore >= p) Set("Hat_" + i, 1);
        }
    }

    // Guided first steps
    public bool IsFirstCheat() { return Get("FirstCheat") == 0; }
    /// <summary>
    /// IsFirstCheat stays true until this writes 1.
    /// </summary>
    public void FirstCheat() { Set("FirstCheat", 1); }
    public bool IsSecondCheat() { return Get("SecondCheat") == 1; }
    public void SetSecondCheatNone() { Set("SecondCheat", 1); }   // the wait is over: a free spin is pending
    public void SecondCheat() { Set("SecondCheat", 0); }          // the free spin was taken
    public bool IsFirstShop() { return Get("FirstShop") == 0; }
    public bool IsFirstChallenge() { return Get("FirstChallenge") == 0; }
    public void FirstChallenge() { Set("FirstChallenge", 1); }

    // Prize wheel time (ticks)
    public DateTime GetLuckTime()
    {
        long ticks;
        // An empty or unreadable value gives DateTime.MinValue.
        return long.TryParse(PlayerPrefs.GetString("LuckTime"), out ticks) ? new DateTime(ticks) : DateTime.MinValue;
    }
    public void SetLuckTime(DateTime time) { PlayerPrefs.SetString("LuckTime", time.Ticks.ToString()); PlayerPrefs.Save(); }

    // Daily sign-in
    const string DateFormat = "yyyy-MM-dd";
    /// <summary>
    /// The date is stored as invariant yyyy-MM-dd and compared as a string against today's.
    /// </summary>
    public bool IsSignedToday() { return PlayerPrefs.GetString("SignDate") == DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture); }
    // Days signed in a row: 0 after a missed day, and after day 7 a new week starts.
    public int continuousSignCount
    {
        get
        {
            DateTime last;
            // Signed yesterday with a count of 3 gives 3; last signed two days ago gives 0; a
            // count of 7 last set yesterday gives 0, so the next sign-in starts at 1; a count of 7
            // set today still gives 7.
            if (!DateTime.TryParseExact(PlayerPrefs.GetString("SignDate"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out last)) return 0;
            int streak = Get("SignCount");
            if (last < DateTime.Today.AddDays(-1)) return 0;
            if (streak >= 7 && last < DateTime.Today) return 0;
            return streak;
        }
    }
    public void SignToday()
    {
        if (IsSignedToday()) return;
        // The streak is read before the date is overwritten; writing the date first would make it
        // look like a same-day sign-in.
        int streak = continuousSignCount + 1;
        PlayerPrefs.SetString("SignDate", DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture));
        Set("SignCount", streak);
    }
}
