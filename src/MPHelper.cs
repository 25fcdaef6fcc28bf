/*
 * Static helpers shared by the UI. They turn numbers into display strings with K/M suffixes, digit
 * grouping, signs or minutes:seconds. They map game IDs to scene names and display names, and
 * recognise a chat message that is a single emoticon token. Logging goes through DebugLog, which
 * only writes when isDebug is set.
 */
using UnityEngine;
using System;
using System.Globalization;

public class MPHelper : MonoBehaviour
{
    /// <summary>
    /// Culture used by FormatMoney2 so that the "C0" currency format always gives US-style
    /// grouping, whatever the device culture.
    /// </summary>
    public static CultureInfo usCul = new CultureInfo("en-US");
    /// <summary>
    /// Writes to the Unity console only when isDebug is true, and isDebug starts as false.
    /// </summary>
    public static void DebugLog(string text)
    {
        if (isDebug)
        {
            Debug.Log(text);
        }
    }

    /// <summary>
    /// Values under 100000 are printed whole with group separators. From 100000 up to 999999 the
    /// value is divided by 1000 and gets "K", e.g. 250000 gives "250K". From a million up it gets
    /// one optional decimal and "M", e.g. 1500000 gives "1.5M".
    /// </summary>
    private static string FormatNumber(double num)
    {
        if (num >= 100000 && num < 1000000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        if (num >= 1000000)
        {
            return (num / 1000000).ToString("0.#") + "M";
        }
        return num.ToString("#,0");
    }

    /// <summary>
    /// Switches to "K" earlier than FormatNumber, from 10000. For example, 12345 becomes 12.345,
    /// which "#,0" rounds to "12", so the result is "12K".
    /// </summary>
    public static string FormatPotBet(double num)
    {
        if (num >= 10000 && num < 1000000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        if (num >= 1000000)
        {
            return (num / 1000000).ToString("0.#") + "M";
        }
        return num.ToString("#,0");
    }

    /// <summary>
    /// Switches to "K" from 1000, e.g. 1400 becomes 1.4, which prints as "1K".
    /// </summary>
    private static string FormatBetNumber(double num)
    {
        if (num >= 1000 && num < 1000000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        if (num >= 1000000)
        {
            return (num / 1000000).ToString("0.#") + "M";
        }
        return num.ToString("#,0");
    }

    public static string FormatMoney(double money)
    {
        return FormatNumber(money);
    }

    public static string FormatGameMoney(double num)
    {
        return num.ToString("#,0");
    }
    /// <summary>
    /// Returns a fixed scale of 1, so callers that multiply by it leave sizes and positions
    /// unchanged.
    /// </summary>
    public static float getGameScale()
    {
       return 1f;
    }

    /// <summary>
    /// Minutes are not capped at 59. For example, 125 seconds gives "2:05" and 3700 seconds gives
    /// "61:40".
    /// </summary>
    public static string ForMatTimeCounter(int seconds)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
        return string.Format("{0}:{1:00}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
    }
    /// <summary>
    /// Always signed, and zero gets "+". Negative amounts are made positive before formatting, so
    /// the culture's negative-currency pattern never appears. The "$" is stripped, e.g. -1234.6
    /// gives "-1,235".
    /// </summary>
    public static string FormatMoney2(double money)
    {
        if (money >= 0)
        {
            return "+"+money.ToString("C0", usCul).Replace("$", string.Empty);
        }
        money = Math.Abs(money);
        return "-"+money.ToString("C0", usCul).Replace("$", string.Empty); 
    }
    public static string GetAvatarUrl(string Avatar)
    {
        return Avatar;
    }

    public static bool isDebug = false;
    public static float gameScale = 0f;

    /// <summary>
    /// IDs not listed return an empty string. IDs 7 and 8 open the same scene.
    /// </summary>
    public static string getNameScenePlay(int GameID)
    {
        string NameScene = string.Empty;
        switch (GameID)
        {
            case 12:
                NameScene = "SamLocScene";
                break;
            case 1:
                NameScene = "Ba Cay";
                break;
            case 10:
                NameScene = "Bau Cua";
                break;
            case 13:
                NameScene = "Lieng";
                break;
            case 14:
                NameScene = "PlayMauBinhScene";
                break;
            case 4:
                NameScene = "Phom";
                break;
            case 3:
                NameScene = "Poker";
                break;
            case 8:
                NameScene = "PlayTienlenScene";
                break;
            case 7:
                NameScene = "PlayTienlenScene";
                break;
            case 2:
                NameScene = "Xi To";
                break;
            case 17:
                NameScene = "Xoc Dia";
                break;
        }
        return NameScene;
    }

    public static string getGameName(int GameID)
    {
        string GameTextStirng = string.Empty;
        switch (GameID)
        {
            case 12:
                GameTextStirng = "Sâm";
                break;
            case 1:
                GameTextStirng = "3 Cây";
                break;
            case 10:
                GameTextStirng = "Bầu Cua";
                break;
            case 13:
                GameTextStirng = "Liêng";
                break;
            case 14:
                GameTextStirng = "Mậu Binh";
                break;
            case 4:
                GameTextStirng = "Phỏm";
                break;
            case 3:
                GameTextStirng = "Poker";
                break;
            case 8:
                GameTextStirng = "TLMN";
                break;
            case 7:
                GameTextStirng = "TLMN Đếm lá ";
                break;
            case 2:
                GameTextStirng = "Xì Tố";
                break;
            case 17:
                GameTextStirng = "Xóc Đĩa";
                break;
        }
        return GameTextStirng;
    }

    /// <summary>
    /// With a match number the parts are joined with spaced dashes, e.g. "Poker - abc - 5".
    /// Otherwise only a bare dash is used, as in "Poker-abc".
    /// </summary>
    public static string getMatchDetailText(int GameID, int matchNumb, string MatchID, long minbet)
    {
        string GameTextStirng = string.Empty;
        switch (GameID)
        {
            case 12:
                GameTextStirng = "Sâm";
                break;
            case 1:
                GameTextStirng = "3 Cây";
                break;
            case 10:
                GameTextStirng = "Bầu Cua";
                break;
            case 13:
                GameTextStirng = "Liêng";
                break;
            case 14:
                GameTextStirng = "Mậu Binh";
                break;
            case 4:
                GameTextStirng = "Phỏm";
                break;
            case 3:
                GameTextStirng = "Poker";
                break;
            case 8:
                GameTextStirng = "TLMN";
                break;
            case 7:
                GameTextStirng = "TLMN Đếm lá";
                break;
            case 2:
                GameTextStirng = "Xì Tố";
                break;
            case 17:
                GameTextStirng = "Xóc Đĩa";
                break;
        }
        if (matchNumb > 0)
        {
            return GameTextStirng + " - " + MatchID + " - " + matchNumb.ToString();
        }
        else
        {
            return GameTextStirng + "-" + MatchID;
        }
    }

    public static bool checkEmojiChat(string msg)
    {
        // Lowercasing only affects this check; the split below matches the lowercase token
        // exactly.
        if (!msg.ToLower().Contains("[emoticon")) return false;
        String tempStr = msg.Replace("]", "");
        // For example, "[emoticon5]" loses its "]", splits into the single entry "5" and passes.
        // "hi [emoticon5]" splits into two entries and is rejected.
        String[] Temp = tempStr.Split(new string[] { "[emoticon" }, StringSplitOptions.RemoveEmptyEntries);
        if (Temp.Length == 1)
        {

            short number;
            if (!short.TryParse(Temp[0], out number)) return false;
            // Only emoticon numbers 1 to 27 count.
            if (number > 0 && number <= 27) { return true; }
            else { return false; }
        }
        else { return false; }
    }
}
