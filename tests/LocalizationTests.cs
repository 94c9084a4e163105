/*
 * Exercises TextController on its own. MakeController resets the engine host, clears the singleton
 * and builds a fresh controller with four empty font assets, so each test starts without texts
 * left from earlier tests. The tests feed JSON through ParseLanguageFile, ParseLocales and
 * LoadTextFile, then read it back through the getText family and check the fallbacks for missing
 * keys, ranks, reputation and rarity. SetText is checked for font, direction and alignment by
 * script, and the static helpers for input rules, line breaks and reversal.
 */
using System.IO;
using SimpleJSON;
using TMPro;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    /// <summary>
    /// Counts UpdateObserver calls, so a test can check that one parse notifies an observer exactly
    /// once.
    /// </summary>
    private class Observer : IObserver
    {
        public int Calls;
        public void UpdateObserver() { Calls++; }
    }

    private static TextController MakeController()
    {
        EngineHost.Reset();
        // Instance is cleared so no controller from an earlier test stays as the singleton.
        TextController.Instance = null;
        TextController controller = new GameObject("TextController").AddComponent<TextController>();
        // Each font is a separate asset, so Assert.Same can tell which one SetText chose.
        controller.museoFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
        controller.arabicFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
        controller.pantonFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
        controller.koreanFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
        return controller;
    }

    [Fact]
    public void LocaleFileIsParsedAndObserversAreTold()
    {
        TextController texts = MakeController();
        Observer observer = new Observer();
        texts.AddObserver(observer);

        texts.ParseLanguageFile(JSONNode.Parse("{\"Label_Connect\":\"Verbinden\",\"Tasks5.des\":\"Win <x> fights\"}"));

        Assert.Equal("Verbinden", texts.getText("Label_Connect"));
        // msg.server.2 is not in the parsed file yet still resolves to English text, while an
        // unknown key comes back as the key itself.
        Assert.Equal("No connection to the server. Try again.", texts.getText("msg.server.2"));
        Assert.Equal("Missing.Key", texts.getText("Missing.Key"));
        Assert.Equal(1, observer.Calls);

        texts.AddText(Enums.TextType.Building, 12, "Mill");
        Assert.Equal("Mill", texts.getText(Enums.TextType.Building, 12));
        // Typed texts are keyed by type and id; an absent id gives null, unlike the string lookup.
        Assert.Null(texts.getText(Enums.TextType.Building, 13));

        // Both locales have code en; the list keeps id 1, the first one.
        texts.ParseLocales(JSONNode.Parse("[{\"id\":1,\"code\":\"en\",\"name\":\"English\"},{\"id\":9,\"code\":\"en\",\"name\":\"Other\"}]"));
        Assert.True(texts.LocalizationIsParsed);
        Assert.Equal(1, texts.LanguageList["en"].ID);
    }

    [Fact]
    public void RankReputationAndRarityFallBack()
    {
        TextController texts = MakeController();
        texts.ParseLanguageFile(JSONNode.Parse("{\"Label_Place2\":\"Second\",\"Label_Neutral\":\"Neutral\",\"Label_Epic\":\"Epic\",\"Label_Common\":\"Common\"}"));

        // Rank 2 has a Label_Place2 entry; rank 7 has none and falls back to its number.
        Assert.Equal("Second", texts.getRankText(2));
        Assert.Equal("7", texts.getRankText(7));
        Assert.Equal("Neutral", texts.getReputationText(9));
        Assert.Equal("Epic", texts.getRarityText(3));
        Assert.Equal("Common", texts.getRarityText(0));
    }

    [Fact]
    public void SetTextPicksFontAndDirectionByScript()
    {
        TextController texts = MakeController();
        TextMeshProUGUI label = new GameObject("Label").AddComponent<TextMeshProUGUI>();
        label.alignment = TextAlignmentOptions.Left;

        // Arabic text turns on right-to-left, picks the arabic font and flips left alignment to
        // right.
        texts.SetText(label, "مرحبا");
        Assert.True(label.isRightToLeftText);
        Assert.Same(texts.arabicFont, label.font);
        Assert.Equal(TextAlignmentOptions.Right, label.alignment);

        // Korean text turns direction and alignment back and picks the korean font; with ISEMOJI
        // the emoji becomes a sprite tag.
        texts.SetText(label, "안녕 😊", TextController.TextParams.ISEMOJI);
        Assert.False(label.isRightToLeftText);
        Assert.Same(texts.koreanFont, label.font);
        Assert.Equal(TextAlignmentOptions.Left, label.alignment);
        Assert.Equal("안녕 <sprite=0>", label.text);

        // ISMUSEO picks museo for Latin text; with no flag Latin text gets panton.
        texts.SetText(label, "Hello", TextController.TextParams.ISMUSEO);
        Assert.Same(texts.museoFont, label.font);
        texts.SetText(label, "Hello");
        Assert.Same(texts.pantonFont, label.font);

        // Null text is written as an empty string.
        texts.SetText(label, null);
        Assert.Equal(string.Empty, label.text);
    }

    [Fact]
    public void InputChecksAndFormattingHelpers()
    {
        int code;
        // The out code gives the failure: 0 for null, 1 for too short, 2 for a character not
        // allowed; letters, digits, underscore, space and Cyrillic pass.
        Assert.True(TextController.checkValidInput("Hero_1 Ёж", 3, 20, out code));
        Assert.False(TextController.checkValidInput(null, 3, 20, out code));
        Assert.Equal(0, code);
        Assert.False(TextController.checkValidInput("ab", 3, 20, out code));
        Assert.Equal(1, code);
        Assert.False(TextController.checkValidInput("abc!", 3, 20, out code));
        Assert.Equal(2, code);
        // Descriptions also allow a colon and an exclamation mark, but @ still fails with code 2.
        Assert.True(TextController.checkValidDescription("Join us: now!", 3, 20, out code));
        Assert.False(TextController.checkValidDescription("a@b", 1, 20, out code));
        Assert.Equal(2, code);

        // MakeEnter turns a space into a newline; SymbolReplacer matches the n tag in either case.
        Assert.Equal("a\nb", TextController.MakeEnter("a b"));
        Assert.Equal("a\nb", TextController.MakeEnterByTag("a<n>b"));
        Assert.Equal("a-b-c", TextController.SymbolReplacer('n', "-", "a<n>b<N>c"));

        // Reverse depends on the stored LocalizationCode: with 14 it reverses the string, with 0
        // it returns it unchanged.
        PlayerPrefs.SetInt("LocalizationCode", 14);
        Assert.Equal("cba", TextController.Reverse("abc"));
        PlayerPrefs.SetInt("LocalizationCode", 0);
        Assert.Equal("abc", TextController.Reverse("abc"));
    }

    [Fact]
    public void TextFilesLoadFromResources()
    {
        TextController texts = MakeController();
        // Resources are read from the Data/Resources folder beside the test binaries.
        EngineHost.ResourcesPath = Path.Combine(System.AppContext.BaseDirectory, "Data", "Resources");

        texts.LoadTextFile("TestTexts", "ru");
        // Loading a missing file must not throw or drop texts already loaded; LoadJsonFile returns
        // null for it.
        texts.LoadTextFile("NoSuchFile", "ru");

        Assert.Equal("Привет", texts.getText("Label_Hello"));
        Assert.Equal("English", texts.getText("Label_OnlyEnglish"));
        Assert.Equal(2, texts.LoadJsonFile("TestTexts").Count);
        Assert.Null(texts.LoadJsonFile("NoSuchFile"));
    }
}
