/*
 * Holds localized strings for the UI and applies them to TextMeshPro labels. The first instance
 * becomes the singleton and seeds TextDictionary with built-in messages. Later entries come from
 * Resources JSON files, explicit AddText calls or a parsed JSON object, and each parse of that
 * object notifies registered observers so they can refresh. String lookups fall back to the key
 * itself. SetText picks the font, the right-to-left flag and the alignment from the scripts found
 * in the string. Static helpers validate user input, keep language settings in PlayerPrefs and
 * rewrite inline tags.
 */
using DigitalRubyShared;
using MovementEffects;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class TextController : MonoBehaviour, IObservable
{
    public static TextController Instance;
    public static string UserLanguage = "en";
    /// <summary>
    /// Bit flags combined with | and tested by CheckParamByte: ISMUSEO chooses museoFont when no
    /// Arabic or CJK text is found, ISEMOJI turns emoji into sprite tags, and NEEDREVERSE skips
    /// alignment mirroring.
    /// </summary>
    [Flags] public enum TextParams
    {
        NONE = 0,
        ISMUSEO = 1,
        ISEMOJI = 2,
        NEEDREVERSE = 4
    }
    public Dictionary<Enums.TrainingType, string> TrainingNames = new Dictionary<Enums.TrainingType, string>();
    public Dictionary<Enums.FractionType, string> FractionNames = new Dictionary<Enums.FractionType, string>();
    /// <summary>
    /// Keys are either free strings or "type.code" pairs, which AddText and getText build from an
    /// enum value and a number.
    /// </summary>
    public Dictionary<string, string> TextDictionary = new Dictionary<string, string>();
    public Dictionary<string, LanguageType> LanguageList = new Dictionary<string, LanguageType>();
    public bool LocalizationIsParsed = false;
    private List<IObserver> observers = new List<IObserver>();
    /// <summary>
    /// The array index of each string is the sprite index CheckEmoji writes, so reordering entries
    /// changes which sprite appears.
    /// </summary>
    private string[] emojisDB = {"😊","😋", "😌", "😍","😎","😏", "😚","😛", "😜","😝", "😞","😟","😪", "😫","😬", "😭","😮", "😯", "😀","😁","😂","😃","😄","😅","😆","😇","😈","😉","😐","😑","😒","😓","😔","😕","😖","😘","😙","😠","😡","😢","😣","😤","😥","😦","😧","😨","😩","😰","😱", "😲", "😳", "😴","😵","😶", "😷","🙁",  "🙂","🙃", "🙄","🤐","🔑","🔒","🔓","🔔","🔕","🤗", "🔣", "🔤",  "😥", "😧", "☺",  "☹"};

    #region Apearance
    public TMP_FontAsset museoFont;
    public TMP_FontAsset arabicFont;
    public TMP_FontAsset pantonFont;
    public TMP_FontAsset koreanFont;
    #endregion

    #region System
    void Awake()
    {
        // Only the first instance registers itself and loads the built-in messages; a later
        // instance keeps an empty dictionary.
        if (Instance == null)
        {
            Instance = this;
            LoadSystemText(UserLanguage);
        }
    }
    private struct Translation
    {
        string code;
        string comment;
        string en;
        string ru;
    }
    /// <summary>
    /// Copies every key and string value of the JSON object into TextDictionary, overwriting
    /// existing keys such as the built-in messages, then notifies observers. The counter i counts
    /// every entry, failed ones included, and is logged as the word count.
    /// </summary>
    public void ParseLanguageFile(JSONNode localeNode)
    {
        int i = 0;
        LogController.Log("Start Parsing Localization:" + Time.realtimeSinceStartup, LogController.LogType.Info);
        var data = localeNode.AsObject;
        foreach (KeyValuePair<string, SimpleJSON.JSONNode> entry in data)
        {
            try
            {
                if (!TextDictionary.ContainsKey(entry.Key))
                {
                    TextDictionary.Add(entry.Key, entry.Value.Value);
                }
                else
                {
                    TextDictionary[entry.Key] = entry.Value.Value;
                }
            }
            catch (Exception)
            {
                // A failing entry is logged by its index and skipped; the remaining entries are
                // still copied.
                Debug.Log("Exception at word index" + i);
            }
            i++;
        }
        NotifyObservers();
        LogController.Log("End Parsing Localization:" + Time.realtimeSinceStartup, LogController.LogType.Info);
        LogController.Log("Words Count:" + i, LogController.LogType.Info);

    }
    #endregion

    #region Language
    public static int CurrentLocalization
    {
        get
        {
            return PlayerPrefs.GetInt("LocalizationCode", 0); // 0 = default, current client localization
        }
        set
        {
            PlayerPrefs.SetInt("LocalizationCode", value);
        }
    }

    public static string CachedLocalization
    {
        get
        {
            return PlayerPrefs.GetString("LanguageData", null); 
        }
        set
        {
            PlayerPrefs.SetString("LanguageData", value);
        }
    }
    /// <summary>
    /// After the key is removed, reads of CachedLocalization return the default again.
    /// </summary>
    public static void ClearLocalizationCache()
    {
        PlayerPrefs.DeleteKey("LanguageData");
    }
    /// <summary>
    /// Each array item becomes a LanguageType keyed by its code; the first item with a given code
    /// wins and later duplicates are ignored. The flag is set even for an empty array.
    /// </summary>
    public void ParseLocales(JSONNode node)
    {
        for (int i = 0; i < node.Count; i++)
        {
            JSONNode item = node[i];
            var itemId = item["id"].AsInt;
            string code = item["code"];
            string nameInEnglish = item["name"];
            LanguageType language = new LanguageType(itemId, code, nameInEnglish);
            if (!LanguageList.ContainsKey(code))
            {
                LanguageList.Add(code, language);
            }
        }
        LocalizationIsParsed = true;
    }
    #endregion

    #region Text
    #region Load&Get
    /// <summary>
    /// E.g. a TextType with value 3 and code 12 gives the key "3.12", which is the form
    /// getText(TextType, int) reads. Add throws if the key already exists.
    /// </summary>
    public void AddText(Enums.TextType type, int code, string text)
    {
        string textcode = "" + (int)type + "." + code;
        TextDictionary.Add(textcode, text);
    }

    public void AddText(string code, string text)
    {
        TextDictionary.Add(code, text);
    }

    /// <summary>
    /// Uses two lookups: Storage maps the code to a text key, then getText translates it, returning
    /// the key itself when no translation exists.
    /// </summary>
    public string GetCountryName(int code)
    {
        string name = string.Empty;
        name = Storage.Instance.GetCountry(code);
        name = TextController.Instance.getText(name);
        return name;
    }
    /// <summary>
    /// Unlike GetCountryName, the name from Storage is returned without translation.
    /// </summary>
    public string GetLanguageName(int code)
    {
        string name = string.Empty;
        name = Storage.Instance.GetLanguage(code);
        return name;
    }

    public string getText(Enums.TextType type, int code)
    {
        string key = "" + (int)type + "." + code;
        string text = string.Empty;
        // When the key is missing, TryGetValue sets text to null, so this overload returns null
        // rather than the key.
        TextDictionary.TryGetValue(key, out text);
        return text;
    }
    public string getRankText(int rank)
    {
        // Ranks 1 to 3 get localized place labels; any other rank is returned as its number, e.g.
        // 4 gives "4".
        if (rank == 1)
            return getText(Enums.LabelType.Label_Place1.ToString());
        else if (rank == 2)
            return getText(Enums.LabelType.Label_Place2.ToString());
        else if (rank == 3)
            return getText(Enums.LabelType.Label_Place3.ToString());
        return rank.ToString();
    }
    public string getReputationText(int level)
    {
        // Levels outside 1 to 4 fall back to the neutral label.
        if (level == 1)
            return getText(Enums.LabelType.Label_Neutral.ToString());
        if (level == 2)
            return getText(Enums.LabelType.Label_Friendly.ToString());
        if (level == 3)
            return getText(Enums.LabelType.Label_Respect.ToString());
        if (level == 4)
            return getText(Enums.LabelType.Label_Honorable.ToString());
        return getText(Enums.LabelType.Label_Neutral.ToString());
    }
    public string getRarityText(int rare_level)
    {
        // Levels 1 to 7 map to rarity labels; anything else uses the common label.
        if (rare_level == 1)
            return getText(Enums.LabelType.Label_Common.ToString());
        if (rare_level == 2)
            return getText(Enums.LabelType.Label_Rare.ToString());
        if (rare_level == 3)
            return getText(Enums.LabelType.Label_Epic.ToString());
        if (rare_level == 4)
            return getText(Enums.LabelType.Label_Unique.ToString());
        if (rare_level == 5)
            return getText(Enums.LabelType.Label_Legendary.ToString());
        if (rare_level == 6)
            return getText(Enums.LabelType.Label_Ancient.ToString());
        if (rare_level == 7)
            return getText(Enums.LabelType.Label_Immortal.ToString());

        return getText(Enums.LabelType.Label_Common.ToString());
    }
    public string getText(string name_key)
    {

        string text = string.Empty;
        // A missing key returns the key itself, so an untranslated label shows its code instead of
        // empty text.
        if (TextDictionary.TryGetValue(name_key, out text))
        {
            return text;
        }
        return name_key;
    }


    #endregion

    #region Formating
    //for ugui
    public static string MakeEnter(string text)
    {
        // Every space becomes a newline, so each word ends up on its own line.
        return text.Replace(" ", "\n");
    }
    //for tmp
    public static string MakeEnterByTag(string text)
    {
        // Only the lowercase <n> tag is replaced here; SymbolReplacer also handles <N>.
        return text.Replace("<n>", "\n");
    }

    public static bool checkValidInput(string input, int min_length, int max_length, out int code)
    {
        // Codes are 0 for null input or success, 1 for a length outside min..max inclusive, and 2
        // for any character that is not a letter of any script, a digit, an underscore or a space.
        // The \z anchor matches only at the very end, so a trailing newline fails. E.g. with min 3
        // and max 12, "Hero_1" passes and "Hero-1" gives code 2.
        code = 0;
        if (input != null)
        {
            if (input.Length >= min_length && input.Length <= max_length)
            {
                string pattern = @"^[\p{L}0-9_ ]+\z";
                bool valid = Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);
                if (valid)
                {
                    return true;
                }
                else
                {
                    code = 2;
                }
            }
            else
            {
                code = 1;
            }
        }
        return false;
    }
    public static bool checkValidDescription(string input, int min_length, int max_length, out int code)
    {
        // Uses the same codes as checkValidInput, but the pattern also allows , ! ? . : ( and ).
        code = 0;
        if (input != null)
        {
            if (input.Length >= min_length && input.Length <= max_length)
            {
                string pattern = @"^[\p{L}0-9_,!?.:() ]+\z";
                bool valid = Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);
                if (valid)
                {
                    return true;
                }
                else
                {
                    code = 2;
                }
            }
            else
            {
                code = 1;
            }
        }
        return false;
    }

    #endregion
    #endregion

    #region Loading
    public void LoadSystemText(string lang)
    {
        // Built-in English messages that are available before any locale data loads. Add throws if
        // a key exists, so a second call on the same instance fails; ParseLanguageFile may later
        // overwrite these keys.
        TextDictionary.Add("msg.server.1", "It is necessary to update the game to a new version!");
        TextDictionary.Add("msg.server.2", "No connection to the server. Try again.");
        TextDictionary.Add("msg.server.3", "The server is temporarily unavailable. <n> Technical work is underway. <n> The game will be available as quickly as possible");
        TextDictionary.Add("Label_Update", "Update");
        TextDictionary.Add("Label_Connect", "Connect");
    }

    public void LoadTextFile(string name, string lang)
    {
        // Expects a JSON array whose items hold a "code" plus one field per language; an item
        // without the requested language uses "en". A missing resource loads nothing, and a code
        // already in the dictionary makes AddText throw.
        TextAsset jsonFile = Resources.Load<TextAsset>(name);
        if (jsonFile != null)
        {
            string text = jsonFile.text;
            JSONNode json = JSONNode.Parse(text);
            for (int i = 0; i < json.Count; i++)
            {
                JSONNode item = json[i];
                string code = item["code"];
                string newtext = string.Empty;
                newtext = item[lang];
                if (newtext == null)
                    newtext = item["en"];
                AddText(code, newtext);
            }
        }
    }

    /// <summary>
    ///  inlines symbol replacer <n>, <b> etc
    /// </summary>
    /// <param name="symbol">replace symbol </param>
    /// <param name="targetText">text where need to replace</param>
    /// <param name="targetString">updaating target string</param>
    /// <returns></returns>
    public static string SymbolReplacer(char symbol, string targetText, string targetString)
    {
        // Replaces <X> with targetText, or >X< instead when that inverted form occurs, then
        // repeats for the uppercased forms; only one form per case is replaced. E.g. symbol 'b',
        // targetText "x" and "a<b>c<B>" give "axcx".
        string invertedTag = ">" + symbol + "<";
        string tag = "<" + symbol + ">";
        targetString = targetString.Replace(targetString.Contains(invertedTag) ? invertedTag : tag, targetText);
        invertedTag = invertedTag.ToUpper();
        tag = tag.ToUpper();
        targetString = targetString.Replace(targetString.Contains(invertedTag) ? invertedTag : tag, targetText);
        return targetString;
    }
    public JSONNode LoadJsonFile(string name)
    {
        // Returns null when no resource with that name exists.
        TextAsset jsonFile = Resources.Load<TextAsset>(name);
        if (jsonFile != null)
        {
            string text = jsonFile.text;
            JSONNode json = JSONNode.Parse(text);
            return json;
        }
        return null;
    }
    #endregion

    #region Set Text by language
    public void SetText(TextMeshProUGUI text, string textLabel, TextParams param = TextParams.NONE)
    {
        // A null label clears the text and leaves the font and alignment as they are.
        if (textLabel == null)
        {
            text.text = string.Empty;
            return;
        }
        // Emoji are swapped for sprite tags before the script checks, so the tags, not the emoji,
        // are what gets scanned.
        if (CheckParamByte(param, TextParams.ISEMOJI))
            textLabel = CheckEmoji(textLabel);
        // needArabic drives both the right-to-left flag and the mirrored alignment; the font
        // priority is Arabic, then CJK, then the Museo flag, then Panton.
        bool needArabic = CheckLang(textLabel, LangNumbers.IQ);
        bool needKor = CheckLang(textLabel, LangNumbers.KR) || CheckLang(textLabel, LangNumbers.JP) || CheckLang(textLabel, LangNumbers.CN);
        text.text = textLabel;
        text.isRightToLeftText = needArabic;
        if (!CheckParamByte(param, TextParams.NEEDREVERSE))
            ReverseAlign(text, needArabic);
        TMP_FontAsset desireFont = null;
        if (needArabic)
            desireFont = arabicFont;
        else if (needKor)
            desireFont = koreanFont;
        else if (CheckParamByte(param, TextParams.ISMUSEO))
            desireFont = museoFont;
        else
            desireFont = pantonFont;
        text.font = desireFont;
    }
    bool CheckParamByte(TextParams param, TextParams paramTarget)
    {
        return (param & paramTarget) != 0;
    }
    bool CheckLang(string str, LangNumbers l)
    {
        // Chooses the range test for the language; any language other than IQ, KR, JP and CN
        // returns false at once.
        Func<int, bool> isFarsyOrKoreanSymbol;
        if (l == LangNumbers.IQ)
        {
            isFarsyOrKoreanSymbol = IsFarsySymbol;
        }
        else if (l == LangNumbers.KR || l == LangNumbers.JP || l == LangNumbers.CN)
            isFarsyOrKoreanSymbol = IsKoreanSymbol;
        else
            return false;
        bool result = false;
        for (int i = 0; i < str.Length; i++)
        {
            // Each UTF-16 code unit is tested on its own, and the first match ends the scan.
            int c = System.Convert.ToInt32(str[i]);
            if (isFarsyOrKoreanSymbol(c))
            {
                result = true;
                break;
            }
        }
        return result;
    }

    bool IsFarsySymbol(int c)
    {
        // The ranges are 0x0600–0x06FF and 0xFE70–0xFEFF in hex.
        return (c >= 1536 && c <= 1791) || (c >= 65136 && (c <= 65279)); 
    }
    bool IsKoreanSymbol(int c)
    {
        // The ranges are 0x3400–0x9FCC and 0xAC00–0xD7A3 in hex; KR, JP and CN all use this one
        // test, so any such character selects koreanFont.
        return (c >= 13312 && c <= 40908) || (c >= 44032 && c <= 55203);
    }
    void ReverseAlign(TextMeshProUGUI text, bool isRightAlign)
    {
        // Only the six listed left/right pairs are swapped; centered, justified and other
        // alignments stay as set. Mirroring in both directions lets a label reused for another
        // language return to left alignment.
        if (isRightAlign)
        {
            switch (text.alignment)
            {
                case TextAlignmentOptions.TopLeft:
                    text.alignment = TextAlignmentOptions.TopRight;
                    break;
                case TextAlignmentOptions.Left:
                    text.alignment = TextAlignmentOptions.Right;
                    break;
                case TextAlignmentOptions.BottomLeft:
                    text.alignment = TextAlignmentOptions.BottomRight;
                    break;
                case TextAlignmentOptions.BaselineLeft:
                    text.alignment = TextAlignmentOptions.BaselineRight;
                    break;
                case TextAlignmentOptions.MidlineLeft:
                    text.alignment = TextAlignmentOptions.MidlineRight;
                    break;
                case TextAlignmentOptions.CaplineLeft:
                    text.alignment = TextAlignmentOptions.CaplineRight;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (text.alignment)
            {
                case TextAlignmentOptions.TopRight:
                    text.alignment = TextAlignmentOptions.TopLeft;
                    break;
                case TextAlignmentOptions.Right:
                    text.alignment = TextAlignmentOptions.Left;
                    break;
                case TextAlignmentOptions.BottomRight:
                    text.alignment = TextAlignmentOptions.BottomLeft;
                    break;
                case TextAlignmentOptions.BaselineRight:
                    text.alignment = TextAlignmentOptions.BaselineLeft;
                    break;
                case TextAlignmentOptions.MidlineRight:
                    text.alignment = TextAlignmentOptions.MidlineLeft;
                    break;
                case TextAlignmentOptions.CaplineRight:
                    text.alignment = TextAlignmentOptions.CaplineLeft;
                    break;
                default:
                    break;
            }
        }
    }
    string CheckEmoji(string str)
    {
        for (int i = 0; i < emojisDB.Length;i++)
        {
            var emojiString = emojisDB[i];
            // Every occurrence is replaced with a TextMeshPro sprite tag holding the array index,
            // e.g. the first entry becomes <sprite=0>.
            str = str.Replace(emojiString, $"<sprite={i}>");
        }
        return str;
    }
    public static string Reverse(string s)
    {
        // Characters are reversed only when MainController.CurrentLanguage is IQ; otherwise the
        // input is returned unchanged.
        if (MainController.CurrentLanguage != (int)LangNumbers.IQ)
            return s;
        char[] charArray = s.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }
    #endregion

    #region ObserverPattern

    public void AddObserver(IObserver o)
    {
        // The same observer can be added twice, and it will then be notified twice.
        observers.Add(o);
    }

    public void RemoveObserver(IObserver o)
    {
        observers.Remove(o);
    }

    public void NotifyObservers()
    {
        // A null entry is removed and i is stepped back, so the element that shifts into its slot
        // is not skipped.
        for (int i = 0; i < observers.Count; i++)
        {
            if (observers[i] == null)
            {
                RemoveObserver(observers[i]);
                i--;
            }
            else
            {
                observers[i].UpdateObserver();
            }
        }
    }
    #endregion
}
